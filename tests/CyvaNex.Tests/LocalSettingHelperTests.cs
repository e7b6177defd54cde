/*
 * Tests that a bool stored under a name reads back true, and that a name never stored reads false.
 */
using Xunit;

namespace Promotion
{
    public class LocalSettingHelperTests
    {
        [Fact]
        public void ValueSetIsReadBack()
        {
            LocalSettingHelper.SetBoolValueToLocalSetting("QuickTipShown", true);

            Assert.True(LocalSettingHelper.GetBoolValueFromLocalSetting("QuickTipShown"));
        }

        [Fact]
        public void NameNeverSetReadsFalse()
        {
            Assert.False(LocalSettingHelper.GetBoolValueFromLocalSetting("NeverSet"));
        }
    }
}

/*
 * Tests ConfigManager.ReadConfigJsonFile against the Config.json placed beside the test assembly,
 * and against a path with no file.
 */
using System;
using System.IO;
using Xunit;

namespace Promotion
{
    public class ConfigManagerTests
    {
        [Fact]
        public void ShippedConfigNamesBothChildPluginsWithTheirDevices()
        {
            ConfigJsonObject config = ConfigManager.ReadConfigJsonFile(Path.Combine(AppContext.BaseDirectory, "Config.json"));

            // Assert.Collection needs exactly two items, with AppDeals first and MessageCenter
            // second.
            Assert.Collection(config.HamburgerMenuMainItem,
                appDeals =>
                {
                    Assert.Equal(("AppDeals", "AppDeals.dll"), (appDeals.moduleName, appDeals.dllPath));
                    // The support flags are strings listed in MyASUSDeviceStatus order. AppDeals
                    // is off for NoService and S mode; MessageCenter is off only for MB.
                    Assert.Equal(new[] { "0", "1", "1", "1", "0" },
                        new[] { appDeals.supportNoService, appDeals.supportASUS1000, appDeals.supportASUS2018, appDeals.supportMB, appDeals.supportS });
                },
                messageCenter =>
                {
                    Assert.Equal(("MessageCenter", "MessageCenter.dll"), (messageCenter.moduleName, messageCenter.dllPath));
                    Assert.Equal(new[] { "1", "1", "1", "0", "1" },
                        new[] { messageCenter.supportNoService, messageCenter.supportASUS1000, messageCenter.supportASUS2018, messageCenter.supportMB, messageCenter.supportS });
                });
        }

        [Fact]
        public void MissingFileGivesAnEmptyConfig()
        {
            // A missing file gives a non-null config with a null item list rather than an
            // exception.
            ConfigJsonObject config = ConfigManager.ReadConfigJsonFile(Path.Combine(AppContext.BaseDirectory, "NoSuchConfig.json"));

            Assert.NotNull(config);
            Assert.Null(config.HamburgerMenuMainItem);
        }
    }
}

using System;
using Windows.Storage;

namespace Promotion
{
    class LocalSettingHelper
    {
        public static bool GetBoolValueFromLocalSetting(string valueName)
        {
            try
            {
                object localAppenData = null;
                localAppenData = ApplicationData.Current.LocalSettings.Values[valueName];

                if(localAppenData != null)
                {
                    return (bool)localAppenData;
                }
            }
            catch (Exception)
            {}

            return false;
        }

        public static void SetBoolValueToLoaclSetting(string valueName, bool value)
        {
            try
            {
                ApplicationData.Current.LocalSettings.Values[valueName] = value;
            }
            catch(Exception)
            {}
        }
    }
}

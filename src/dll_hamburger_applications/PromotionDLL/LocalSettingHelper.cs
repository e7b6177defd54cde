/*
 * Reads and writes boolean flags in the app's local settings store, swallowing any error.
 */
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
                object localAppData = ApplicationData.Current.LocalSettings.Values[valueName];

                if(localAppData != null)
                {
                    // A stored value of another type makes this cast throw, and the catch then
                    // falls through to false, as a missing key does.
                    return (bool)localAppData;
                }
            }
            catch (Exception)
            {}

            return false;
        }

        public static void SetBoolValueToLocalSetting(string valueName, bool value)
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

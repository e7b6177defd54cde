/*
 * Loads Config.json into a ConfigJsonObject with Newtonsoft.Json, returning an object even when
 * reading or parsing fails.
 */
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;

namespace Promotion
{
    class ConfigManager
    {
        public static ConfigJsonObject ReadConfigJsonFile(string filePath)
        {
            ConfigJsonObject jsonObj;
            // An empty path means Config.json in the running executable's folder, with the path
            // cut at its last backslash.
            if(filePath == "")
            {
                string _exefullpath = Process.GetCurrentProcess().MainModule.FileName;
                filePath = _exefullpath.Substring(0, _exefullpath.LastIndexOf("\\") + 1) +
                           "Config.json";
            }

            // If the file can't be read or parsed, the caller gets this empty object, whose
            // HamburgerMenuMainItem is null.
            jsonObj = new ConfigJsonObject();
            try
            {
                using (StreamReader sr = new StreamReader(filePath))
                {
                    jsonObj = JsonConvert.DeserializeObject<ConfigJsonObject>(sr.ReadToEnd());
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return jsonObj;
        }
    }
}

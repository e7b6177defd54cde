/*
 * Data shapes for Config.json: a root holding menu entries, each giving a module name, a DLL path
 * and support flags kept as strings.
 */
namespace Promotion
{
    public class ConfigJsonObject
    {
        public HamburgerMenuMainItem[] HamburgerMenuMainItem { get; set; }
    }

    public class HamburgerMenuMainItem
    {
        public string moduleName { get; set; }
        public string dllPath { get; set; }
        public string supportNoService { get; set; }
        public string supportASUS1000 { get; set; }
        public string supportASUS2018 { get; set; }
        public string supportMB { get; set; }
        public string supportS { get; set; }
    }
}

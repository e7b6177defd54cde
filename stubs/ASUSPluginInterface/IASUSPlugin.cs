// Stand-in for the MyASUS host's plug-in interface assembly: the members that CyvaNex implements and calls.
using System.Collections.Generic;

namespace ASUSPluginInterface
{
    public enum MyASUSDeviceStatus
    {
        NoService,
        ASUS1000,
        ASUS2018,
        MB,
        SMode
    }

    public delegate void EventHandlerReceivePluginData(int senderID, string receiveData);
    public delegate void EventHandlerRequestPluginData(int senderID, string target, string jsonArg, EventHandlerReceivePluginData callback);
    public delegate void EventHandlerUIThemeChange(int style, int theme);
    public delegate void EventHandlerLoadingPageShow();

    public interface IASUSPlugin
    {
        event EventHandlerRequestPluginData EventRequestPluginData;

        int GetPluginID();
        void SetPluginID(int pluginID);
        string GetPluginName();
        string GetPluginDisplayName();
        string GetPluginIcon(int style, int theme);
        string GetPluginData(int senderID, string jsonArg);
        void SetPluginData(int senderID, string jsonArg, object obj = null);
        string GetChildPluginPath();
        void SetChildPlugin(IEnumerable<IASUSPlugin> childPlugins);
        void SetPluginCOMMPath(string pluginCOMMPath);
        void LanguageChangeCallback(object sender, string languageCode);
        void UIThemeChangeCallback(int style, int theme);
        void ReceivePluginDataCallback(int senderID, string receiveData);
    }
}

// Stand-in for the host's child plug-ins (AppDeals, MessageCenter): a page that shows its name and the last command it was sent.
using System.Collections.Generic;
using System.Windows.Controls;
using ASUSPluginInterface;
using Newtonsoft.Json.Linq;

namespace ChildPlugins
{
    public class ChildPlugin : Page, IASUSPlugin
    {
        private readonly string name;
        private readonly TextBlock lastCommand = new TextBlock();
        private int pluginID;

        public event EventHandlerRequestPluginData EventRequestPluginData;

        public ChildPlugin(string name)
        {
            this.name = name;
            StackPanel panel = new StackPanel();
            panel.Children.Add(new TextBlock { Text = name, FontSize = 24 });
            panel.Children.Add(lastCommand);
            Content = panel;
        }

        public int GetPluginID()
        {
            return pluginID;
        }

        public void SetPluginID(int pluginID)
        {
            this.pluginID = pluginID;
        }

        public string GetPluginName()
        {
            return name;
        }

        public string GetPluginDisplayName()
        {
            return name;
        }

        public string GetPluginIcon(int style, int theme)
        {
            return string.Empty;
        }

        public string GetPluginData(int senderID, string jsonArg)
        {
            return string.Empty;
        }

        public void SetPluginData(int senderID, string jsonArg, object obj = null)
        {
            dynamic data = JObject.Parse(jsonArg);
            lastCommand.Text = data.Command;
        }

        public string GetChildPluginPath()
        {
            return string.Empty;
        }

        public void SetChildPlugin(IEnumerable<IASUSPlugin> childPlugins)
        {
        }

        public void SetPluginCOMMPath(string pluginCOMMPath)
        {
        }

        public void LanguageChangeCallback(object sender, string languageCode)
        {
        }

        public void UIThemeChangeCallback(int style, int theme)
        {
        }

        public void ReceivePluginDataCallback(int senderID, string receiveData)
        {
        }
    }
}

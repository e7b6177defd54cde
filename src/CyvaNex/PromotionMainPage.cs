/*
 * Hosts child plugins as tabs of a WPF TabControl and passes JSON command messages between them
 * and the host window. The host gives the child plugins to SetChildPlugin, which puts each one
 * into the tab whose Name equals the plugin's name. A device status command sent to SetPluginData
 * filters the menu entries read from Config.json, which sits next to the assembly, into child DLL
 * paths that GetChildPluginPath reports. Choosing a tab sends the previous child an unclick
 * message and the new one a click message, then asks the host for the new child's image, whose
 * reply comes back through ReceivePluginDataCallback. Requests from children arrive in
 * GetPluginData, where they switch tabs, turn the full-page layout on or off, or show a warning
 * bar; the shared index and bFullpage fields keep selection and resizing in step with those
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;
using Promotion.Themes;
using ASUSPluginInterface;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Windows.Input;

namespace Promotion
{
    [Export(typeof(IASUSPlugin))]
    public sealed partial class PromotionMainPage : Page, IASUSPlugin
    {

        private static PromotionMainPage _PromotionMainPage;

        /// <summary>
        /// Returns the most recently constructed page, because the constructor overwrites the
        /// static field each time; the result is null until a page has been built.
        /// </summary>
        public static PromotionMainPage Instance()
        {
            return _PromotionMainPage;
        }      

        /// <summary>
        /// Stops OnPromotionPageLoaded from running again while it is already running; it is true
        /// only while that handler's body runs.
        /// </summary>
        private bool isLoading = false;
        private const string PluginName = "Promotion";
        //IASUSPlugin Data Model
        private int PluginID = 0;
        /// <summary>
        /// Keeps this default until a device status command arrives in SetPluginData;
        /// InitChildPluginPath uses it to choose which support flag of each menu entry counts.
        /// </summary>
        private MyASUSDeviceStatus configDeviceStatus = MyASUSDeviceStatus.ASUS2018;
        /// <summary>
        /// The host sets this through SetPluginCOMMPath, and SetPluginImage uses it as the prefix
        /// of its target address.
        /// </summary>
        private string PluginCOMMPath = "";

        /// <summary>
        /// Maps module name to DLL path for the menu entries that the current device status
        /// supports; it stays null until InitChildPluginPath runs, and GetChildPluginPath reads it.
        /// </summary>
        private Dictionary<string, string> m_ChildPluginPath;
        /// <summary>
        /// Holds the child plugins given to SetChildPlugin; tabs are tied to plugins by comparing
        /// each tab's Name with the plugin's GetPluginName.
        /// </summary>
        private IEnumerable<IASUSPlugin> m_ChildPlugins;
        public int _Style;
        public int _Theme;
        /// <summary>
        /// True while a child holds the full page; PromotionPageSizeChanged then leaves the header
        /// layout alone, so a resize does not bring the patterns back.
        /// </summary>
        private bool bFullpage;
        /// <summary>
        /// Holds the child last matched in PluginMenu_SelectionChanged; it gets the unclick message
        /// when another tab is chosen, and it gets every message the Return key sends.
        /// </summary>
        public IASUSPlugin SelectedChildPlugin;
        

        /// <summary>
        /// Index of the tab that PluginMenu_SelectionChanged last handled, or -1 for none; a new
        /// selection equal to it is ignored, and the arrow keys step from it.
        /// </summary>
        private int index = -1;

        public event EventHandlerReceivePluginData EventReceivePluginData;
        public event EventHandlerRequestPluginData EventRequestPluginData;
        public event EventHandlerLoadingPageShow EventAppLoadingPageShow;
        public event EventHandlerUIThemeChange EventPluginUIThemeChange;
        public event EventHandler<SizeChangedEventArgs> LayoutChanged;

        BitmapImage imSrc;
        /// <summary>
        /// Parsed Config.json; InitChildPluginPath reads its HamburgerMenuMainItem entries.
        /// </summary>
        ConfigJsonObject configJsonObject;

        /// <summary>
        /// Publishes this page as the static instance, loads Config.json from the executing
        /// assembly's own folder rather than the working directory, and wires the Loaded, Unloaded
        /// and SizeChanged handlers.
        /// </summary>
        public PromotionMainPage()
        {
            _PromotionMainPage = this;
            this.InitializeComponent();            
            //Read config parameter
            String strAssemblyFolderPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            String strAssemblyPath = strAssemblyFolderPath +"\\Config.json";
            configJsonObject = ConfigManager.ReadConfigJsonFile(strAssemblyPath);
            this.Loaded += OnPromotionPageLoaded;
            this.Unloaded += OnPromotionPageUnloaded;
            this.SizeChanged += PromotionPageSizeChanged;

            //Receive Plugin Data Event
            EventReceivePluginData += ReceivePluginDataCallback;
        }

        /// <summary>
        /// Selects the first visible tab when the page appears. The isLoading flag makes a second
        /// Loaded event that arrives while the body runs do nothing. Any exception is swallowed so
        /// the page still loads, for example the one UpdateDisplayName throws when SetChildPlugin
        /// has not yet supplied children.
        /// </summary>
        public async void OnPromotionPageLoaded(object sender, RoutedEventArgs e)
        {
            if (!isLoading)
            {
                isLoading = true;
                try
                {
                    ShowFunctionFail(false);

                    UpdateDisplayName();
                    // SelectNextVisibleTab(-1, true) scans upward from index 0. With tabs 0 and 1
                    // collapsed and tab 2 visible it returns 2; with no visible tab it returns -1
                    // and nothing is selected. Setting SelectedIndex raises
                    // PluginMenu_SelectionChanged, which sends the click message and the image
                    // request.
                    PluginMenu.SelectedIndex = SelectNextVisibleTab(-1,true);
                    PluginMenu.UpdateLayout();
                    // Puts keyboard focus on the AppDeals header, because
                    // MenuStackPanel_PreviewKeyDown acts only while AppDeals or MessageCenter has
                    // focus.
                    AppDeals.Focus();
                }
                catch (Exception ex)
                {
                    //Do nothing
                }
                finally
                {
                    // Cleared in finally so that a failed load does not block the next Loaded
                    // event.
                    isLoading = false;
                }
            }
        }

        /// <summary>
        /// Forgets the current selection so the next Loaded picks the first visible tab again.
        /// index is set to -1 before SelectedIndex, so PluginMenu_SelectionChanged sees equal
        /// values and returns at once, and no unclick message goes out here.
        /// </summary>
        public async void OnPromotionPageUnloaded(object sender, RoutedEventArgs e)
        {
            index = -1;
            PluginMenu.SelectedIndex = -1;
        }

        /// <summary>
        /// Switches between a compact and a wide header layout at a width of 640 device-independent
        /// units, and does neither while a child holds the full page. LayoutChanged is raised on
        /// every resize either way. Example: an ActualWidth of 639.9 truncates to 639 and gets the
        /// compact layout, while 640.0 gets the wide one.
        /// </summary>
        private void PromotionPageSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (bFullpage == false)
            {
                if ((int)ActualWidth < 640)
                {
                    Sync_LeftPattern.LeftPatternImgVisibility = Visibility.Collapsed;
                    Sync_LeftPattern.IconImgVisibility = Visibility.Collapsed;
                    backgroundpattern.RightPatternImageVisibility = Visibility.Collapsed;
                    // Keeps the header strip in line with the tab widths: 24 here and 180 in the
                    // wide case. SetTabControlLeftMargin ignores the call if the TabControl
                    // template has no HeaderPanel yet.
                    SetTabControlLeftMargin(24);
                    QuickTipControl.Margin = new Thickness(10, 80, 0, 0);
                    // Every menu item is treated as a TabItem, here and in each other loop over
                    // PluginMenu.Items.
                    foreach (var item in PluginMenu.Items)
                    {
                        (item as TabItem).Width = 120;
                    }
                }
                else
                {
                    Sync_LeftPattern.LeftPatternImgVisibility = Visibility.Visible;
                    Sync_LeftPattern.IconImgVisibility = Visibility.Visible;
                    backgroundpattern.RightPatternImageVisibility = Visibility.Visible;
                    SetTabControlLeftMargin(180);
                    QuickTipControl.Margin = new Thickness(220, 80, 0, 0);
                    foreach (var item in PluginMenu.Items)
                    {
                        (item as TabItem).Width = 180;
                    }
                }
            }
            // Passes the original sender and arguments on to subscribers, including while full
            // page is active.
            LayoutChanged?.Invoke(sender, e);
        }        

        /// <summary>
        /// Does nothing; setup happens in the constructor, SetPluginData and SetChildPlugin.
        /// </summary>
        public void Initial()
        {
          
        }

        /// <summary>
        /// Returns 0 until the host calls SetPluginID.
        /// </summary>
        public int GetPluginID()
        {
            return PluginID;
        }

        public string GetPluginName()
        {
            return PluginName;
        }

        /// <summary>
        /// Reads the resource class, so the result follows Resource.Culture as set by
        /// LanguageChangeCallback.
        /// </summary>
        public string GetPluginDisplayName()
        {
            return Promotion.Resources.Resource.CyvaNexText;
        }

        /// <summary>
        /// Builds a GetIcon JSON reply with one entry of five image paths from the Assets folder
        /// beside the assembly. For style 0 and theme 0, the normal, disabled, pressed and hover
        /// states use the _n icon and the selected state uses the _s icon; for style 0 and theme 1,
        /// all five use _s. Any other style or theme gives the reply with an empty Parameters
        /// array.
        /// </summary>
        public string GetPluginIcon(int style, int theme)
        {
            dynamic data = new JObject();
            data.Command = "GetIcon";
            data.Version = "1.0.0.0";
            data.Parameters = new JArray();

            String strAssemblyFolderPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Assets";

            dynamic imgStage = new JObject();
            if (style == 0)
            {
                if (theme == 0)
                {
                    imgStage.ImageNormalPath = Path.Combine(strAssemblyFolderPath, "asus_ico_promote_n.png");
                    imgStage.ImageDisablePath = Path.Combine(strAssemblyFolderPath, "asus_ico_promote_n.png");
                    imgStage.ImagePressPath = Path.Combine(strAssemblyFolderPath, "asus_ico_promote_n.png");
                    imgStage.ImageHoverPath = Path.Combine(strAssemblyFolderPath, "asus_ico_promote_n.png");
                    imgStage.ImageSelectPath = Path.Combine(strAssemblyFolderPath, "asus_ico_promote_s.png");
                    data.Parameters.Add(imgStage);
                }
                else if (theme == 1)
                {
                    imgStage.ImageNormalPath = Path.Combine(strAssemblyFolderPath, "asus_ico_promote_s.png");
                    imgStage.ImageDisablePath = Path.Combine(strAssemblyFolderPath, "asus_ico_promote_s.png");
                    imgStage.ImagePressPath = Path.Combine(strAssemblyFolderPath, "asus_ico_promote_s.png");
                    imgStage.ImageHoverPath = Path.Combine(strAssemblyFolderPath, "asus_ico_promote_s.png");
                    imgStage.ImageSelectPath = Path.Combine(strAssemblyFolderPath, "asus_ico_promote_s.png");
                    data.Parameters.Add(imgStage);
                }
            }

            return data.ToString();
        }

        /// <summary>
        /// Handles requests from child plugins and always returns an empty string. It first reads
        /// the selected tab's child plugin ID on the UI thread, then acts on the Command field.
        /// Full-page and half-page requests count only when they come from that selected child;
        /// FunctionFail shows or hides the warning bar; SwitchMainUI moves to the sender's tab.
        /// Parse errors and unknown commands are ignored.
        /// </summary>
        public string GetPluginData(int senderID, string jsonArg)
        {
            if (jsonArg == string.Empty)
                return string.Empty;

            // Stays -1 when no tab is selected, so a full-page or half-page request then matches
            // only a sender ID of -1.
            int selectpluginID = -1;
            // Send is the highest dispatcher priority, and Wait blocks until the lookup has run,
            // so selectpluginID is set before the command is examined.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new Action(() =>
            {

                var item = (TabItem)PluginMenu.SelectedItem;
                if (item != null)
                {
                    // Each tab holds a Frame whose Content is the child plugin, as
                    // InsertPluginsToMenuStackPanel arranges.
                    selectpluginID = ((IASUSPlugin)((Frame)item.Content).Content).GetPluginID();
                }
            })).Wait();

            try
            {
                dynamic data = JToken.Parse(jsonArg);
                // Comparing a JValue with a string through dynamic compares the underlying value,
                // so the match is exact and case-sensitive.
                if (data.Command == "ChildPluginRequestFullPage")
                {
                    if (selectpluginID == senderID)
                    {
                        ShowHeaderControl(false);
                    }
                }
                else if (data.Command == "ChildPluginRequestHalfPage")
                {
                    if (selectpluginID == senderID)
                    {
                        ShowHeaderControl(true);
                    }
                }
                else if (data.Command == "FunctionFail")
                {
                    if (data.Display == true)
                    {
                        ShowFunctionFail(true);
                    }
                    else
                    {
                        ShowFunctionFail(false);
                    }
                }
                else if (data.Command == "SwitchMainUI")
                {
                    // The sender's ID decides which child's tab becomes current; see SwitchMainUI.
                    SwitchMainUI(senderID);
                }
            }
            catch (Exception e)
            {

            }


            return string.Empty;
        }


        /// <summary>
        /// Lists the supported child DLL paths as a GetChildPluginPath JSON reply, with one
        /// {"PluginPath": ...} object per supported entry and no module names. m_ChildPluginPath is
        /// created only by InitChildPluginPath, so a device status command must reach SetPluginData
        /// before this is called.
        /// </summary>
        public string GetChildPluginPath()
        {

            dynamic data = new JObject();
            data.Command = "GetChildPluginPath";
            data.Version = "1.0.0.0";
            data.Parameters = new JArray();

            foreach (KeyValuePair<string, string> entry in m_ChildPluginPath)
            {
                JObject obj = new JObject{
                    { "PluginPath", entry.Value}
                };
                data.Parameters.Add(obj);
            }

            return data.ToString();
        }

        public void SetPluginID(int pluginID)
        {
            PluginID = pluginID;
        }

        /// <summary>
        /// The stored path becomes the prefix of SetPluginImage's target, which takes the form
        /// "&lt;path&gt;:&lt;child name&gt;".
        /// </summary>
        public void SetPluginCOMMPath(string pluginCOMMPath)
        {
            PluginCOMMPath = pluginCOMMPath;
        }

        /// <summary>
        /// Handles messages from the host. The device status command records the device status and
        /// rebuilds the supported child paths, with S mode taking precedence over the device
        /// number. Hamburger click and unclick are passed to every child plugin as OnEnterPlugin
        /// and OnExistPlugin with sender ID 0. Any failure is swallowed, such as a malformed
        /// message or children not yet set.
        /// </summary>
        public void SetPluginData(int senderID, string jsonArg, object obj = null)
        {
            if (jsonArg == string.Empty)
                return;
            
            try
            {
                dynamic data = JObject.Parse(jsonArg);

                if (data.Command == "AsusDeviceStatus")
                {
                    // When SMode is 1 the device number is not read; otherwise Device is cast
                    // straight to the enum value with the same number.
                    if (data.Parameters[0].SMode == 1)
                    {
                        configDeviceStatus = MyASUSDeviceStatus.SMode;
                    }
                    else
                        configDeviceStatus = (MyASUSDeviceStatus)data.Parameters[0].Device;
                    // A duplicate moduleName in the config makes Dictionary.Add throw inside
                    // InitChildPluginPath. The catch below absorbs it, and the dictionary then
                    // holds only the entries added before the duplicate.
                    InitChildPluginPath();

                }
                else if (data.Command == "OnHamburgerButtonClick")
                {
                    dynamic MyJSON = new JObject();
                    MyJSON.Command = "OnEnterPlugin";
                    MyJSON.Version = "1.0.0.0";
                    // m_ChildPlugins is null until SetChildPlugin is called; enumerating it before
                    // then throws, and the message reaches no child.
                    foreach (var plugin in m_ChildPlugins)
                    {
                        plugin.SetPluginData(0, MyJSON.ToString());
                    }
                }
                else if (data.Command == "OnHamburgerButtonUnClick")
                {
                    dynamic MyJSON = new JObject();
                    MyJSON.Command = "OnExistPlugin";
                    MyJSON.Version = "1.0.0.0";
                    foreach (var plugin in m_ChildPlugins)
                    {
                        plugin.SetPluginData(0, MyJSON.ToString());
                    }
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// Ignores update messages.
        /// </summary>
        public void SetPluginUpdateMsg(int msg)
        {

        }

        /// <summary>
        /// Stores the children and, when at least one is given, binds them to their tabs; null or
        /// an empty set leaves the tabs as they are. Count() enumerates the sequence once before
        /// InsertPluginsToMenuStackPanel walks it again.
        /// </summary>
        public void SetChildPlugin(IEnumerable<IASUSPlugin> childPlugins)
        {
            m_ChildPlugins = childPlugins;
            if (m_ChildPlugins != null && m_ChildPlugins.Count()>0)
            {
                InsertPluginsToMenuStackPanel();
            }
        }

        /// <summary>
        /// Turns the host's language code into a culture name, sets the layout direction, switches
        /// the resource culture and the thread's UI culture, and refreshes the page's text. Bare
        /// codes map to one fixed region: for example "ja" becomes "ja-JP", and both "zh-Hant" and
        /// "zh-Hant-HK" become "zh-TW". A code with no exact match that contains a comma followed
        /// by a known culture name takes that culture. These checks run in the order listed, so a
        /// value containing both ",en-US" and ",fr-FR" becomes "en-US". Anything else goes to
        /// CultureInfo as given.
        /// </summary>
        public void LanguageChangeCallback(object sender, string languageCode)
        {

            //because of using textblock to support string assignment, need to add suffix to assign specific country code
            if (languageCode == "ar")
            {
                languageCode = "ar-SA";
            }
            else if (languageCode == "en")
            {
                languageCode = "en-US";
            }
            else if (languageCode == "cs")
            {
                languageCode = "cs-CZ";
            }
            else if (languageCode == "da")
            {
                languageCode = "da-DK";
            }
            else if (languageCode == "nl")
            {
                languageCode = "nl-NL";
            }
            else if (languageCode == "fi")
            {
                languageCode = "fi-FI";
            }
            else if (languageCode == "fr")
            {
                languageCode = "fr-FR";
            }
            else if (languageCode == "de")
            {
                languageCode = "de-DE";
            }
            else if (languageCode == "he")
            {
                languageCode = "he-IL";
            }
            else if (languageCode == "hu")
            {
                languageCode = "hu-HU";
            }
            else if (languageCode == "id")
            {
                languageCode = "id-ID";
            }
            else if (languageCode == "it")
            {
                languageCode = "it-IT";
            }
            else if (languageCode == "ja")
            {
                languageCode = "ja-JP";
            }
            else if (languageCode == "ko")
            {
                languageCode = "ko-KR";
            }
            else if (languageCode == "nb")
            {
                languageCode = "nb-NO";
            }
            else if (languageCode == "pl")
            {
                languageCode = "pl-PL";
            }
            else if (languageCode == "ro")
            {
                languageCode = "ro-RO";
            }
            else if (languageCode == "ru")
            {
                languageCode = "ru-RU";
            }
            else if (languageCode == "sk")
            {
                languageCode = "sk-SK";
            }
            else if (languageCode == "es")
            {
                languageCode = "es-ES";
            }
            else if (languageCode == "sv")
            {
                languageCode = "sv-SE";
            }
            else if (languageCode == "th")
            {
                languageCode = "th-TH";
            }
            else if (languageCode == "tr")
            {
                languageCode = "tr-TR";
            }
            else if (languageCode == "uk")
            {
                languageCode = "uk-UA";
            }
            else if (languageCode == "vi")
            {
                languageCode = "vi-VN";
            }
            else if (languageCode == "el")
            {
                languageCode = "el-GR";
            }
            else if (languageCode == "zh-Hant")
            {
                languageCode = "zh-TW";
            }
            else if(languageCode == "zh-Hant-HK")
            {
                languageCode = "zh-TW";
            }
            else if (languageCode == "zh-Hans-CN")
            {
                languageCode = "zh-CN";
            }
            else if (languageCode.Contains(",ar-SA"))
            {
                languageCode = "ar-SA";
            }
            else if (languageCode.Contains(",en-US"))
            {
                languageCode = "en-US";
            }
            else if (languageCode.Contains(",cs-CZ"))
            {
                languageCode = "cs-CZ";
            }
            else if (languageCode.Contains(",da-DK"))
            {
                languageCode = "da-DK";
            }
            else if (languageCode.Contains(",nl-NL"))
            {
                languageCode = "nl-NL";
            }
            else if (languageCode.Contains(",fi-FI"))
            {
                languageCode = "fi-FI";
            }
            else if (languageCode.Contains(",fr-FR"))
            {
                languageCode = "fr-FR";
            }
            else if (languageCode.Contains(",de-DE"))
            {
                languageCode = "de-DE";
            }
            else if (languageCode.Contains(",he-IL"))
            {
                languageCode = "he-IL";
            }
            else if (languageCode.Contains(",hu-HU"))
            {
                languageCode = "hu-HU";
            }
            else if (languageCode.Contains(",id-ID"))
            {
                languageCode = "id-ID";
            }
            else if (languageCode.Contains(",it-IT"))
            {
                languageCode = "it-IT";
            }
            else if (languageCode.Contains(",ja-JP"))
            {
                languageCode = "ja-JP";
            }
            else if (languageCode.Contains(",ko-KR"))
            {
                languageCode = "ko-KR";
            }
            else if (languageCode.Contains(",nb-NO"))
            {
                languageCode = "nb-NO";
            }
            else if (languageCode.Contains(",pl-PL"))
            {
                languageCode = "pl-PL";
            }
            else if (languageCode.Contains(",pt-BR"))
            {
                languageCode = "pt-BR";
            }
            else if (languageCode.Contains(",pt-PT"))
            {
                languageCode = "pt-PT";
            }
            else if (languageCode.Contains(",ro-RO"))
            {
                languageCode = "ro-RO";
            }
            else if (languageCode.Contains(",ru-RU"))
            {
                languageCode = "ru-RU";
            }
            else if (languageCode.Contains(",sk-SK"))
            {
                languageCode = "sk-SK";
            }
            else if (languageCode.Contains(",es-ES"))
            {
                languageCode = "es-ES";
            }
            else if (languageCode.Contains(",sv-SE"))
            {
                languageCode = "sv-SE";
            }
            else if (languageCode.Contains(",th-TH"))
            {
                languageCode = "th-TH";
            }
            else if (languageCode.Contains(",tr-TR"))
            {
                languageCode = "tr-TR";
            }
            else if (languageCode.Contains(",uk-UA"))
            {
                languageCode = "uk-UA";
            }
            else if (languageCode.Contains(",vi-VN"))
            {
                languageCode = "vi-VN";
            }
            else if (languageCode.Contains(",el-GR"))
            {
                languageCode = "el-GR";
            }
            else if (languageCode.Contains(",zh-TW"))
            {
                languageCode = "zh-TW";
            }
            else if (languageCode.Contains(",zh-CN"))
            {
                languageCode = "zh-CN";
            }


            // Only these four culture names turn the page right to left. A bare "ar" has already
            // become "ar-SA" above, so it turns the page too.
            if (languageCode == "ar-EG" ||
                languageCode == "ar-AE" ||
                languageCode == "ar-SA" ||
                languageCode == "he-IL")
            {
                this.FlowDirection = FlowDirection.RightToLeft;
            }
            else
            {
                this.FlowDirection = FlowDirection.LeftToRight;
            }

            // Resource.Culture decides which strings the generated resource properties return, and
            // CurrentUICulture covers lookups that use the calling thread's culture.
            Promotion.Resources.Resource.Culture = new System.Globalization.CultureInfo(languageCode);
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(languageCode);
            // Loads the page's XAML again with the new culture in place; the four properties after
            // it are then assigned from the updated resources.
            this.InitializeComponent();
            ServicePromptArea.WarningBarString = Promotion.Resources.Resource.IDS_FuncErrInform_Reboot;
            Sync_LeftPattern.IconFieldTitleName = Promotion.Resources.Resource.CyvaNexText;            
            QuickTipControl.Description = Promotion.Resources.Resource.QuickTip_AppDeals;
            QuickTipControl.AcceptBtnText = Promotion.Resources.Resource.Got_it_Text;
        }
        
        /// <summary>
        /// Receives replies to this page's own requests. Each EventRequestPluginData call passes
        /// EventReceivePluginData as its callback, and the constructor subscribes this method to
        /// that event. A GetPluginImage reply displays the first entry's normal-state image.
        /// QueryStopPlugin and StopPlugin are answered to MainWindow with status OK every time.
        /// Other commands and parse errors are ignored.
        /// </summary>
        public void ReceivePluginDataCallback(int senderID, string receiveData)
        {
            if (receiveData == string.Empty)
                return;

            try
            {
                dynamic MyASUSPluginReceivePluginDataJSON = JToken.Parse(receiveData);
                string Command = (string)MyASUSPluginReceivePluginDataJSON.Command;
                switch (Command)
                {
                    case "GetPluginImage":
                        // Only Parameters[0] is read; a reply with an empty Parameters array
                        // throws, and the catch below swallows it.
                        ShowSelectedPluginImage(MyASUSPluginReceivePluginDataJSON.Parameters[0].ImageNormalPath.ToString());
                        break;
                    case "QueryStopPlugin":
                        {
                            dynamic data = new JObject();
                            data.Command = "QueryStopPlugin";
                            data.Version = "1.0.0.0";
                            data.Parameters = new JArray();

                            JObject obj = new JObject(
                                new JProperty("Status", "OK"));

                            data.Parameters.Add(obj);
                            if (EventRequestPluginData != null)
                            {
                                // The answer is sent with the same callback event, so any reply
                                // from MainWindow comes back into this method.
                                EventRequestPluginData(PluginID, "MainWindow", data.ToString(), EventReceivePluginData);
                            }
                        }
                        break;
                    case "StopPlugin":
                        {
                            dynamic data = new JObject();
                            data.Command = "StopPlugin";
                            data.Version = "1.0.0.0";
                            data.Parameters = new JArray();

                            JObject obj = new JObject(
                                new JProperty("Status", "OK"));

                            data.Parameters.Add(obj);
                            if (EventRequestPluginData != null)
                            {
                                EventRequestPluginData(PluginID, "MainWindow", data.ToString(), EventReceivePluginData);
                            }
                        }
                        break;
                }
            }
            catch (Exception ex) { }


            return;
        }

        /// <summary>
        /// Records the style and theme, swaps the theme dictionary of MainGrid, then passes the
        /// change on to subscribers. Theme 0 selects the light dictionary and every other value
        /// selects the dark one. Dispatcher.Invoke runs the swap synchronously on the UI thread, so
        /// it is applied before subscribers are told.
        /// </summary>
        public void UIThemeChangeCallback(int style, int theme)
        {
            Console.WriteLine("Style = {0}, theme = {1}", style, theme);
            _Style = style;
            _Theme = theme;

            if (theme == 0)//Light theme
            {
                Dispatcher.Invoke(() =>
                {
                    MkThemeSelector.SetCurrentThemeDictionary(MainGrid, new Uri("pack://application:,,,/CyvaNex;component/Themes/LightTheme.xaml"));
                });

            }
            else
            {
                Dispatcher.Invoke(() =>
                {
                    MkThemeSelector.SetCurrentThemeDictionary(MainGrid, new Uri("pack://application:,,,/CyvaNex;component/Themes/DarkTheme.xaml"));
                });
            }

            if (EventPluginUIThemeChange != null)
            {
                EventPluginUIThemeChange(style, theme);
            }
        }

        /// <summary>
        /// Rebuilds m_ChildPluginPath from the config menu entries, keeping an entry only when its
        /// support flag for the current device status is the string "1". For example, with S mode
        /// active, only entries whose supportS is "1" are kept, and a status value the switch does
        /// not cover keeps none. The dictionary is replaced rather than cleared, so entries from an
        /// earlier device status do not carry over.
        /// </summary>
        private void InitChildPluginPath()
        {
            m_ChildPluginPath = new Dictionary<string, string>();

            foreach (var item in configJsonObject.HamburgerMenuMainItem)
            {
                bool isSupport = false;
                switch (this.configDeviceStatus)
                {
                    case MyASUSDeviceStatus.NoService:
                        isSupport = item.supportNoService == "1";
                        break;
                    case MyASUSDeviceStatus.ASUS1000:
                        isSupport = item.supportASUS1000 == "1";
                        break;
                    case MyASUSDeviceStatus.ASUS2018:
                        isSupport = item.supportASUS2018 == "1";
                        break;
                    case MyASUSDeviceStatus.MB:
                        isSupport = item.supportMB == "1";
                        break;
                    case MyASUSDeviceStatus.SMode:
                        isSupport = item.supportS == "1";
                        break;
                }
                if (isSupport)
                {
                    // Keyed by moduleName; a second entry with the same name makes Add throw
                    // ArgumentException.
                    m_ChildPluginPath.Add(item.moduleName, item.dllPath);
                }
            }
            
        }

        /// <summary>
        /// Loads a child's icon on the UI thread and shows it in the left pattern; a null path is
        /// ignored. The Uri constructor needs an absolute path or URI, so a relative path throws
        /// UriFormatException, which reaches the caller through Dispatcher.Invoke.
        /// </summary>
        private void ShowSelectedPluginImage(string ImagePath)
        {
            if (ImagePath == null)
                return;
            Dispatcher.Invoke(() =>
            {
                imSrc = new BitmapImage();
                imSrc.BeginInit();
                imSrc.CacheOption = BitmapCacheOption.None;
                imSrc.UriSource = new Uri(ImagePath);
                imSrc.EndInit();
                Sync_LeftPattern.IconImgSource = imSrc;
            });
        }

        /// <summary>
        /// Moves the tab header strip by changing only the left margin of the HeaderPanel part in
        /// the TabControl template. Thickness is a struct, so it is copied, changed and assigned
        /// back. If the template has no such part or has not been applied yet, the resulting
        /// exception is ignored and the margin stays as it was.
        /// </summary>
        private void SetTabControlLeftMargin(double value)
        {
            try
            {
                TabPanel HeaderPanel = (TabPanel)(PluginMenu.Template.FindName("HeaderPanel", PluginMenu));
                Thickness margin = HeaderPanel.Margin;
                margin.Left = value;
                HeaderPanel.Margin = margin;
            }
            catch(Exception ex)
            {
            }
        }

        /// <summary>
        /// Switches synchronously on the UI thread between the header layout (bShow true) and full
        /// page (false), and records the mode in bFullpage for PromotionPageSizeChanged. Full page
        /// collapses the patterns and background, removes the menu's top margin, and gives the
        /// AppDeals and MessageCenter headers height 0 and takes them out of the tab order. The
        /// header layout restores all of this and shows the patterns only at widths of 640 or more;
        /// tab widths and the header margin are left untouched.
        /// </summary>
        private void ShowHeaderControl(bool bShow)
        {
            this.Dispatcher.Invoke(() =>
            {
                int ActualWidth = (int)this.ActualWidth;
                bFullpage = !bShow;
                if (bShow == true)
                {
                    if (ActualWidth < 640)
                    {
                        Sync_LeftPattern.LeftPatternImgVisibility = Visibility.Collapsed;
                        Sync_LeftPattern.IconImgVisibility = Visibility.Collapsed;
                        backgroundpattern.RightPatternImageVisibility = Visibility.Collapsed;
                        backgroundpattern.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Sync_LeftPattern.LeftPatternImgVisibility = Visibility.Visible;
                        Sync_LeftPattern.IconImgVisibility = Visibility.Visible;
                        backgroundpattern.RightPatternImageVisibility = Visibility.Visible;
                        backgroundpattern.Visibility = Visibility.Visible;
                    }
                    PluginMenu.Margin = new Thickness(0, 56, 0, 0);
                    AppDeals.Height = 40;
                    AppDeals.IsTabStop = true;
                    MessageCenter.Height = 40;
                    MessageCenter.IsTabStop = true;
                    Sync_LeftPattern.IconFieldTitleName = Promotion.Resources.Resource.CyvaNexText;
                }
                else
                {
                    Sync_LeftPattern.LeftPatternImgVisibility = Visibility.Collapsed;
                    Sync_LeftPattern.IconImgVisibility = Visibility.Collapsed;
                    backgroundpattern.RightPatternImageVisibility = Visibility.Collapsed;
                    backgroundpattern.Visibility = Visibility.Collapsed;
                    PluginMenu.Margin = new Thickness(0, 0, 0, 0);
                    AppDeals.Height = 0;
                    AppDeals.IsTabStop = false;
                    MessageCenter.Height = 0;
                    MessageCenter.IsTabStop = false;
                    // The title is cleared in full page and restored from resources in the header
                    // layout.
                    Sync_LeftPattern.IconFieldTitleName = "";
                }
            }, System.Windows.Threading.DispatcherPriority.Send);
            
        }

        /// <summary>
        /// Shows or hides the warning bar through BeginInvoke at Send priority, so the call returns
        /// before the change is applied. The false calls at load and tab switch hide a bar left
        /// showing from before.
        /// </summary>
        private void ShowFunctionFail(bool bShow)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (bShow == true)
                {
                    ServicePromptArea.Visibility = Visibility.Visible;
                }
                else
                {
                    ServicePromptArea.Visibility = Visibility.Collapsed;
                }
            }), System.Windows.Threading.DispatcherPriority.Send);

        }

        /// <summary>
        /// Queues work on the UI thread that selects the tab of the child whose ID is
        /// NewSelectedID, then tells MainWindow that the main UI switched. If several children
        /// share the ID, the last one wins. If none has it, clickPluginName stays empty and no tab
        /// matches unless one has an empty Name, yet the message is still sent.
        /// </summary>
        private void SwitchMainUI(int NewSelectedID)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                
                try
                {
                    ShowFunctionFail(false);

                    string clickPluginName = string.Empty;
                    foreach (var item in m_ChildPlugins)
                    {
                        if(item.GetPluginID() == NewSelectedID)
                        {
                            clickPluginName = item.GetPluginName();
                        }
                    }
                    foreach (TabItem item in PluginMenu.Items)
                    {
                        if (item.Name == clickPluginName)
                        {
                            // Setting SelectedItem raises PluginMenu_SelectionChanged at once;
                            // that handler sends the unclick and click messages and requests the
                            // image. index is then set again from the same selection.
                            PluginMenu.SelectedItem = item;
                            index = PluginMenu.SelectedIndex;
                            PluginMenu.UpdateLayout();
                        }
                    }
                    
                }
                catch (Exception e)
                {
                }
                dynamic data = new JObject();
                data.Command = "SwitchMainUI";
                data.Version = "1.0.0.0";

                if (EventRequestPluginData != null)
                {
                    EventRequestPluginData(PluginID, "MainWindow", data.ToString(), EventReceivePluginData);
                }
            }), System.Windows.Threading.DispatcherPriority.Send);
        }
       
        /// <summary>
        /// Copies each child's display name into the header of the tab with the same Name, and uses
        /// the AppDeals child's display name as the quick tip title. It runs on Loaded, so the
        /// headers follow the culture in effect then; a child with no matching tab changes no
        /// header.
        /// </summary>
        private void UpdateDisplayName()
        {
            foreach (var plugin in m_ChildPlugins)
            {
                foreach (TabItem item in PluginMenu.Items)
                {
                    if(item.Name == plugin.GetPluginName())
                    {
                        item.Header = plugin.GetPluginDisplayName();
                        break;
                    }
                }
                // This check sits outside the tab loop, so the title is set even when the AppDeals
                // child has no tab.
                if(plugin.GetPluginName() == "AppDeals")
                {
                    QuickTipControl.Title = plugin.GetPluginDisplayName();
                }               
            }
        }

        /// <summary>
        /// Collapses every tab, then shows each tab whose Name equals a child's GetPluginName and
        /// puts that child into the tab's Frame. Tabs with no child stay hidden and children with
        /// no tab are left out. The break means each child fills only the first tab that carries
        /// its name.
        /// </summary>
        private void InsertPluginsToMenuStackPanel()
        {
            foreach (TabItem item in PluginMenu.Items)
            {
                item.Visibility = Visibility.Collapsed;
            }

            foreach (var plugin in m_ChildPlugins)
            {
                foreach (TabItem item in PluginMenu.Items)
                {
                    if(item.Name == plugin.GetPluginName())
                    {
                        ((Frame)item.Content).Content = plugin;
                        item.Visibility = Visibility.Visible;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the left icon; PluginMenu_SelectionChanged calls this before asking for the new
        /// child's image, so the previous child's icon does not stay while the reply is pending.
        /// </summary>
        public void ResetPluginImage()
        {
            Sync_LeftPattern.IconImgSource = null;
        }

        /// <summary>
        /// Asks the host for a child's image by addressing PluginCOMMPath, a colon and the child's
        /// name, for example "&lt;path&gt;:AppDeals". The reply comes back through
        /// EventReceivePluginData to ReceivePluginDataCallback, which loads the image; nothing is
        /// sent when no handler is attached.
        /// </summary>
        public void SetPluginImage(IASUSPlugin plugin)
        {
            dynamic data = new JObject();
            data.Command = "GetPluginImage";
            data.Version = "1.0.0.0";
            data.Parameters = new JArray();

            if (EventRequestPluginData != null) {
                EventRequestPluginData(PluginID, 
                    PluginCOMMPath + ":" + plugin.GetPluginName(),
                    data.ToString(),
                    EventReceivePluginData);
            }
        }

        /// <summary>
        /// These Send helpers give a bare command with sender ID 0 straight to the child through
        /// its SetPluginData, without going through the host.
        /// </summary>
        public void SendMenuClickEvent(IASUSPlugin plugin)
        {
            dynamic data = new JObject();
            data.Command = "OnHamburgerButtonClick";
            data.Version = "1.0.0.0";

            plugin.SetPluginData(0, data.ToString());
        }

        /// <summary>
        /// Sent to the previously selected child when another tab is chosen, and first in the
        /// Return key sequence.
        /// </summary>
        public void SendMenuUnClickEvent(IASUSPlugin plugin)
        {
            dynamic data = new JObject();
            data.Command = "OnHamburgerButtonUnClick";
            data.Version = "1.0.0.0";

            plugin.SetPluginData(0, data.ToString());
        }

        /// <summary>
        /// Sent only by the Return key, between the unclick and the click messages.
        /// </summary>
        public void SendMenuFocusEvent(IASUSPlugin plugin)
        {
            dynamic data = new JObject();
            data.Command = "GetFocus";
            data.Version = "1.0.0.0";

            plugin.SetPluginData(0, data.ToString());
        }
       
        /// <summary>
        /// Handles keys only while the AppDeals or MessageCenter header has focus. Left and Right
        /// move from index to the previous or next visible tab, and stay put at either end because
        /// SelectNextVisibleTab then returns its start. Return sends the selected child unclick,
        /// focus and click in that order, then asks for its image again.
        /// </summary>
        private void MenuStackPanel_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var focus_index = index;
            if (!AppDeals.IsFocused &&
                !MessageCenter.IsFocused)
            {
                return;
            }

            if (e.Key == Key.Right || e.Key == Key.Left)
            {
                if (e.Key == Key.Right)
                {
                    focus_index = SelectNextVisibleTab(index, true);
                }
                if (e.Key == Key.Left)
                {
                    focus_index = SelectNextVisibleTab(index, false);
                }


                // With index at -1, because no tab has been handled yet, the result is forced to 0
                // whichever arrow key was pressed.
                if (index < 0) focus_index = 0;
                if (index > PluginMenu.Items.Count - 1) focus_index = PluginMenu.Items.Count - 1;

                PluginMenu.SelectedIndex = focus_index;
                PluginMenu.UpdateLayout();



            }
            if (e.Key == Key.Return)
            {

                SendMenuUnClickEvent(SelectedChildPlugin);
                SendMenuFocusEvent(SelectedChildPlugin);
                SendMenuClickEvent(SelectedChildPlugin);
                SetPluginImage(SelectedChildPlugin);
            }
        }

        /// <summary>
        /// Returns the index of the nearest visible tab after start when bincrease is true, or
        /// before start when it is false; when there is none it returns start. Example with four
        /// tabs where only 0 and 2 are visible: start -1 upward gives 0, start 0 upward gives 2,
        /// start 2 upward gives 2, and start 2 downward gives 0.
        /// </summary>
        private int SelectNextVisibleTab(int start, bool bincrease)
        {
            int resultIdx = start;
            // The loop bound depends on direction: upward it stops at Items.Count, downward below
            // 0. So start 0 downward checks nothing and returns 0.
            for (int idx = start + (bincrease ? 1 : -1);
                bincrease ? idx < PluginMenu.Items.Count : idx >= 0;
                idx += (bincrease ? 1 : -1))
            {
                if ((PluginMenu.Items[idx] as TabItem).Visibility == Visibility.Visible)
                {
                    resultIdx = idx;
                    break;
                }
            }
            return resultIdx;
        }

        /// <summary>
        /// Runs when the selected tab changes. It skips a reselection of the tab already handled
        /// and any out-of-range index such as -1. Otherwise it records the new index, sends unclick
        /// to the previous child and clears the icon. It then finds the child named like the tab,
        /// sends it click and requests its image. If no child matches, SelectedChildPlugin keeps
        /// the previous child.
        /// </summary>
        private void PluginMenu_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (PluginMenu.SelectedIndex == index)
                return;
            if ((PluginMenu.SelectedIndex < 0) || (PluginMenu.SelectedIndex > PluginMenu.Items.Count - 1))
                return;
            index = PluginMenu.SelectedIndex;
            if (SelectedChildPlugin != null)
            {
                SendMenuUnClickEvent(SelectedChildPlugin);
            }

            ResetPluginImage();
            var selectedItem = PluginMenu.SelectedItem as TabItem;
            // The tab Name is the key that ties a tab to a child's GetPluginName, as in
            // InsertPluginsToMenuStackPanel.
            var selectedName = selectedItem.Name;
           
            foreach (var plugin in m_ChildPlugins)
            {
                if(plugin.GetPluginName() == selectedName)
                {
                    SelectedChildPlugin = plugin;
                    SendMenuClickEvent(plugin);
                    SetPluginImage(plugin);
                    break;
                }
            }
        }

        /// <summary>
        /// Hides the quick tip grid; no code in this class shows it again.
        /// </summary>
        private void QuickTips_AcceptButton_Click(object sender, RoutedEventArgs e)
        {
            QuickTipsGrid.Visibility = Visibility.Collapsed;
        }
    }
}

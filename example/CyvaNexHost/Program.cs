/*
 * Runs the CyvaNex plug-in in a WPF window, standing in for its host. MEF composes the one
 * IASUSPlugin export from CyvaNex.dll in the executable's folder. Main then gives it, in order,
 * its ID and communication path, a request handler, the device status, child plug-ins built from
 * the plug-in's own list, a theme and a language. Command-line arguments choose the device, theme
 * and language. When the window closes, the plug-in is sent QueryStopPlugin and then StopPlugin.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using ASUSPluginInterface;
using ChildPlugins;
using Newtonsoft.Json.Linq;

namespace CyvaNexHost
{
    //Does the MyASUS host's part: loads the CyvaNex plug-in through MEF and sets it going in a window
    class Program
    {
        /// <summary>
        /// WPF needs a single-threaded apartment; without it, constructing the Application or
        /// Window throws.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Creating the Application first means Application.Current is already set when the
            // plug-in is composed and configured.
            Application app = new Application();
            string folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // The search pattern limits the catalog to CyvaNex.dll in the executable's folder, so
            // no other assembly there is scanned.
            CompositionContainer container = new CompositionContainer(new DirectoryCatalog(folder, "CyvaNex.dll"));
            // MEF throws unless exactly one IASUSPlugin export is found.
            IASUSPlugin page = container.GetExportedValue<IASUSPlugin>();

            // The hosted plug-in takes ID 1; its children are numbered from 2.
            page.SetPluginID(1);
            page.SetPluginCOMMPath("MyASUS");
            // Every request is logged, but only GetPluginImage is answered. The callback is never
            // invoked for other commands, and a jsonArg that is not a JSON object makes
            // JObject.Parse throw inside the plug-in's call.
            page.EventRequestPluginData += (senderID, target, jsonArg, callback) =>
            {
                Console.WriteLine("{0} -> {1}: {2}", senderID, target, jsonArg);
                dynamic request = JObject.Parse(jsonArg);
                if (request.Command == "GetPluginImage")
                {
                    dynamic image = new JObject();
                    image.ImageNormalPath = Path.Combine(folder, "Assets", "asus_ico_promote_s.png");
                    dynamic answer = new JObject();
                    answer.Command = "GetPluginImage";
                    answer.Parameters = new JArray();
                    answer.Parameters.Add(image);
                    // The reply looks like
                    // {"Command":"GetPluginImage","Parameters":[{"ImageNormalPath":"<folder>/Assets/asus_ico_promote_s.png"}]},
                    // sent as sender 0.
                    callback(0, answer.ToString());
                }
            };

            //Device: a MyASUSDeviceStatus number, or S for S mode
            string device = args.Length > 0 ? args[0] : ((int)MyASUSDeviceStatus.ASUS2018).ToString();
            // Example: argument "S" gives SMode 1 and Device 4 (MyASUSDeviceStatus.SMode). With no
            // argument, the default "2" gives SMode 0 and Device 2. Any other non-numeric text
            // makes int.Parse throw.
            dynamic deviceStatus = new JObject();
            deviceStatus.SMode = device == "S" ? 1 : 0;
            deviceStatus.Device = device == "S" ? (int)MyASUSDeviceStatus.SMode : int.Parse(device);
            dynamic data = new JObject();
            data.Command = "AsusDeviceStatus";
            data.Version = "1.0.0.0";
            data.Parameters = new JArray();
            data.Parameters.Add(deviceStatus);
            page.SetPluginData(0, data.ToString());

            // The result must be a JSON object whose Parameters array holds objects with a
            // PluginPath. An empty or non-JSON string makes JObject.Parse throw.
            string childPluginPath = page.GetChildPluginPath();
            Console.WriteLine(childPluginPath);
            List<IASUSPlugin> childPlugins = new List<IASUSPlugin>();
            foreach (JObject entry in JObject.Parse(childPluginPath)["Parameters"])
            {
                // The DLL at PluginPath is not loaded; a ChildPlugin named after the file is made
                // instead, so "AppDeals.dll" becomes a page named "AppDeals".
                IASUSPlugin child = new ChildPlugin(Path.GetFileNameWithoutExtension((string)entry["PluginPath"]));
                // IDs follow list order: the first child gets 2, the second 3.
                child.SetPluginID(childPlugins.Count + 2);
                childPlugins.Add(child);
            }
            page.SetChildPlugin(childPlugins);

            // The theme comes from the second argument, default 0; the style is always passed as
            // 0.
            page.UIThemeChangeCallback(0, args.Length > 1 ? int.Parse(args[1]) : 0);
            // The language code comes from the third argument, default "en".
            page.LanguageChangeCallback(null, args.Length > 2 ? args[2] : "en");

            // Wrapping the plug-in in a Frame lets it be shown whether or not it is a WPF Page,
            // which cannot be a Window's direct content.
            Window window = new Window
            {
                Title = page.GetPluginDisplayName(),
                Width = 960,
                Height = 640,
                Content = new Frame { Content = page }
            };
            // The query and the stop are sent in that order, and any answer to them is ignored.
            window.Closed += (sender, e) =>
            {
                page.ReceivePluginDataCallback(0, "{\"Command\":\"QueryStopPlugin\"}");
                page.ReceivePluginDataCallback(0, "{\"Command\":\"StopPlugin\"}");
            };
            // Run blocks until the window closes, and Main returns after that.
            app.Run(window);
        }
    }
}

// Does the host's part for the Feeds plug-in: opens the stand-in main window, aims its camera,
// loads the plug-in and unloads it when the window closes.
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using FenbeRa.WWPlugins.Feeds;
using WorldWind;

namespace FeedsHost
{
    static class Program
    {
        /// <summary>
        /// Arguments: latitude, longitude (degrees) and altitude (metres) of the camera.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            double[] view = { 0, 0, 10000000 };
            for (int i = 0; i < args.Length && i < view.Length; i++)
            {
                view[i] = double.Parse(args[i], CultureInfo.InvariantCulture);
            }

            MainApplication application = new MainApplication();
            application.WorldWindow.DrawArgs.WorldCamera.SetPosition(view[0], view[1], view[2]);

            FeedsPlugin plugin = new FeedsPlugin();
            plugin.PluginLoad(application, Path.GetDirectoryName(typeof(FeedsPlugin).Assembly.Location));
            application.FormClosing += delegate { plugin.PluginUnload(); };

            Application.Run(application);
        }
    }
}

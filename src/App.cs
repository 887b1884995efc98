using System;
using System.Linq;
using System.Windows;
using CefSharp;
using CefSharp.Wpf;
using GarleVan.Configuration;
using GarleVan.Guard;
using GarleVan.Settings;
using GarleVan.Terminal;
using GarleVan.Terminal.APIs;

namespace GarleVan
{
    /// <summary>
    /// Holds the configuration that every part reads, and starts the program. A plain static class,
    /// so that the APIs can load it without WPF.
    /// </summary>
    public static class App
    {
        public static Config Config { get; } = ConfigFile.LoadOrDefault();

        /// <summary>
        /// --config opens the settings; a guarded launch runs the guard, which restarts the kiosk
        /// as its child; otherwise the kiosk itself.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            var application = new Application();
            Window window;
            if (args.Contains(SettingsWindow.Argument))
            {
                window = new SettingsWindow();
            }
            else if (Config.Launch.Guarded && !args.Contains(Guard.Service.Guard.Argument))
            {
                window = new GuardWindow();
            }
            else
            {
                var settings = new CefSettings();
                if (!string.IsNullOrEmpty(Config.Browser.UserAgent))
                {
                    settings.UserAgent = Config.Browser.UserAgent;
                }
                if (Config.Browser.DisableWebSecurity)
                {
                    settings.CefCommandLineArgs.Add("disable-web-security", "1");
                }
                Cef.Initialize(settings);
                PaymentAPI.Setup();
                window = new MainWindow();
            }
            application.Run(window);
        }
    }
}

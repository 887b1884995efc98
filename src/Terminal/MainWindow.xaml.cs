using System.Windows;
using System.Windows.Input;
using GarleVan.Terminal.ViewModels;

namespace GarleVan.Terminal
{
    /// <summary>
    /// The kiosk's full-screen window: the browser, with the lock image over it while locked.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            // AppVm locks on start, so it comes before the BrowserVm, whose reply to a lock needs
            // the browser.
            var app = new AppVm();
            DataContext = app;
            InitializeComponent();
            var browser = new BrowserVm();
            Browser.DataContext = browser;
            Lock.DataContext = new LockVm();
            Topmost = App.Config.Launch.Topmost;

            // Any input restarts the idle countdown.
            PreviewMouseDown += (sender, e) => app.UserInteractionCommand.Execute(null);
            PreviewTouchDown += (sender, e) => app.UserInteractionCommand.Execute(null);
            PreviewKeyDown += (sender, e) =>
            {
                app.UserInteractionCommand.Execute(null);
                if (e.Key == Key.F12)
                {
                    app.DevToolsCommand.Execute(null);
                }
            };
            Closed += (sender, e) => browser.UnloadCommand.Execute(null);
        }
    }
}

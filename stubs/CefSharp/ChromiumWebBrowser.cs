// Stand-in for CefSharp.Wpf's browser control (a renderer, not rebuilt here): it shows the address
// it was asked to load instead of the page, and keeps the handlers and objects it is given.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    public class CefSettings
    {
        public string UserAgent { get; set; }
        public IDictionary<string, string> CefCommandLineArgs { get; } = new Dictionary<string, string>();
    }

    public class VirtualKeyboardRequestedEventArgs : EventArgs
    {
        public Enums.TextInputMode TextInputMode { get; set; }
    }

    public class ChromiumWebBrowser : ContentControl, IWebBrowser, IBrowserHost
    {
        /// <summary>
        /// Holds the control itself, so that a view can hand it to its view model with a
        /// OneWayToSource binding.
        /// </summary>
        public static readonly DependencyProperty WebBrowserProperty =
            DependencyProperty.Register(nameof(WebBrowser), typeof(IWebBrowser), typeof(ChromiumWebBrowser));

        public IWebBrowser WebBrowser
        {
            get => (IWebBrowser)GetValue(WebBrowserProperty);
            set => SetValue(WebBrowserProperty, value);
        }

        public IRequestHandler RequestHandler { get; set; }
        public IDownloadHandler DownloadHandler { get; set; }
        public ILifeSpanHandler LifeSpanHandler { get; set; }
        public IContextMenuHandler MenuHandler { get; set; }
        public IDialogHandler DialogHandler { get; set; }
        public IJsDialogHandler JsDialogHandler { get; set; }
        public IRenderProcessMessageHandler RenderProcessMessageHandler { get; set; }

        public JavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptObjectRepository();

        public event EventHandler<VirtualKeyboardRequestedEventArgs> VirtualKeyboardRequested;
        public event EventHandler<LoadErrorEventArgs> LoadError;
        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        /// <summary>
        /// Set once the XAML has applied its bindings, so a OneWayToSource binding passes it on.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            SetCurrentValue(WebBrowserProperty, this);
        }

        public void Load(string url)
        {
            Dispatcher.BeginInvoke(new Action(() => Content = url));
        }

        public IBrowserHost GetBrowserHost() => this;

        void IBrowserHost.SendKeyEvent(int message, int wParam, int lParam)
        {
        }

        public void ShowDevTools()
        {
        }

        public DevToolsClient GetDevToolsClient() => new DevToolsClient();
    }
}

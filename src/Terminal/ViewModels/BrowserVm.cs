/*
 * Controls the embedded browser that shows the configured start page. Assigning WebBrowser
 * installs restrictive handlers, exposes the payment, scan and parking meter objects to page
 * script, and navigates home after clearing cache and cookies. Key presses from the on-screen
 * keyboard are replayed into the browser as key events, and the page's virtual keyboard requests
 * toggle ShowKeyboard. Lock requests from the messenger are refused while a payment or scan is
 * busy; otherwise they reset the browser to the start page. Unload disposes the APIs and stops
 * message delivery.
 */
using CefSharp.Wpf;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using GarleVan.Terminal.APIs;
using GarleVan.Terminal.BrowserHandlers;
using GarleVan.Terminal.Controls;
using GarleVan.Terminal.Messages;
using GarleVan.Utils;
using System;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;

using CefSharp;
using CefSharp.Event;
using CefSharp.ModelBinding;
using NLog;

namespace GarleVan.Terminal.ViewModels
{
    class BrowserVm : ObservableObject
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Win32 message and virtual-key codes passed to SendKeyEvent as message type and key code.
        /// </summary>
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;
        private const int WM_CHAR = 0x0102;
        private const int VK_BACK = 0x08;
        private const int VK_RETURN = 0x0D;

        private bool _showKeyboard;

        public bool ShowKeyboard {
            get => _showKeyboard;
            set => SetProperty(ref _showKeyboard, value);
        }

        private bool _hasError;
        public bool HasError {
            get => _hasError;
            set => SetProperty(ref _hasError, value);
        }

        private ChromiumWebBrowser _browser;
        public ChromiumWebBrowser WebBrowser {
            get => _browser;
            // Each assignment runs SetupBrowser, which returns at once for null; key presses,
            // locks and DevTools all use the browser set here.
            set {
                _browser = value;
                SetupBrowser();
            }
        }

        public RelayCommand<KeyEventArg> KeyCommand { get; }

        public RelayCommand UnloadCommand { get; }

        private PaymentAPI _paymentAPI;
        private ScanAPI _scanAPI;
        private ParkingMeterAPI _parkingMeterAPI;


        public BrowserVm()
        {
            KeyCommand = new RelayCommand<KeyEventArg>(OnKey);
            UnloadCommand = new RelayCommand(Unload);

            _paymentAPI = new PaymentAPI();
            _scanAPI = new ScanAPI();
            _parkingMeterAPI = new ParkingMeterAPI();

            WeakReferenceMessenger.Default.Register<BrowserVm, DevToolsMessage>(this, (x, e) => x.DevTools());
            // The reply carries Lock's result back to the sender, which locks only when it is
            // true.
            WeakReferenceMessenger.Default.Register<BrowserVm, LockReadyMessage>(this, (x, e) => e.Reply(x.Lock()));
        }

        private void OnKey(KeyEventArg arg)
        {
            if (arg.Char is char c)
            {
                // A character goes as key down, WM_CHAR and key up; the down and up messages carry
                // key code 0, so the character itself arrives only through WM_CHAR.
                WebBrowser.GetBrowserHost().SendKeyEvent(WM_KEYDOWN, 0, 0);
                WebBrowser.GetBrowserHost().SendKeyEvent(WM_CHAR, c, 0);
                WebBrowser.GetBrowserHost().SendKeyEvent(WM_KEYUP, 0, 0);
            }
            else if (arg.ControlKey is Key key)
            {
                switch (key)
                {
                    // Back and Return have no character, so they go as down and up with their
                    // virtual-key codes; other control keys are ignored.
                    case Key.Back:
                        WebBrowser.GetBrowserHost().SendKeyEvent(WM_KEYDOWN, VK_BACK, 0);
                        WebBrowser.GetBrowserHost().SendKeyEvent(WM_KEYUP, VK_BACK, 0);
                        break;

                    case Key.Return:
                        WebBrowser.GetBrowserHost().SendKeyEvent(WM_KEYDOWN, VK_RETURN, 0);
                        WebBrowser.GetBrowserHost().SendKeyEvent(WM_KEYUP, VK_RETURN, 0);
                        break;
                }
            }
        }

        private void Unload()
        {
            _paymentAPI?.Dispose();
            _scanAPI?.Dispose();

            // After this, DevTools and lock messages no longer reach this instance, and a lock
            // request gets no reply, which the locking side treats as permission.
            WeakReferenceMessenger.Default.UnregisterAll(this);
        }

        private void DevTools()
        {
            Logger.Debug("Try open DevTools");

            if (App.Config.Browser.AllowDevTools)
            {
                WebBrowser?.ShowDevTools();
            }
        }

        private bool Lock()
        {
            // Refusing while a payment or scan is busy keeps the page from being reset partway
            // through; the lock is retried on the next idle tick.
            if (_paymentAPI.InAction || _scanAPI.InAction)
            {
                Logger.Debug("Lock disallow");
                return false;
            }
            else
            {
                // GoHome is async void, so true is returned before clearing and navigation have
                // finished.
                GoHome();
                return true;
            }
        }

        void SetupBrowser()
        {
            if (WebBrowser == null)
                return;

            Logger.Debug("SetupBrowser");

            // With these handlers, downloads are refused, popups load in this browser, and native
            // file and script dialogs never appear.
            WebBrowser.RequestHandler = new RequestHandler();
            WebBrowser.DownloadHandler = new DownloadHandler();
            WebBrowser.LifeSpanHandler = new LifeSpanHandler();
            WebBrowser.MenuHandler = new MenuHandler();

            WebBrowser.DialogHandler = new DialogHandler();
            WebBrowser.JsDialogHandler = new JsDialogHandler();
            WebBrowser.RenderProcessMessageHandler = new RenderProcessMessageHandler();

            //ATTENTION: VirtualKeyboardRequested - "///WPF only event". Do not use in CefSharpOffscreen!
            WebBrowser.VirtualKeyboardRequested += WebBrowser_VirtualKeyboardRequested;

            WebBrowser.LoadError += WebBrowser_LoadError;
            WebBrowser.FrameLoadEnd += WebBrowser_FrameLoadEnd;

            // The true argument registers each object for asynchronous binding, so page script
            // receives promises from its method calls.
            WebBrowser.JavascriptObjectRepository.Register("PaymentApi", _paymentAPI, true, new BindingOptions { Binder = new DefaultBinder(), MethodInterceptor = new MethodInterceptor() });
            WebBrowser.JavascriptObjectRepository.Register("ScanApi", _scanAPI, true, new BindingOptions { Binder = new DefaultBinder(), MethodInterceptor = new MethodInterceptor() });
            WebBrowser.JavascriptObjectRepository.Register("ParkingMeterApi", _parkingMeterAPI, true, new BindingOptions { Binder = new DefaultBinder(), MethodInterceptor = new MethodInterceptor() });
            WebBrowser.JavascriptObjectRepository.ObjectsBoundInJavascript += JavascriptObjectRepository_ObjectsBoundInJavascript;

            GoHome();
        }

        private void JavascriptObjectRepository_ObjectsBoundInJavascript(object sender, JavascriptBindingMultipleCompleteEventArgs e)
        {
            Logger.Debug("ObjectsBoundInJavascript {0}", string.Join(",", e.ObjectNames));
        }

        private void WebBrowser_FrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
        }

        private void WebBrowser_LoadError(object sender, LoadErrorEventArgs e)
        {
            Logger.Debug("WebBrowser_LoadError {0} : {1}", e.ErrorCode, e.ErrorText);

            // Only a main-frame failure shows the error state; failures in subframes are just
            // logged. The flag is set through the dispatcher because this event is raised off the
            // UI thread.
            if (e.Frame.IsMain)
            {
                UiHelper.Dispatcher.Invoke(() => HasError = true);
            }
        }

        private async void GoHome()
        {
            Logger.Debug("GoHome");

            // Clearing ends before the load so the next user does not inherit the previous
            // session's cookies or cache.
            await WebBrowser.GetDevToolsClient().Network.ClearBrowserCacheAsync();
            await WebBrowser.GetDevToolsClient().Network.ClearBrowserCookiesAsync();

            WebBrowser.Load(App.Config.Browser.Url);

            // HasError is cleared once the load is requested; a later main-frame LoadError sets it
            // again.
            HasError = false;
        }

        private void WebBrowser_VirtualKeyboardRequested(object sender, VirtualKeyboardRequestedEventArgs e)
        {
            UiHelper.Dispatcher.Invoke(() =>
            {
                // None means the page needs no virtual keyboard, so it hides; any other input mode
                // shows it.
                if (e.TextInputMode == CefSharp.Enums.TextInputMode.None)
                    ShowKeyboard = false;
                else
                    ShowKeyboard = true;
            } );
        }
    }
}

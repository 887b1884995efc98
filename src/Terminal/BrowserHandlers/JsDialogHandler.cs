using CefSharp;
using CefSharp.Enums;
using NLog;

namespace GarleVan.Terminal.BrowserHandlers
{
    class JsDialogHandler : IJsDialogHandler
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The native leave-page dialog is suppressed and the page is left, as if the user had
        /// agreed, so a navigation or reload goes on.
        /// </summary>
        public bool OnBeforeUnloadDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string messageText, bool isReload, IJsDialogCallback callback)
        {
            Logger.Debug($"OnBeforeUnloadDialog");

            callback.Continue(true);
            return true;
        }

        public void OnDialogClosed(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
            Logger.Debug($"OnDialogClosed");
        }

        /// <summary>
        /// Native alert, confirm and prompt windows never appear: each is answered at once as
        /// dismissed, so confirm gives false and prompt null, and the page's script goes on.
        /// </summary>
        public bool OnJSDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, CefJsDialogType dialogType, string messageText, string defaultPromptText, IJsDialogCallback callback, ref bool suppressMessage)
        {
            Logger.Debug($"OnJSDialog");

            callback.Continue(false);
            return true;
        }

        public void OnResetDialogState(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
            Logger.Debug($"OnResetDialogState");
        }
    }
}

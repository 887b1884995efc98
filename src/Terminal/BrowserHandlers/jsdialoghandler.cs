using CefSharp;
using CefSharp.Enums;
using NLog;

namespace GarleVan.Terminal.BrowserHandlers
{
    class JsDialogHandler : IJsDialogHandler
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returning true without invoking the callback suppresses the native leave-page dialog.
        /// </summary>
        public bool OnBeforeUnloadDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string messageText, bool isReload, IJsDialogCallback callback)
        {
            Logger.Debug($"OnBeforeUnloadDialog");

            return true;
        }

        public void OnDialogClosed(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
            Logger.Debug($"OnDialogClosed");
        }

        /// <summary>
        /// Returning true without calling the callback prevents native alert, confirm and prompt
        /// windows from appearing.
        /// </summary>
        public bool OnJSDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, CefJsDialogType dialogType, string messageText, string defaultPromptText, IJsDialogCallback callback, ref bool suppressMessage)
        {
            Logger.Debug($"OnJSDialog");

            return true;
        }

        public void OnResetDialogState(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
            Logger.Debug($"OnResetDialogState");
        }
    }
}

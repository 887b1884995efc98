/*
 * Keeps all browsing in one browser window: a popup request becomes a navigation of the existing
 * browser, and the other lifetime callbacks only log.
 */
using CefSharp;
using NLog;

namespace GarleVan.Terminal.BrowserHandlers
{
    class LifeSpanHandler : ILifeSpanHandler
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public bool DoClose(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
            Logger.Debug($"DoClose");

            return false;
        }

        public void OnAfterCreated(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
            Logger.Debug($"OnAfterCreated");
        }

        public void OnBeforeClose(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
            Logger.Debug($"OnBeforeClose");
        }

        public bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser)
        {
            Logger.Debug($"OnBeforePopup");

            // The popup's target page replaces the current page instead of opening a new window.
            // Returning true cancels the popup itself, and newBrowser must still be assigned
            // because it is an out parameter.
            chromiumWebBrowser.Load(targetUrl);
            newBrowser = null;

            return true;
        }
    }
}

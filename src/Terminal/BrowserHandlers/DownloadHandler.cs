/*
 * Blocks file downloads in the embedded browser. CanDownload answers false for every URL, so the
 * browser does not start a download, and the other two callbacks only write a debug log entry.
 */
using CefSharp;
using NLog;

namespace GarleVan.Terminal.BrowserHandlers
{
    class DownloadHandler : IDownloadHandler
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public bool CanDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, string url, string requestMethod)
        {
            Logger.Debug($"CanDownload");
            // False refuses the download whatever the URL or request method.
            return false;
        }

        public bool OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            Logger.Debug($"OnBeforeDownload");
            return false;
        }

        public void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback)
        {
            Logger.Debug($"OnDownloadUpdated");
        }
    }
}

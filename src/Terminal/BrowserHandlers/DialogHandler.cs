/*
 * Keeps native file pickers from appearing: each file dialog request is logged, cancelled through
 * the callback and reported as handled, so the page sees that no file was chosen.
 */
using CefSharp;
using NLog;
using System.Collections.Generic;

namespace GarleVan.Terminal.BrowserHandlers
{
    class DialogHandler : IDialogHandler
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public bool OnFileDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, CefFileDialogMode mode, string title, string defaultFilePath, IReadOnlyCollection<string> acceptFilters, IReadOnlyCollection<string> acceptExtensions, IReadOnlyCollection<string> acceptDescriptions, IFileDialogCallback callback)
        {
            Logger.Debug($"OnFileDialog");

            callback.Cancel();
            return true;
        }
    }
}

/*
 * Gives each CefSharp handler the kiosk hands its browser a minimal browser or callback that
 * records what it was asked, then checks the answer. Popups are sent into the same browser, and
 * downloads, context menus and file dialogs are refused. Page dialogs are settled at once, and a
 * navigation posts a UserInteractionMessage on the shared default messenger.
 */
using CefSharp;
using CommunityToolkit.Mvvm.Messaging;
using GarleVan.Terminal.BrowserHandlers;
using GarleVan.Terminal.Messages;
using Xunit;

namespace GarleVan.Tests
{
    /// <summary>
    /// What the kiosk lets a page do, through the handlers it gives the browser.
    /// </summary>
    public class BrowserHandlerTests
    {
        /// <summary>
        /// Implements only Load and records the last URL, so the popup test can see where the page
        /// was sent.
        /// </summary>
        private class Browser : IWebBrowser
        {
            public string Loaded;
            public void Load(string url) => Loaded = url;
        }

        /// <summary>
        /// One class serves as both the context-menu callback and the file-dialog callback.
        /// Cancelled shows that the handler dismissed the request instead of leaving it open.
        /// </summary>
        private class Callback : IRunContextMenuCallback, IFileDialogCallback
        {
            public bool Cancelled;
            public void Cancel() => Cancelled = true;
        }

        [Fact]
        public void APopupLoadsInTheSameBrowser()
        {
            var browser = new Browser();
            bool noJavascriptAccess = false;

            // Returning true from OnBeforePopup stops CefSharp from opening a new window. The
            // popup URL must instead have gone to Load on the same browser, and no popup browser
            // is handed back.
            Assert.True(new LifeSpanHandler().OnBeforePopup(browser, null, null, "https://pay.example/", null, default, true, null, null, null, ref noJavascriptAccess, out var popup));

            Assert.Equal("https://pay.example/", browser.Loaded);
            Assert.Null(popup);
        }

        [Fact]
        public void DownloadsMenusAndFileDialogsAreRefused()
        {
            Assert.False(new DownloadHandler().CanDownload(null, null, "https://pay.example/file.pdf", "GET"));
            Assert.False(new DownloadHandler().OnBeforeDownload(null, null, null, null));

            var menu = new Callback();
            Assert.True(new MenuHandler().RunContextMenu(null, null, null, null, null, menu));
            Assert.True(menu.Cancelled);

            var dialog = new Callback();
            Assert.True(new DialogHandler().OnFileDialog(null, null, default, "Open", null, null, null, null, dialog));
            Assert.True(dialog.Cancelled);
        }

        private class DialogCallback : IJsDialogCallback
        {
            /// <summary>
            /// Nullable, so a handler that never calls Continue leaves null and fails both asserts
            /// instead of reading as false.
            /// </summary>
            public bool? Success;
            public void Continue(bool success, string userInput = "") => Success = success;
        }

        [Fact]
        public void PageDialogsAreAnsweredAtOnceAndLeavingThePageGoesOn()
        {
            bool suppress = false;
            var alert = new DialogCallback();
            Assert.True(new JsDialogHandler().OnJSDialog(null, null, "https://pay.example/", default, "Sure?", null, alert, ref suppress));
            // Continue(false) answers the alert or confirm as declined, with nothing shown.
            Assert.False(alert.Success);

            var unload = new DialogCallback();
            Assert.True(new JsDialogHandler().OnBeforeUnloadDialog(null, null, "Leave?", true, unload));
            Assert.True(unload.Success);
        }

        [Fact]
        public void ANavigationCountsAsUserInteraction()
        {
            var recipient = new object();
            int interactions = 0;
            // The default messenger is shared by the whole test run, so the handler is registered
            // under a private recipient and removed in the finally block.
            WeakReferenceMessenger.Default.Register<UserInteractionMessage>(recipient, (r, m) => interactions++);
            try
            {
                // Returning false from OnBeforeBrowse lets the navigation go ahead. The same call
                // must also send exactly one UserInteractionMessage.
                Assert.False(new RequestHandler().OnBeforeBrowse(null, null, null, null, false, false));
                Assert.Equal(1, interactions);
            }
            finally
            {
                WeakReferenceMessenger.Default.UnregisterAll(recipient);
            }
        }
    }
}

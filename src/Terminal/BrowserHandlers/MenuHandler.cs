/*
 * Suppresses the browser's right-click context menu: each callback logs its call, and
 * RunContextMenu claims the menu and then cancels it.
 */
using CefSharp;
using NLog;


namespace GarleVan.Terminal.BrowserHandlers
{
	class MenuHandler : IContextMenuHandler
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		public void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
		{
			Logger.Debug(nameof(OnBeforeContextMenu));
		}

		/// <summary>
		/// Returning true marks the command as handled, so the browser runs no default action for
		/// it.
		/// </summary>
		public bool OnContextMenuCommand(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags)
		{
			Logger.Debug(nameof(OnContextMenuCommand));
			return true;
		}

		public void OnContextMenuDismissed(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame)
		{
			Logger.Debug(nameof(OnContextMenuDismissed));
		}

		public bool RunContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback)
		{
			Logger.Debug(nameof(RunContextMenu));
			// Cancelling the callback after claiming the display with true leaves nothing shown,
			// so no context menu ever appears.
			callback.Cancel();
			return true;
		}
	}
}

/*
 * Binds the host's registered .NET objects into each new JavaScript context and logs
 * render-process events and uncaught script errors.
 */
using CefSharp;
using NLog;
using System;

namespace GarleVan.Terminal.BrowserHandlers
{
	class RenderProcessMessageHandler : IRenderProcessMessageHandler
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		public void OnContextCreated(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame)
		{
			Logger.Debug(nameof(OnContextCreated));
			// Runs for each new script context, so objects are bound again after every navigation;
			// the continuation only logs the script's success flag, message and result once
			// evaluation finishes.
			frame.EvaluateScriptAsync("(async function() {await CefSharp.BindObjectAsync(); console.log('CefSharp.ObjectsBound')})();", scriptUrl: "about:blank")
				.ContinueWith(t => Logger.Debug("OnContextCreated Script {0} {1} {2}", t.Result.Success, t.Result.Message, t.Result.Result));
		}

		public void OnContextReleased(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame)
		{
			Logger.Debug(nameof(OnContextReleased));
		}

		public void OnFocusedNodeChanged(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IDomNode node)
		{
		}

		public void OnUncaughtException(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, JavascriptException exception)
		{
			Logger.Error("OnUncaughtException {0}", exception);
		}
	}
}

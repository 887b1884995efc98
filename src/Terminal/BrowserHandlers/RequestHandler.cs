/*
 * Keeps the browser's default request handling while logging each callback, except that
 * navigations are announced to the app as user interaction and requests to open URLs from a tab
 * are refused.
 */
using CefSharp;
using CommunityToolkit.Mvvm.Messaging;
using GarleVan.Terminal.Messages;
using NLog;
using System.Security.Cryptography.X509Certificates;

namespace GarleVan.Terminal.BrowserHandlers
{
	class RequestHandler : IRequestHandler
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		public bool GetAuthCredentials(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback)
		{
			Logger.Debug(nameof(GetAuthCredentials));
			// Returning false cancels the authentication request, so no credentials are supplied.
			return false;
		}

		public IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling)
		{
			Logger.Debug($"{nameof(GetResourceRequestHandler)}");
			// Null leaves resource loading to default handling, with no per-request interception.
			return null;
		}

		public bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect)
		{
			Logger.Debug(nameof(OnBeforeBrowse));
			// Each navigation, redirects included, sends a UserInteractionMessage through the
			// weak-reference messenger so subscribers can treat it as activity; returning false
			// lets the navigation go ahead.
			WeakReferenceMessenger.Default.Send(new UserInteractionMessage());
			return false;
		}

		public bool OnCertificateError(IWebBrowser chromiumWebBrowser, IBrowser browser, CefErrorCode errorCode, string requestUrl, ISslInfo sslInfo, IRequestCallback callback)
		{
			Logger.Debug(nameof(OnCertificateError));
			// Returning false cancels the request when a certificate error occurs.
			return false;
		}

		public void OnDocumentAvailableInMainFrame(IWebBrowser chromiumWebBrowser, IBrowser browser)
		{
			Logger.Debug(nameof(OnDocumentAvailableInMainFrame));
		}

		public bool OnOpenUrlFromTab(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, WindowOpenDisposition targetDisposition, bool userGesture)
		{
			Logger.Debug(nameof(OnOpenUrlFromTab));
			// Returning true cancels opening the URL in a new tab or window, so browsing stays in
			// this view.
			return true;
		}

		public void OnRenderProcessTerminated(IWebBrowser chromiumWebBrowser, IBrowser browser, CefTerminationStatus status, int errorCode, string errorMessage)
		{
			Logger.Debug(nameof(OnRenderProcessTerminated));
		}

		public void OnRenderViewReady(IWebBrowser chromiumWebBrowser, IBrowser browser)
		{
			Logger.Debug(nameof(OnRenderViewReady));

		}

		public bool OnSelectClientCertificate(IWebBrowser chromiumWebBrowser, IBrowser browser, bool isProxy, string host, int port, X509Certificate2Collection certificates, ISelectClientCertificateCallback callback)
		{
			Logger.Debug(nameof(OnSelectClientCertificate));
			// Returning false leaves client certificate selection to the default behaviour.
			return false;
		}
	}
}

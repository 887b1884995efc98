// Stand-in for CefSharp (see Handlers.cs): the browser, its frames and host, the events the kiosk
// listens to, and Cef.Initialize. Nothing here loads or renders a page.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CefSharp
{
    public interface IWebBrowser
    {
        void Load(string url);
    }

    public interface IBrowser { }

    public interface IFrame
    {
        bool IsMain { get; }
        Task<JavascriptResponse> EvaluateScriptAsync(string script, string scriptUrl = "about:blank");
    }

    public interface IBrowserHost
    {
        void SendKeyEvent(int message, int wParam, int lParam);
    }

    public class JavascriptResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public object Result { get; set; }
    }

    public class LoadErrorEventArgs : EventArgs
    {
        public IFrame Frame { get; set; }
        public CefErrorCode ErrorCode { get; set; }
        public string ErrorText { get; set; }
    }

    public class FrameLoadEndEventArgs : EventArgs { }

    public class JavascriptObjectRepository
    {
        public event EventHandler<Event.JavascriptBindingMultipleCompleteEventArgs> ObjectsBoundInJavascript;

        /// <summary>
        /// The stand-in runs no page script, so nothing is bound.
        /// </summary>
        public void Register(string name, object objectToBind, bool isAsync, BindingOptions options)
        {
        }
    }

    public class DevToolsClient
    {
        public NetworkClient Network { get; } = new NetworkClient();
    }

    public class NetworkClient
    {
        /// <summary>
        /// These return completed tasks and clear nothing; in CefSharp they send DevTools Network
        /// commands to the browser.
        /// </summary>
        public Task ClearBrowserCacheAsync() => Task.CompletedTask;
        public Task ClearBrowserCookiesAsync() => Task.CompletedTask;
    }

    public static class Cef
    {
        /// <summary>
        /// Always returns true and starts nothing, whereas CefSharp's Cef.Initialize starts CEF
        /// with these settings and can return false.
        /// </summary>
        public static bool Initialize(Wpf.CefSettings settings) => true;
    }
}

namespace CefSharp.Event
{
    public class JavascriptBindingMultipleCompleteEventArgs : EventArgs
    {
        public IList<string> ObjectNames { get; set; }
    }
}

namespace CefSharp.Enums
{
    public enum TextInputMode
    {
        None,
        Text
    }
}

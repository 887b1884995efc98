// Stand-in for CefSharp (see Handlers.cs): how a registered object is bound to page script.
using System;
using System.Threading.Tasks;
using CefSharp.ModelBinding;

namespace CefSharp
{
    public class BindingOptions
    {
        public IBinder Binder { get; set; }
        public IMethodInterceptor MethodInterceptor { get; set; }
    }
}

namespace CefSharp.ModelBinding
{
    public interface IBinder { }

    public class DefaultBinder : IBinder { }

    public interface IMethodInterceptor
    {
        object Intercept(Func<object[], object> method, object[] parameters, string methodName);
    }

    public interface IAsyncMethodInterceptor
    {
        Task<object> InterceptAsync(Func<object[], object> method, object[] parameters, string methodName);
    }
}

using CefSharp;
using CefSharp.ModelBinding;
using System;
using System.Threading.Tasks;

namespace GarleVan.Terminal.APIs
{
	/// <summary>
	/// JS wrapper interceptor based on DefaultJavascriptMethodInterceptor
	/// </summary>
	class MethodInterceptor : IMethodInterceptor, IAsyncMethodInterceptor
	{
		/// <summary>
		/// Syncronously intercepts method calls, and executes
		/// them on thread.
		/// </summary>
		public object Intercept(Func<object[], object> method, object[] parameters, string methodName)
		{
			// Synchronous calls run directly on the calling thread with no wrapping.
			return method(parameters);
		}

		public async Task<object> InterceptAsync(Func<object[], object> method, object[] parameters, string methodName)
		{
			var task = method(parameters);
			// The dynamic cast picks the Task<T> overload when a result exists, otherwise the
			// plain Task overload that returns null.
			return await Wait((dynamic)task);
		}

		private async Task<object> Wait(Task task)
		{
			// ConfigureAwait(false) avoids returning to a captured context, since nothing after
			// this needs it.
			await task.ConfigureAwait(false);
			return null;
		}

		private async Task<T> Wait<T>(Task<T> task)
		{
			return await task.ConfigureAwait(false);
		}
	}
}

/*
 * Implements ICodeScanner over the first matching HidScanner found at construction, whose own read
 * loop delivers codes. Scan waits for the next code and can be ended early by Cancel or an
 * optional timeout in milliseconds. A later Scan cancels an earlier one, and State reports whether
 * the device is open and connected.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarleVan.Configuration;

namespace GarleVan.Terminal.APIs.CodeScanner
{
	internal class NewlandUsbHidPosCodeScanner: ICodeScanner, IDisposable
	{
		private readonly CodeScannerNewlandUsbHidPosConfig _config;

		private HidScanner _scanner;
		private CancellationTokenSource _cancel;

		public NewlandUsbHidPosCodeScanner(CodeScannerNewlandUsbHidPosConfig config)
		{
			_config = config;
			// With no device present this stays null, so Scan throws and State reports
			// unavailable.
			_scanner = HidScanner.EnumerateDevices().FirstOrDefault();
		}

		public void Dispose()
		{
			_scanner?.Dispose();
		}

		public Task<bool> Cancel()
		{
			_cancel?.Cancel();
			return Task.FromResult(_cancel != null);
		}

		public async Task<string> Scan(int? timeout)
		{
			if (_scanner?.IsReady != true)
			{
				throw new ApplicationException("Scanner not available");
			}

			lock (this)
			{
				_cancel?.Cancel();
				_cancel = new CancellationTokenSource();
			}

			var timeoutcancel = new CancellationTokenSource();

			if (timeout.HasValue)
			{
				timeoutcancel.CancelAfter(TimeSpan.FromMilliseconds(timeout.Value));
			}

			try
			{
				return await _scanner.Scan(CancellationTokenSource.CreateLinkedTokenSource(_cancel.Token, timeoutcancel.Token).Token);
			}
			catch (TaskCanceledException)
			{
				// A requested Cancel propagates as cancellation; any other cancellation here is
				// treated as the timeout.
				if (_cancel.IsCancellationRequested)
				{
					throw;
				}

				throw new TimeoutException("Scan timeout");
			}
		}

		public Task<IState> State()
		{
			return Task.FromResult<IState>(new State()
			{
				Driver = "NewlandUsbHidPos",
				IsAvailable = _scanner?.IsReady ?? false
			});
		}
	}
}

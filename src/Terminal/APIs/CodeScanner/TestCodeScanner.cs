using System;
using System.Threading;
using System.Threading.Tasks;
using GarleVan.Configuration;

namespace GarleVan.Terminal.APIs.CodeScanner
{
	/// <summary>
	/// A simulated scanner. It waits a random 300 to 4999 ms, then returns or fails according to
	/// the config.
	/// </summary>
	internal class TestCodeScanner: ICodeScanner, IDisposable
	{
		private readonly CodeScannerTestConfig _config;
		private readonly Random _random = new();

		private CancellationTokenSource _cancel;

		public TestCodeScanner(CodeScannerTestConfig config)
		{
			_config = config;
		}

		public Task<bool> Cancel()
		{
			_cancel?.Cancel();

			return Task.FromResult(_cancel != null);
		}

		public void Dispose()
		{
		}

		public async Task<string> Scan(int? timeout)
		{
			// No lock here and no cancel of a previous scan, unlike the hardware scanners. The scan
			// keeps its own source, since a later scan replaces the field.
			var cancel = _cancel = new CancellationTokenSource();

			var timeoutcancel = new CancellationTokenSource();

			if (timeout.HasValue)
			{
				timeoutcancel.CancelAfter(TimeSpan.FromMilliseconds(timeout.Value));
			}

			try
			{
				await Task.Delay(_random.Next(300, 5000), CancellationTokenSource.CreateLinkedTokenSource(cancel.Token, timeoutcancel.Token).Token);
			}
			catch (TaskCanceledException)
			{
				// Cancel() is rethrown as is. Any other cancellation is reported as a timeout.
				if (cancel.IsCancellationRequested)
				{
					throw;
				}

				throw new TimeoutException("Scan timeout");
			}

			// Cleared after success, unless a later scan owns it, so a later Cancel() returns
			// false. It is not cleared on the exception paths.
			Interlocked.CompareExchange(ref _cancel, null, cancel);

			if (_config.ErrorOnScan)
			{
				throw new ApplicationException("Scan failed");
			}

			return _config.ScanResult;
		}

		public Task<IState> State()
		{
			return Task.FromResult<IState>(new State()
			{
				Driver = "test",
				IsAvailable = _config.IsAvailable
			});
		}
	}
}

/*
 * Implements ICodeScanner over a SerialPortCodeScannerDevice on the first USB CDC port found at
 * construction; the device's background loop opens the port and reconnects. Scan waits for the
 * device's next code, and Cancel or an optional timeout can end the wait. A later Scan cancels the
 * source of an earlier one. State reports availability as whether the port is currently open.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarleVan.Configuration;
using GarleVan.Utils;

namespace GarleVan.Terminal.APIs.CodeScanner
{
	/// <summary>
	/// Mindeo UST USB-CDC
	/// </summary>
	public class MindeoUsbCdcCodeScanner: ICodeScanner, IDisposable
	{
		private readonly CodeScannerMindeoUsbCdcConfig _config;

		/// <summary>
		/// The device on the first USB CDC port found at construction; with none found it stays
		/// null, so Scan throws and State reports unavailable.
		/// </summary>
		private readonly SerialPortCodeScannerDevice _scanner;
		private CancellationTokenSource _cancel;

		public MindeoUsbCdcCodeScanner(CodeScannerMindeoUsbCdcConfig config)
		{
			_config = config;
			var port = UsbSetupApiHelper.GetCdcDevices().FirstOrDefault();
			if (port != null)
			{
				_scanner = new SerialPortCodeScannerDevice(port);
				_scanner.Start();
			}
		}

		public Task<bool> Cancel()
		{
			_cancel?.Cancel();

			// Returns true once any Scan has created a source, even if no scan is pending now.
			return Task.FromResult(_cancel != null);
		}

		public void Dispose()
		{
			_scanner?.Dispose();
		}

		public async Task<string> Scan(int? timeout)
		{
			// The port is opened on the device's worker task, so right after construction this can
			// fail until the first open completes.
			if (_scanner?.IsConnected != true)
			{
				throw new ApplicationException("Scanner not available");
			}

			// Cancelling the previous source ends that caller's wait before a fresh source is
			// created for this one.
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
				// The linked token ends the wait when either Cancel or the timeout fires.
				return await _scanner.Scan(CancellationTokenSource.CreateLinkedTokenSource(_cancel.Token, timeoutcancel.Token).Token);
			}
			catch (TaskCanceledException)
			{
				// A requested Cancel propagates as cancellation; any other cancellation here is
				// reported as the timeout.
				if (_cancel.IsCancellationRequested)
				{
					throw;
				}

				throw new TimeoutException("Scan timeout");
			}
		}

		Task<IState> ICodeScanner.State()
		{
			return Task.FromResult<IState>(new State()
			{
				Driver = "MindeoUsbCdc",
				IsAvailable = _scanner?.IsConnected ?? false
			});
		}
	}
}

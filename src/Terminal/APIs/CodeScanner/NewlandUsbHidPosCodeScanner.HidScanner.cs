/*
 * Wraps one HID barcode scanner matched by vendor and product id. Construction opens the device,
 * watches insert events, and starts a report read that re-arms itself after each report. Each
 * report holds a length byte followed by the code bytes; these are decoded as UTF-8 and handed to
 * the pending Scan task. A code that arrives with no pending Scan is dropped. A new Scan cancels
 * the earlier pending one, and reinsertion reopens the device and restarts reading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using HidLibrary;
using NLog;

namespace GarleVan.Terminal.APIs.CodeScanner
{
	internal class HidScanner: IDisposable
	{
		public const int VendorId = 0x1EAB;

		public const int ProductId = 0x3510;
		/// <summary>
		/// Devices are matched on this vendor and any of these product ids.
		/// </summary>
		public static readonly int[] ProductIds = [ ProductId, 0x4610, 0x3410, 0x1A10, 0x1D10 ];

		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		private readonly HidDevice _device;

		private int _reading = 0;
		private TaskCompletionSource<string> _currentRead;


		public bool IsReady => _device.IsOpen && _device.IsConnected;

		public HidScanner(HidDevice device)
		{
			Logger.Debug($"Creating scanner {device.DevicePath} {device.Description}");

			_device = device;

			_device.Inserted += DeviceAttached;
			_device.Removed += DeviceRemoved;

			PrepareDevice(device);

			_device.MonitorDeviceEvents = true;

			ReadReport();
        }

		public void Dispose()
		{
			_device.Dispose();
		}

		public Task<string> Scan()
		{
			return Scan(CancellationToken.None);
		}

		public Task<string> Scan(CancellationToken cancellationToken)
		{
			var tcs = new TaskCompletionSource<string>();

			cancellationToken.Register(() =>
			{
				tcs.TrySetCanceled();
			});

			// Only the latest caller is served: an earlier pending Scan is cancelled when it is
			// replaced.
			lock (this)
			{
				_currentRead?.TrySetCanceled();


				_currentRead = tcs;
			}

			return tcs.Task;
		}

		private void PrepareDevice(HidDevice device)
		{
			Logger.Debug($"Creating scanner Is ready: {device.IsOpen} {device.IsConnected}");

			if (!_device.IsOpen)
			{
				Logger.Debug($"Device opening");

				_device.OpenDevice();
			}
		}

		private void ReadReport()
		{
			Logger.Debug($"Reading report");

			// The flag keeps at most one read outstanding, because the constructor, OnReport and
			// DeviceAttached can each start one.
			if (Interlocked.CompareExchange(ref _reading, 1, 0) == 1)
			{
				Logger.Debug($"Already reading");

				return;
			}

			_device.ReadReport(OnReport);
		}

		private void OnReport(HidReport report)
		{
			var repeat = true;

			try
			{
				Logger.Info($"Reading report Id: {report.ReportId} Status: {report.ReadStatus} Exists:{report.Exists}");

				if (report.ReadStatus == HidDeviceData.ReadStatus.NotConnected)
				{
					Logger.Warn("Device not connected");

					// A disconnected device ends the read loop; DeviceAttached starts it again on
					// reinsertion.
					repeat = false;

					return;
				}

				Logger.Debug("Data: " + BitConverter.ToString(report.Data));

				if (report.Data.Length < 2)
				{
					Logger.Warn("Invalid report length");

					return;
				}

				// Byte 0 is the code length; for example, data 03 41 42 43 gives length 3 and the
				// code ABC.
				var len = report.Data[0];
				Logger.Debug($"Barcode length: {len}");

				// Rejects a length byte that runs past the report; for example, a length of 10 in
				// an 8-byte report, where 8 is less than 11.
				if (report.Data.Length < (len + 1))
				{
					Logger.Warn("Invalid barcode length");

					return;
				}

				var barcode = report.Data.Skip(1).Take(len).ToArray();

				var code = Encoding.UTF8.GetString(barcode);
				Logger.Info($"Barcode: {code}");

				lock (this)
				{
					_currentRead?.TrySetResult(code);
					_currentRead = null;
				}

				return;
			}
			catch (Exception ex)
			{
				Logger.Error(ex, "Error reading report");
			}
			finally
			{
				// Cleared before re-reading so that the ReadReport call below passes the
				// CompareExchange guard.
				_reading = 0;

				if (repeat)
				{
					ReadReport();
				}
			}
		}

		private void DeviceRemoved()
		{
			Logger.Debug("Device removed");
		}

		private void DeviceAttached()
		{
			Logger.Debug("Device attached");

			PrepareDevice(_device);

			ReadReport();
		}

		public static IEnumerable<HidScanner> EnumerateDevices()
		{
			return HidDevices.Enumerate(VendorId, ProductIds).Select(d => new HidScanner(d));
		}
	}
}

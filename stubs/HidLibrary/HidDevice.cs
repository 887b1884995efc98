// Stand-in for the HidLibrary package (see HidDevices.cs): one HID device, read through HidSharp.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using HidSharp;

namespace HidLibrary
{
    public delegate void InsertedEventHandler();

    public delegate void RemovedEventHandler();

    public delegate void ReadReportCallback(HidReport report);

    public class HidDevice : IDisposable
    {
        private readonly HidSharp.HidDevice _device;
        private HidStream _stream;
        private bool _monitor;
        private bool _connected = true;

        internal HidDevice(HidSharp.HidDevice device)
        {
            _device = device;
        }

        public string DevicePath => _device.DevicePath;

        public string Description => _device.GetFriendlyName();

        public bool IsOpen => _stream != null;

        public bool IsConnected => DeviceList.Local.GetHidDevices().Any(d => d.DevicePath == DevicePath);

        public event InsertedEventHandler Inserted;

        public event RemovedEventHandler Removed;

        /// <summary>
        /// While true, Inserted and Removed are raised when the device comes and goes.
        /// </summary>
        public bool MonitorDeviceEvents
        {
            get => _monitor;
            set
            {
                if (value == _monitor) return;
                _monitor = value;
                if (value) DeviceList.Local.Changed += OnDeviceListChanged;
                else DeviceList.Local.Changed -= OnDeviceListChanged;
            }
        }

        public void OpenDevice()
        {
            if (_stream == null && _device.TryOpen(out HidStream stream))
            {
                stream.ReadTimeout = Timeout.Infinite;
                _stream = stream;
            }
        }

        /// <summary>
        /// Reads one input report in the background and hands it to the callback; the report's
        /// first byte is its id.
        /// </summary>
        public void ReadReport(ReadReportCallback callback)
        {
            Task.Run(() => callback(ReadReport()));
        }

        private HidReport ReadReport()
        {
            try
            {
                if (_stream == null) return new HidReport(HidDeviceData.ReadStatus.NotConnected, new byte[0]);
                return new HidReport(HidDeviceData.ReadStatus.Success, _stream.Read());
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                CloseDevice();
                return new HidReport(HidDeviceData.ReadStatus.NotConnected, new byte[0]);
            }
        }

        private void OnDeviceListChanged(object sender, DeviceListChangedEventArgs e)
        {
            bool connected = IsConnected;
            if (connected == _connected) return;
            _connected = connected;
            if (connected)
            {
                // Raised without reopening the stream, so the caller must call OpenDevice again;
                // HidLibrary's own device reopens itself before raising Inserted.
                Inserted?.Invoke();
            }
            else
            {
                CloseDevice();
                Removed?.Invoke();
            }
        }

        private void CloseDevice()
        {
            _stream?.Dispose();
            _stream = null;
        }

        public void Dispose()
        {
            MonitorDeviceEvents = false;
            CloseDevice();
        }
    }
}

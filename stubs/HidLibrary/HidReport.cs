// Stand-in for the HidLibrary package (see HidDevices.cs): one input report and how its read went.
using System.Linq;

namespace HidLibrary
{
    public class HidReport
    {
        public HidReport(HidDeviceData.ReadStatus status, byte[] raw)
        {
            ReadStatus = status;
            Exists = raw.Length > 0;
            ReportId = Exists ? raw[0] : (byte)0;
            Data = raw.Skip(1).ToArray();
        }

        public byte ReportId { get; }

        /// <summary>
        /// The report without its id byte.
        /// </summary>
        public byte[] Data { get; }

        public bool Exists { get; }

        public HidDeviceData.ReadStatus ReadStatus { get; }
    }

    public class HidDeviceData
    {
        public enum ReadStatus
        {
            Success,
            NotConnected
        }
    }
}

/*
 * Lists present USB devices through SetupAPI. Both public methods go through ForEachDevice, which
 * opens a device information set for a class and enumerator filter, hands each member to a
 * callback in index order until enumeration fails, and then destroys the set. GetUsbDevicesWindows
 * turns every USB-enumerated device of any class into one text line. GetCdcDevices keeps only the
 * Ports-class devices whose compatible ids mark them as USB communications devices, and reads each
 * one's port name from its hardware registry key. GetProperty decodes string and multi-string
 * properties as UTF-16.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

namespace GarleVan.Utils
{
    /// <summary>
    /// The present USB devices, read through Windows' SetupAPI.
    /// </summary>
    public static class UsbSetupApiHelper
    {
        /// <summary>
        /// DIGCF_PRESENT limits the set to devices attached now; DIGCF_ALLCLASSES makes
        /// SetupDiGetClassDevs ignore the class guid it is given.
        /// </summary>
        private const int DIGCF_PRESENT = 0x2;
        private const int DIGCF_ALLCLASSES = 0x4;
        private const int SPDRP_DEVICEDESC = 0x0;
        private const int SPDRP_HARDWAREID = 0x1;
        private const int SPDRP_COMPATIBLEIDS = 0x2;
        private const int SPDRP_FRIENDLYNAME = 0xC;
        private const int DICS_FLAG_GLOBAL = 0x1;
        private const int DIREG_DEV = 0x1;
        private const int KEY_READ = 0x20019;
        /// <summary>
        /// Both SetupDiGetClassDevs and SetupDiOpenDevRegKey return this value
        /// (INVALID_HANDLE_VALUE) on failure, so both results are compared with it.
        /// </summary>
        private static readonly IntPtr InvalidHandle = new IntPtr(-1);
        private static readonly Guid PortsClass = new Guid("4d36e978-e325-11ce-bfc1-08002be10318");

        /// <summary>
        /// The layout must match the native structure, and cbSize must hold its size before
        /// enumeration; ForEachDevice sets it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct SP_DEVINFO_DATA
        {
            public int cbSize;
            public Guid ClassGuid;
            public int DevInst;
            public IntPtr Reserved;
        }

        /// <summary>
        /// CharSet.Unicode selects the wide entry points, so property strings arrive as UTF-16,
        /// which is why GetProperty decodes with Encoding.Unicode.
        /// </summary>
        [DllImport("setupapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr SetupDiGetClassDevs(ref Guid classGuid, string enumerator, IntPtr hwndParent, int flags);

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiEnumDeviceInfo(IntPtr deviceInfoSet, int memberIndex, ref SP_DEVINFO_DATA deviceInfoData);

        [DllImport("setupapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool SetupDiGetDeviceRegistryProperty(IntPtr deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, int property, out int propertyRegDataType, byte[] propertyBuffer, int propertyBufferSize, out int requiredSize);

        [DllImport("setupapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool SetupDiGetDeviceInstanceId(IntPtr deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, StringBuilder deviceInstanceId, int deviceInstanceIdSize, out int requiredSize);

        /// <summary>
        /// The returned handle is a raw registry key that the caller owns and must close.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern IntPtr SetupDiOpenDevRegKey(IntPtr deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, int scope, int hwProfile, int keyType, int samDesired);

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiDestroyDeviceInfoList(IntPtr deviceInfoSet);

        /// <summary>
        /// One line a device: instance id, description, friendly name and hardware ids.
        /// </summary>
        public static string GetUsbDevicesWindows()
        {
            var text = new StringBuilder();
            // The class guid is ignored because of DIGCF_ALLCLASSES; it is a local only because
            // the import takes it by ref.
            var anyClass = Guid.Empty;
            // The "USB" enumerator keeps only devices enumerated by the USB bus.
            ForEachDevice(ref anyClass, "USB", DIGCF_PRESENT | DIGCF_ALLCLASSES, (set, data) =>
            {
                var id = new StringBuilder(512);
                // The capacity is passed as the buffer size in characters.
                SetupDiGetDeviceInstanceId(set, ref data, id, id.Capacity, out _);
                // Gives lines such as "id | description | friendly name | hwid1, hwid2"; a missing
                // property leaves its field empty.
                text.AppendLine(string.Join(" | ", id,
                    string.Join(", ", GetProperty(set, data, SPDRP_DEVICEDESC)),
                    string.Join(", ", GetProperty(set, data, SPDRP_FRIENDLYNAME)),
                    string.Join(", ", GetProperty(set, data, SPDRP_HARDWAREID))));
            });
            return text.ToString();
        }

        /// <summary>
        /// The port names, such as COM5, of the present USB CDC serial devices.
        /// </summary>
        public static string[] GetCdcDevices()
        {
            var ports = new List<string>();
            // A static readonly field cannot be passed by ref, so the guid is copied to a local
            // first.
            var portsClass = PortsClass;
            // No enumerator and no DIGCF_ALLCLASSES, so the class guid is the only filter here.
            ForEachDevice(ref portsClass, null, DIGCF_PRESENT, (set, data) =>
            {
                // A compatible id beginning with USB\Class_02 names the USB communications device
                // class; the comparison ignores case.
                if (!GetProperty(set, data, SPDRP_COMPATIBLEIDS).Any(id => id.StartsWith(@"USB\Class_02", StringComparison.OrdinalIgnoreCase)))
                {
                    return;
                }
                // DIREG_DEV with DICS_FLAG_GLOBAL and profile 0 opens the device's hardware key
                // read-only; for a serial port it holds PortName.
                var handle = SetupDiOpenDevRegKey(set, ref data, DICS_FLAG_GLOBAL, 0, DIREG_DEV, KEY_READ);
                // A device whose key cannot be opened is skipped without an exception.
                if (handle == InvalidHandle)
                {
                    return;
                }
                // The true argument gives the handle to SafeRegistryHandle, so disposing the
                // RegistryKey closes the native handle.
                using (var key = RegistryKey.FromHandle(new SafeRegistryHandle(handle, true)))
                {
                    // A missing or non-string PortName skips the device.
                    if (key.GetValue("PortName") is string port)
                    {
                        ports.Add(port);
                    }
                }
            });
            return ports.ToArray();
        }

        /// <summary>
        /// Runs the action for every member of the filtered device set; a set that cannot be opened
        /// throws, and the set is freed even when the action throws.
        /// </summary>
        private static void ForEachDevice(ref Guid classGuid, string enumerator, int flags, Action<IntPtr, SP_DEVINFO_DATA> action)
        {
            var set = SetupDiGetClassDevs(ref classGuid, enumerator, IntPtr.Zero, flags);
            if (set == InvalidHandle)
            {
                // The last Win32 error is available because the import sets SetLastError.
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            try
            {
                // The same structure, with cbSize set once, is reused for every index; the action
                // gets a copy because it is passed by value.
                var data = new SP_DEVINFO_DATA { cbSize = Marshal.SizeOf(typeof(SP_DEVINFO_DATA)) };
                // The loop stops at the first index for which enumeration fails, which is how the
                // end of the set shows.
                for (int i = 0; SetupDiEnumDeviceInfo(set, i, ref data); i++)
                {
                    action(set, data);
                }
            }
            finally
            {
                SetupDiDestroyDeviceInfoList(set);
            }
        }

        /// <summary>
        /// A string or multi-string registry property of the device; empty when it has none.
        /// </summary>
        private static string[] GetProperty(IntPtr set, SP_DEVINFO_DATA data, int property)
        {
            // A property needing more than 4096 bytes makes the call fail, so it reads as empty.
            var buffer = new byte[4096];
            if (!SetupDiGetDeviceRegistryProperty(set, ref data, property, out _, buffer, buffer.Length, out int size))
            {
                return new string[0];
            }
            // size counts bytes written, terminators included. Splitting on NUL with empty entries
            // removed turns a multi-string such as "A\0B\0\0" into ["A", "B"] and a plain "X\0"
            // into ["X"].
            return Encoding.Unicode.GetString(buffer, 0, size).Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}

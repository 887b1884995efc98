// Stand-in for the HidLibrary package, which no registry here serves: the members the scanner
// code calls, handing the USB HID work on to the HidSharp package (hidraw on Linux, HID on
// Windows). The real HidLibrary can take its place on Windows.
using System.Collections.Generic;
using System.Linq;
using HidSharp;

namespace HidLibrary
{
    public static class HidDevices
    {
        /// <summary>
        /// The present HID devices of this vendor with any of the product ids.
        /// </summary>
        public static IEnumerable<HidDevice> Enumerate(int vendorId, params int[] productIds)
        {
            return DeviceList.Local.GetHidDevices(vendorId)
                .Where(d => productIds.Contains(d.ProductID))
                .Select(d => new HidDevice(d));
        }
    }
}

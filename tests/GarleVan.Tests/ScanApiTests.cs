/*
 * Runs ScanAPI against the default test scanner and checks the JSON the page receives. The cases
 * are the configured code or a failure message, a timeout shorter than the scanner's answer time,
 * cancelling a running scan, and failure when the USB HID scanner type is chosen with no such
 * device attached.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using GarleVan.Configuration;
using GarleVan.Terminal.APIs;
using Newtonsoft.Json.Linq;
using Xunit;

namespace GarleVan.Tests
{
    /// <summary>
    /// ScanAPI as the page calls it. The test scanner answers after 0.3 to 5 seconds.
    /// </summary>
    public class ScanApiTests
    {
        public ScanApiTests()
        {
            // Resets the scanner settings for each test, since tests change the test scanner's
            // result, its error flag and the scanner type.
            App.Config.CodeScanner = new CodeScannerConfig();
        }

        /// <summary>
        /// Converting to JObject reads the result by the field names the page sees: status, data
        /// and message.
        /// </summary>
        private static JObject Scan(ScanAPI api, int? timeout) => JObject.FromObject(api.Scan(timeout));

        [Fact]
        public void TheTestScannerGivesItsResultOrItsError()
        {
            App.Config.CodeScanner.Test.ScanResult = "4600000000001";
            var api = new ScanAPI();

            var scan = Scan(api, null);
            Assert.Equal("success", (string)scan["status"]);
            Assert.Equal("4600000000001", (string)scan["data"]);

            App.Config.CodeScanner.Test.ErrorOnScan = true;
            scan = Scan(api, null);
            Assert.Equal("faild", (string)scan["status"]);
            Assert.Equal("Scan failed", (string)scan["message"]);
        }

        [Fact]
        public void AScanPastItsTimeoutFails()
        {
            // 100 ms is below the 0.3 s shortest answer, so this scan times out.
            var scan = Scan(new ScanAPI(), 100);

            Assert.Equal("faild", (string)scan["status"]);
            Assert.Equal("Scan timeout", (string)scan["message"]);
        }

        [Fact]
        public async Task CancelDuringAScanCancelsIt()
        {
            var api = new ScanAPI();
            Assert.True(api.State().IsAvailable);

            var scan = Task.Run(() => Scan(api, null));
            var clock = Stopwatch.StartNew();
            // The loop stops at the first Cancel that returns true. It is retried every 10 ms for
            // up to 5 s because the scan starts on another thread.
            while (!api.Cancel() && clock.Elapsed < TimeSpan.FromSeconds(5))
            {
                Thread.Sleep(10);
            }

            Assert.Equal("canceled", (string)(await scan)["status"]);
        }

        [Fact]
        public void TheNewlandScannerWithNoDevicePluggedInIsUnavailable()
        {
            App.Config.CodeScanner.CodeScannerType = CodeScannerType.NewlandUsbHidPos;
            var api = new ScanAPI();

            Assert.False(api.State().IsAvailable);
            var scan = Scan(api, 100);
            Assert.Equal("faild", (string)scan["status"]);
            Assert.Equal("Scanner not available", (string)scan["message"]);
        }
    }
}

/*
 * Checks that AutoReshift, given a device factory and a time of day 1.5 seconds ahead, calls
 * ReShift on a created device exactly once when that time comes and disposes the device.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GarleVan.Terminal.APIs;
using Xunit;

namespace GarleVan.Tests
{
    public class AutoReshiftTests
    {
        private class Device : IAutoReshiftable
        {
            /// <summary>
            /// Static because the factory builds a new Device on each call, so the count must
            /// outlive any one instance. Interlocked keeps it exact if ReShift runs on another
            /// thread.
            /// </summary>
            public static int ReShifts;
            public static readonly ManualResetEventSlim Disposed = new ManualResetEventSlim();

            public Task ReShift()
            {
                Interlocked.Increment(ref ReShifts);
                return Task.CompletedTask;
            }

            public void Dispose() => Disposed.Set();
        }

        [Fact]
        public void ReShiftsOnceAtTheTimeOfDayAndDisposesTheDevice()
        {
            // With the time set 1.5 seconds ahead, nothing has run yet when the first assert is
            // reached.
            using (new AutoReshift(() => new Device(), "test").Setup(DateTime.Now.TimeOfDay + TimeSpan.FromSeconds(1.5)))
            {
                Assert.Equal(0, Device.ReShifts);
                Assert.True(Device.Disposed.Wait(TimeSpan.FromSeconds(10)));
                Thread.Sleep(500);
                Assert.Equal(1, Device.ReShifts);
            }
        }
    }
}

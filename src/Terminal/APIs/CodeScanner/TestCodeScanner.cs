using GarleVan.Configuration;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GarleVan.Terminal.APIs.CodeScanner
{
    class TestCodeScanner : ICodeScanner
    {
        CancellationTokenSource _cancel;
        private readonly object _syncScanResult = new object();
        private readonly object _syncScan = new object();

        public TestCodeScanner(TestCodeScannerConfig config)
        {
            Config = config;
        }

        public TestCodeScannerConfig Config { get; }

        /// <summary>
        /// Cancels the pending delay under the lock. The return value is always false.
        /// </summary>
        public bool Cancel()
        {
            lock (_syncScanResult)
            {
                _cancel?.Cancel();
            }

            return false;
        }

        public void Dispose()
        {
        }

        public Task<string> Scan(int? timeout)
        {
            try
            {
                lock (_syncScan)
                {
                    lock (_syncScanResult)
                    {
                        _cancel = new CancellationTokenSource();
                    }

                    // Reads _cancel inside the task. The finally below sets _cancel to null,
                    // possibly before this runs, so _cancel.Token may be null here.
                    var task = Task.Run(() =>
                    {
                        var result = Task.Delay(Config.Timeout, _cancel.Token).ContinueWith((t) => Config.Barcode);
                        _cancel.Token.Register(() => result.Dispose());
                        if (timeout != null)
                        {
                            var timeoutCanceled = new CancellationTokenSource();
                            timeoutCanceled.Token.Register(() => result.Dispose());
                            var delay = Task.Delay(timeout.Value);
                            delay.ContinueWith((t) => timeoutCanceled.Cancel());
                            // If the caller's timeout wins the race, the cast fails and the result
                            // is null rather than a fault.
                            return (Task.WhenAny(result, delay).Result as Task<string>)?.Result;
                        }
                        return result.Result;
                    });

                    return task;
                }
            }
            catch (Exception e)
            {
                return Task.FromException<string>(e);
            }
            finally
            {
                // Runs as soon as the task is started, not when it finishes.
                _cancel = null;
            }
        }

        public Task<IState> State()
        {
            return Task.FromResult<IState>(new State
            {
                Driver = "test",
                IsAvailable = Config.IsAvailable
            });
        }
    }
}

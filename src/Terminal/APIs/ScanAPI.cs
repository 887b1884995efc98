/*
 * Gives callers blocking access to a single code scanner, created on first use from the configured
 * scanner type and disposed with this object. State, Scan and Cancel all go through Scanner.
 * Scanner counts active calls for InAction, creates the scanner if needed, waits for the task
 * result and logs it. Errors are logged and rethrown. Scan turns the scanner's outcome into an
 * anonymous object with a status string.
 */
using GarleVan.Terminal.APIs.CodeScanner;
using GarleVan.Utils;
using Newtonsoft.Json;
using NLog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GarleVan.Terminal.APIs
{
    class ScanAPI : IDisposable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Null until the first call. If creation throws, it stays null and the next call tries
        /// again.
        /// </summary>
        ICodeScanner _scanner = null;

        /// <summary>
        /// Counts the calls inside Scanner. It reads true while any call is inside, since each
        /// finally block takes back only its own count.
        /// </summary>
        private int _inAction;
        public bool InAction
        {
            get { return _inAction > 0; }
        }

        public void Dispose()
        {
            _scanner?.Dispose();
        }

        public IState State()
        {
            return Scanner((t) => t.State());
        }

        public object Scan(int? timeout)
        {
            // Scan wraps its task in ContinueWith, so a cancellation or a fault comes back as a
            // result object instead of an exception from Result.
            return Scanner((t) =>
            {
                try
                {
                    return t.Scan(timeout).ContinueWith((task) =>
                    {
                        // With TestCodeScanner, a Cancel ends up here. Its timeout throws
                        // TimeoutException and lands in the faulted branch instead.
                        if (task.IsCanceled)
                        {
                            return new
                            {
                                status = "canceled",
                                message = "Scan cancelled"
                            } as object;
                        }

                        if (task.IsFaulted)
                        {
                            // message comes from GetInner on the task's aggregate exception, and
                            // detailMessage is the aggregate's full text.
                            return new
                            {
                                status = "faild",
                                message = task.Exception.GetInner()?.Message,
                                detailMessage = task.Exception.ToString()
                            } as object;
                        }

                        return new
                        {
                            status = "success",
                            data = task.Result
                        } as object;
                    });
                }
                catch (Exception e)
                {
                    // This handles an exception thrown by Scan itself before it returns a task,
                    // and reports it in the same shape.
                    return Task.FromResult(new
                    {
                        status = "faild",
                        message = e.GetInner()?.Message,
                        detailMessage = e.ToString()
                    } as object);
                }
            });
        }

        /// <summary>
        /// The bool comes straight from ICodeScanner.Cancel: true when the scanner had a scan to
        /// cancel.
        /// </summary>
        public bool Cancel()
        {
            // Scanner holds no lock, so this can run on another thread while a Scan call is
            // blocked there.
            return Scanner((t) => t.Cancel());
        }

        private T Scanner<T>(Func<ICodeScanner, Task<T>> func)
        {
            Logger.Debug("Scanner");
            try
            {
                // The count goes up before the scanner is created, so InAction is true during
                // creation as well as during the call. The finally block takes it back on every
                // path.
                Interlocked.Increment(ref _inAction);

                if (_scanner == null)
                {
                    Logger.Debug("Scanner init");
                    _scanner = CreateScanner();
                }

                if (_scanner == null)
                {
                    throw new ApplicationException("Scanner not available");
                }
                Logger.Debug("Scanner calling");
                // Blocks on Result. A faulted task rethrows here as AggregateException, which is
                // logged and passed on.
                var r = func(_scanner).Result;
                Logger.Debug("Scanner result " + JsonConvert.SerializeObject(r));
                return r;
            }
            catch (Exception e)
            {
                Logger.Error(e, "Scanner");
                throw;
            }
            finally
            {
                Interlocked.Decrement(ref _inAction);
            }
        }

        private static ICodeScanner CreateScanner()
        {
            // Three scanner types are handled, and any other value throws ApplicationException.
            switch (App.Config.CodeScanner.CodeScannerType)
            {
                case Configuration.CodeScannerType.Test:
                    return new TestCodeScanner(App.Config.CodeScanner.Test);
                case Configuration.CodeScannerType.NewlandUsbHidPos:
                    return new NewlandUsbHidPosCodeScanner(App.Config.CodeScanner.NewlandUsbHidPosConfig);
                case Configuration.CodeScannerType.MindeoUsbCdc:
                    return new MindeoUsbCdcCodeScanner(App.Config.CodeScanner.MindeoUsbCdcConfig);
            }
            throw new ApplicationException("Unknown CodeScannerType");
        }
    }
}

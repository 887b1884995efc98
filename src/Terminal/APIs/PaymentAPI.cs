/*
 * Gives the application access to two devices, a bank card terminal and a fiscal cash register,
 * each built from App.Config on first use and reused afterwards. Every public operation goes
 * through the generic Terminal or Cashier wrapper. The wrapper counts the call in _inAction, makes
 * sure the device exists, blocks on the returned task, and logs the serialized result or the
 * exception before rethrowing it. Dynamic arguments become typed objects through a JSON round
 * trip. Setup separately registers scheduled shift changes, which build their own device instances
 * through the static factories.
 */
using System;
using System.Collections.Generic;
using GarleVan.Configuration;
using GarleVan.Terminal.APIs.FiscalRegistrator;
using GarleVan.Terminal.APIs.PosTerminal;
using GarleVan.Terminal.APIs.Smart;
using Newtonsoft.Json;
using NLog;

namespace GarleVan.Terminal.APIs
{
    internal class PaymentAPI
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Created on the first Terminal call and kept until the object is discarded; it stays null
        /// when the configured PosType matches neither case in Terminal.
        /// </summary>
        private IPosTerminal _bankTerminal;
        private ICashier _cashier;
        /// <summary>
        /// Static, so all instances share it; only Setup fills it, and each Setup call appends new
        /// entries.
        /// </summary>
        private static List<AutoReshift> _autoReshifts = new List<AutoReshift>();
        /// <summary>
        /// Counts the device calls in progress, so a nested or overlapping call keeps it busy.
        /// </summary>
        private int _inAction;

        /// <summary>
        /// Reads the counter without the lock; true while at least one wrapper call has incremented
        /// and not yet reached its finally.
        /// </summary>
        public bool InAction => _inAction > 0;

        /// <summary>
        /// Disposes only the devices that were actually created; a device never used has a null
        /// field and is skipped.
        /// </summary>
        internal void Dispose()
        {
            _bankTerminal?.Dispose();
            _cashier?.Dispose();
        }

        public PosTerminal.IState TerminalState()
        {
            return Terminal(t => t.State());
        }
        public PosTerminal.IOperationResult TerminalSale(int amount)
        {
            return Terminal(t => t.Sale(amount));
        }
        public PosTerminal.IOperationResult TerminalReturn(int amount,string rrn, string authCode)
        {
            return Terminal(t => t.Return(amount, rrn, authCode));
        }
        public PosTerminal.IOperationResult TerminalCancel(int amount, string rrn, string authCode)
        {
            return Terminal(t => t.Cancel(amount, rrn, authCode));
        }
        public PosTerminal.IOperationResult TerminalCloseDay()
        {
            return Terminal(t => t.CloseDay());
        }
        /// <summary>
        /// Uses the same wrapper as the other calls, so it also counts in _inAction and needs the
        /// terminal to exist or be creatable.
        /// </summary>
        public bool TerminalAbort()
        {
            return Terminal(t => t.Abort());
        }

        public FiscalRegistrator.IState CashierState()
        {
            return Cashier(t => t.State());
        }
        public FiscalRegistrator.IOperationResult CashierOpenShift()
        {
            return Cashier(t => t.OpenShift());
        }
        public FiscalRegistrator.IOperationResult CashierCloseShift()
        {
            return Cashier(t => t.CloseShift());
        }
        public FiscalRegistrator.IOperationResult CashierReport()
        {
            return Cashier(t => t.Report());
        }
        public FiscalRegistrator.IOperationResult CashierPrintLine(string line)
        {
            return Cashier(t => t.PrintLine(line));
        }
        public FiscalRegistrator.IOperationResult CashierCut()
        {
            return Cashier(t => t.Cut());
        }
        public IRegistrationResult CashierSale(dynamic arg)
        {
            // Serializing the dynamic value and parsing it back as Registration maps members by
            // JSON property name; any member the input lacks keeps its default value.
            Registration typedArg = JsonConvert.DeserializeObject<Registration>(JsonConvert.SerializeObject(arg));
            return Cashier(cashier => cashier.Sale(typedArg));
        }
        public IRegistrationResult CashierReturn(dynamic arg)
        {
            Registration typedArg = JsonConvert.DeserializeObject<Registration>(JsonConvert.SerializeObject(arg));
            return Cashier(cashier => cashier.Return(typedArg));
        }

        /// <summary>
        /// A cashier call runs nested inside the terminal call, so _inAction goes from 0 to 1 in
        /// Terminal, 1 to 2 in Cashier, back to 1 when Cashier returns and to 0 when Terminal
        /// returns. The cashier result is already computed, so Task.FromResult only wraps it in the
        /// Task type Terminal expects.
        /// </summary>
        public dynamic SmartSale(dynamic arg)
        {
            SaleArg typedArg = JsonConvert.DeserializeObject<SaleArg>(JsonConvert.SerializeObject(arg));
            return Terminal<SmartSaleResult>(
                terminal => System.Threading.Tasks.Task.FromResult(Cashier(cashier => Smart.Smart.Sale(typedArg, terminal, cashier))));
        }

        /// <summary>
        /// Blocks the caller until the device task completes. A fault in that task surfaces through
        /// Result as an AggregateException, which is logged and rethrown as is.
        /// </summary>
        private T Terminal<T>(Func<IPosTerminal, System.Threading.Tasks.Task<T>> func)
        {
            Logger.Debug("Terminal");
            try
            {
                // The lock covers only the lazy creation; func runs after the lock is released.
                lock (this)
                {
                    // Counted inside the lock here but before it in Cashier; each call's finally
                    // takes back only its own count.
                    System.Threading.Interlocked.Increment(ref _inAction);

                    if (_bankTerminal == null)
                    {
                        Logger.Debug("Terminal init");

                        switch (App.Config.PosConfig.PosType)
                        {
                            case PosType.Test:
                                _bankTerminal = new TestTerminal(App.Config.PosConfig.Test);
                                break;
                            case PosType.DualConnector:
                                _bankTerminal = new DualConnectorTerminal(App.Config.PosConfig.DualConnector);
                                break;
                        }
                    }
                }

                // Reached with null when PosType is neither Test nor DualConnector, because the
                // inline switch has no default branch.
                if (_bankTerminal == null)
                {
                    throw new ApplicationException("Terminal not available");
                }

                Logger.Debug("Terminal calling");
                T result = func(_bankTerminal).Result;
                Logger.Debug("Terminal result " + JsonConvert.SerializeObject(result));

                return result;
            }
            catch (Exception e)
            {
                Logger.Error(e, "Terminal");
                throw;
            }
            finally
            {
                // Balances this call's own increment whether the call returned or threw.
                System.Threading.Interlocked.Decrement(ref _inAction);
            }
        }

        private T Cashier<T>(Func<ICashier, System.Threading.Tasks.Task<T>> func)
        {
            Logger.Debug("Cashier");
            try
            {
                // SmartSale nests this call inside Terminal; the outer call's count keeps the API
                // busy after this one ends.
                System.Threading.Interlocked.Increment(ref _inAction);

                lock (this)
                {
                    // For an unknown FrType, CreateCashier throws here rather than returning null,
                    // so the catch logs that exception and the null check below is not reached.
                    if (_cashier == null)
                    {
                        Logger.Debug("Cashier init");
                        _cashier = CreateCashier();
                    }
                }

                if (_cashier == null)
                {
                    throw new ApplicationException("Cashier not available");
                }

                Logger.Debug("Cashier calling");
                T result = func(_cashier).Result;
                Logger.Debug("Cashier result " + JsonConvert.SerializeObject(result));

                return result;
            }
            catch (Exception e)
            {
                Logger.Error(e, "Cashier");
                throw;
            }
            finally
            {
                System.Threading.Interlocked.Decrement(ref _inAction);
            }
        }

        private static ICashier CreateCashier()
        {
            switch (App.Config.FrConfig.FrType)
            {
                case FrType.Test:
                    return new TestCashier(App.Config.FrConfig.Test);
                case FrType.ShtrihM:
                    return new ShtrihMCashier(App.Config.FrConfig.ShtrihM);
                default:
                    throw new ApplicationException("Unknown PaymentAPICashier");
            }
        }

        /// <summary>
        /// Builds the same types as the inline switch in Terminal, but throws for an unknown type;
        /// only the Setup factory calls it.
        /// </summary>
        private static IPosTerminal CreateBankTerminal()
        {
            switch (App.Config.PosConfig.PosType)
            {
                case PosType.Test:
                    return new TestTerminal(App.Config.PosConfig.Test);
                case PosType.DualConnector:
                    return new DualConnectorTerminal(App.Config.PosConfig.DualConnector);
                default:
                    throw new ApplicationException("Unknown PaymentAPIPosTerminal");
            }
        }

        /// <summary>
        /// Each enabled shift change gets a factory that builds a fresh device, separate from the
        /// instances held in _bankTerminal and _cashier. If the built device does not implement
        /// IAutoReshiftable, the cast throws InvalidCastException whenever AutoReshift calls the
        /// factory.
        /// </summary>
        internal static void Setup()
        {
            if (App.Config.PosConfig.ShiftChange)
            {
                _autoReshifts.Add(
                    new AutoReshift(() => (IAutoReshiftable)CreateBankTerminal(), "BankTerminal")
                        .Setup(App.Config.PosConfig.ShiftChangeTime));
            }

            if (App.Config.FrConfig.ShiftChange)
            {
                _autoReshifts.Add(new AutoReshift(() => (IAutoReshiftable)CreateCashier(), "Cashier").Setup(App.Config.FrConfig.ShiftChangeTime));
            }
        }
    }
}

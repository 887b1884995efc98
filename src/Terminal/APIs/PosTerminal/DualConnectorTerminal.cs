/*
 * Talks to a card payment terminal through a DualConnector DCLink object, which is created and
 * initialised in the constructor and released in Dispose. Every operation goes through Operation.
 * It builds a request packet, calls Exchange, then waits for the OnExchange event to complete a
 * TaskCompletionSource held in a shared field. The result is built from the response packet's
 * status, reference number, authorization code and selected fields. ReShift runs the same
 * reconciliation as CloseDay.
 */
using DualConnector;
using GarleVan.Configuration;
using Newtonsoft.Json;
using NLog;
using System;
using System.Threading.Tasks;


namespace GarleVan.Terminal.APIs.PosTerminal
{
    class DualConnectorTerminal : IPosTerminal, IAutoReshiftable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private PosDualConnectorConfig _config;
        private DCLink _link;
        /// <summary>
        /// Set only while an Operation is waiting, and OnExchange completes it. Because there is
        /// one field, only one exchange can be awaited at a time, and a second concurrent Operation
        /// replaces it.
        /// </summary>
        private TaskCompletionSource<int> _onExchangeTcs;

        public DualConnectorTerminal(PosDualConnectorConfig dualConnector)
        {
            _config = dualConnector;
            _link = new DCLink();
            _link.OnExchange += OnExchange;
            _link.InitResources();
        }

        private void OnExchange(int result)
        {
            Logger.Debug($"OnExchange {result} {_onExchangeTcs != null}");
            // The null check skips events that arrive when no operation is waiting. TrySetResult
            // ignores an event that comes after the task is already completed.
            _onExchangeTcs?.TrySetResult(result);
        }

        public Task<IOperationResult> CloseDay()
        {
            return Operation((int)OperationCodes.ReconciliationTotal);
        }

        public void Dispose()
        {
            _link.FreeResources();
            _link.Dispose();
        }

        public Task ReShift()
        {
            return CloseDay();
        }

        public Task<IOperationResult> Return(int amount, string rrn, string authCode)
        {
            return Operation((int)OperationCodes.ReturnTrx, amount, rrn, authCode);
        }

        public Task<IOperationResult> Cancel(int amount, string rrn, string authCode)
        {
            // Void is sent with the sale's original amount, RRN and authorization code.
            return Operation((int)OperationCodes.Void, amount, rrn, authCode);
        }

        public Task<IOperationResult> Sale(int amount)
        {
            return Operation((int)OperationCodes.Sale, amount);
        }

        public Task<IState> State()
        {
            // IsAvailable only shows that the link object exists, which is true from construction
            // on. The device itself is not queried.
            Logger.Debug($"State {_link != null}");
            return Task.FromResult<IState>(new State
            {
                Driver = "DualConnector",
                IsAvailable = _link != null
            });
        }

        public Task<bool> Abort()
        {
            Logger.Debug("Cancel");
            // True only when DCLink.Cancel returns 0.
            var result = _link.Cancel();
            Logger.Debug($"Cancel result={result}");
            return Task.FromResult(result == 0);
        }

        private Task<IOperationResult> Operation(int operationCode, int? amount = null, string rrn = null, string authCode = null, int submode = 0)
        {
            return Task.Run(async () =>
            {
                Logger.Debug($"Operation {operationCode} amount={amount} rrn={rrn} authCode={authCode} submode={submode}");

                ISAPacket packet = new SAPacket()
                {
                    TerminalID = _config.TerminalId,
                    CurrencyCode = _config.CurrencyCode,
                    OperationCode = operationCode,
                };
                // Optional fields are set only when given: the amount goes in as its decimal
                // string, so 14000 becomes "14000", and empty RRN or auth code values are left
                // out.
                if (amount != null)
                {
                    packet.Amount = amount.Value.ToString();
                }
                if (!string.IsNullOrEmpty(rrn))
                {
                    packet.ReferenceNumber = rrn;
                }
                if (!string.IsNullOrEmpty(authCode))
                {
                    packet.AuthorizationCode = authCode;
                }
                if (submode != 0)
                {
                    packet.CommandMode2 = submode;
                }
                ISAPacket response = new SAPacket();

                Logger.Debug($"Exchange\r\n" + JsonConvert.SerializeObject(packet));
                var tcs = new TaskCompletionSource<int>();
                int result;
                try
                {
                    // The completion source is stored before Exchange, so an event raised during
                    // the call still finds it. The finally block clears it even if Exchange
                    // throws.
                    _onExchangeTcs = tcs;
                    result = _link.Exchange(ref packet, ref response, 0);
                    Logger.Debug($"Exchange result={result} async wait");
                    // The value returned by Exchange is only logged. The awaited event code
                    // replaces it and is also logged, but the result below is built from the
                    // response packet.
                    result = await tcs.Task;
                }
                finally
                {
                    _onExchangeTcs = null;
                }
                Logger.Debug($"Exchange result={result}\r\n{JsonConvert.SerializeObject(response)}");

                // Status 1 or 17 counts as success, and Status becomes Code. Data is filled
                // through a collection initializer on the dictionary that OperationResult creates
                // by default. Cheques stays empty.
                return new OperationResult
                {
                    Code = response.Status,
                    IsSuccess = response.Status == 1 || response.Status == 17,
                    RRN  = response.ReferenceNumber,
                    AuthCode = response.AuthorizationCode,
                    Data =
                    {
                        { "AuthCode",  response.AuthorizationCode },
                        { "DateTimeHost", response.DateTimeHost },
                        { "TrxID", response.TrxID },
                        { "TextResponse", response.TextResponse },
                        { "RRN", response.ReferenceNumber },
                        { "TerminalID", response.TerminalID },
                        { "ResponseCodeHost", response.ResponseCodeHost },
                    }
                } as IOperationResult;
            });
        }

        /// <summary>
        /// Values sent in the packet's OperationCode field.
        /// </summary>
        enum OperationCodes
        {
            Sale = 1,
            Void = 4,
            ReturnTrx = 29,
            ReconciliationTotal = 59
        }
    }
}

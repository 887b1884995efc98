/*
 * Simulates a payment terminal from config flags. Each operation either fails with code 99 or
 * succeeds with code 1. Sale, Return and Cancel also return a fixed two-line cheque on success.
 * Sale fills Data with fresh GUIDs and the current host time.
 */
using GarleVan.Configuration;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GarleVan.Terminal.APIs.PosTerminal
{
    class TestTerminal : IPosTerminal, IAutoReshiftable
    {
        CancellationTokenSource _cancel;

        public PosTestConfig Config { get; }

        public TestTerminal(PosTestConfig config)
        {
            this.Config = config;
        }

        private TimeZoneInfo TimeZone
        {
            // The zone is looked up by its system id on every access. FindSystemTimeZoneById
            // throws if the machine does not know that id.
            get => TimeZoneInfo.FindSystemTimeZoneById("Russian Standard Time");
        }

        public void Dispose()
        {
        }

        public async Task<IOperationResult> CloseDay()
        {
            if (Config.ErrorOnShiftChange)
            {
                return new OperationResult { Code = 99, IsSuccess = false };
            }

            // Code 1 with IsSuccess true matches a status that DualConnectorTerminal treats as
            // success.
            return new OperationResult { Code = 1, IsSuccess = true };
        }

        public async Task<IOperationResult> Return(int amount, string rrn, string authCode)
        {
            if (Config.ErrorOnReturn)
            {
                return new OperationResult { Code = 99, IsSuccess = false };
            }

            return new OperationResult { Code = 1, IsSuccess = true, Cheques = { "Тестовый чек\r\nВ две строки" } };
        }

        public async Task<IOperationResult> Cancel(int amount, string rrn, string authCode)
        {
            // Cancel uses the same ErrorOnReturn flag as Return; there is no separate flag for it.
            if (Config.ErrorOnReturn)
            {
                return new OperationResult { Code = 99, IsSuccess = false };
            }

            return new OperationResult { Code = 1, IsSuccess = true, Cheques = { "Тестовый чек\r\nВ две строки" } };
        }

        public async Task<IOperationResult> Sale(int amount)
        {
            if (Config.ErrorOnSale)
            {
                return new OperationResult { Code = 99, IsSuccess = false };
            }

            // RRN and AuthCode are fixed strings, but Data gets new GUIDs on every call, so the
            // RRN and AuthCode in Data never match the properties. DateTimeHost is the converted
            // current time as a 14-digit year-to-second stamp.
            return new OperationResult {
                Code = 1,
                IsSuccess = true,
                RRN = "1234512345",
                AuthCode = "SDDS123",
                Cheques = { "Тестовый чек\r\nВ две строки" },
                Data =
                {
                    { "AuthCode",  Guid.NewGuid().ToString("N") },
                    { "DateTimeHost",  TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, TimeZone).ToString("yyyyMMddHHmmss") },
                    { "TrxID",  Guid.NewGuid().ToString("N") },
                    { "TextResponse",  "" },
                    { "RRN",  Guid.NewGuid().ToString("N") },
                    { "TerminalID",  "1" },
                    { "ResponseCodeHost",  "0" },
                }
            };
        }

        public async Task<IState> State()
        {
            return new State { Driver = "test", IsAvailable = Config.IsAvailable };
        }

        public async Task ReShift()
        {
            // ReShift only runs CloseDay and discards its result.
            await CloseDay();
        }

        public Task<bool> Abort()
        {
            _cancel?.Cancel();
            return Task.FromResult(_cancel != null);
        }
    }
}

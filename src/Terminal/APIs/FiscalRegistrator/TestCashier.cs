/*
 * Stands in for a fiscal registrator. Shift, cut, print and report calls always return code 0.
 * Sale and Return either fail with code 1 or succeed with fixed numbers, according to the config
 * flags. State takes availability and the shift flags directly from the config.
 */
using GarleVan.Configuration;
using System;
using System.Threading.Tasks;

namespace GarleVan.Terminal.APIs.FiscalRegistrator
{
    /// <summary>
    /// Тестовая касса
    /// </summary>
    public class TestCashier : ICashier, IAutoReshiftable
    {
        public FrTestConfig Config { get; }

        public TestCashier(FrTestConfig config)
        {
            this.Config = config;
        }

        /// <summary>
        /// Закрыть смену
        /// </summary>
        /// <returns></returns>
        public async Task<IOperationResult> CloseShift()
        {
            return new OperationResult { Code = 0 };
        }

        public async Task<IOperationResult> Cut()
        {
            return new OperationResult { Code = 0 };
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Открыть смену
        /// </summary>
        /// <returns></returns>
        public async Task<IOperationResult> OpenShift()
        {
            return new OperationResult { Code = 0 };
        }

        public async Task<IOperationResult> PrintLine(string line)
        {
            return new OperationResult { Code = 0 };
        }

        public async Task<IOperationResult> Report()
        {
            return new OperationResult { Code = 0 };
        }

        public async Task<IRegistrationResult> Return(Registration registration)
        {
            if (Config.ErrorOnReturn)
            {
                // Code 1 makes IsSuccess false, and the cheque fields stay null, as on a real
                // registration failure.
                return new RegistrationResult { Code = 1 };
            }
            return new RegistrationResult { Code = 0, ChequeNumber = 1, FiscalDocumentNumber = 1, FiscalSign = "11111" };
        }

        public async Task<IRegistrationResult> Sale(Registration registration)
        {
            if (Config.ErrorOnSale)
            {
                return new RegistrationResult { Code = 1 };
            }
            // Every successful call returns the same cheque number, document number and fiscal
            // sign.
            return new RegistrationResult { Code = 0, ChequeNumber = 1, FiscalDocumentNumber = 1, FiscalSign = "11111" };
        }

        public async Task<IState> State()
        {
            var result = new State { Driver = "test", IsAvailable = Config.IsAvailable };
            // When the device is unavailable all three flags are null, like a device whose state
            // could not be read.
            result.HasOpenShift = !result.IsAvailable ? (bool?)null : Config.HasOpenShift;
            result.HasOpenShiftOver24h = !result.IsAvailable ? (bool?)null : Config.HasOpenShiftOver24Hours;
            result.HasOpenDocument = !result.IsAvailable ? (bool?)null : Config.HasOpenDocument;
            return result;
        }

        public async Task ReShift()
        {
            // Both calls are stubs that return code 0 and change no state.
            await OpenShift();
            await CloseShift();
        }
    }
}

/*
 * Result of a fiscal registration, which succeeds only when Code is 0. On the failure paths only
 * Code is set, so the cheque fields stay null.
 */
namespace GarleVan.Terminal.APIs.FiscalRegistrator
{
    class RegistrationResult : IRegistrationResult
    {
        public bool IsSuccess => Code == 0;

        public int Code { get; set; }

        public int? ChequeNumber { get; set; }

        public int? FiscalDocumentNumber { get; set; }

        public string FiscalSign { get; set; }
    }
}

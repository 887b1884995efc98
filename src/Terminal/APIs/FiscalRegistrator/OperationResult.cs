/*
 * Result of a fiscal operation, which counts as a success only when Code is 0.
 */
namespace GarleVan.Terminal.APIs.FiscalRegistrator
{
    class OperationResult : IOperationResult
    {
        public bool IsSuccess => Code == 0;

        public int Code { get; set; }
    }
}

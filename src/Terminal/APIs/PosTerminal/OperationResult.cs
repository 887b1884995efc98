using System.Collections.Generic;

namespace GarleVan.Terminal.APIs.PosTerminal
{
    /// <summary>
    /// Card terminal result. Data and Cheques start out empty, so object initializers can add to
    /// them and callers never see null.
    /// </summary>
    class OperationResult : IOperationResult
    {
        public int Code { get; set; }

        public bool IsSuccess { get; set; }

        /// <summary>
        /// Номер транзакции в терминале
        /// </summary>
        public string RRN { get; set; }

        /// <summary>
        /// код авторизации операции в терминале
        /// </summary>
        public string AuthCode { get; set; }

        public IDictionary<string, object> Data { get; set; } = new Dictionary<string, object>();

        /// <summary>
        /// Each entry is one slip as a multi-line string.
        /// </summary>
        public List<string> Cheques { get; set; } = new List<string>();
    }
}

// Stand-in for DualConnector, the card terminal vendor's COM library (a device driver that no
// registry serves). It drives no terminal: it approves every request so that DualConnectorTerminal
// can run, and the real library takes its place on Windows.
using System;

namespace DualConnector
{
    public delegate void OnExchangeEventHandler(int result);

    public class DCLink : IDisposable
    {
        private const int Sale = 1;
        private const int Approved = 1;

        private static readonly Random Random = new Random();

        /// <summary>
        /// Raised when the terminal has answered an Exchange.
        /// </summary>
        public event OnExchangeEventHandler OnExchange;

        public int InitResources() => 0;

        public int FreeResources() => 0;

        public int Cancel() => 0;

        public void Dispose()
        {
        }

        /// <summary>
        /// Approves the request: a sale gets a new RRN and authorization code, a void or return
        /// keeps the ones of the sale it names.
        /// </summary>
        public int Exchange(ref ISAPacket request, ref ISAPacket response, int timeout)
        {
            bool sale = request.OperationCode == Sale;
            response.OperationCode = request.OperationCode;
            response.TerminalID = request.TerminalID;
            response.CurrencyCode = request.CurrencyCode;
            response.Amount = request.Amount;
            response.ReferenceNumber = sale ? Random.Next(100000, 999999).ToString() + Random.Next(100000, 999999) : request.ReferenceNumber;
            response.AuthorizationCode = sale ? Random.Next(100000, 999999).ToString() : request.AuthorizationCode;
            response.Status = Approved;
            response.DateTimeHost = DateTime.Now.ToString("yyyyMMddHHmmss");
            OnExchange?.Invoke(0);
            return 0;
        }
    }
}

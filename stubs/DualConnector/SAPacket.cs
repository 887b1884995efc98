// Stand-in for the request and answer packet of DualConnector, the card terminal vendor's COM
// library: the fields DualConnectorTerminal sets and reads.
namespace DualConnector
{
    public interface ISAPacket
    {
        int OperationCode { get; set; }
        string TerminalID { get; set; }
        string CurrencyCode { get; set; }
        string Amount { get; set; }
        string ReferenceNumber { get; set; }
        string AuthorizationCode { get; set; }
        int CommandMode2 { get; set; }
        int Status { get; set; }
        string DateTimeHost { get; set; }
        string TrxID { get; set; }
        string TextResponse { get; set; }
        string ResponseCodeHost { get; set; }
    }

    public class SAPacket : ISAPacket
    {
        public int OperationCode { get; set; }
        public string TerminalID { get; set; }
        public string CurrencyCode { get; set; }
        public string Amount { get; set; }
        public string ReferenceNumber { get; set; }
        public string AuthorizationCode { get; set; }
        public int CommandMode2 { get; set; }
        public int Status { get; set; }
        public string DateTimeHost { get; set; }
        public string TrxID { get; set; }
        public string TextResponse { get; set; }
        public string ResponseCodeHost { get; set; }
    }
}

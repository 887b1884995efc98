/*
 * Runs PaymentAPI against the DualConnector terminal type and checks the request packets it
 * produces by capturing NLog output in memory. The constructor points App.Config at that terminal
 * type and routes every log level to the memory target. Sent then parses the latest packet out of
 * the captured messages. Each test calls PaymentAPI, reads the packet fields back, and checks how
 * the terminal's answer is mapped into the result.
 */
using System.Linq;
using GarleVan.Configuration;
using GarleVan.Terminal.APIs;
using Newtonsoft.Json.Linq;
using NLog;
using NLog.Config;
using NLog.Targets;
using Xunit;

namespace GarleVan.Tests
{
    /// <summary>
    /// The card terminal through DualConnectorTerminal and the DCLink stand-in, as PaymentAPI
    /// creates it. What is sent is read back from the packets the terminal logs.
    /// </summary>
    public class DualConnectorTerminalTests
    {
        /// <summary>
        /// Keeps only the message text, so each captured entry starts exactly as the terminal
        /// logged it.
        /// </summary>
        private readonly MemoryTarget _log = new MemoryTarget { Layout = "${message}" };

        public DualConnectorTerminalTests()
        {
            App.Config.PosConfig = new PosConfig { PosType = PosType.DualConnector };
            App.Config.PosConfig.DualConnector.TerminalId = "00112233";
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(_log);
            LogManager.Configuration = config;
        }

        /// <summary>
        /// The last request packet the terminal sent.
        /// </summary>
        private JObject Sent()
        {
            // Last picks the most recent exchange, so after several calls it is the packet of the
            // latest call. If no exchange was logged, it throws InvalidOperationException. The
            // packet body is the JSON that follows the header line.
            var exchange = _log.Logs.Last(l => l.StartsWith("Exchange\r\n"));
            return JObject.Parse(exchange.Substring("Exchange\r\n".Length));
        }

        [Fact]
        public void SaleSendsTheAmountAndMapsTheAnswer()
        {
            var result = new PaymentAPI().TerminalSale(12345);

            var sent = Sent();
            // A sale sends operation code 1. The amount goes out as a string of the integer given,
            // so 12345 becomes "12345".
            Assert.Equal(1, (int)sent["OperationCode"]);
            Assert.Equal("12345", (string)sent["Amount"]);
            Assert.Equal("00112233", (string)sent["TerminalID"]);
            Assert.True(result.IsSuccess);
            Assert.Equal(1, result.Code);
            Assert.False(string.IsNullOrEmpty(result.RRN));
            Assert.False(string.IsNullOrEmpty(result.AuthCode));
            Assert.Equal(result.RRN, result.Data["RRN"]);
            Assert.Equal("00112233", result.Data["TerminalID"]);
            Assert.NotNull(result.Data["DateTimeHost"]);
        }

        [Fact]
        public void VoidAndReturnSendTheSalesRrnAndAuthCode()
        {
            var api = new PaymentAPI();

            var voided = api.TerminalCancel(500, "123456789012", "AB12");
            var sent = Sent();
            // A void sends operation code 4, with the sale's RRN and authorization code as
            // ReferenceNumber and AuthorizationCode, and the result echoes both back.
            Assert.Equal(4, (int)sent["OperationCode"]);
            Assert.Equal("500", (string)sent["Amount"]);
            Assert.Equal("123456789012", (string)sent["ReferenceNumber"]);
            Assert.Equal("AB12", (string)sent["AuthorizationCode"]);
            Assert.True(voided.IsSuccess);
            Assert.Equal("123456789012", voided.RRN);
            Assert.Equal("AB12", voided.AuthCode);

            var returned = api.TerminalReturn(700, "210987654321", "CD34");
            sent = Sent();
            // A return sends operation code 29, and its result also echoes the RRN and
            // authorization code it was given.
            Assert.Equal(29, (int)sent["OperationCode"]);
            Assert.Equal("700", (string)sent["Amount"]);
            Assert.Equal("210987654321", returned.RRN);
            Assert.Equal("CD34", returned.AuthCode);
        }
    }
}

/*
 * Runs PaymentAPI with default POS and fiscal-register settings, so card and cashier calls reach
 * the test devices. It checks their results and how the Test flags switch each device to failure.
 * Receipt builds the dynamic object the cashier calls take, and AssertRegistered checks the fixed
 * registration the test register answers with. The assembly-wide attribute turns off parallel test
 * runs, because test classes share the static App.Config, the default messenger, the NLog
 * configuration and the config file.
 */
using System.Collections.Generic;
using System.Dynamic;
using GarleVan.Configuration;
using GarleVan.Terminal.APIs;
using GarleVan.Terminal.APIs.Smart;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GarleVan.Tests
{
    /// <summary>
    /// PaymentAPI as the page calls it, over the test terminal and the test register.
    /// </summary>
    public class PaymentApiTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from fresh settings,
        /// whatever flags earlier tests switched on.
        /// </summary>
        public PaymentApiTests()
        {
            App.Config.PosConfig = new PosConfig();
            App.Config.FrConfig = new FrConfig();
        }

        /// <summary>
        /// A receipt shaped as the page sends it.
        /// </summary>
        internal static dynamic Receipt()
        {
            // Plain ExpandoObjects with lower-case members, not the typed registration classes, so
            // the API's handling of the page's shape is what gets exercised.
            dynamic item = new ExpandoObject();
            item.title = "Parking";
            item.price = 15000;
            item.quantity = 1;
            item.total = 15000;
            dynamic payment = new ExpandoObject();
            payment.type = 2;
            payment.summ = 15000;
            dynamic receipt = new ExpandoObject();
            receipt.items = new List<object> { item };
            receipt.payments = new List<object> { payment };
            receipt.discount = 0;
            return receipt;
        }

        [Fact]
        public void SaleOnTheTestTerminalGivesRrnAuthCodeAndSlip()
        {
            var result = new PaymentAPI().TerminalSale(10000);

            Assert.True(result.IsSuccess);
            Assert.False(string.IsNullOrEmpty(result.RRN));
            Assert.False(string.IsNullOrEmpty(result.AuthCode));
            Assert.Single(result.Cheques);
        }

        [Fact]
        public void TestTerminalErrorFlagsFailSaleAndCloseDay()
        {
            var api = new PaymentAPI();
            Assert.True(api.TerminalCloseDay().IsSuccess);

            // The flags are set after the PaymentAPI was created and still take effect on the same
            // instance.
            App.Config.PosConfig.Test.ErrorOnSale = true;
            App.Config.PosConfig.Test.ErrorOnShiftChange = true;

            Assert.False(api.TerminalSale(10000).IsSuccess);
            Assert.False(api.TerminalCloseDay().IsSuccess);
        }

        [Fact]
        public void ReceiptsOnTheTestRegisterGiveTheRegistration()
        {
            var api = new PaymentAPI();

            AssertRegistered(api.CashierSale(Receipt()));
            AssertRegistered(api.CashierReturn(Receipt()));

            App.Config.FrConfig.Test.ErrorOnSale = true;
            App.Config.FrConfig.Test.ErrorOnReturn = true;
            Assert.False(api.CashierSale(Receipt()).IsSuccess);
            Assert.False(api.CashierReturn(Receipt()).IsSuccess);
        }

        private static void AssertRegistered(Terminal.APIs.FiscalRegistrator.IRegistrationResult result)
        {
            Assert.True(result.IsSuccess);
            // Cheque number 1 and fiscal sign "11111" are what the test register answers for both
            // a sale and a return.
            Assert.Equal(1, result.ChequeNumber);
            Assert.Equal("11111", result.FiscalSign);
        }

        [Fact]
        public void CashierStateFollowsTheTestRegisterSettings()
        {
            var api = new PaymentAPI();
            var test = App.Config.FrConfig.Test;
            test.HasOpenShift = true;
            test.HasOpenDocument = true;

            var state = api.CashierState();
            Assert.True(state.IsAvailable);
            Assert.True(state.HasOpenShift);
            Assert.False(state.HasOpenShiftOver24h);
            Assert.True(state.HasOpenDocument);

            test.IsAvailable = false;
            state = api.CashierState();
            Assert.False(state.IsAvailable);
            // When the register is unavailable, the shift and document flags are null, meaning
            // unknown, not false.
            Assert.Null(state.HasOpenShift);
            Assert.Null(state.HasOpenShiftOver24h);
            Assert.Null(state.HasOpenDocument);
        }

        [Fact]
        public void SmartSaleChargesTheCardThenRegistersTheReceipt()
        {
            SmartSaleResult result = new PaymentAPI().SmartSale(Receipt());

            Assert.True(result.IsSuccess);
            Assert.True(result.PosSaleResult.IsSuccess);
            Assert.True(result.CashierSaleResult.IsSuccess);
            // There is no card refund result, because both the charge and the receipt succeeded.
            Assert.Null(result.PosReturnResult);
        }
    }
}

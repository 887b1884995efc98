using GarleVan.Configuration;
using GarleVan.Terminal.APIs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GarleVan.Tests
{
    public class PaymentApiTests
    {
        public PaymentApiTests()
        {
            App.Config.PosConfig = new PosConfig();
            App.Config.FrConfig = new FrConfig();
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
    }
}

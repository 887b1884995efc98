/*
 * Checks that ParkingMeterAPI.getTerminalConfig returns the TerminalId and AuthToken currently
 * held in App.Config.Terminal.
 */
using GarleVan.Terminal.APIs;
using Xunit;

namespace GarleVan.Tests
{
    public class ParkingMeterApiTests
    {
        [Fact]
        public void TerminalConfigIsTheConfiguredOne()
        {
            App.Config.Terminal.TerminalId = "T-17";
            App.Config.Terminal.AuthToken = "secret";

            var config = new ParkingMeterAPI().getTerminalConfig();

            Assert.Equal("T-17", config.TerminalId);
            Assert.Equal("secret", config.AuthToken);
        }
    }
}

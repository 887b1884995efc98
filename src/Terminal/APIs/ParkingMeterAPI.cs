/*
 * Returns the terminal section of the global application configuration.
 */
using GarleVan.Configuration;
using NLog;

namespace GarleVan.Terminal.APIs
{
    class ParkingMeterAPI
    {
        public TerminalConfig getTerminalConfig()
        {
            return App.Config.Terminal;
        }
    }
}

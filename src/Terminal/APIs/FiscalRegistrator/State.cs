/*
 * Settable fiscal state, filled by the cashiers' State methods.
 */
using System.Collections.Generic;

namespace GarleVan.Terminal.APIs.FiscalRegistrator
{
    class State : IState
    {
        public string Driver { get; set; }

        public bool IsAvailable { get; set; }

        public bool? HasOpenShift { get; set; }

        public bool? HasOpenShiftOver24h { get; set; }

        public bool? HasOpenDocument { get; set; }

        /// <summary>
        /// Neither ShtrihMCashier nor TestCashier sets it, so it stays null.
        /// </summary>
        public IDictionary<string, object> Data { get; set; }
    }
}

/*
 * Settable terminal state. Data stays null, because neither shown terminal sets it.
 */
using System.Collections.Generic;

namespace GarleVan.Terminal.APIs.PosTerminal
{
    class State : IState
    {
        public string Driver { get; set; }

        public bool IsAvailable { get; set; }

        public IDictionary<string, object> Data { get; set; }
    }
}

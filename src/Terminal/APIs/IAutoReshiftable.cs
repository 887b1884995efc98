/*
 * Marks devices whose shift or day can be restarted with one call.
 */
using System;
using System.Threading.Tasks;

namespace GarleVan.Terminal.APIs
{
    public interface IAutoReshiftable : IDisposable
    {
        Task ReShift();
    }
}

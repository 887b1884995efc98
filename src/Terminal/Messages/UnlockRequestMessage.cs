/*
 * Empty signal from the lock screen that clears the locked state.
 */
namespace GarleVan.Terminal.Messages
{
    class UnlockRequestMessage
    {
    }
}

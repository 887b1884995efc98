/*
 * Asks whether locking may happen now; a true reply allows it.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace GarleVan.Terminal.Messages
{
    class LockReadyMessage : RequestMessage<bool>
    {
    }
}

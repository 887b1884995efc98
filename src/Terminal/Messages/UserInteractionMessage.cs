/*
 * Empty signal that restarts the idle timer in the application view model.
 */
namespace GarleVan.Terminal.Messages
{
    class UserInteractionMessage
    {
    }
}

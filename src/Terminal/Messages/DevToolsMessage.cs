/*
 * Empty signal asking the browser to open its developer tools.
 */
namespace GarleVan.Terminal.Messages
{
    class DevToolsMessage
    {
    }
}

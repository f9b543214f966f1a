/*
 * Generic callback that receives the interface type, sender id and Map, and returns a Result.
 */
namespace Calrefen.ID
{
    public delegate Result CustomHandler(CustomInterfaceType type, int senderid, Map obj);
}

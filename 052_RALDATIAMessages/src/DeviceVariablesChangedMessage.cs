/*
 * Empty class with no members, so only its type distinguishes it from others.
 */
namespace RALDATIA.Messages;

public class DeviceVariablesChangedMessage
{
}

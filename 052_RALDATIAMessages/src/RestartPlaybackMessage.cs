/*
 * Empty class with no members, so its type is all it conveys.
 */
namespace RALDATIA.Messages;

public class RestartPlaybackMessage
{
}

/*
 * Wraps one boolean flag, set once through the constructor and read-only afterwards.
 */
namespace RALDATIA.Messages;

public class PlayerTopMostRequest(bool topMost)
{
    public bool TopMost { get; } = topMost;
}

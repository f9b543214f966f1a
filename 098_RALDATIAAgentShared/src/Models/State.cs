/*
 * Two-value state; Collapsed is 0, so it is the default.
 */
namespace RALDATIA.Agent.Shared.Models
{
    public enum State
    {
        Collapsed,
        Expanded,
    }
}

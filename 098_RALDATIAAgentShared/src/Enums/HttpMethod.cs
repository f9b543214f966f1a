namespace RALDATIA.Agent.Shared.Enums;

public enum HttpMethod
{
    /// <summary>
    /// Only GET and POST are represented.
    /// </summary>
    Get,
    Post
}

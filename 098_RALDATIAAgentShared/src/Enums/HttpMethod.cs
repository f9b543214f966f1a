namespace RALDATIA.Agent.Shared.Enums;

public enum HttpMethod
{
    /// <summary>
    /// GET, POST and form POST.
    /// </summary>
    Get,
    Post,
    /// <summary>
    /// A POST whose body is form data.
    /// </summary>
    Form
}

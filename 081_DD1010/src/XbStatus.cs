/// <summary>
/// Outcome of an XB reply: parsed successfully, or not valid.
/// </summary>
public enum XbStatus
{
    Ok = 0,
    NotValid
}

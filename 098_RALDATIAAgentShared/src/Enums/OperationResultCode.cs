namespace RALDATIA.Agent.Shared.Enums;

public enum OperationResultCode
{
    /// <summary>
    /// Undefined is the default value of this type.
    /// </summary>
    Undefined,
    Ok,
    KnownError
}

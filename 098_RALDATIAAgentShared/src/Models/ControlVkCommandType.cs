namespace RALDATIA.Agent.Shared.Models
{
    /// <summary>
    /// Commands sent to the virtual keyboard; Undefined is the default zero value.
    /// </summary>
    public enum ControlVkCommandType
    {
        Undefined,
        Create,
        Close,
        Open,
        Hide,
        SetLanguage,
        SetTheme,
        AdjustPosition,
        Exit,
        Test,
    }
}

/*
 * Command kinds for controlling the virtual keyboard; Undefined is 0, so an unset command reads as
 * Undefined.
 */
namespace RALDATIA.Agent.Shared.Models
{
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

        // Names the keyboard process (069) reads for the same commands.
        Show = Create,
        Expand = Open,
        Collapse = Hide,
        SwitchLang = SetLanguage,
        ChangeTheme = SetTheme,
        /// <summary>
        /// Aliases share values: Test is 9, so VkSimpleStart is also 9.
        /// </summary>
        VkSimpleStart = Test,
    }
}

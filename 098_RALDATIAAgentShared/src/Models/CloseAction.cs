namespace RALDATIA.Agent.Shared.Models
{
    /// <summary>
    /// Defines different ways the cookie consent window could be closed.
    /// </summary>
    public enum CloseAction
    {
        /// <summary>
        /// Cookieconsent is not yet shown to the user.
        /// </summary>
        NotShown,

        /// <summary>
        /// Cookieconsent closed automatically because of Timeout elapsed.
        /// </summary>
        TimeOut,

        /// <summary>
        /// Cookieconsent closed automatically because user switched the page.
        /// </summary>
        LeavePage,

        /// <summary>
        /// User clicked Continue without the button.
        /// </summary>
        Continue,

        /// <summary>
        /// The window was closed without the user choosing to continue.
        /// </summary>
        Close,

        OkClicked = Continue
    }
}

namespace GalraNo.DeviceManagement.Domain.Shared.Enums
{
    /// <summary>
    /// Codes are grouped by thousands: 1000s for player events, 2000s for play window events;
    /// numbers are explicit so stored logs keep their meaning.
    /// </summary>
    public enum DeviceLogEventId
    {
        /// <summary>
        /// Player started.
        /// </summary>
        PlayerStarted = 1000,

        /// <summary>
        /// Play window opened.
        /// </summary>
        PlayWindowOpened = 2000,

        /// <summary>
        /// Play window full screen.
        /// </summary>
        PlayWindowFullScreen = 2001,

        /// <summary>
        /// Counterpart of PlayWindowFullScreen, logged when the window is not full screen.
        /// </summary>
        PlayWindowNotInFullScreen = 2002,

        /// <summary>
        /// Play window closed.
        /// </summary>
        PlayWindowClosed = 2003,

        /// <summary>
        /// Play window has lost focus
        /// </summary>
        PlayWindowLostFocus = 2004,


        /// <summary>
        /// Follows PlayWindowLostFocus when focus is still lost; PlayWindowResetLostFocus ends that
        /// sequence.
        /// </summary>
        PlayWindowStillLostFocus = 2005,
        
        
        PlayWindowResetLostFocus = 2006,

        // Names the agent and the player use for the same events.
        ApplicationStarted = PlayerStarted,
        PlayerForeignWindowInForeground = PlayWindowLostFocus,
        PlayerRepeatedForeignWindows = PlayWindowStillLostFocus,
        PlayerForgroundWindowRestored = PlayWindowResetLostFocus
        

    }
}

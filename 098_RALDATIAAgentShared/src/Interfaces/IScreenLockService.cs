using UI = RALDATIA.UI.Common;

namespace RALDATIA.Agent.Shared.Interfaces
{
    /// <summary>
    /// Locks one window at a time behind a pincode; Unlock takes no argument, so it acts on
    /// whichever window was locked last.
    /// </summary>
    public interface IScreenLockService
    {
        /// <summary>
        /// Locks the given window.
        /// </summary>
        /// <param name="window">window to lock.</param>
        void Lock(UI.Common.ILockableWindow window);

        /// <summary>
        /// Unlocks currently locked window.
        /// </summary>
        void Unlock();

        /// <summary>
        /// Sets the new pincode.
        /// </summary>
        /// <param name="pincode">new pincode.</param>
        void SetPincode(string pincode);

        /// <summary>
        /// Gets the pincode.
        /// </summary>
        /// <returns>pincode.</returns>
        string GetPincode();

        /// <summary>
        /// Determines whether the specified pincode is valid.
        /// </summary>
        /// <param name="pincode">The pincode.</param>
        /// <returns>
        /// <c>true</c> if the specified pincode is valid; otherwise, <c>false</c>.
        /// </returns>
        bool IsValidPincode(string pincode);
    }
}

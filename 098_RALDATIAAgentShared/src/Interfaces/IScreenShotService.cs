using System.Threading.Tasks;

namespace RALDATIA.Agent.Shared.Interfaces
{
    /// <summary>
    /// Captures the screen and sends it; the flag marks captures that were explicitly requested.
    /// </summary>
    public interface IScreenShotService
    {
        /// <summary>
        /// Takes and sends screenshot.
        /// </summary>
        /// <param name="byRequest">if set to <c>true</c> [by request].</param>
        /// <returns>a task.</returns>
        Task TakeAndSendScreenShot(bool byRequest);

        /// <summary>
        /// Sends the last screen shot.
        /// </summary>
        /// <returns>result.</returns>
        Task<bool> SendLastScreenShot();
    }
}

/*
 * Contract with an initialization call and a check for whether Windows is locked.
 */
namespace RALDATIA.Agent.Services.Interfaces
{
    public interface IWindowsLockService
    {
        void Initialize();
        bool IsWindowsLocked();
    }
}

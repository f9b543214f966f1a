using System.Threading.Tasks;

using RALDATIA.Agent.Shared.Models;

using GalraNo.ScheduleManagement.Abstractions.Models;

namespace RALDATIA.Agent.Shared.Interfaces
{
    /// <summary>
    /// Defines methods for accessing schedule services.
    /// </summary>
    public interface IScheduleManagementClient
    {
        /// <summary>
        /// Gets device schedule information.
        /// </summary>
        /// <returns>A task with the result of getting the schedule.</returns>
        Task<OperationResult<Schedule>> GetSchedule();

        /// <summary>
        /// Gets the priority content for device.
        /// </summary>
        /// <returns>A task with an array of the priority contents.</returns>
        Task<PriorityContentForDeviceDto[]> GetPriorityContent();
    }
}

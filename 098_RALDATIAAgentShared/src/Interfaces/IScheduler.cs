using System;
using System.ComponentModel;
using System.Threading.Tasks;

using RALDATIA.Agent.Shared.Models;

namespace RALDATIA.Agent.Shared.Interfaces
{
    /// <summary>
    /// Drives playback from the schedule, reports device status and raises property-change
    /// notifications; the PlayItem event is how it asks the player to show an item.
    /// </summary>
    public interface IScheduler : IDeviceStatusProvider, INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs when an item should be played.
        /// </summary>
        event EventHandler<PlayItemEventArgs> PlayItem;

        /// <summary>
        /// Starts scheduling.
        /// </summary>
        Task Start();

        /// <summary>
        /// Stops scheduling.
        /// </summary>
        void Stop();

        /// <summary>
        /// Interaction received.
        /// </summary>
        void InteractionReceived();

        /// <summary>
        /// Closes the priority content.
        /// </summary>
        void ClosePriorityContent();

        /// <summary>
        /// Gets the current schedule item.
        /// </summary>
        ScheduleItem CurrentScheduleItem { get; }
    }
}

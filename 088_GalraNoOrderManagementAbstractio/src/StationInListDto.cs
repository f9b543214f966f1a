/*
 * Flat station row for lists that implements IStationStateInfo with its own Enabled and DeviceId
 * members. It also holds a TerminalPosition value from the domain enums.
 */
using System;
using GalraNo.OrderManagement.Abstractions.Interfaces;
using GalraNo.OrderManagement.Domain.Shared.Enums;

namespace GalraNo.OrderManagement.Abstractions.Models
{
    public class StationInListDto : IStationStateInfo
    {
        public Guid Id { get; set; }
        public Guid? DeviceId { get; set; }
        /// <summary>
        /// State and Enabled are separate fields, so one row carries both values.
        /// </summary>
        public StationState State { get; set; }
        public bool Enabled { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// An int count of boxes in place of the storage array that StationDto carries.
        /// </summary>
        public int Boxes { get; set; }
        public TerminalPosition TerminalPosition { get; set; }
        public string Description { get; set; }
    }
}

/*
 * Full station view joining the shared station properties with an Id, a State and its storages.
 * The Enabled and DeviceId members that IStationStateInfo needs come in through
 * StationPropertiesDto.
 */
using System;
using GalraNo.OrderManagement.Abstractions.Interfaces;

namespace GalraNo.OrderManagement.Abstractions.Models
{
    public class StationDto : StationPropertiesDto, IStationStateInfo
    {
        public Guid Id { get; set; }
        public StationState State { get; set; }
        public StationStorageDto[] Storages { get; set; }
    }
}

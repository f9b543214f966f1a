/*
 * Station state for a user interface: an Id, an enabled flag, a TerminalPosition enum value and
 * one StationStorageUiStateDto per storage. Unlike StationDto it carries no State value and no
 * device id.
 */
using System;
using GalraNo.OrderManagement.Domain.Shared.Enums;

namespace GalraNo.OrderManagement.Abstractions.Models
{
    public class StationUiStateDto
    {
        public Guid Id { get; set; }
        public bool Enabled { get; set; }
        public TerminalPosition TerminalPosition { get; set; }
        public StationStorageUiStateDto[] Storages { get; set; }
    }
}

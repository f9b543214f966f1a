/*
 * A stored parking map: the name, level and file reference from ParkingMapProperties, plus an
 * identifier.
 */
using GalraNo.Common.Models.Interfaces;
using System;

namespace GalraNo.ParkingManagement.Abstractions.Models;

public sealed class ParkingMapDto : ParkingMapProperties, IModelWithId
{
    #region implementation of the interface 'IModelWithId'

    public Guid Id { get; set; }

    #endregion
}

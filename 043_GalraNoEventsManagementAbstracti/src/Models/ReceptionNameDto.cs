/*
 * A sealed id-and-name pair whose constructor passes both values unchanged to the ObjectIdWithName
 * constructor.
 */
using GalraNo.Common.Models.Dto;
using System;

namespace GalraNo.EventsManagement.Abstractions.Models;

public sealed class ReceptionNameDto : ObjectIdWithName
{
    public ReceptionNameDto(Guid id, string name) : base(id, name)
    {
    }
}

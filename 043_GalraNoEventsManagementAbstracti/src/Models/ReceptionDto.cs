/*
 * Adds a Guid Id to the name, address and timeout fields inherited from ReceptionPropertiesDto.
 */
using System;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class ReceptionDto : ReceptionPropertiesDto
{
    public Guid Id { get; set; }
}

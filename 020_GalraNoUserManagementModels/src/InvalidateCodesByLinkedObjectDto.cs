/*
 * Several linked object ids that share one LinkedObjectType, so every id is read with that type.
 */
using System;
using GalraNo.UserManagement.Domain.Shared.Enums;

namespace GalraNo.UserManagement.Models;

public class InvalidateCodesByLinkedObjectDto
{
    public Guid[] LinkedObjectIds { get; set; }
    public LinkedObjectType LinkedObjectType { get; set; }
}

/*
 * A new ExpireAt for codes of several linked objects that share one LinkedObjectType; ExpireAt is
 * non-nullable here.
 */
using System;
using GalraNo.UserManagement.Domain.Shared.Enums;

namespace GalraNo.UserManagement.Models;

public class UpdateLinkedAuthCodesExpireDto
{
    public Guid[] LinkedObjectIds { get; set; }
    public LinkedObjectType LinkedObjectType { get; set; }
    public DateTime ExpireAt { get; set; }
}

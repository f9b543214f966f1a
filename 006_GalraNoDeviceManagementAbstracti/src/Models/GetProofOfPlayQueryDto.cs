/*
 * Proof-of-play query with a required From and To range and arrays narrowing it by groups,
 * devices, content types, order identifiers and file names.
 */
using GalraNo.Common.Domain.Enums;
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class GetProofOfPlayQueryDto
{
    public DateTime From { get; set; }
    public DateTime To { get; set; }

    public Guid[] GroupsIds { get; set; }

    public Guid[] DevicesIds { get; set; }

    public ContentType[] ContentTypes { get; set; }

    public string[] OrdersIds { get; set; }

    public string[] FilesNames { get; set; }
}

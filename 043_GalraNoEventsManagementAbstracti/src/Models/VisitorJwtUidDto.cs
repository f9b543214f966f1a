/*
 * Pairs a visitor Guid with its JwtUid string.
 */
using System;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class VisitorJwtUidDto
{
    public Guid Id { get; set; }

    public string JwtUid { get; set; }
}

/*
 * Pairs one event id with one visitor id for sending an online registration.
 */
using System;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class SendOnlineRegistrationDto
{
    public Guid EventId { get; set; }

    public Guid VisitorId { get; set; }
}

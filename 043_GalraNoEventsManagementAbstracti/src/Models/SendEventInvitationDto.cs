/*
 * Invitation request for one event, with the target visitor ids, a group-invitation flag, an email
 * template key and a visitors group filter string.
 */
using System;
using System.Collections.Generic;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class SendEventInvitationDto
{
    public Guid EventId { get; set; }

    public IEnumerable<Guid> VisitorIds { get; set; }

    public bool GroupInvitation { get; set; }

    public string EmailTemplateKey { get; set; }

    public string VisitorsGroupFilter { get; set; }
}

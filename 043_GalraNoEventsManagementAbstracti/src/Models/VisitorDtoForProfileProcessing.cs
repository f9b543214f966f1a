/*
 * Minimal visitor shape holding an id, first and last names, and a string asset map.
 */
using System;
using System.Collections.Generic;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class VisitorDtoForProfileProcessing
{
    public Guid VisitorId { get; set; }

    public string FirstName { get; set; }

    public string LastName { get; set; }

    public IDictionary<string, string> Assets { get; set; }
}

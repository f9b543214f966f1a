using System;
using System.Collections.Generic;
using GalraNo.Common.Domain.Abstractions.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class UpdateContactDto : BaseContactDto
{
    public DataSource DataSource { get; set; }

    public string Address { get; set; }

    /// <summary>
    /// Backward compatibility with clients that doesn't support multiple locations yet
    /// </summary>
    public Guid[] LocationsIds { get; set; }

    public IDictionary<string, string> Assets { get; set; }
}

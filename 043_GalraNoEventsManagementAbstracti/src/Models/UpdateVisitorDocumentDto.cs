/*
 * Visitor document update holding an optional result file id and a string-to-string data map.
 */
using System;
using System.Collections.Generic;

namespace GalraNo.EventsManagement.Abstractions.Models;

public sealed class UpdateVisitorDocumentDto
{
    public Guid? ResultFileId { get; set; }

    public Dictionary<string, string> Data { get; set; }
}

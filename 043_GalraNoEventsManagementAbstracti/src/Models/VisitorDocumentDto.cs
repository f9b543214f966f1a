/*
 * A visitor's stored document: its id, file id, source file id, template name, download URL and a
 * string data map.
 */
using System;
using System.Collections.Generic;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class VisitorDocumentDto
{
    public Guid Id { get; set; }

    public Guid FileId { get; set; }

    public Guid SourceFileId { get; set; }

    /// <summary>
    /// QuestionnaireTemplate name.
    /// </summary>
    public string Name { get; set; }

    public string DownloadUrl { get; set; }

    public Dictionary<string, string> Data { get; set; }
}

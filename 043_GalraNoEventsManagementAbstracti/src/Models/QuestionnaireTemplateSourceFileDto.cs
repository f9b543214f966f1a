/*
 * Points to a downloadable template source file by URL and content type, and carries a free-form
 * map of string properties.
 */
using System.Collections.Generic;

namespace GalraNo.EventsManagement.Abstractions.Models;

public sealed class QuestionnaireTemplateSourceFileDto
{
    public string DownloadUrl { get; set; }

    public string ContentType { get; set; }

    public IDictionary<string, string> Properties { get; set; }
}

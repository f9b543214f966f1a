/*
 * Document attached to a visitor history entry, with its ids, name, download URL, questionnaire
 * type and source type, creation and modification details, and a HasHistory flag.
 */
using System;
using GalraNo.EventsManagement.Domain.Shared.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class VisitorHistoryDocumentDto
{
    public Guid Id { get; set; }

    public Guid FileId { get; set; }

    public string Name { get; set; }

    public string DownloadUrl { get; set; }

    /// <summary>
    /// Unlike in QuestionnaireTemplateProperties, SourceType here is not nullable.
    /// </summary>
    public QuestionnaireType Type { get; set; }

    public QuestionnaireSourceType SourceType { get; set; }

    public DateTime CreatedDate { get; set; }

    public string ModifiedBy { get; set; }

    public DateTime ModifiedDate { get; set; }

    public bool HasHistory { get; set; }
}

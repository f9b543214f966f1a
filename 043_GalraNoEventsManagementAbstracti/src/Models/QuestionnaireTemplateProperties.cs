/*
 * Holds the template fields inherited by QuestionnaireTemplateDto and
 * UpdateQuestionnaireTemplateDto. SourceType, FormId and ValidDays are nullable, and
 * SourceFilesIds maps string keys to nullable file ids.
 */
using System;
using System.Collections.Generic;
using GalraNo.EventsManagement.Domain.Shared.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class QuestionnaireTemplateProperties
{
    public string Name { get; set; }

    public QuestionnaireSourceType? SourceType { get; set; }

    public Dictionary<string, Guid?> SourceFilesIds { get; set; }

    public Guid? FormId { get; set; }

    public int? ValidDays { get; set; }
}

/*
 * A questionnaire record with its creation date, source and result file ids, and two optional
 * validity values, ValidDays and ValidToDate.
 */
using System;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class QuestionnaireDto
{
    public Guid Id { get; set; }

    public DateTime CreatedDate { get; set; }

    public Guid SourceFileId { get; set; }

    public Guid ResultFileId { get; set; }

    public int? ValidDays { get; set; }

    public DateTime? ValidToDate { get; set; }
}

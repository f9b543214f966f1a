/*
 * Adds a Guid Id and a QuestionnaireType to the shared template properties, and exposes the Id
 * through IModelWithId.
 */
using System;
using GalraNo.Common.Models.Interfaces;
using GalraNo.EventsManagement.Domain.Shared.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class QuestionnaireTemplateDto : QuestionnaireTemplateProperties, IModelWithId
{
    public Guid Id { get; set; }

    public QuestionnaireType Type { get; set; }
}

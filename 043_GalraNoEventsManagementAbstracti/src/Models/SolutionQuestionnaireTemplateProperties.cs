using System;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class SolutionQuestionnaireTemplateProperties
{
    public Guid QuestionnaireTemplateId { get; set; }

    public bool Online { get; set; }

    /// <summary>
    /// Null if questionnaire is applied to all visit types.
    /// </summary>
    public Guid? VisitTypeId { get; set; }
}

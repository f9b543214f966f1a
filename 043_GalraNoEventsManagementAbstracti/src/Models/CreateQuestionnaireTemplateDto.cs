/*
 * Create request adding the QuestionnaireType to the shared questionnaire template properties.
 */
using GalraNo.EventsManagement.Domain.Shared.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class CreateQuestionnaireTemplateDto : QuestionnaireTemplateProperties
{
	public QuestionnaireType Type { get; set; }
}

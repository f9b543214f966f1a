/*
 * Adds no members to SolutionQuestionnaireTemplateProperties, so its shape is exactly the base
 * shape.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class UpdateSolutionQuestionnaireTemplateDto : SolutionQuestionnaireTemplateProperties
{
}

/*
 * Adds nothing; gives SolutionQuestionnaireTemplateProperties a distinct create-request type name.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class CreateSolutionQuestionnaireTemplateDto : SolutionQuestionnaireTemplateProperties
{
}

/*
 * Template update payload made of the shared template properties plus a RequireNewAcceptance flag.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class UpdateQuestionnaireTemplateDto : QuestionnaireTemplateProperties
{
    public bool RequireNewAcceptance { get; set; }
}

/*
 * Wraps an array of AddQuestionnaireDto items so several questionnaires are added in one body.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class AddQuestionnairesDto
{
    public AddQuestionnaireDto[] Questionnaires { get; set; }
}

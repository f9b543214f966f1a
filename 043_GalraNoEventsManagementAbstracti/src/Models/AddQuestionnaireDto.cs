/*
 * Describes one questionnaire to add: its template id, optional source and result file ids, and
 * free-form string-to-string data.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class AddQuestionnaireDto
{
    public Guid QuestionnaireTemplateId { get; set; }
    public Guid? SourceFileId { get; set; }
    public Guid? ResultFileId { get; set; }
    public Dictionary<string, string> Data { get; set; }
}

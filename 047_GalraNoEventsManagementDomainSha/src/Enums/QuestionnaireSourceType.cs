/*
 * Source kinds: Document is explicitly 0 and Video follows as 1.
 */
namespace GalraNo.EventsManagement.Domain.Shared.Enums
{
    public enum QuestionnaireSourceType
    {
        Document = 0,
        Video
    }
}

/*
 * Two statuses with explicit values: Active is 0 and Inactive is 1.
 */
namespace GalraNo.EventsManagement.Abstractions.Enums
{
    public enum QuestionnaireDocumentStatus
    {
        Active = 0,
        Inactive = 1
    }
}

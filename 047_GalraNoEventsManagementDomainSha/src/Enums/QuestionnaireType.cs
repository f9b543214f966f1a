/*
 * Questionnaire kinds: Agreement is 0 and Questionnaire is 1, both implicitly numbered.
 */
namespace GalraNo.EventsManagement.Domain.Shared.Enums
{
    public enum QuestionnaireType
    {
        Agreement,
        Questionnaire
    }
}

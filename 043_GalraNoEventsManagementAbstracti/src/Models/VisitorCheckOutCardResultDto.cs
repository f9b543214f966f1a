/*
 * Result of a card check-out: the card id, a success flag, and error code and message strings.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class VisitorCheckOutCardResultDto
{
    public string CardId { get; set; }

    public bool CheckedOut { get; set; }

    public string ErrorCode { get; set; }

    public string ErrorMessage { get; set; }
}

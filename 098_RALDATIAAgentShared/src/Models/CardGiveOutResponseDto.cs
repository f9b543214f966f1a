namespace RALDATIA.Agent.Shared.Models;

public class CardGiveOutResponseDto
{
    public string CardId { get; set; }
}

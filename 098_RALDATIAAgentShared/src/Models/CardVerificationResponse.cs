namespace RALDATIA.Agent.Shared.Models;

public class CardVerificationResponse
{
    public bool VerificationOk { get; set; }
    public string ErrorMessage { get; set; }
}

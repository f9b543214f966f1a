/*
 * Holds a verification outcome: true with an empty message, or false with the given message.
 */
namespace RALDATIA.Plugin.CardManager;

public class CardVerificationResult
{
    /// <summary>
    /// Each read builds a new instance.
    /// </summary>
    public static CardVerificationResult Success => new CardVerificationResult { Result = true };
    
    public static CardVerificationResult Failed(string errorMessage) => new CardVerificationResult { Result = false, ErrorMessage = errorMessage};

    public bool Result { get; private init; }
    public string ErrorMessage { get; private init; } = "";
}

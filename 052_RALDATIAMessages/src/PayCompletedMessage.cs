/*
 * Carries a boolean result, a text message and a context id, each fixed at construction.
 */
namespace RALDATIA.Messages;

public class PayCompletedMessage(bool result, string message, string contextId)
{
    public bool Result { get; } = result;
    public string Message { get; } = message;
    public string ContextId { get; } = contextId;
}

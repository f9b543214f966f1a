/*
 * Has no fields or properties, so the type alone sets it apart from other classes.
 */
namespace RALDATIA.Messages;

public class VisitorsQueueItemsChangedMessage
{
}

/*
 * Bodiless class declaration, so its type alone is the entire content.
 */
namespace RALDATIA.Messages;

public class HealthChangedMessage;

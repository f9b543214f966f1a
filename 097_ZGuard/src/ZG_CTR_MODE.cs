namespace ZGuard;

// controller work modes
public enum ZG_CTR_MODE
{
    /// <summary>
    /// Numeric values follow member order from 0, so new modes go only at the end.
    /// </summary>
    ZG_MODE_UNDEF, // undefeined mode of controller
    ZG_MODE_NORMAL, // normal work mode
    ZG_MODE_BLOCK, // block mode (contollee ignore open events from card, button and system. All events added to evevts buffer)
    ZG_MODE_FREE, // free mode (controller ignore all events (exinclude outputs management commands)
    ZG_MODE_WAIT // waiting mode (door is open during the timeout and closes by door opening sensor)
}

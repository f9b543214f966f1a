namespace ZGuard;

// Subtypes of events of type ZG_EV_HOTEL40
public enum ZG_HOTEL_SUB_EV
{
    /// <summary>
    /// Values run from 0 to 10 in member order, so reordering changes which name each sub-event
    /// code maps to.
    /// </summary>
    ZG_H_EV_UNDEF, // not defined
    ZG_H_EV_FREECARD, // handling card in free mode
    ZG_H_EV_BLOCKCARD, // handling card in block mode
    ZG_H_EV_EXFUNC, // handing command execution
    ZG_H_EV_NEWRCARD, // handling card of empty room
    ZG_H_EV_NETWORK, // handling events from the network
    ZG_H_EV_TIMEZONE, // changing endtime timezone
    ZG_H_EV_COUNTER, // changing end time with counter
    ZG_H_EV_CRYPTOKEY, // processing event for cryptofunction
    ZG_H_EV_PULSEZ, // processing event from PULSEZ pulsezapping input
    ZG_H_EV_STATE // what processed event depends on state internal params
}

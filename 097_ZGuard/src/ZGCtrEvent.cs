using System.Runtime.InteropServices;

namespace ZGuard;

/// <summary>
/// Event structures
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack = 1)]
public struct ZG_CTR_EVENT
{
    /// <summary>
    /// Packed with no padding: the event type followed by eight raw bytes. The reader passes aData
    /// unchanged to ZG_Ctr_DecodeUnkKeyEvent.
    /// </summary>
    public ZG_CTR_EV_TYPE nType; // event type
    /// <summary>
    /// SizeConst must stay 8 so arrays of this struct match the native event size when read in
    /// batches.
    /// </summary>
    [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 8)]
    public byte[] aData; // data (proprietary)
};

/// <summary>
/// Member order fixes the numeric values from 0, and these must match the event codes the SDK
/// returns. Do not insert or reorder members.
/// </summary>
public enum ZG_CTR_EV_TYPE
{
    ZG_EV_UNKNOWN,        // event type is undefined (event buffer is empty)
    ZG_EV_BUT_OPEN,       // open by button
    ZG_EV_KEY_NOT_FOUND,  // access denied. Key number is not found in controller's memory.
    ZG_EV_KEY_OPEN,       // opening by valid key (write-on-card opening mode).
    ZG_EV_KEY_ACCESS,     // opening by valid key (controller's key base - first card opening mode)
    ZG_EV_REMOTE_OPEN,    // open by network command
    ZG_EV_KEY_DOOR_BLOCK, // access denied. Key is blocked by lock "door opening sensor" parameter (read-on-card opening mode).
    ZG_EV_BUT_DOOR_BLOCK, // access denied. Вход зaблокирован датчиком открытия двери
    ZG_EV_NO_OPEN,        // timeout is expired (по превышению таймаута открывания)
    ZG_EV_NO_CLOSE,       // timeout is expired (по превышению таймаута удержания закрытия)
    ZG_EV_PASSAGE,        // one passage is done (с помощью PASSAGE режима).
    ZG_EV_SENSOR1,        // input SENS1 event signal
    ZG_EV_SENSOR2,        // input SENS2 event signal
    ZG_EV_REBOOT,         // controller reboot
    ZG_EV_BUT_BLOCK,      // access denied. Button entry is blocked
    ZG_EV_DBL_PASSAGE,    // two passages is done (with DIP PASSAGE mode).
    ZG_EV_OPEN,           // open locker
    ZG_EV_CLOSE,          // closing locker
    ZG_EV_POWEROFF,       // power supply is switched off
    ZG_EV_ELECTRO_ON,     // power supply is switched on (elektrozamok)
    ZG_EV_ELECTRO_OFF,    // power supply is switched off (elektrozamok)
    ZG_EV_LOCK_CONNECT,   // CONNECT signal (LOCK)
    ZG_EV_LOCK_DISCONNECT, // DISCONNECT signal (LOCK)
    ZG_EV_MODE_STATE,      // Controller mode has changed (see Z397 Guard documentation)
    ZG_EV_FIRE_STATE,      // Controller fire has changed (see Z397 Guard documentation)
    ZG_EV_SECUR_STATE,     // Controller security has changed (see Z397 Guard documentation)
    /// <summary>
    /// The only event type ZGuardReader turns into a card read.
    /// </summary>
    ZG_EV_UNKNOWN_KEY,     // open with unknown key (for identifierss)
    ZG_EV_GATEWAY_PASS,    // gateway passage
    ZG_EV_GATEWAY_BLOCK,   // gateway blocks
    ZG_EV_GATEWAY_ALLOWED, // access to the locket with open gateways
    ZG_EV_ANTIPASSBACK,    // ANTIPASSBACK
    ZG_EV_HOTEL40,         // events 56-59
    ZG_EV_HOTEL41,         // events 60-63 
}

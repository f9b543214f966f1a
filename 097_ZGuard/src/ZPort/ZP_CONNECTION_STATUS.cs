namespace ZPort;

/// <summary>
/// Статус соединения (TCP или Wi-Fi)
/// </summary>
public enum ZP_CONNECTION_STATUS
{
    /// <summary>
    /// Zero means disconnected, so a default value reads as no connection.
    /// </summary>
    ZP_CS_DISCONNECTED, // no connection
    ZP_CS_CONNECTED, // connected
    ZP_CS_CONNECTING, // acting handshake
    ZP_CS_RESTORATION // restoration after unsuccessful connection
}

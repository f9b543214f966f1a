namespace ZPort;

public enum ZP_PORT_TYPE
{
    ZP_PORT_UNDEF, // undefined
    ZP_PORT_COM, // COM port
    ZP_PORT_FT, // FT232 port (by serial number)
    ZP_PORT_IP, // IP port (TCP client)
    ZP_PORT_IPS // IP port (TCP server)
}

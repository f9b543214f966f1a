namespace RALDATIA.PaymentTerminal.ZVT;

/// <summary>
/// The link to the terminal: a serial port (PortName) or the network (IpAddress, IpPort).
/// </summary>
public enum TransportType
{
    Serial,
    Network
}

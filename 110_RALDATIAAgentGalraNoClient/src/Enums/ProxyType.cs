/*
 * Proxy modes; SystemProxyInUse and ProxyInUse are aliases for the system and manual settings
 * values.
 */
namespace RALDATIA.Agent.GalraNoClient.Enums
{
    public enum ProxyType
    {
        Undefined,
        NoProxy,
        SystemProxySetings,
        ManualProxySettings,
        SystemProxyInUse = SystemProxySetings,
        ProxyInUse = ManualProxySettings
    }
}

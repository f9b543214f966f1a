namespace ZGuard;

// controller modes about product "Hotel"
public enum ZG_HOTEL_MODE
{
    /// <summary>
    /// Reserved keeps value 4 occupied; zero is undefined.
    /// </summary>
    ZG_HMODE_UNDEF, // undefined mode
    ZG_HMODE_NORMAL, // normal mode
    ZG_HMODE_BLOCK, // blocking mode
    ZG_HMODE_FREE, // free mode
    ZG_HMODE_RESERVED // reserved mode
}

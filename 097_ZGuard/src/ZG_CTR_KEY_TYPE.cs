namespace ZGuard;

// key types
public enum ZG_CTR_KEY_TYPE
{
    /// <summary>
    /// Zero means no key is stored at that position, so it must stay first.
    /// </summary>
    ZG_KEY_UNDEF, // key type is undefined (no key in controller's memory)
    ZG_KEY_NORMAL, // normal key (no special properties)
    ZG_KEY_BLOCKING, // blocking key
    ZG_KEY_MASTER // master key
}

using System.Runtime.InteropServices;

namespace ZGuard;

/// <summary>
/// Structure of updating keybase on controller
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ZG_N_KEY_TOP_INFO
{
    public int nBankN; // bank's number where keys have been changed
    /// <summary>
    /// The difference between nNewTopIdx and nOldTopIdx shows how many keys the bank gained or
    /// lost.
    /// </summary>
    public int nNewTopIdx; // keys' count actual value
    public int nOldTopIdx; // keys' count old (stored) value
};

using System.Runtime.InteropServices;
using System.Text;

namespace ZGuard;

/// <summary>
/// Native entry points of the ZGuard SDK (ZGuard.dll), the ones the reader uses.
/// </summary>
public static class ZGIntf
{
    private const string DllName = "ZGuard.dll";

    [DllImport(DllName)]
    public static extern uint ZG_GetVersion();

    [DllImport(DllName)]
    public static extern int ZG_Initialize(uint nFlags);

    [DllImport(DllName)]
    public static extern int ZG_CloseHandle(IntPtr hHandle);

    [DllImport(DllName)]
    public static extern int ZG_Cvt_Open(ref IntPtr pHandle, ref ZG_CVT_OPEN_PARAMS pParams, [In, Out] ZG_CVT_INFO pInfo);

    [DllImport(DllName)]
    public static extern int ZG_Ctr_Open(ref IntPtr pHandle, IntPtr hCvtHandle, byte nAddr, ushort nSn, ref ZG_CTR_INFO pInfo, ZG_CTR_TYPE nModel);

    [DllImport(DllName)]
    public static extern int ZG_Ctr_ReadEventIdxs(IntPtr hHandle, ref int pWrIdx, ref int pRdIdx);

    [DllImport(DllName)]
    public static extern int ZG_Ctr_ReadEvents(IntPtr hHandle, int nStart, [In, Out] ZG_CTR_EVENT[] pBuf, int nCount, ZG_PROCESSCALLBACK pfnCallback, IntPtr pUserData);

    [DllImport(DllName)]
    public static extern int ZG_Ctr_DecodeUnkKeyEvent(IntPtr hHandle, byte[] pData8, [In, Out] byte[] pKeyNum);

    /// <summary>
    /// A key number (byte 0 holds its length, the bytes follow low first) as text: "series,number"
    /// for proximity (Em-Marine) readers, else the bytes in hexadecimal, high first.
    /// </summary>
    public static string CardNumToStr(byte[] aNum, bool fProximity)
    {
        if (fProximity)
        {
            return $"{aNum[3]:D3},{aNum[1] + (aNum[2] << 8):D5}";
        }

        var sb = new StringBuilder();
        for (int i = aNum[0]; i > 0; i--)
        {
            sb.Append(aNum[i].ToString("X2"));
        }
        return sb.ToString();
    }
}

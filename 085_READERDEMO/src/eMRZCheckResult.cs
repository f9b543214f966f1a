/*
 * Holds three MRZ check outcomes valued 0 to 2, so the enum's default is ch_Check_Error, not
 * ch_Check_WasNotDone.
 */
using System;
using System.Runtime.InteropServices;

namespace READERDEMO
{
    [Guid("DF912EB2-05AB-4853-8921-CF375A8256AE")]
    public enum eMRZCheckResult
    {
        ch_Check_Error,
        ch_Check_OK,
        ch_Check_WasNotDone
    }
}

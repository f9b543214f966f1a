/*
 * Lists lexical-analysis option bits: eLAD_Default is 0, and every other member is a distinct
 * power of two, so they combine by bitwise OR.
 */
using System;
using System.Runtime.InteropServices;

namespace READERDEMO
{
    [Guid("DB2E1C77-5150-456D-AF47-328CD493FB10")]
    public enum eLexAnalysisDepth
    {
        eLAD_Default,
        eLAD_ShowAllData = 0x1,
        eLAD_ShowDataAndResults = 0x2,
        eLAD_CheckStopListOFF = 0x4,
        eLAD_CheckDocNumZeroOFF = 0x8,
        eLAD_ICAOConvertionOFF = 0x10
    }
}

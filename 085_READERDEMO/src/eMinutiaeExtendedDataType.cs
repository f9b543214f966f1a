/*
 * Names four minutiae extended-data kinds numbered 0 to 3, and medtReserved takes 0, so it is the
 * default.
 */
using System;
using System.Runtime.InteropServices;

namespace READERDEMO
{
    [Guid("A7904316-D73E-4A69-833E-23A18EE81F31")]
    public enum eMinutiaeExtendedDataType
    {
        medtReserved,
        medtRidgeCountData,
        medtCoreAndDeltaData,
        medtZonalQualityData
    }
}

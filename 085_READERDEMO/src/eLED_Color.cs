/*
 * Names four LED colours valued 0 to 3, so default(eLED_Color) is ledNone.
 */
using System;
using System.Runtime.InteropServices;

namespace READERDEMO
{
    [Guid("2835C7ED-C772-4B08-B162-9DB8B0B4E912")]
    public enum eLED_Color
    {
        ledNone,
        ledRed,
        ledGreen,
        ledOrange
    }
}

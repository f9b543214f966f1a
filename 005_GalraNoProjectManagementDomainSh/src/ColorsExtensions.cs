/*
 * Parses a hex color string laid out as red, green, blue and then alpha into a Color, and returns
 * white for null or empty input.
 */
using System;
using System.Drawing;

namespace GalraNo.ProjectManagement.Domain.Shared
{
    public static class ColorsExtensions
    {
        public static Color ToARGB(this string colorRGBA)
        {
            if (string.IsNullOrEmpty(colorRGBA))
            {
                return Color.White;
            }

            // Padding to nine characters happens before the '#' is trimmed, so "#FF0000" becomes
            // "FF000000" and gets alpha zero; alpha is always taken from the last two digits.
            const int unitedLen = 9;
            if (colorRGBA.Length < unitedLen)
            {
                colorRGBA += new string('0', unitedLen - colorRGBA.Length);
            }

            colorRGBA = colorRGBA.Trim('#');
            var a = colorRGBA.Substring(colorRGBA.Length - 2);
            var r = colorRGBA.Substring(0, 2);
            var g = colorRGBA.Substring(2, 2);
            var b = colorRGBA.Substring(4, 2);
            int intA = Convert.ToInt32(a, 16);
            int intR = Convert.ToInt32(r, 16);
            int intG = Convert.ToInt32(g, 16);
            int intB = Convert.ToInt32(b, 16);
            return Color.FromArgb(intA,  intR, intG, intB);
        }

    }
}

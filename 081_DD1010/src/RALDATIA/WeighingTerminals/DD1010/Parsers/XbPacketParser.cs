/*
 * Parses an XB reply: a leading run of digits, spaces and minus signs as the weight, the next two
 * characters as the unit, and a non-empty remainder before CRLF.
 */
using System;
using System.Text.RegularExpressions;

namespace RALDATIA.WeighingTerminals.DD1010.Parsers
{
    public static class XbPacketParser
    {
        public static XbResponse Parse(string s)
        {
            const string pattern = @"^(?<w>[-\s\d]+)(?<unit>.{2}).+\r\n$";
            var match = Regex.Match(s, pattern, RegexOptions.None, TimeSpan.FromSeconds(1));
            if (!match.Success)
            {
                return XbResponse.NotValid("Not valid.");
            }

            var res = new XbResponse
            {
                Weigh = int.Parse(match.Groups["w"].Value),
                Unit = match.Groups["unit"].Value
            };
            return res;
        }
    }
}

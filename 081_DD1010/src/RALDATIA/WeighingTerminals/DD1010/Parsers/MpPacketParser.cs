/*
 * Turns an MP reply into an MpResponse in a fixed order: prefix check, error-keyword scan, regex
 * match, checksum, then field extraction. Error keywords are searched before the regex, so error
 * replies that do not fit the weight layout still get a specific status. The optional timestamp
 * and the optional tare pair come back as null when absent.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace RALDATIA.WeighingTerminals.DD1010.Parsers
{
    public static class MpPacketParser
    {
        public static MpResponse Parse(string s)
        {
            const string pattern = @"^\$MP(?<datetime>\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}Z)?(?<id>\d{7,})(?<w1>[\s\d]{8})(?<unit>.{2})(?:(?<w2>[\s\d]{8})(?<unit2>.{2}))?(?<crc>[0-9A-F]{2})\r\n$";

            if (!s.StartsWith("$MP"))
            {
                return MpResponse.NotValid("Not MP.");
            }
            var (status, message) = ParseErrors(s);
            if (status != MpStatus.Ok)
            {
                return new MpResponse { Status = status, ErrorMessage = message};
            }

            var match = Regex.Match(s, pattern, RegexOptions.None, TimeSpan.FromSeconds(1));
            if (!match.Success)
            {
                return MpResponse.NotValid("Not valid.");
            }

            var crc1 = match.Groups["crc"].Value;
            // The checksum is the XOR of every character before the last four (two hex digits plus
            // CRLF), written as two uppercase hex digits; for example "$MP" gives 0x24^0x4D^0x50 =
            // 0x39, so "39".
            var crc = CalcCrc(s.Substring(0, s.Length - 4)).ToString("X2");
            if (crc != crc1)
            {
                return MpResponse.NotValid("CRC not valid. Expected " + crc + ", received " + crc1);
            }

            var num = match.Groups["id"].Value;
            var additional = "";
            // Only ids longer than eight digits are split: the last seven stay as the number and
            // the leading rest goes to AdditionalData, so "123456789" gives "12" and "3456789",
            // while an eight-digit id is kept whole.
            if (num.Length > 8)
            {
                additional = num.Substring(0, num.Length - 7);
                num = num.Substring(additional.Length);
            }
            var res = new MpResponse
            {
                Number = num,
                AdditionalData = additional,
                Weigh = int.Parse(match.Groups["w1"].Value),
                Unit = match.Groups["unit"].Value,
                Tara = string.IsNullOrEmpty(match.Groups["w2"].Value) ? null : int.Parse(match.Groups["w2"].Value),
                UnitTara = string.IsNullOrEmpty(match.Groups["unit2"].Value) ? null : match.Groups["unit2"].Value,
                Timestamp = string.IsNullOrEmpty(match.Groups["datetime"].Value) ? null : DateTime.ParseExact(match.Groups["datetime"].Value, "yyyy-MM-dd HH:mm:ssZ", CultureInfo.InvariantCulture)
            };
            return res;
        }

        private static int CalcCrc(string data)
        {
            int p = 0;
            foreach (var c in data)
            {
                p = p ^ c;
            }

            return p;
        }

        private static (MpStatus status, string message) ParseErrors(string s)
        {
            // Cases are tested in order and the first keyword found wins; a reply with none of
            // them is treated as Ok.
            switch (s)
            {
                case var _ when s.Contains("NO VAL"):
                    return (MpStatus.NoValue, "No valid value.");
                case var _ when s.Contains("NO STAB"):
                    return (MpStatus.NoStab, "No stable value.");
                case var _ when s.Contains("NO FOTO"):
                    return (MpStatus.NoPhoto, "Error light.");
                case var _ when s.Contains("ERRMEM"):
                    return (MpStatus.MemErr, "Memory error.");
            }

            return (MpStatus.Ok, null);
        }
    }
}

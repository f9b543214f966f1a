/*
 * Result of parsing an MP reply; NotValid builds a failed result carrying only status and message,
 * leaving the weight at zero and the strings and optional fields null.
 */
using System;

namespace RALDATIA.WeighingTerminals.DD1010.Parsers
{
    public class MpResponse
    {
        public DateTime? Timestamp { get; set; }
        public string Number{ get; set; }
        public string AdditionalData { get; set; }
        public MpStatus Status { get; set; }
        public int Weigh { get; set; }
        public string Unit { get; set; }
        public int? Tara { get; set; }
        public string UnitTara { get; set; }
        public string ErrorMessage { get; set; }

        public static MpResponse NotValid(string errorMessage)
        {
            return new MpResponse { Status = MpStatus.NotValid, ErrorMessage = errorMessage };
        }
    }
}

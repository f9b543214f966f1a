/*
 * Outcome of an MP reply: success, parse failure, or a terminal-reported error.
 */
namespace RALDATIA.WeighingTerminals.DD1010.Parsers
{
    public enum MpStatus
    {
        Ok=0,
        NotValid,
        NoValue,
        NoStab,
        NoPhoto,
        MemErr
    }
}

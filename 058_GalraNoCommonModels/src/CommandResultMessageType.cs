/*
 * Severity of a command message, numbered from 1, so the default value 0 names no member.
 */
namespace GalraNo.Common.Models
{
    public enum CommandResultMessageType
    {
        Information = 1,
        Warning = 2,
        Error = 3,
    }
}

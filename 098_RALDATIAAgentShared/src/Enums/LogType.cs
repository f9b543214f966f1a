/*
 * Numbers log categories 1 through 6, so a default zero matches no member.
 */
namespace RALDATIA.Agent.Shared.Enums
{
	public enum LogType
	{
		Events = 1,
		Errors = 2,
		Warning = 3,
		Info = 4,
		Debug = 5,
		Trace = 6
	}
}

/*
 * Holds two named-pipe name strings as mutable static fields.
 */
namespace RALDATIA.Agent;

public static class Constants
{
    public static string NamedPipeName = "RALDATIA.Agent";
    public static string NamedPipeKeyboardName = "evberia.virtual.keyboard";
}

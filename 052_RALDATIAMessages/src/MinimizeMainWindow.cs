/*
 * Has no data, and its explicit parameterless constructor does nothing.
 */
namespace RALDATIA.Messages;

public class MinimizeMainWindow
{
    public MinimizeMainWindow()
    {
    }
}

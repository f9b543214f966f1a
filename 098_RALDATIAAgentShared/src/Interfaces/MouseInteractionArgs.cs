/*
 * Carries the coordinates and button flags of a mouse interaction as event data; both buttons
 * default to not pressed.
 */
namespace RALDATIA.Agent.Shared.Interfaces;

public class MouseInteractionArgs : EventArgs
{
    public MouseInteractionArgs(int x, int y, bool lbutton = false, bool rbutton = false)
    {
        X = x;
        Y = y;
        LButton = lbutton;
        RButton = rbutton;
    }

    public int X { get; set; }

    public int Y { get; set; }

    public bool LButton { get; set; }

    public bool RButton { get; set; }
}

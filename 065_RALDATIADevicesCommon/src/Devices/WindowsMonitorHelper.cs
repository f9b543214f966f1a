/*
 * Turns the display on or off through Win32. Both methods post the system monitor-power command
 * with a different power value. PowerOn also moves the mouse one pixel down and back after a 50 ms
 * pause, which leaves the cursor where it started. Both methods report success unconditionally,
 * since neither the PostMessage nor the mouse_event result is checked.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using RALDATIA.Common;
using RALDATIA.Devices.Shared;

namespace RALDATIA.Devices.Common.Devices;

public class WindowsMonitorHelper
{
    [DllImport("user32.dll")]
    private static extern int PostMessage(int hWnd, int hMsg, int wParam, int lParam);

    [DllImport("user32.dll")]
    private static extern void mouse_event(int dwFlags, int dx, int dy, int dwData, UIntPtr dwExtraInfo);

    private static readonly int WM_SYSCOMMAND = 0x0112;
    private static readonly int SC_MONITORPOWER = 0xF170;
    private const int MonitorPowerOn = -1;
    private const int MonitorPowerOff = 2;
    private const int MOUSEEVENTF_MOVE = 0x0001;

    public static DeviceOperationResult PowerOn()
    {
        PostMessage(MonitorPowerOn, WM_SYSCOMMAND, SC_MONITORPOWER, MonitorPowerOn);
        mouse_event(MOUSEEVENTF_MOVE, 0, 1, 0, UIntPtr.Zero);
        Thread.Sleep(50);
        mouse_event(MOUSEEVENTF_MOVE, 0, -1, 0, UIntPtr.Zero);
        return new DeviceOperationResult(true);
    }

    public static DeviceOperationResult PowerOff()
    {
        PostMessage(MonitorPowerOn, WM_SYSCOMMAND, SC_MONITORPOWER, MonitorPowerOff);
        return new DeviceOperationResult(true);
    }
}

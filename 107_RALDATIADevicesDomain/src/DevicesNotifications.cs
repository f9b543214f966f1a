/*
 * Watches for monitors being attached or detached on a WPF window. RegistryMonitorsNotification
 * picks a window, hooks its message procedure, and registers that window with user32 for
 * device-interface notifications filtered to the monitor interface class GUID. WndProc then raises
 * OnMonitorPlugged for each arrival or removal-complete message. The registration handle is kept
 * in one field and released either by UnregisterDeviceNotification or by the finalizer.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System;
using System.Windows;
using System.Windows.Interop;
using System.Xml.Serialization;

namespace RALDATIA.Devices.Domain
{
    public class DevicesNotifications
    {
        //https://msdn.microsoft.com/en-us/library/windows/desktop/aa363480(v=vs.85).aspx

        #region Win32 Imports
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr RegisterDeviceNotification(IntPtr recipient, IntPtr notificationFilter, int flags);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool UnregisterDeviceNotification(IntPtr handle);
        #endregion

        #region Constants
        private const int WM_DEVICECHANGE = 0x0219;

        // WPARAM for WM_DEVICECHANGE
        private const int DBT_DEVTYP_VOLUME = 0x00000002;
        private const int DBT_DEVICEARRIVAL = 0x00008000;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x00008004;

        //device type
        private const int DBT_DEVTYP_DEVICEINTERFACE = 5;

        private readonly Guid GUID_DEVINTERFACE_MONITOR = new Guid("{E6F07B5F-EE97-4a90-B076-33F57BF4EAA7}");
        #endregion





        private IntPtr _notificationHandle;
        /// <summary>
        /// -1 marks that there is no live registration. Unregistering resets the handle to it, so
        /// later calls and the finalizer skip releasing it again.
        /// </summary>
        private IntPtr _invalidHandle = new IntPtr(-1);

        public event EventHandler OnMonitorPlugged;

        public bool RegistryMonitorsNotification(Window notificationOwner)
        {
            // A null owner falls back to the application's main window. If there is neither,
            // nothing is registered and false is returned.
            if (notificationOwner == null)
            {
                notificationOwner = Application.Current.MainWindow;

                if (notificationOwner == null)
                    return false;
            }

            IntPtr ownerHandle = new WindowInteropHelper(notificationOwner).Handle;
            // The handle stays zero until the WPF window has created its native window, so
            // registration cannot go ahead before then.
            if (ownerHandle == IntPtr.Zero)
                return false;

            DEV_BROADCAST_DEVICEINTERFACE devBroadcastDeviceInterface = new DEV_BROADCAST_DEVICEINTERFACE();
           
            devBroadcastDeviceInterface.dbcc_classguid = GUID_DEVINTERFACE_MONITOR;
            devBroadcastDeviceInterface.dbcc_devicetype = DBT_DEVTYP_DEVICEINTERFACE;
            devBroadcastDeviceInterface.dbcc_reserved = 0;
            // The size covers the whole marshalled struct, including the 256-char inline name
            // array.
            devBroadcastDeviceInterface.dbcc_size = Marshal.SizeOf(devBroadcastDeviceInterface);



            IntPtr devBroadcastDeviceInterfaceBuffer = Marshal.AllocHGlobal(devBroadcastDeviceInterface.dbcc_size);
            Marshal.StructureToPtr(devBroadcastDeviceInterface, devBroadcastDeviceInterfaceBuffer, true);
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(notificationOwner).Handle);
            // The hook is added to the owner's message source so that WM_DEVICECHANGE messages
            // sent to that window reach WndProc.
            source.AddHook(WndProc);
            _notificationHandle = RegisterDeviceNotification(source.Handle, devBroadcastDeviceInterfaceBuffer, 0);
            Marshal.FreeHGlobal(devBroadcastDeviceInterfaceBuffer);
            return _notificationHandle != _invalidHandle;
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case WM_DEVICECHANGE:
                    // Arrival and removal-complete both raise the same event, so subscribers learn
                    // only that the set of monitors changed, not which way.
                    if (wParam.ToInt32() == DBT_DEVICEARRIVAL ||
                        wParam.ToInt32() == DBT_DEVICEREMOVECOMPLETE)
                    {              
                        OnMonitorPlugged?.Invoke(this,EventArgs.Empty);                 
                    }
                    break;
            }


            // handled is left false and zero is returned, so WPF and any other hooks still process
            // every message.
            return IntPtr.Zero;
        }

        public void UnregisterDeviceNotification()
        {
            if (_notificationHandle != _invalidHandle)
                UnregisterDeviceNotification(_notificationHandle);

            _notificationHandle = _invalidHandle;
        }

        ~DevicesNotifications()
        {
            // Covers instances that were never explicitly unregistered. It does not reset the
            // handle, since the object is being collected.
            if (_notificationHandle != _invalidHandle)
                UnregisterDeviceNotification(_notificationHandle);
        }

        [StructLayout(LayoutKind.Sequential)]
        internal class DEV_BROADCAST_HDR
        {
            public int dbch_size;
            public int dbch_devicetype;
            public int dbch_reserved;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct DEV_BROADCAST_DEVICEINTERFACE
        {
            public int dbcc_size;
            public int dbcc_devicetype;
            public int dbcc_reserved;

            public Guid dbcc_classguid;

            /// <summary>
            /// A fixed 256-char inline buffer, which keeps the marshalled size constant.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public char[]  dbcc_name;
        }
    }
}

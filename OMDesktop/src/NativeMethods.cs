using System;
using System.Runtime.InteropServices;

namespace LANRITOR.OM.Desktop
{
    internal static class NativeMethods
    {
        private const int WM_MOUSEMOVE = 0x0200;

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT { public int Left, Top, Right, Bottom; }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindowEx(IntPtr parent, IntPtr childAfter, string className, string windowName);

        [DllImport("user32.dll")]
        private static extern bool GetClientRect(IntPtr hWnd, out RECT rect);

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Moves the mouse, by messages, over every icon of the notification area, so that icons of
        /// programs that ended without removing theirs go away. Where there is no such window (or no
        /// user32) nothing happens.
        /// </summary>
        public static void RefreshSystemTay()
        {
            try
            {
                IntPtr tray = FindWindowEx(IntPtr.Zero, IntPtr.Zero, "Shell_TrayWnd", null);
                tray = FindWindowEx(tray, IntPtr.Zero, "TrayNotifyWnd", null);
                tray = FindWindowEx(tray, IntPtr.Zero, "SysPager", null);
                IntPtr toolbar = FindWindowEx(tray, IntPtr.Zero, "ToolbarWindow32", null);
                RECT rect;
                if (toolbar == IntPtr.Zero || !GetClientRect(toolbar, out rect)) return;
                for (int x = rect.Left; x < rect.Right; x += 5)
                {
                    for (int y = rect.Top; y < rect.Bottom; y += 5)
                    {
                        SendMessage(toolbar, WM_MOUSEMOVE, IntPtr.Zero, (IntPtr)((y << 16) | (x & 0xFFFF)));
                    }
                }
            }
            catch (DllNotFoundException) { }
            catch (EntryPointNotFoundException) { }
        }
    }
}

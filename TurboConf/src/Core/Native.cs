using System;
using System.Runtime.InteropServices;
using System.Text;

namespace TurboConf.Core.Native
{
    /// <summary>
    /// The user32 calls of the program.
    /// </summary>
    public static class User32
    {
        public enum WindowsMessages : uint
        {
            WM_INPUTLANGCHANGEREQUEST = 0x0050
        }

        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out int processId);

        [DllImport("user32.dll")]
        public static extern IntPtr GetKeyboardLayout(uint threadId);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern void keybd_event(byte vk, byte scan, uint flags, UIntPtr extraInfo);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        static extern int GetWindowTextLength(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int maxCount);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        static extern int GetClassName(IntPtr hWnd, StringBuilder className, int maxCount);

        /// <summary>The window's title.</summary>
        public static string GetText(IntPtr hWnd)
        {
            var text = new StringBuilder(GetWindowTextLength(hWnd) + 1);
            GetWindowText(hWnd, text, text.Capacity);
            return text.ToString();
        }

        /// <summary>The name of the window's class.</summary>
        public static string GetClassName(IntPtr hWnd)
        {
            var name = new StringBuilder(256);
            GetClassName(hWnd, name, name.Capacity);
            return name.ToString();
        }
    }

    public static class WM
    {
        public const uint INPUTLANGCHANGEREQUEST = (uint)User32.WindowsMessages.WM_INPUTLANGCHANGEREQUEST;
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using ScriptEngine.HostedScript.Library;
using ScriptEngine.Machine;
using TurboConf.Core.LogTraceListener;
using TurboConf.Core.Native;

namespace TurboConf.Core.TurboAPI
{
    /// <summary>
    /// The program's shared state while scripts run, and the calls that scripts and forms share.
    /// </summary>
    public static class TurboApi
    {
        public static MainForm MainForm { get; set; }
        public static ScreenForm StatusForm { get; set; }
        public static Script RunningScript { get; set; }
        public static bool ScriptRunning { get; set; }
        public static bool IsProcess { get; set; }
        public static bool ReleaseModifiers { get; set; }
        public static bool RetainClipboard { get; set; }
        public static string ScriptDirectory { get; set; }
        public static IValue Results { get; set; }
        public static bool CompatibilityMode { get; set; }

        /// <summary>Types of the compiled custom forms by their class name.</summary>
        public static Dictionary<string, Type> CustomForms { get; } = new Dictionary<string, Type>();

        /// <summary>The configurator's open documents by their runtime id.</summary>
        public static Dictionary<string, DocumentWindow> Documents { get; } = new Dictionary<string, DocumentWindow>();

        public static string CurrentDocumentRuntimeId { get; set; }

        /// <summary>The configurator processes connected to the program, by process id.</summary>
        public static Dictionary<int, ConnectedProcessInfo> ConnectedProcesses { get; } = new Dictionary<int, ConnectedProcessInfo>();

        /// <summary>The document last active in each connected configurator process.</summary>
        public static Dictionary<int, LastDocument> LastDocuments { get; } = new Dictionary<int, LastDocument>();

        public static MessageTraceListener TraceListener { get; } = new MessageTraceListener();

        public static void TraceDebug(string message, bool toLog = true) => Write(message, "Debug", toLog);

        public static void TraceError(string message, bool toLog = true) => Write(message, "Error", toLog);

        private static void Write(string message, string category, bool toLog)
        {
            if (toLog)
                Trace.WriteLine(message, category);
            TraceListener.Write(message, category);
        }

        public static INotificationForm ShowPopupNotification(string text) => ShowPopupNotification("TurboConf", text);

        /// <summary>Shows the popup on the main window's thread and returns it.</summary>
        public static INotificationForm ShowPopupNotification(string title, string text, int timeout = 5000)
        {
            if (MainForm != null && !MainForm.IsDisposed && MainForm.InvokeRequired)
                return (INotificationForm)MainForm.Invoke(new Func<INotificationForm>(() => ShowPopupNotification(title, text, timeout)));
            var popup = new PopupNotificationForm(title, text, timeout);
            popup.Show();
            return popup;
        }

        public static IntPtr GetKeyboardLayout(IntPtr hWnd) => User32.GetKeyboardLayout(User32.GetWindowThreadProcessId(hWnd, out _));

        public static bool SetForegroundWindow(IntPtr hWnd) => User32.SetForegroundWindow(hWnd);

        public static void KeyDown(Keys key) => Key(key, TurboButtonInfo.KeyUpDown.Down);

        public static void Key(Keys key, TurboButtonInfo.KeyUpDown upDown)
        {
            const uint keyEventKeyUp = 0x0002;
            User32.keybd_event((byte)(key & Keys.KeyCode), 0, upDown == TurboButtonInfo.KeyUpDown.Up ? keyEventKeyUp : 0, UIntPtr.Zero);
        }

        /// <summary>Closes the form on its own thread, if it is still open.</summary>
        public static void SafeClose(Form form)
        {
            if (form == null || form.IsDisposed)
                return;
            if (form.InvokeRequired)
                form.BeginInvoke(new MethodInvoker(form.Close));
            else
                form.Close();
        }

        /// <summary>Whether the window is a main window of the 1C:Enterprise configurator.</summary>
        public static bool IsV8Class(IntPtr hWnd) => User32.GetClassName(hWnd).StartsWith("V8TopLevelFrame", StringComparison.Ordinal);

        public static ConnectedProcessInfo GetConnectedProcessInfo(int pid) =>
            ConnectedProcesses.TryGetValue(pid, out var info) ? info : null;

        public static LastDocument GetLastDocument(int pid) =>
            LastDocuments.TryGetValue(pid, out var document) ? document : null;

        /// <summary>The document as the script sees it; Undefined for no document.</summary>
        public static IValue GetDocInfo(DocumentWindow document)
        {
            if (document == null)
                return ValueFactory.Create();
            return new StructureImpl("ИдентификаторДокумента,Заголовок,PID,Позиция,Текст",
                ValueFactory.Create(document.RuntimeId ?? ""),
                ValueFactory.Create(document.Title ?? ""),
                ValueFactory.Create(document.Pid),
                ValueFactory.Create(document.Position),
                ValueFactory.Create(document.Text ?? ""));
        }
    }
}

using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using ScriptEngine.HostedScript.Library;
using ScriptEngine.Machine;
using TurboConf.Core.LogTraceListener;
using TurboConf.Core.TurboAPI;

namespace TurboConf.Core
{
    /// <summary>
    /// The program's main window: its tray icon, its traces, its notices, and the running of scripts,
    /// which the host application does in ExecuteScript.
    /// </summary>
    public class MainForm : Form
    {
        public MainForm()
        {
            TurboApi.MainForm = this;
            NotifyIcon = new NotifyIcon { Icon = SystemIcons.Application, Text = "TurboConf", Visible = true };
        }

        public NotifyIcon NotifyIcon { get; }

        public MessageTraceListener TraceListener => TurboApi.TraceListener;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            TurboApi.TraceDebug($"TurboConf {Assembly.GetEntryAssembly()?.GetName().Version} запущен");
        }

        /// <summary>
        /// Runs the script's entry point: shows the status form, then hands the run to ExecuteScript.
        /// </summary>
        public IValue RunScript(Script script, string entryPoint, ScriptOptions options = null, IVariable[] parameters = null)
        {
            var statusForm = new ScreenForm(script.ScriptName);
            statusForm.Show();
            TurboApi.IsProcess = true;
            return ExecuteScript(script, Keys.None, Keys.None, Keys.None, statusForm, entryPoint, options, parameters);
        }

        protected virtual IValue ExecuteScript(Script script, Keys ctrl, Keys alt, Keys shift, ScreenForm statusForm, string entryPoint, ScriptOptions options,
            IVariable[] parameters)
        {
            return null;
        }

        public virtual void Echo(string str, MessageStatusEnum status = MessageStatusEnum.Ordinary)
        {
            TurboApi.TraceDebug(str);
        }

        public void ShowNotification(string text, int timeout = 5000) => ShowPopupNotification("TurboConf", text, timeout);

        public INotificationForm ShowPopupNotification(string title, string text, int timeout) => TurboApi.ShowPopupNotification(title, text, timeout);

        /// <summary>Hides the buttons shown over the configurator's window; this program shows none.</summary>
        public void HideTurboButtons()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                NotifyIcon.Dispose();
            base.Dispose(disposing);
        }
    }
}

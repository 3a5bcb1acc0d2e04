using System;
using System.Drawing;
using System.Windows.Forms;

namespace TurboConf.Core
{
    /// <summary>
    /// Base class of the forms that scripts compile: the state of the moment it was made, and the
    /// Action by which the form hands a handler's name and its result to the script.
    /// </summary>
    public class CustomForm : Form
    {
        public IntPtr ForegroundWindow { get; set; }
        public IntPtr CurrenInputLanguage { get; set; }
        public string OldClipboard { get; set; }
        public Action<string, object> Action { get; set; }
        public string JsonData { get; set; }

        public virtual string LabelText
        {
            get => Text;
            set => Text = value;
        }
    }

    /// <summary>A notice that runs its Action when the user acts on it.</summary>
    public interface INotificationForm
    {
        Action Action { get; set; }
        void Show();
        void Close();
    }

    /// <summary>A popup in the corner of the screen; a click on it runs its Action, the timeout closes it.</summary>
    public class PopupNotificationForm : Form, INotificationForm
    {
        private readonly Timer _timer = new Timer();

        public PopupNotificationForm(string title, string text, int timeout)
        {
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            Text = title;
            Size = new Size(360, 120);
            var area = Screen.PrimaryScreen.WorkingArea;
            Location = new Point(area.Right - Width - 8, area.Bottom - Height - 8);
            var label = new Label { Text = text, Dock = DockStyle.Fill, Padding = new Padding(6), AutoEllipsis = true };
            label.Click += (s, e) => OnClick(e);
            Controls.Add(label);
            Controls.Add(new Label { Text = title, Dock = DockStyle.Top, Font = new Font(Font, FontStyle.Bold), Padding = new Padding(6, 6, 6, 0), AutoSize = true });
            _timer.Interval = Math.Max(timeout, 1);
            _timer.Tick += (s, e) => Close();
            _timer.Start();
        }

        public Action Action { get; set; }

        protected override bool ShowWithoutActivation => true;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            var action = Action;
            Action = null;
            Close();
            action?.Invoke();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _timer.Dispose();
            base.OnFormClosed(e);
        }
    }

    /// <summary>The progress of a download.</summary>
    public class ProgressForm : Form, INotificationForm
    {
        private readonly ProgressBar _progress = new ProgressBar { Dock = DockStyle.Top };
        private readonly Label _label = new Label { Dock = DockStyle.Top, AutoSize = true };

        public ProgressForm()
        {
            Text = "TurboConf - загрузка";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(360, 60);
            Padding = new Padding(8);
            Controls.Add(_progress);
            Controls.Add(_label);
        }

        public Action Action { get; set; }

        public void SetProgress(int percent, string text)
        {
            _progress.Value = Math.Max(0, Math.Min(100, percent));
            _label.Text = text;
        }
    }

    /// <summary>The whole text of a notice or a message.</summary>
    public class NotificationDetailsForm : Form
    {
        private readonly Label _title = new Label { Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(0, 0, 0, 6) };

        public NotificationDetailsForm(string text)
        {
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(560, 320);
            Padding = new Padding(6);
            Controls.Add(new TextBox { Text = text, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill });
            Controls.Add(_title);
        }

        public string Title
        {
            get => _title.Text;
            set => _title.Text = value;
        }
    }

    /// <summary>The window that stands for the program while a script runs.</summary>
    public class StatusForm : Form
    {
        protected override bool ShowWithoutActivation => true;
    }
}

namespace TurboConf.Core.TurboAPI
{
    /// <summary>The status of a running script: a small notice of which script runs.</summary>
    public class ScreenForm : StatusForm
    {
        public ScreenForm(string scriptName)
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            AutoSize = true;
            Location = new Point(Screen.PrimaryScreen.WorkingArea.Left + 8, Screen.PrimaryScreen.WorkingArea.Top + 8);
            Controls.Add(new Label { Text = $"Выполняется скрипт {scriptName}", AutoSize = true, Padding = new Padding(6) });
        }
    }

    /// <summary>The report of a failure, for the user to copy.</summary>
    public class ErrorReportForm : Form
    {
        public ErrorReportForm(string message)
        {
            Text = "TurboConf - ошибка";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(640, 400);
            Padding = new Padding(6);
            var close = new Button { Text = "Закрыть", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(new TextBox { Text = message, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill });
            Controls.Add(close);
            AcceptButton = CancelButton = close;
        }
    }
}

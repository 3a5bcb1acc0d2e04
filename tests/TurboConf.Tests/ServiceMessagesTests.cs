/*
 * Checks how traces and script echoes reach the host's message store and the OutputForm that lists
 * them. It counts MessageReceived events and checks the status each source is given, then checks
 * the form's search, its filter and how it takes new messages. Host comes from the HostTests base,
 * and Ui helpers open forms and poll for changes. The exact-sequence assertions expect
 * HostApplicationForm.OutputItems to hold nothing else when a test begins.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ScriptEngine.HostedScript.Library;
using TurboConf.Core;
using TurboConf.Core.TurboAPI;
using TurboConf.HostApplication;
using TurboConf.Service;
using Xunit;

namespace TurboConf.Tests
{
    public class ServiceMessagesTests : HostTests
    {
        /// <summary>
        /// Searches the whole control tree, nested children included, and demands exactly one
        /// match, so a renamed or duplicated control fails the test.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        [Fact]
        public void TracesAndEchoReachTheMessagesOnceWithTheirStatus()
        {
            var received = 0;
            // The event is static, so this handler would outlive the test; that is why it is
            // removed in finally.
            EventHandler<OutputEventArgs> count = (s, e) => received++;
            HostApplicationForm.MessageReceived += count;
            try
            {
                TurboApi.TraceError("ошибка");
                // Goes to the listener directly with the WARNING category, which the assertion
                // below expects to become Attention.
                TurboApi.TraceListener.Write("предупреждение", "WARNING");
                TurboApi.TraceDebug("отладка");
                Host.Echo("сообщение скрипта", MessageStatusEnum.Attention);
                // Echo without a status is expected to come out as Ordinary.
                Host.Echo("обычное");
            }
            finally
            {
                HostApplicationForm.MessageReceived -= count;
            }

            // Five calls give five events, so no message is raised twice on its way from trace to
            // output.
            Assert.Equal(5, received);
            // TraceError maps to Important, the WARNING category to Attention and TraceDebug to
            // Ordinary, while echoes keep the status they were given.
            Assert.Equal(new[]
            {
                ("ошибка", MessageStatusEnum.Important),
                ("предупреждение", MessageStatusEnum.Attention),
                ("отладка", MessageStatusEnum.Ordinary),
                ("сообщение скрипта", MessageStatusEnum.Attention),
                ("обычное", MessageStatusEnum.Ordinary),
            }, HostApplicationForm.OutputItems.Select(i => (i.DisplayedValue, i.Status)));
        }

        [Fact]
        public void TheOutputWindowSearchesFiltersAndTakesNewMessages()
        {
            Host.Echo("Скрипт запущен");
            // The CRLF is flattened to a space in ShortText, giving "Ошибка в скрипте: строка 5".
            Host.Echo("Ошибка в скрипте:\r\nстрока 5", MessageStatusEnum.Important);
            Host.Echo("Очень важно", MessageStatusEnum.VeryImportant);
            Host.Echo("Внимание", MessageStatusEnum.Attention);
            // The form opens after the four echoes, so it must fill its list from messages already
            // stored.
            var output = new OutputForm(Host.Handle, IntPtr.Zero);
            output.Show();
            // Lets the form handle its pending show and load messages before the list is read.
            Application.DoEvents();
            var list = Find<ListBox>(output, "listBoxFoundItems");
            var search = Find<TextBox>(output, "textBoxSearch");
            var important = Find<CheckBox>(output, "checkBoxExtFiles");
            string[] Shown() => list.Items.Cast<OutputItem>().Select(i => i.ShortText).ToArray();

            Assert.Equal(4, list.Items.Count);

            // The search ignores case, since "СКРИПТ" matches "Скрипт" and "скрипте", and the
            // first match becomes selected.
            search.Text = "СКРИПТ";
            Assert.Equal(new[] { "Скрипт запущен", "Ошибка в скрипте: строка 5" }, Shown());
            Assert.Equal(0, list.SelectedIndex);

            // A lone parenthesis must simply match nothing.
            search.Text = "(";
            Assert.Empty(Shown());

            search.Text = "";
            // This checkbox keeps only Important and VeryImportant messages, and because the list
            // is not rebuilt at once the test polls.
            important.Checked = true;
            Ui.WaitFor(() => list.Items.Count == 2);
            Assert.Equal(new[] { "Ошибка в скрипте: строка 5", "Очень важно" }, Shown());

            important.Checked = false;
            Ui.WaitFor(() => list.Items.Count == 4);
            // A message that arrives while the window is open is appended at the end of the list.
            TurboApi.TraceError("Пришло, пока окно открыто");
            Assert.Equal("Пришло, пока окно открыто", Shown().Last());

            // Once closed, the form takes no more messages, so its list stays at five.
            output.Close();
            Host.Echo("После закрытия");
            Assert.Equal(5, list.Items.Count);
        }

        [Fact]
        public void TheMainWindowOffersTheServiceMessages()
        {
            Host.Echo("Проверка");
            // Single fails if the button caption is missing or appears twice.
            var button = Host.Controls.OfType<Button>().Single(b => b.Text == "Служебные сообщения");

            button.PerformClick();

            var output = Ui.OpenForm<OutputForm>();
            // Only the message echoed in this test is expected in the list.
            Assert.Equal("Проверка", Find<ListBox>(output, "listBoxFoundItems").Items.Cast<OutputItem>().Single().DisplayedValue);
        }

        [Fact]
        public void TheErrorReportTellsTheFailureAndTheSettings()
        {
            string traced = null;
            // Keeps the last traced message so it can be compared with the report text.
            EventHandler<TurboConf.Core.LogTraceListener.TraceEventArgs> trace = (s, e) => traced = e.Message;
            TurboApi.TraceListener.MessageReceived += trace;
            try
            {
                // The report form lives on the thread Ui.StartProgram starts, so its controls are
                // touched only through Invoke.
                var thread = Ui.StartProgram("ShowErrorReport", new InvalidOperationException("Сбой при запуске"));
                var report = Ui.OpenForm<ErrorReportForm>();
                var text = (string)report.Invoke(new Func<string>(() => report.Controls.OfType<TextBox>().Single().Text));
                report.Invoke(new MethodInvoker(report.Close));
                // Closing the form must let that thread end within ten seconds.
                Assert.True(thread.Join(10000));

                // The report opens with the exception message, carries the product version and the
                // settings as JSON with the debugger off on port 2801, leaves out Providers, and
                // ends with the full exception details.
                Assert.StartsWith("Message: Сбой при запуске\r\n", text);
                Assert.Contains("ProductVersion: 1.0.0.0", text);
                Assert.Contains("\"DebuggerEnabled\": false", text);
                Assert.Contains("\"DebuggerPort\": 2801", text);
                Assert.DoesNotContain("Providers", text);
                Assert.Contains("Details: System.InvalidOperationException: Сбой при запуске", text);
                // The report text is also written to the trace listener unchanged.
                Assert.Equal(text, traced);
            }
            finally
            {
                TurboApi.TraceListener.MessageReceived -= trace;
            }
        }
    }
}

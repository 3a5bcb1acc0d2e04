/*
 * Runs a script file through the host's RunScript and checks what each run leaves behind: the
 * entry point called with its arguments, the compiled module reused, errors reported for a missing
 * entry point, the clipboard kept on request, the status form and process flags, the Конфигуратор
 * structure in the script's context, and the command-line options. The constructor writes the
 * module to a temporary .os file and wraps it in a Script. Dispose deletes that file and clears
 * the static TurboApi tables the designer test fills, which would otherwise leak into later tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ScriptEngine;
using ScriptEngine.HostedScript.Library;
using ScriptEngine.Machine;
using TurboConf.Core;
using TurboConf.Core.TurboAPI;
using TurboConf.HostApplication;
using Xunit;

namespace TurboConf.Tests
{
    public class ScriptRunTests : HostTests
    {
        /// <summary>
        /// Procedure names decide how RunScript treats a run: ПриПолученииДанныхТ9 keeps the status
        /// form open, and ПриЗакрытииКонфигуратора clears the designer structure, as the tests
        /// below show.
        /// </summary>
        private const string Module = @"
Процедура Привет(Имя, Знач Возраст = 0) Экспорт
	Сообщить(""КонецПроцедуры"");
КонецПроцедуры

Procedure ПриПолученииДанныхТ9(Data)
EndProcedure

Процедура ПриЗакрытииКонфигуратора()
КонецПроцедуры";

        private readonly Script _script;

        public ScriptRunTests()
        {
            var file = Path.Combine(Path.GetTempPath(), $"test-{Guid.NewGuid():N}.os");
            File.WriteAllText(file, Module);
            // ScriptName appears in the timing and error messages the tests match.
            _script = new Script { FileName = file, ScriptName = "Тест", HideActions = true };
        }

        public override void Dispose()
        {
            File.Delete(_script.FileName);
            base.Dispose();
            TurboApi.ConnectedProcesses.Clear();
            TurboApi.LastDocuments.Clear();
            TurboApi.Documents.Clear();
        }

        [Fact]
        public void TheEntryPointIsCalledWithItsParametersFromTheModuleCompiledOnce()
        {
            // Entry point names ignore letter case, so привет and ПРИВЕТ both reach Привет; the
            // first run passes two arguments, the second only one, and its record omits the
            // default Возраст.
            Host.RunScript(_script, "привет", null, new IVariable[] { Variable.Create(ValueFactory.Create("Мир")), Variable.Create(ValueFactory.Create(5)) });
            var module = _script.LoadedModule;
            // Deleting the file before the second run shows the module is not compiled again: the
            // run still succeeds and LoadedModule stays the same object.
            File.Delete(_script.FileName);
            Host.RunScript(_script, "ПРИВЕТ", null, new IVariable[] { Variable.Create(ValueFactory.Create("Снова")) });

            Assert.Equal(new[] { "Привет(Мир, 5)", "Привет(Снова)" }, Messages().Where(m => m.StartsWith("Привет(")));
            Assert.Same(module, _script.LoadedModule);
            Assert.Contains(Messages(), m => m.StartsWith("Время выполнения скрипта Тест: "));
            // After an ordinary run the status form is disposed and both running flags are
            // cleared.
            Assert.True(TurboApi.StatusForm.IsDisposed);
            Assert.False(TurboApi.IsProcess);
            Assert.False(TurboApi.ScriptRunning);
        }

        [Fact]
        public void AMissingEntryPointGivesAPopupAndAnError()
        {
            Host.RunScript(_script, "НетТакого");
            Application.DoEvents();

            // A missing entry point gives exactly one Important item, starting with the script and
            // entry point names followed by the exception, plus a popup with that title, and
            // IsProcess is cleared.
            var error = HostApplicationForm.OutputItems.Single(i => i.Status == MessageStatusEnum.Important);
            Assert.StartsWith("Не удалось выполнить скрипт Тест->НетТакого\r\nSystem.Exception: Метод не найден: НетТакого", error.DisplayedValue);
            Assert.Contains(Application.OpenForms.OfType<PopupNotificationForm>(), p => p.Text == "Не удалось выполнить скрипт Тест->НетТакого");
            Assert.False(TurboApi.IsProcess);
        }

        [Theory]
        [InlineData(true, "до скрипта")]
        [InlineData(false, "из скрипта")]
        public void TheClipboardIsKeptWhenTheScriptAsks(bool retainClipboard, string expected)
        {
            _script.RetainClipboard = retainClipboard;
            Helpers.SetClipboard("до скрипта");
            // Acts as the script copying text: when Привет's output arrives the clipboard is
            // overwritten. With RetainClipboard on, the text from before the run is put back;
            // otherwise the script's text stays.
            EventHandler<OutputEventArgs> scriptCopies = (s, e) => { if (e.OutputItem.DisplayedValue.StartsWith("Привет")) Helpers.SetClipboard("из скрипта"); };
            HostApplicationForm.MessageReceived += scriptCopies;
            try
            {
                Host.RunScript(_script, "Привет");
            }
            finally
            {
                // Unsubscribing in finally keeps the static event from firing in later tests.
                HostApplicationForm.MessageReceived -= scriptCopies;
            }

            Assert.Equal(expected, Helpers.GetClipboard());
        }

        [Fact]
        public void AT9HandlerKeepsTheStatusFormAndTheProcessOthersCloseThem()
        {
            // A T9 data handler leaves its status form visible and IsProcess set; the next
            // ordinary run disposes its own, newer status form and clears IsProcess, while the T9
            // run's form stays undisposed.
            Host.RunScript(_script, "ПриПолученииДанныхТ9");
            Application.DoEvents();
            Assert.True(TurboApi.StatusForm.Visible);
            Assert.True(TurboApi.IsProcess);
            var t9StatusForm = TurboApi.StatusForm;

            Host.RunScript(_script, "Привет");
            Application.DoEvents();
            Assert.True(TurboApi.StatusForm.IsDisposed);
            Assert.False(TurboApi.IsProcess);
            Assert.False(t9StatusForm.IsDisposed);
        }

        [Fact]
        public void TheScriptOfAConnectedConfiguratorGetsTheDesigner()
        {
            // Fills the static tables RunScript reads for process 4242: the connection info, the
            // current document and the last document.
            TurboApi.ConnectedProcesses[4242] = new ConnectedProcessInfo
            {
                ProcessId = 4242, MainWindow = new IntPtr(1001), Bits = 64,
                IbInfo = new InfoBaseInfo { Name = "Бухгалтерия", ConnectionString = "File=\"C:\\Базы\\БП\";", UserName = "Админ" }
            };
            TurboApi.Documents["doc-1"] = new DocumentWindow { RuntimeId = "doc-1", Title = "ОбщийМодуль.Модуль", Pid = 4242, Position = 3, Text = "Старый текст" };
            TurboApi.CurrentDocumentRuntimeId = "doc-1";
            TurboApi.LastDocuments[4242] = new LastDocument { DocumentRuntimeId = "doc-2", Title = "Документ.Модуль", Position = 7, Value = "Текст последнего" };
            // ObjectCreated hands over each run's script instance, so its external context can be
            // inspected after the run.
            ScriptModuleInstance instance = null;
            Action<ScriptModuleInstance> created = i => instance = i;
            ScriptingEngine.ObjectCreated += created;
            try
            {
                // With ProcessId and RequestDocInfo set, Конфигуратор becomes a structure built
                // from those tables; numeric fields such as the window handle are checked through
                // AsString.
                Host.RunScript(_script, "Привет", new ScriptOptions { ProcessId = 4242, RequestDocInfo = true });
                var designer = (StructureImpl)instance.ExternalContext["Конфигуратор"];
                string Field(IValue structure, string name) => ((StructureImpl)structure).GetPropValue(name).AsString();

                Assert.Equal("1001", designer.GetPropValue("ГлавноеОкно").AsString());
                Assert.Equal("4242", designer.GetPropValue("PID").AsString());
                Assert.Equal("64", designer.GetPropValue("РазрядностьПроцесса").AsString());
                Assert.Equal("Бухгалтерия", Field(designer.GetPropValue("ПараметрыИнформационнойБазы"), "Имя"));
                Assert.Equal("Админ", Field(designer.GetPropValue("ПараметрыИнформационнойБазы"), "Пользователь"));
                Assert.Equal("ОбщийМодуль.Модуль", Field(designer.GetPropValue("ТекущийДокумент"), "Заголовок"));
                Assert.Equal("Старый текст", Field(designer.GetPropValue("ТекущийДокумент"), "Текст"));
                Assert.Equal("Документ.Модуль", Field(designer.GetPropValue("ПоследнийДокумент"), "Заголовок"));
                Assert.Equal("Текст последнего", Field(designer.GetPropValue("ПоследнийДокумент"), "Текст"));
                Assert.Equal("7", Field(designer.GetPropValue("ПоследнийДокумент"), "Позиция"));

                // Running ПриЗакрытииКонфигуратора for the same process leaves Конфигуратор as an
                // empty-string value rather than a structure, and so does a run for a process no
                // longer in ConnectedProcesses.
                Host.RunScript(_script, "ПриЗакрытииКонфигуратора", new ScriptOptions { ProcessId = 4242 });
                Assert.Equal("", instance.ExternalContext["Конфигуратор"].AsString());
                Assert.IsNotType<StructureImpl>(instance.ExternalContext["Конфигуратор"]);

                TurboApi.ConnectedProcesses.Clear();
                Host.RunScript(_script, "Привет", new ScriptOptions { ProcessId = 4242 });
                Assert.IsNotType<StructureImpl>(instance.ExternalContext["Конфигуратор"]);
            }
            finally
            {
                ScriptingEngine.ObjectCreated -= created;
            }
        }

        [Fact]
        public void TheOptionsRunAScriptFileTextOrClipboardOnceTheWindowIsUp()
        {
            string[] run = null;
            // -s runs the given script file and -c 77 makes window 77 the foreground; the callback
            // captures Messages() once the main window is up.
            Ui.RunProgram(new[] { "-s", _script.FileName, "-c", "77", "-r", "1" }, form => run = Messages());
            Assert.Contains(run, m => m.StartsWith($"ExecuteScript {_script.FileName}, entryPoint="));
            Assert.Equal(new IntPtr(77), Core.Native.User32.GetForegroundWindow());

            var textFile = Path.Combine(Path.GetTempPath(), "TurboConf.os");
            // -t writes its text to TurboConf.os in the temp folder and runs that file.
            Ui.RunProgram(new[] { "-t", "Процедура Текст() КонецПроцедуры" }, form => run = Messages());
            Assert.Contains(run, m => m.StartsWith($"ExecuteScript {textFile}, entryPoint="));
            Assert.Equal("Процедура Текст() КонецПроцедуры", File.ReadAllText(textFile));

            Helpers.SetClipboard("Процедура ИзБуфера() КонецПроцедуры");
            // With -b 1 the clipboard text is written and run in place of the -t text.
            Ui.RunProgram(new[] { "-t", "не он", "-b", "1" }, form => run = Messages());
            Assert.Contains(run, m => m.StartsWith($"ExecuteScript {textFile}, entryPoint="));
            Assert.Equal("Процедура ИзБуфера() КонецПроцедуры", File.ReadAllText(textFile));
        }
    }
}

/*
 * Tests the script API beyond standard dialogs: a custom form compiled from C# source and shown, a
 * file downloaded over HTTP with success and error handlers, a popup notification's click handler,
 * and a metadata object chosen by typing in the jump-to form. Two further tests pin fixed
 * mappings: script key codes to Windows Forms keys, and automation interface members to their COM
 * vtable slots. Objects are built through their script-facing constructors and wired to the shared
 * module's procedures with SetAction or BindHandler, and the tests compare the handler calls
 * recorded in Messages(). A per-instance temporary directory holds generated sources and
 * downloads, and Dispose removes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ScriptEngine.HostedScript.Library;
using ScriptEngine.Machine;
using TurboConf.Core;
using TurboConf.Core.TurboAPI;
using TurboConf.HostApplication;
using TurboConf.Service;
using Xunit;
using MethodInfo = ScriptEngine.Machine.MethodInfo;

namespace TurboConf.Tests
{
    public class ScriptApiTests : HostTests
    {
        /// <summary>
        /// ПриНажатии's optional parameter lets both the button binding, which passes nothing, and
        /// the popup, which passes parameters, call it.
        /// </summary>
        private const string Module = @"
Процедура ПриОтвете(Результат, Отмена)
КонецПроцедуры
Процедура ПриНажатии(Параметры = Неопределено)
КонецПроцедуры
Процедура ПриЗагрузке(Параметры)
КонецПроцедуры
Процедура ПриОшибке(Текст, Параметры)
КонецПроцедуры";

        /// <summary>
        /// Passed to string.Format with the class name as {0}, so literal braces are doubled. The
        /// form adds the Список list and the Кнопка button the test finds by name; Answer sets
        /// DialogResult to OK before handing the handler name and result to Action.
        /// </summary>
        private const string FormSource = @"
using System.Windows.Forms;
using TurboConf.Core;

public class {0} : CustomForm
{{
    public {0}()
    {{
        Controls.Add(new ListBox {{ Name = ""Список"" }});
        Controls.Add(new Button {{ Name = ""Кнопка"" }});
    }}

    public void Answer(string handler, object result)
    {{
        DialogResult = DialogResult.OK;
        Action(handler, result);
    }}
}}";

        private readonly IRuntimeContextInstance _module;
        /// <summary>
        /// A new directory name per instance keeps tests from sharing files.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "turboconf-" + Guid.NewGuid().ToString("N"));

        public ScriptApiTests()
        {
            _module = Ui.ScriptModule(Host, Module);
            Directory.CreateDirectory(_dir);
        }

        /// <summary>
        /// base.Dispose runs first, then the directory is deleted with everything in it.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Writes the formatted source as path.cs but returns the path without the extension, which
        /// is what Generate and the constructor take.
        /// </summary>
        private string FormFile(string className, string source)
        {
            var path = Path.Combine(_dir, className);
            File.WriteAllText(path + ".cs", string.Format(source, className));
            return path;
        }

        [Fact]
        public void ACustomFormIsCompiledShownAndAnswersTheScript()
        {
            // A fresh class name keeps the test from reaching a form type compiled and cached
            // earlier in the same process.
            var className = "Form" + Guid.NewGuid().ToString("N");
            var context = (CustomFormContext)CustomFormContext.Constructor(ValueFactory.Create(FormFile(className, FormSource)), ValueFactory.Create(className), _module);
            var items = new MapImpl();
            items.Insert(ValueFactory.Create("Первый"), ValueFactory.Create(1));
            items.Insert(ValueFactory.Create("Второй"), ValueFactory.Create(2));
            context.Title = "Своя форма";
            context.JsonData = "{\"a\":1}";
            // SetData fills the control named Список with the map's keys, as the item check
            // confirms.
            context.SetData("Список", "", items);
            context.BindHandler("Кнопка", "Click", "ПриНажатии");
            context.Show();
            var form = Ui.OpenForm<CustomForm>();

            Assert.Equal("Своя форма", form.Text);
            Assert.Equal("{\"a\":1}", form.JsonData);
            Assert.Equal(new[] { "Первый", "Второй" }, ((ListBox)form.Controls.Find("Список", false).Single()).Items.Cast<string>());
            ((Button)form.Controls.Find("Кнопка", false).Single()).PerformClick();
            form.GetType().GetMethod("Answer").Invoke(form, new object[] { "ПриОтвете", 42.5 });
            // A missing handler is reported as an Important output line and a popup rather than
            // thrown, as with the dialogs.
            form.GetType().GetMethod("Answer").Invoke(form, new object[] { "НетТакого", null });
            // Processes pending window messages before the output and popups are checked.
            Application.DoEvents();

            Assert.Equal(new[] { "ПриНажатии()", "ПриОтвете(42.5, Ложь)" }, Messages().Where(m => m.StartsWith("При")));
            Assert.Contains(HostApplicationForm.OutputItems, i => i.Status == MessageStatusEnum.Important && i.DisplayedValue.Contains("Метод не найден: НетТакого"));
            Assert.Contains(Application.OpenForms.OfType<PopupNotificationForm>(), p => p.Controls.Cast<Control>().Any(c => c.Text.StartsWith("Ошибка при вызове обработчика.")));

            // Generate is given a file that does not exist and still yields the same type, so the
            // class compiled above is reused by its name without the file being read.
            var cached = new CustomFormContext();
            cached.Generate(Path.Combine(_dir, "нет такого файла"), className);
            Assert.Equal(form.GetType(), cached.CustomForm.GetType());
        }

        [Fact]
        public void ACompileErrorComesBackWithItsLine()
        {
            var className = "Form" + Guid.NewGuid().ToString("N");
            var path = FormFile(className, "public class {0} : TurboConf.Core.CustomForm\n{{\n    int x = ;\n}}");

            var error = Assert.Throws<Exception>(() => new CustomFormContext().Generate(path, className));

            Assert.Contains("Line: 3 - ", error.Message);
            Assert.False(TurboApi.CustomForms.ContainsKey(className));
        }

        [Fact]
        public void AFileDownloadsFromAServerAndAMissingOneReportsItsError()
        {
            var listener = new HttpListener();
            // Next's upper bound is exclusive, so the port falls in 20000–39999, which lowers the
            // chance of clashing with another listener.
            var port = new Random().Next(20000, 40000);
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            var server = new Thread(() =>
            {
                try
                {
                    while (listener.IsListening)
                    {
                        var request = listener.GetContext();
                        var body = Encoding.UTF8.GetBytes("содержимое файла");
                        // Only /file.txt gets status 200 and the body; any other path gets 404
                        // with length 0, so Write sends no bytes.
                        request.Response.StatusCode = request.Request.Url.AbsolutePath == "/file.txt" ? 200 : 404;
                        request.Response.ContentLength64 = request.Response.StatusCode == 200 ? body.Length : 0;
                        request.Response.OutputStream.Write(body, 0, (int)request.Response.ContentLength64);
                        request.Response.Close();
                    }
                }
                catch (HttpListenerException)
                {
                }
            }) { IsBackground = true };
            server.Start();
            try
            {
                Downloads(port);
            }
            finally
            {
                // Stopping in finally ends the server thread even when an assertion in Downloads
                // fails.
                listener.Stop();
            }
        }

        private void Downloads(int port)
        {
            var target = Path.Combine(_dir, "file.txt");
            var download = (DownloadFileContext)DownloadFileContext.Constructor();
            // The fourth argument names the error handler; the success handler gets the parameters
            // given here.
            download.SetAction(_module, "ПриЗагрузке", ValueFactory.Create("п"), "ПриОшибке");
            download.Start($"http://127.0.0.1:{port}/file.txt", target);
            // The download completes without blocking Start, so the test waits for the handler
            // message before reading the file.
            Ui.WaitFor(() => Messages().Any(m => m.StartsWith("ПриЗагрузке")));
            Assert.Equal("содержимое файла", File.ReadAllText(target));

            var missing = (DownloadFileContext)DownloadFileContext.Constructor();
            missing.SetAction(_module, "ПриЗагрузке", ValueFactory.Create("п"), "ПриОшибке");
            missing.Start($"http://127.0.0.1:{port}/missing.txt", Path.Combine(_dir, "missing.txt"));
            Ui.WaitFor(() => Messages().Any(m => m.StartsWith("ПриОшибке")));

            Assert.Equal(new[] { "ПриЗагрузке(п)" }, Messages().Where(m => m.StartsWith("ПриЗагрузке")));
            // The error handler receives a text mentioning 404 followed by the parameters, and no
            // progress form stays open after either download.
            Assert.Matches(@"^ПриОшибке\(.*404.*, п\)$", Messages().Single(m => m.StartsWith("ПриОшибке")));
            Assert.Empty(Application.OpenForms.OfType<ProgressForm>());
        }

        [Fact]
        public void AClickOnThePopupRunsItsHandler()
        {
            var api = (Api)Api.Constructor();
            var notification = api.ShowPopupNotification("TurboConf", "Нажмите", 10000);
            notification.SetAction(_module, "ПриНажатии", ValueFactory.Create("п"));
            // IsProcess is set beforehand so the test can see that the click clears it.
            TurboApi.IsProcess = true;
            var popup = Ui.OpenForm<PopupNotificationForm>();

            // OnClick is protected, so reflection raises the click as a user's mouse would.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(popup, new object[] { EventArgs.Empty });

            Assert.Equal(new[] { "ПриНажатии(п)" }, Messages().Where(m => m.StartsWith("ПриНажатии")));
            Assert.False(TurboApi.IsProcess);
            Assert.True(popup.IsDisposed);
            // Api.Instance must still be the object the constructor returned.
            Assert.Same(api, Api.Instance);
        }

        /// <summary>A script's procedure that keeps what it was called with.</summary>
        private class Handler : IRuntimeContextInstance
        {
            public IValue[] Arguments;
            public IEnumerable<MethodInfo> GetMethods() => new[] { new MethodInfo { Name = "ПриВыборе", ParamCount = 2 } };
            /// <summary>
            /// Only ПриВыборе is known, as method 0; any other name throws, so a wrong handler name
            /// fails the test.
            /// </summary>
            public int FindMethod(string name) => name == "ПриВыборе" ? 0 : throw new InvalidOperationException(name);
            /// <summary>
            /// Stores the arguments instead of running anything, so the test reads the chosen names
            /// and the Отмена flag from them.
            /// </summary>
            public void CallAsProcedure(int methodNumber, IValue[] arguments) => Arguments = arguments;
            public void CallAsFunction(int methodNumber, IValue[] arguments, out IValue retValue) => throw new NotSupportedException();
        }

        [Theory]
        [InlineData("спр номенкл", DialogResult.OK, new[] { "Справочник.Номенклатура" }, "Ложь")]
        [InlineData("document", DialogResult.OK, new[] { "Документ.РеализацияТоваровУслуг" }, "Ложь")]
        [InlineData("нет такого", DialogResult.OK, new string[0], "Истина")]
        [InlineData("спр", DialogResult.Cancel, new[] { "Справочник.Номенклатура" }, "Истина")]
        public void AMetadataObjectChosenByTypingReachesTheHandler(string typed, DialogResult answer, string[] names, string cancel)
        {
            var handler = new Handler();
            var context = (SelectMetadataFormContext)SelectMetadataFormContext.Constructor();
            context.SetAction(handler, "ПриВыборе");
            context.Show();
            var form = Ui.OpenForm<JumpToForm>();
            // Before anything is typed the list holds six items.
            Assert.Equal(6, form.Controls[0].Controls.OfType<ListBox>().Single().Items.Count);

            // Rows show the expected outcome: "спр номенкл" selects Справочник.Номенклатура,
            // "document" selects a Документ, text with no match sends an empty array with Отмена
            // Истина, and Cancel sends the matched names with Отмена Истина.
            form.SearchText = typed;
            form.Controls[0].Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.DialogResult == answer).PerformClick();

            Assert.Equal(names, ((ArrayImpl)handler.Arguments[0]).Select(v => v.AsString()));
            Assert.Equal(cancel, handler.Arguments[1].AsString());
        }

        [Fact]
        public void EachKeyEqualsTheWindowsFormsKeyOfItsName()
        {
            // Each name is parsed in both enums and compared as a 64-bit number, so every KeysEnum
            // member must exist in Keys with an equal value.
            foreach (var name in Enum.GetNames(typeof(KeysEnum)))
                Assert.Equal((long)(Keys)Enum.Parse(typeof(Keys), name), Convert.ToInt64(Enum.Parse(typeof(KeysEnum), name)));
        }

        [Fact]
        public void TheAutomationElementsMembersSitInTheirNativeVtableSlots()
        {
            // Slots follow the declared member order, so adding, dropping or reordering a member
            // shifts every later slot and breaks native calls through it.
            var element = typeof(HostApplicationForm).Assembly.GetType("UIAutomationClient.IUIAutomationElement");
            // IUnknown's three slots come first; then SetFocus is method 0, get_CurrentName 20 and get_CurrentIsEnabled 25.
            Assert.Equal(3, Marshal.GetComSlotForMethodInfo(element.GetMethod("SetFocus")));
            Assert.Equal(23, Marshal.GetComSlotForMethodInfo(element.GetProperty("CurrentName").GetMethod));
            Assert.Equal(28, Marshal.GetComSlotForMethodInfo(element.GetProperty("CurrentIsEnabled").GetMethod));
        }
    }
}

/*
 * Drives each script dialog (input, login, question, warning, list and value choice) from
 * construction through Show to a key or button press, and checks which script procedure it calls
 * and with what arguments. The constructor compiles one module with the four handler procedures,
 * makes Configurator the foreground window and puts known text on the clipboard, so tests can
 * check what a form captured on opening. Each test configures a context, calls Show, takes the
 * opened form from Shown, acts on it through All, Click, PressEnter or PressEscape, then filters
 * Messages() by the handler's name and compares the recorded calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ScriptEngine.HostedScript.Library;
using ScriptEngine.Machine;
using ScriptEngine.Machine.Contexts;
using TurboConf.Core;
using TurboConf.Core.Native;
using TurboConf.Core.TurboAPI;
using TurboConf.HostApplication;
using TurboConf.Service;
using Xunit;

namespace TurboConf.Tests
{
    public class DialogTests : HostTests
    {
        /// <summary>
        /// The handler bodies are empty because the assertions expect each call to appear in
        /// Messages() as the procedure's name followed by its argument values. ПриВводе's optional
        /// third parameter lets it be called with or without parameters.
        /// </summary>
        private const string Module = @"
Процедура ПриВводе(Значение, Отмена, Параметры = Неопределено)
КонецПроцедуры
Процедура ПриВходе(Пользователь, Пароль, Отмена, Параметры)
КонецПроцедуры
Процедура ПриОтвете(Код, Параметры)
КонецПроцедуры
Процедура ПриВыборе(Значение, Отмена)
КонецПроцедуры";

        /// <summary>
        /// The constructor makes this handle the foreground window; the input test checks that the
        /// form captured it and that focus returns to it after the answer.
        /// </summary>
        private static readonly IntPtr Configurator = new IntPtr(555);
        private readonly IRuntimeContextInstance _module;

        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts with its own module,
        /// with Configurator in front and with "буфер" on the clipboard.
        /// </summary>
        public DialogTests()
        {
            _module = Ui.ScriptModule(Host, Module);
            TurboApi.SetForegroundWindow(Configurator);
            Helpers.SetClipboard("буфер");
        }

        /// <summary>
        /// Walks the control tree depth-first, each control ahead of its children, and only then
        /// filters by T, so nested controls are found at any depth and in tree order.
        /// </summary>
        private static IEnumerable<T> All<T>(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => All<Control>(c).Prepend(c)).OfType<T>();

        /// <summary>The dialog shown by Show, once it has taken the focus from the configurator.</summary>
        private static T Shown<T>() where T : TurboForm
        {
            var form = Ui.OpenForm<T>();
            // Moves the foreground to the dialog itself, as a user focusing it would, so that a
            // later check that focus is back on Configurator shows the form restored it.
            User32.SetForegroundWindow(form.Handle);
            return form;
        }

        /// <summary>
        /// Single throws when no button, or more than one, carries the caption, so a duplicate
        /// caption also fails the test.
        /// </summary>
        private static void Click(Form form, string button) => All<Button>(form).Single(b => b.Text == button).PerformClick();

        /// <summary>
        /// Clicks whatever button the form set as AcceptButton; the cast throws if there is none.
        /// </summary>
        private static void PressEnter(Form form) => ((Button)form.AcceptButton).PerformClick();

        private static void PressEscape(Form form)
        {
            var message = new Message();
            // ProcessCmdKey is non-public, so reflection calls it with an empty Message and
            // Keys.Escape, reaching the form's own key handling.
            typeof(Form).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { message, Keys.Escape });
        }

        [Fact]
        public void TheInputFormAnswersItsHandlerWithTheValueOverTheConfigurator()
        {
            var context = (InputFormContext)InputFormContext.Constructor();
            context.Title = "Ввод";
            context.Text = "Сколько?";
            context.PasswordMode = true;
            context.SetAction(_module, "ПриВводе", ValueFactory.Create("параметр"));
            context.Show();
            var form = Shown<InputForm>();
            // The form records the foreground window, clipboard text and keyboard layout that were
            // current when it opened.
            Assert.Equal(Configurator, form.ForegroundWindow);
            Assert.Equal("буфер", form.OldClipboard);
            Assert.Equal(TurboApi.GetKeyboardLayout(Configurator), form.KeyboardLayout);
            Assert.Equal("Ввод", form.Text);
            Assert.True(All<TextBox>(form).Single().UseSystemPasswordChar);

            // Typing "42" and pressing Enter should pass 42 as Значение, Ложь as Отмена and the
            // SetAction parameter as the third argument.
            All<TextBox>(form).Single().Text = "42";
            PressEnter(form);

            Assert.Equal(new[] { "ПриВводе(42, Ложь, параметр)" }, Messages().Where(m => m.StartsWith("ПриВводе")));
            Assert.Equal(Configurator, User32.GetForegroundWindow());
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void EscapeCancelsAnEmptyInput()
        {
            var context = (InputFormContext)InputFormContext.Constructor();
            context.MultilineMode = true;
            context.SetAction(_module, "ПриВводе");
            context.Show();

            PressEscape(Shown<InputForm>());

            // Escape on an empty multiline input still calls the handler, with an empty value and
            // Отмена set to Истина, and with no third argument since SetAction was given none.
            Assert.Equal(new[] { "ПриВводе(, Истина)" }, Messages().Where(m => m.StartsWith("ПриВводе")));
        }

        [Fact]
        public void AHandlerThatDoesNotExistGivesAPopupAndAnError()
        {
            var context = (LoginFormContext)LoginFormContext.Constructor();
            context.SetAction(_module, "НетТакого");
            context.Show();

            Click(Shown<LoginForm>(), "ОК");

            // A missing handler is not thrown out of the click; it is reported as an Important
            // output line and as a popup whose text starts with the error title.
            Assert.Contains(HostApplicationForm.OutputItems, i => i.Status == MessageStatusEnum.Important && i.DisplayedValue.Contains("Метод не найден: НетТакого"));
            Assert.Contains(Application.OpenForms.OfType<PopupNotificationForm>(), p => p.Controls.Cast<Control>().Any(c => c.Text.StartsWith("Ошибка при вызове обработчика.")));
        }

        [Fact]
        public void TheLoginFormAnswersWithUserPasswordAndParameters()
        {
            var context = (LoginFormContext)LoginFormContext.Constructor();
            context.UserName = "Админ";
            context.SetAction(_module, "ПриВходе", ValueFactory.Create("п"));
            context.Show();
            var form = Shown<LoginForm>();

            // Last picks the password box, which must come after the user box in tree order; the
            // user name arrives from UserName set before Show.
            All<TextBox>(form).Last().Text = "секрет";
            PressEnter(form);

            Assert.Equal(new[] { "ПриВходе(Админ, секрет, Ложь, п)" }, Messages().Where(m => m.StartsWith("ПриВходе")));
        }

        [Fact]
        public void TheQuestionHasTheButtonsOfItsModeAndAnswersWithThePressedOne()
        {
            // The script-side value for ДаНетОтмена wraps a MessageBoxButtons value, which the
            // constructor uses to choose the question's buttons.
            var mode = (CLREnumValueWrapper<MessageBoxButtons>)GlobalsManager.GetEnum<QuestionDialogMode>()["ДаНетОтмена"];
            var context = (QueryBoxContext)QueryBoxContext.Constructor(mode);
            context.Text = "Продолжить?";
            context.SetAction(_module, "ПриОтвете", ValueFactory.Create("п"));
            context.Show();
            var form = Shown<QueryBox>();
            // Comparing in tree order also fixes the order in which the three buttons are added.
            Assert.Equal(new[] { "Да", "Нет", "Отмена" }, All<Button>(form).Select(b => b.Text));

            Click(form, "Нет");

            Assert.Equal(new[] { "ПриОтвете(Нет, п)" }, Messages().Where(m => m.StartsWith("ПриОтвете")));
        }

        [Fact]
        public void TheWarningHasOnlyOkAndAnswersWithIt()
        {
            var context = (MessageBoxContext)MessageBoxContext.Constructor();
            context.Text = "Готово";
            // Parameters are set through the property here instead of through SetAction's third
            // argument, and still arrive as the handler's second argument.
            context.Parameters = ValueFactory.Create("п");
            context.SetAction(_module, "ПриОтвете");
            context.Show();
            // The warning opens the same QueryBox form as the question, with only an ОК button.
            var form = Shown<QueryBox>();
            Assert.Equal(new[] { "ОК" }, All<Button>(form).Select(b => b.Text));

            PressEnter(form);

            Assert.Equal(new[] { "ПриОтвете(ОК, п)" }, Messages().Where(m => m.StartsWith("ПриОтвете")));
        }

        /// <summary>
        /// Inserts the pairs in order; ListFormContext reads each item's Фильтр, Представление and
        /// Значение keys.
        /// </summary>
        private static MapImpl Map(params (string Key, string Value)[] pairs)
        {
            var map = new MapImpl();
            foreach (var (key, value) in pairs)
                map.Insert(ValueFactory.Create(key), ValueFactory.Create(value));
            return map;
        }

        [Fact]
        public void TheListNarrowsAsTheUserTypesAndAnswersWithTheChosenValue()
        {
            var context = (ListFormContext)ListFormContext.Constructor();
            context.Items = new ArrayImpl(new IValue[]
            {
                Map(("Фильтр", "ОбщийМодуль"), ("Представление", "Общий модуль"), ("Значение", "1")),
                Map(("Фильтр", "Справочник"), ("Представление", "Справочник"), ("Значение", "2")),
                Map(("Фильтр", "МодульОбъекта"), ("Представление", "Модуль объекта"), ("Значение", "3")),
            });
            context.SetAction(_module, "ПриВыборе");
            context.Show();
            var form = Shown<ListForm>();
            var list = All<ListBox>(form).Single();

            // Setting FilterText narrows the list: "модуль" matches the first and third items
            // regardless of letter case but not Справочник, so index 1 is the third item, whose
            // Значение is 3.
            context.FilterText = "модуль";
            Assert.Equal(new[] { "Общий модуль", "Модуль объекта" }, list.Items.Cast<object>().Select(i => i.ToString()));
            list.SelectedIndex = 1;
            PressEnter(form);

            Assert.Equal(new[] { "ПриВыборе(3, Ложь)" }, Messages().Where(m => m.StartsWith("ПриВыборе")));
        }

        [Fact]
        public void TheValueChoiceShowsTheKeysAndAnswersWithTheChosenValue()
        {
            var context = (SelectValueFormContext)SelectValueFormContext.Constructor();
            context.Items = Map(("Первый", "значение 1"), ("Второй", "значение 2"));
            // With AutoSize off the Width set here is kept, which the 480 check confirms.
            context.AutoSize = false;
            context.Width = 480;
            context.SetAction(_module, "ПриВыборе");
            context.Show();
            var form = Shown<SelectValueForm>();
            var list = All<ListBox>(form).Single();
            // The list shows the map's keys; choosing index 1 sends the value stored under Второй.
            Assert.Equal(new[] { "Первый", "Второй" }, list.Items.Cast<string>());
            Assert.Equal(480, form.Width);

            list.SelectedIndex = 1;
            Click(form, "ОК");

            Assert.Equal(new[] { "ПриВыборе(значение 2, Ложь)" }, Messages().Where(m => m.StartsWith("ПриВыборе")));
        }
    }
}

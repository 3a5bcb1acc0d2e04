/*
 * Lets a script ask the user for a value through an InputForm. The properties read and write the
 * form directly, and Show displays it. SetAction and SetHandler each install the callback the form
 * runs as its Action. That callback finds a script method by name on the given context. It calls
 * it with the entered value and a flag that is true when the dialog result is Cancel.
 */
using ScriptEngine.Machine;
using ScriptEngine.Machine.Contexts;
using System;
using System.Linq;
using System.Windows.Forms;
using TurboConf.Core;
using TurboConf.Core.Native;
using TurboConf.Core.TurboAPI;
using TurboConf.Service;

namespace TurboConf.HostApplication
{
    [ContextClass("ФормаВводаЗначения", "InputValueForm")]
    public class InputFormContext : AutoContext<InputFormContext>
    {
        readonly InputForm _form;
        
        /// <summary>
        /// The foreground window, its keyboard layout and the clipboard text are captured once,
        /// when the script creates the object, not when Show is called.
        /// </summary>
        public InputFormContext()
        {
            var handle = User32.GetForegroundWindow();
            var clipboard = Helpers.GetClipboard();
            var keyboardLayout = TurboApi.GetKeyboardLayout(handle);
            _form = new InputForm(handle, keyboardLayout, clipboard);
            _form.Pinned = true;
        }

        [ScriptConstructor]
        public static IRuntimeContextInstance Constructor()
        {
            return new InputFormContext();
        }

        [ContextProperty("Заголовок", "Title")]
        public string Title
        {
            get => _form.Text;
            set => _form.Text = value;
        }

        [ContextProperty("Текст", "Text")]
        public string Text
        {
            get => _form.LabelText;
            set => _form.LabelText = value;
        }

        [ContextProperty("Значение", "Value")]
        public string Value
        {
            get => _form.Value;
            set => _form.Value = value;
        }

        [ContextProperty("РежимВводаПароля", "PasswordMode")]
        public bool PasswordMode
        {
            get => _form.PasswordMode;
            set => _form.PasswordMode = value;
        }

        [ContextProperty("МногострочныйРежим", "MultilineMode")]
        public bool MultilineMode
        {
            get => _form.MultilineMode;
            set => _form.MultilineMode = value;
        }

        [ContextMethod("Показать", "Show")]
        public void Show()
        {
            // BringToFront and Activate follow Show so the form takes focus from the window that
            // was in front.
            _form.Show();
            _form.BringToFront();
            _form.Activate();
        }

        [ContextMethod("УстановитьДействие", "SetAction")]
        public void SetAction(IRuntimeContextInstance context, string handler)
        {
            // Both overloads assign the form's Action, so only the last handler set is called.
            _form.Action = () =>
            {
                // The handler name is resolved each time the action runs, not when it is set. It
                // receives two arguments: the value and the cancel flag.
                var handlerNumber = context.FindMethod(handler);
                context.CallAsProcedure(handlerNumber, new IValue[]
                {
                    ValueFactory.Create(_form.Value),
                    ValueFactory.Create(_form.DialogResult == DialogResult.Cancel)
                });
            };
        }

        [ContextProperty("Параметры", "Parameters")]
        public IValue Parameters { get; set; }

        /// <summary>
        /// Unlike the overload above, this one matches the name ignoring case and passes parameters
        /// as a third argument. Any failure is logged and shown as a popup instead of leaving the
        /// callback.
        /// </summary>
        [ContextMethod("УстановитьОбработчик", "SetHandler")]
        public void SetAction(IRuntimeContextInstance context, string handler, IValue parameters = null)
        {
            _form.Action = () =>
            {
                try
                {
                    TurboApi.TraceDebug("Запускаем обработчик "+handler+"...");

                    var methods = context.GetMethods().ToList();

                    // SingleOrDefault throws if two methods differ only in case. With no match it
                    // yields null, so IndexOf returns -1 and the throw below fires. Both cases end
                    // in the catch block.
                    var method = methods.SingleOrDefault(m => m.Name.Equals(handler, StringComparison.OrdinalIgnoreCase));
                    var handlerNumber = methods.IndexOf(method);
                    if (handlerNumber == -1)
                        throw new Exception("Метод не найден: " + handler);

                    // A null parameters value becomes an undefined value. The captured variable is
                    // overwritten, so later runs reuse it.
                    if (parameters == null)
                        parameters = ValueFactory.Create();

                    context.CallAsProcedure(handlerNumber, new IValue[]
                    {
                        ValueFactory.Create(_form.Value),
                        ValueFactory.Create(_form.DialogResult == DialogResult.Cancel),
                        parameters
                    });
                }
                catch (Exception e)
                {
                    TurboApi.TraceError("Ошибка при вызове обработчика. "+e.ToString());
                    TurboApi.ShowPopupNotification("TurboConf", "Ошибка при вызове обработчика. " + e.ToString());
                }
            };
        }
    }
}

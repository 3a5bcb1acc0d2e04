/*
 * Wraps a question dialog for scripts. The script constructor stores the chosen button set and
 * builds a context. That context captures the foreground window, its keyboard layout and the
 * clipboard text, then creates a pinned QueryBox. Title and Text pass straight through to the
 * form. SetHandler installs a form action that finds the script procedure by name and maps the
 * form's DialogResult to a DialogReturnCode value. It calls the procedure with that value and the
 * parameters, reports any error as a trace entry and a popup, and always clears IsProcess.
 */
using ScriptEngine.Machine;
using ScriptEngine.Machine.Contexts;
using System;
using System.Linq;
using System.Windows.Forms;
using TurboConf.Core;
using TurboConf.Core.TurboAPI;
using Native = TurboConf.Core.Native;
using TurboConf.Service;

namespace TurboConf.HostApplication
{
    /// <summary>
    /// Question dialog whose buttons are chosen by the constructor argument.
    /// </summary>
    [ContextClass("ВопросПользователю", "QueryBox")]
    public class QueryBoxContext : AutoContext<QueryBoxContext>
    {
        private readonly QueryBox _form;
        /// <summary>
        /// The mode is static: the constructor writes it and the instance constructor reads it
        /// straight away, so dialogs created at the same time could pick up each other's mode.
        /// </summary>
        private static MessageBoxButtons _mode;

        public QueryBoxContext()
        {
            var hWnd = Native.User32.GetForegroundWindow();
            var text = Helpers.GetClipboard();
            var kbLayout = TurboApi.GetKeyboardLayout(hWnd);
            // The dialog is tied to whichever window was in front when the script created it, and
            // it takes its buttons from the stored mode.
            _form = new QueryBox(hWnd, kbLayout, text, _mode, true);
            _form.Pinned = true;
        }

        [ScriptConstructor]
        public static IRuntimeContextInstance Constructor(CLREnumValueWrapper<MessageBoxButtons> buttons)
        {
            // For example, passing YesNo makes the dialog show a Yes button and a No button.
            _mode =  buttons.UnderlyingValue;
            return new QueryBoxContext();
        }

        [ContextProperty("Заголовок", "Title")]
        public string Title
        {
            get { return _form.Text; }
            set { _form.Text = value; }
        }



        [ContextProperty("Текст", "Text")]
        public string Text
        {
            get { return _form.LabelText; }
            set { _form.LabelText = value; }
        }

        [ContextMethod("Показать", "Show")]
        public void Show()
        {
            _form.Show();
            _form.BringToFront();
            _form.Activate();
        }

        [ContextMethod("УстановитьОбработчик", "SetHandler")]
        public void SetAction(IRuntimeContextInstance context, string handler, IValue parameters = null)
        {
            _form.Action = () =>
            {
                try
                {
                    TurboApi.TraceDebug($"Запускаем обработчик {handler}...");
                    var methods = context.GetMethods().ToList();
                    // The name match ignores case, and SingleOrDefault throws if two methods
                    // match; that exception lands in the catch.
                    var method = methods.SingleOrDefault(m => m.Name.Equals(handler, StringComparison.OrdinalIgnoreCase));
                    // An unmatched name gives a null method, and IndexOf(null) returns -1.
                    var ind = methods.IndexOf(method);
                    if (ind == -1)
                    {
                        throw new Exception($"Метод не найден: {handler}");
                    }


                    // The lambda captures parameters, so this Undefined value also stays in place
                    // for later runs of the action.
                    if (parameters == null)
                    {
                        parameters = ValueFactory.Create();
                    }
                    // Builds a new DialogReturnCode enumeration on every run and looks up the
                    // value matching the DialogResult name, e.g. "Yes".
                    EnumerationValue val = DialogReturnCode.CreateInstance()[_form.DialogResult.ToString()];

                    var arguments = new IValue[]
                    {
                        val,parameters
                    };

                    // CallAsProcedure takes the method's position in the list, not its name.
                    context.CallAsProcedure(ind, arguments);
                }
                catch (Exception ex)
                {
                    TurboApi.TraceError($"Ошибка при вызове обработчика. {ex.ToString()}");
                    TurboApi.ShowPopupNotification("TurboConf", $"Ошибка при вызове обработчика. {ex.ToString()}", 10000);
                    // The finally block still runs after this return.
                    return;
                }
                finally
                {
                    TurboApi.IsProcess = false;
                }
            };
        }
    }
}

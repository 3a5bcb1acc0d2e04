/*
 * Lets scripts open a login dialog under Russian or English names. The constructor wraps a
 * LoginForm bound to the window in the foreground, its keyboard layout and the clipboard, and the
 * properties read and write that form directly. SetHandler stores a callback on the form. The
 * script method is looked up by name only when the form runs that callback, not when SetHandler is
 * called.
 */
using ScriptEngine.Machine;
using ScriptEngine.Machine.Contexts;
using System;
using System.Linq;
using TurboConf.Core;
using TurboConf.Core.Native;
using TurboConf.Core.TurboAPI;
using TurboConf.Service;

namespace TurboConf.HostApplication
{
    [ContextClass("ФормаВводаУчетныхДанных", "LoginForm")]
    public class LoginFormContext : AutoContext<LoginFormContext>
    {
        readonly LoginForm _form;

        public LoginFormContext()
        {
            // The foreground window is read once, at construction, so the form is tied to
            // whichever window is in front when the script creates it.
            var hwnd = User32.GetForegroundWindow();
            var clipboard = Helpers.GetClipboard();
            var hkl = TurboApi.GetKeyboardLayout(hwnd);
            _form = new LoginForm(hwnd, hkl, clipboard, "", "")
            {
                Pinned = true
            };
        }

        [ScriptConstructor]
        public static IRuntimeContextInstance Constructor()
        {
            return new LoginFormContext();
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

        [ContextProperty("Пользователь", "UserName")]
        public string UserName
        {
            get { return _form.UserName; }
            set { _form.UserName = value; }
        }

        [ContextProperty("Пароль", "Password")]
        public string Password
        {
            get { return _form.Password; }
            set { _form.Password = value; }
        }

        [ContextMethod("Показать", "Show")]
        public void Show()
        {
            _form.Show();
            // BringToFront and Activate follow Show to raise the new window and give it focus.
            _form.BringToFront();
            _form.Activate();
        }

        [ContextMethod("УстановитьОбработчик", "SetHandler")]
        public void SetAction(IRuntimeContextInstance context, string handler, IValue parameters = null)
        {
            // Each call replaces the previous Action, so only the last handler set runs. Errors
            // are caught inside the lambda, then traced and shown as a popup, and do not reach the
            // form.
            _form.Action = () =>
            {
                try
                {
                    TurboApi.TraceDebug($"Запускаем обработчик {handler}...");

                    var methods = context.GetMethods().ToList();
                    // The match ignores case, so "onlogin" finds "OnLogin". If two names match,
                    // SingleOrDefault throws, and the catch below handles it.
                    var info = methods.SingleOrDefault(m => m.Name.Equals(handler, StringComparison.OrdinalIgnoreCase));
                    // The position in the method list is the number CallAsProcedure expects. A
                    // missing method gives null here and -1 from IndexOf.
                    var idx = methods.IndexOf(info);

                    if (idx == -1)
                    {
                        throw new Exception($@"Метод не найден: {handler}");
                    }

                    // The closure captures parameters, so this default is kept for later runs of
                    // the same Action.
                    if (parameters == null)
                    {
                        parameters = ValueFactory.Create();
                    }

                    // Параметры: Логин, Пароль, Пользователь отменил ввод, Дополнительные параметры для обработчика
                    IValue[] args =
                    {
                        ValueFactory.Create(_form.UserName),
                        ValueFactory.Create(_form.Password),
                        ValueFactory.Create(_form.DialogResult == System.Windows.Forms.DialogResult.Cancel),
                        parameters
                    };

                    // The handler gets the user name, the password, whether the dialog was
                    // cancelled, and the extra parameters, in that order. Any return value is
                    // discarded.
                    context.CallAsProcedure(idx, args);
                }
                catch (Exception e)
                {
                    TurboApi.TraceError($@"Ошибка при вызове обработчика. {e}");
                    TurboApi.ShowPopupNotification(
                        "TurboConf", 
                        $@"Ошибка при вызове обработчика. {e}");
                }
            };
        }
    }
}

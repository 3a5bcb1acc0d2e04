/*
 * Exposes three Windows Forms dialogs to hosted scripts as script objects: a popup notification, a
 * metadata selection form and a query box. Each wraps a form object and lets the script register a
 * handler by method name. The wrapper stores a closure in the form's Action. When that closure
 * runs, it finds the named method on the script's context and calls it as a procedure with the
 * dialog's outcome. The two constructible wrappers read the foreground window, the clipboard text
 * and that window's keyboard layout before building their form. Show brings the form to the front
 * and activates it.
 */
using ScriptEngine.HostedScript.Library;
using ScriptEngine.Machine;
using ScriptEngine.Machine.Contexts;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TurboConf.Core;
using TurboConf.Core.TurboAPI;
using Native = TurboConf.Core.Native;
using TurboConf.Service;
using TurboConf.Shared;


namespace TurboConf.HostApplication
{
    [ContextClass("ВсплывающееУведомление", "PopupNotification")]
    public class NotificationContext : AutoContext<NotificationContext>
    {

        /// <summary>
        /// The caller supplies this form; SetAction only replaces its Action.
        /// </summary>
        private readonly INotificationForm _form;

        public NotificationContext(INotificationForm notificationForm)
        {
            _form = notificationForm;
        }

        [ContextMethod("УстановитьОбработчик", "SetHandler")]
        public void SetAction(IRuntimeContextInstance context, string handler, IValue parameters)
        {
            // With a null context or an empty handler name nothing is assigned, so any earlier
            // Action stays in place.
            if (context != null && !string.IsNullOrEmpty(handler))
            {
                _form.Action = () =>
                {
                    try
                    {
                        TurboApi.TraceDebug($"Запускаем обработчик {handler}...");
                        var methods = context.GetMethods().ToList();
                        // The name match ignores case. If two methods match, SingleOrDefault
                        // throws and the catch below reports it. If none matches, IndexOf(null)
                        // gives -1.
                        var method = methods.SingleOrDefault(m => m.Name.Equals(handler, StringComparison.OrdinalIgnoreCase));
                        var ind = methods.IndexOf(method);
                        if (ind == -1)
                        {
                            throw new Exception($"Метод не найден: {handler}");
                        }

                        // A missing parameter becomes an undefined value, so the handler always
                        // receives exactly one argument.
                        if (parameters == null)
                        {
                            parameters = ValueFactory.Create();
                        }

                        context.CallAsProcedure(ind, new IValue[] { parameters });
                    }
                    catch (Exception ex)
                    {
                        TurboApi.TraceError($"Ошибка при вызове обработчика. {ex.ToString()}");
                        TurboApi.ShowPopupNotification("TurboConf", $"Ошибка при вызове обработчика. {ex.ToString()}", 10000);
                        return;
                    }
                    finally
                    {
                        // This runs after success, after the caught error and after its early
                        // return, so the busy flag is cleared after every handler attempt.
                        TurboApi.IsProcess = false;
                    }
                };
            }
        }
    }

    [ContextClass("ФормаВыбораМетаданных", "SelectMetadataForm")]
    public class SelectMetadataFormContext : AutoContext<SelectMetadataFormContext>
    {
        private readonly JumpToForm _form;

        private ArrayImpl _items;

        public SelectMetadataFormContext()
        {
            var hWnd = Native.User32.GetForegroundWindow();
            var text = Helpers.GetClipboard();
            var kbLayout = TurboApi.GetKeyboardLayout(hWnd);

            _form = new JumpToForm(hWnd, kbLayout, text, TurboConfSingleton.Instance.MainForm.NotifyIcon, "");
            _form.MultiSelect = false;
        }
        [ScriptConstructor]
        public static IRuntimeContextInstance Constructor()
        {
            return new SelectMetadataFormContext();
        }

        [ContextMethod("Показать", "Show")]
        public void Show()
        {
            _form.Show();
            _form.BringToFront();
            _form.Activate();
        }

        [ContextMethod("УстановитьДействие", "SetAction")]
        public void SetAction(IRuntimeContextInstance contex, string handler)
        {

            _form.Action = () =>
            {
                try
                {
                    var ind = contex.FindMethod(handler);

                    // The selected values are copied into a new script array at the moment the
                    // action runs.
                    var result = new ArrayImpl(_form.SelectedValues.Select(v => ValueFactory.Create(v)).ToArray());
                    var arguments = new IValue[]
                    {
                        result,
                        ValueFactory.Create(_form.DialogResult == System.Windows.Forms.DialogResult.Cancel || !result.Any())
                    };

                    contex.CallAsProcedure(ind, arguments);
                }
                catch (Exception ex)
                {
                    // Any exception from the method lookup or the call is logged in full. Only its
                    // message is shown as a notification, for 10000 ms.
                    TurboApi.TraceError(ex.ToString());
                    TurboApi.MainForm.ShowNotification(ex.Message, 10000);
                }
            };
        }
    }

    [ContextClass("ПредупреждениеПользователю","QueryBox")]
    public class MessageBoxContext : AutoContext<MessageBoxContext>
    {
        private readonly QueryBox _form;

        public MessageBoxContext()
        {
            var hWnd = Native.User32.GetForegroundWindow();
            var text = Helpers.GetClipboard();
            var kbLayout = TurboApi.GetKeyboardLayout(hWnd);
            // The buttons are fixed to OK here, whatever the script later sets.
            _form = new QueryBox(hWnd, kbLayout, text, System.Windows.Forms.MessageBoxButtons.OK, true);
            _form.Pinned = true;
        }

        [ScriptConstructor]
        public static IRuntimeContextInstance Constructor()
        {
            return new MessageBoxContext();
        }


        [ContextProperty("Заголовок","Title")]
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


        [ContextProperty("Значение", "Value")]
        public string Value
        {
            get { return _form.Value; }
            set { _form.Value = value; }
        }



        [ContextMethod("Показать", "Show")]
        public void Show()
        {
            _form.Show();
            _form.BringToFront();
            _form.Activate();
        }

        [ContextProperty("Параметры", "Parameters")]
        public IValue Parameters { get; set; }

        [ContextMethod("УстановитьОбработчик", "SetHandler")]
        public void SetAction(IRuntimeContextInstance context, string handler)
        {

            _form.Action = () =>
            {
                var ind = context.FindMethod(handler);

                // The dialog result's name is the lookup key into the DialogReturnCode
                // enumeration. For example, DialogResult.OK selects the value keyed "OK".
                EnumerationValue val = GlobalsManager.GetEnum<TurboConf.HostApplication.DialogReturnCode>()[_form.DialogResult.ToString()];

                var arguments = new IValue[]
                {
                    val, Parameters ?? ValueFactory.Create()
                };
                context.CallAsProcedure(ind, arguments);

            };
        }
    }
}

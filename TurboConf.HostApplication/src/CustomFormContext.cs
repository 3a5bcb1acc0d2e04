/*
 * Exposes to scripts a Windows Forms form built from C# source at run time, and routes the form's
 * results and control events back into script procedures. Generate either reuses a type cached in
 * TurboApi.CustomForms under the class name, or compiles path.cs plus an optional path.Designer.cs
 * in memory and caches the result. It then gives the form the foreground window, clipboard and
 * keyboard layout current at that moment, along with a result callback. The script context, set by
 * a constructor, SetContext or SetAction, is shared state, and CallResultHandler and CallHandler
 * find procedures on it by name. AddAssembly only affects compilation if it is called before
 * Generate, and members that touch the form need a form created by Generate.
 */
using Microsoft.CSharp;
using ScriptEngine.HostedScript.Library;
using ScriptEngine.Machine;
using ScriptEngine.Machine.Contexts;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Forms;
using TurboConf.Core;
using TurboConf.Core.Native;
using TurboConf.Core.TurboAPI;
using TurboConf.Service;

namespace TurboConf.HostApplication
{
    [ContextClass("ПроизвольнаяФорма", "CustomForm")]
    public class CustomFormContext : AutoContext<CustomFormContext>
    {

        private CustomForm _form;
        private string _source;
        /// <summary>
        /// Script object whose procedures are called by name from CallResultHandler, CallHandler
        /// and events bound through BindEvent; it stays null until a constructor with a context,
        /// SetContext or SetAction assigns it.
        /// </summary>
        private IRuntimeContextInstance _context;
        /// <summary>
        /// Extra assembly paths added to the fixed reference list in Compile; they are read only
        /// when a compile happens.
        /// </summary>
        private List<string> _assemlies = new List<string>();
        public CustomFormContext()
        {
        }

        [ScriptConstructor()]
        public static IRuntimeContextInstance Constructor()
        {
            return new CustomFormContext();
        }

        [ScriptConstructor()]
        public static IRuntimeContextInstance Constructor(IValue path, IValue formName)
        {
            var result = new CustomFormContext();
            result.Generate(path.AsString(), formName.AsString());

            return result;
        }

        [ScriptConstructor()]
        public static IRuntimeContextInstance Constructor(IValue path, IValue formName, IRuntimeContextInstance context)
        {
            var result = new CustomFormContext();
            result.Generate(path.AsString(), formName.AsString());
            // The context is assigned after Generate, so a compile error thrown by Generate leaves
            // no object at all.
            result._context = context;

            return result;
        }

        [ContextMethod("УстановитьКонтекст", "SetContext")]
        public void SetContext(IRuntimeContextInstance context)
        {
            _context = context;
        }

        [ContextMethod("Сгенерировать", "Generate")]
        public void Generate(string path, string typeName)
        {
            // The cache is keyed by class name alone, so once a name has been compiled, later
            // calls reuse that type and ignore the path and any assemblies added since.
            if (TurboApi.CustomForms.ContainsKey(typeName))
                CustomForm = (CustomForm)TurboApi.CustomForms[typeName].Assembly.CreateInstance(typeName);
            else
                Compile(path, typeName);

            if (CustomForm != null)
            {
                // These values are read now, while the window that was active before the form
                // appears is still in the foreground, and are then handed to the form.
                var currenWindow = User32.GetForegroundWindow();
                var currentClipboard = TurboConf.Core.Helpers.GetClipboard();
                var currenInputLanguage = TurboApi.GetKeyboardLayout(currenWindow);

                CustomForm.ForegroundWindow = currenWindow;
                CustomForm.CurrenInputLanguage = currenInputLanguage;
                CustomForm.OldClipboard = currentClipboard;
                CustomForm.Action = CallResultHandler;
            }
        }

        private void CallResultHandler(String handler, Object result)
        {
            try
            {
                TurboApi.TraceDebug("Запускаем обработчик " + handler + "...", false);

                // The handler's position in the GetMethods list is used as the method number for
                // CallAsProcedure. If two methods differ only by case, SingleOrDefault throws, and
                // the catch below reports it.
                var methods = _context.GetMethods().ToList();
                var method = methods
                    .SingleOrDefault(m => m.Name.Equals(handler, StringComparison.OrdinalIgnoreCase));

                int index = methods.IndexOf(method);
                if (index == -1)
                {
                    throw new Exception("Метод не найден: " + handler);
                }

                // The procedure receives two arguments: the form's result converted by
                // ConvertValue, and True when the form closed with DialogResult.Cancel.
                var args = new IValue[] { ConvertValue(result), ValueFactory.Create(CustomForm.DialogResult == DialogResult.Cancel) };
                _context.CallAsProcedure(index, args);
            }
            catch (Exception ex)
            {
                // Failures are logged and shown as a ten-second popup rather than thrown, because
                // this runs inside the form's callback.
                TurboApi.TraceError("Ошибка при вызове обработчика. " + ex.ToString(), false);
                TurboApi.ShowPopupNotification("TurboConf", "Ошибка при вызове обработчика. " + ex.ToString(), 10000);
            }
        }
        private static void AddEventHandler(EventInfo eventInfo, object item, Action action)
        {
            // This lambda expression is used to call the delegate that we've added to the event

            ParameterExpression[] parameters = eventInfo.EventHandlerType
                                                        .GetMethod("Invoke")
                                                        .GetParameters()
                                                        .Select(parameter => Expression.Parameter(parameter.ParameterType))
                                                        .ToArray();

            // The compiled lambda takes the parameters the event's delegate type declares but
            // ignores them, calling the parameterless action, so any event signature can be bound.
            Delegate @delegate = Expression.Lambda(eventInfo.EventHandlerType,
              Expression.Call(Expression.Constant(action),
                              action.GetType().GetMethod("Invoke"),
                              new ParameterExpression[] { }), parameters).Compile();



            // Attach the delegate to the event

            eventInfo.AddEventHandler(item, @delegate);
        }

        private static void AddEventHandler(EventInfo eventInfo, object item, Action<string> action)
        {
            // This lambda expression is used to call the delegate that we've added to the event

            ParameterExpression[] parameters = eventInfo.EventHandlerType
                                                        .GetMethod("Invoke")
                                                        .GetParameters()
                                                        .Select(parameter => Expression.Parameter(parameter.ParameterType))
                                                        .ToArray();

            Delegate @delegate = Expression.Lambda(eventInfo.EventHandlerType,
              Expression.Call(Expression.Constant(action),
                              action.GetType().GetMethod("Invoke"),
                              new ParameterExpression[] { }), parameters).Compile();



            // Attach the delegate to the event

            eventInfo.AddEventHandler(item, @delegate);
        }

        private static void AddEventHandler(EventInfo eventInfo, object item, Action<object, EventArgs> action)
        {
            // This lambda expression is used to call the delegate that we've added to the event

            ParameterExpression[] parameters = eventInfo.EventHandlerType
                                                        .GetMethod("Invoke")
                                                        .GetParameters()
                                                        .Select(parameter => Expression.Parameter(parameter.ParameterType))
                                                        .ToArray();

            // This overload forwards the first two event arguments, sender and event args, to the
            // action.
            System.Reflection.MethodInfo invokerInfo = action.GetType().GetMethod("Invoke");

            Delegate @delegate = Expression.Lambda(eventInfo.EventHandlerType,
            Expression.Call(Expression.Constant(action),
                            invokerInfo,
                            new Expression[] { parameters[0], parameters[1] }), parameters).Compile();


            // Attach the delegate to the event

            eventInfo.AddEventHandler(item, @delegate);
        }

        [ContextProperty("Исходник", "Source")]
        public string Source
        {
            get
            {
                return _source;
            }
            set
            {
                _source = value;
            }
        }

        [ContextProperty("ДанныеJSON", "JsonData")]
        public string JsonData
        {
            get
            {
                // Reads and writes go straight through to the form, so Generate must have produced
                // one first.
                return CustomForm.JsonData;
            }
            set
            {
                CustomForm.JsonData = value;
            }
        }

        private void Compile(string path, string className)
        {
            // The source files are found by adding extensions to path, so path "Forms\\Picker"
            // reads Forms\\Picker.cs and, if present, Forms\\Picker.Designer.cs.
            var sourceCode = SysUtils.LoadFile(path + ".cs");
            // When there is no designer file, an empty string is compiled as the second source
            // unit.
            string designerCode = "";

            if (File.Exists(path + ".Designer.cs"))
                designerCode = SysUtils.LoadFile(path + ".Designer.cs");

            if (File.Exists(path + ".resx"))
                SysUtils.LoadFile(path + ".resx");

            var provider = new CSharpCodeProvider(new Dictionary<string, string>() { { "CompilerVersion", "v4.0" } });
            var parameters = new CompilerParameters(new string[] { "System.dll", "mscorlib.dll", "System.Core.dll", "System.Windows.Forms.dll", "System.Drawing.dll", "TurboConf.Service.dll", "TurboConf.Core.dll", "System.Data.dll" })
            {
                // The assembly is built in memory only and loaded into the current domain, where
                // nothing is written to disk.
                GenerateInMemory = true,
                GenerateExecutable = false
            };

            if (_assemlies.Count > 0)
                parameters.ReferencedAssemblies.AddRange(_assemlies.ToArray());

            var results = provider.CompileAssemblyFromSource(parameters, new string[] { sourceCode, designerCode });
            if (results.Errors.HasErrors)
            {
                // Every error is listed with its source line, so three errors give "3 Errors:"
                // followed by three lines like "Line: 12 - ...".
                string error = results.Errors.Count.ToString() + " Errors:";
                for (int x = 0; x < results.Errors.Count; x++)
                    error = error + "\r\n" +
                                "Line: " + results.Errors[x].Line.ToString() + " - " +
                                results.Errors[x].ErrorText;
                throw new System.Exception(error);
            }

            CustomForm = (CustomForm)results.CompiledAssembly.CreateInstance(className);
            // The type is cached only after compiling and creating an instance succeed, so a
            // failed compile is tried again on the next Generate.
            TurboApi.CustomForms.Add(className, CustomForm.GetType());
        }

        private static IValue ConvertValue(object value)
        {
            // Null and any type not listed below become the script's Undefined value, so a long or
            // a float is returned as Undefined.
            if (value == null) return ValueFactory.Create();
            if (value is string) return ValueFactory.Create((string)value);
            if (value is bool) return ValueFactory.Create((bool)value);
            if (value is decimal) return ValueFactory.Create((decimal)value);
            if (value is int) return ValueFactory.Create((int)value);
            // A double becomes a script number through decimal, so 2.5 arrives as 2.5.
            if (value is double) return ValueFactory.Create((decimal)(double)value);
            if (value is DateTime) return ValueFactory.Create((DateTime)value);

            if (value is IRuntimeContextInstance) return ValueFactory.Create((IRuntimeContextInstance)value);

            return ValueFactory.Create();
        }

        [ContextMethod("УстановитьДействие", "SetAction")]
        public void SetAction(IRuntimeContextInstance contex, string handler)
        {
            _context = contex;
        }

        [ContextMethod("УстановитьДанные", "SetData")]
        public void SetData(string key, string fieldName, MapImpl items)
        {
            // The search includes nested controls, and only the first control found with that name
            // is used.
            var contrels = CustomForm.Controls.Find(key, true);
            if (contrels.Length == 0)
            {
                // Элемент не найден
                return;
            }

            var control = contrels[0];

            // The exact runtime type is compared, so a control derived from ListBox or ComboBox
            // matches neither branch and is left unchanged.
            if (control.GetType() == typeof(ListBox))
            {
                var listBox = (ListBox)control;

                listBox.Items.Clear();

                // Only the map's keys, as strings, fill the list; existing entries are cleared
                // first.
                var res = items.Select(i => i.Key.ToString()).ToArray();
                listBox.Items.AddRange(res);
                return;
            }

            if (control.GetType() == typeof(ComboBox))
            {
                var comboBox = (ComboBox)control;

                comboBox.Items.Clear();

                var res = items.Select(i => i.Key.ToString()).ToArray();
                comboBox.Items.AddRange(res);
            }
        }
        private void CallHandler(string handlerName)
        {
            try
            {
                // The procedure is called with no arguments, and any failure, including an unknown
                // name, is shown as a notification on the main form.
                var index = _context.FindMethod(handlerName);
                var args = new IValue[0];
                _context.CallAsProcedure(index, args);
            }
            catch (Exception ex)
            {
                TurboApi.MainForm.ShowNotification(ex.Message);
            }
        }

        public object GetInstance(string strFullyQualifiedName)
        {
            // Type.GetType is tried first, then each loaded assembly. The type needs a public
            // parameterless constructor, and the method returns null when no assembly knows the
            // name.
            Type type = Type.GetType(strFullyQualifiedName);
            if (type != null)
                return Activator.CreateInstance(type);
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = asm.GetType(strFullyQualifiedName);
                if (type != null)
                    return Activator.CreateInstance(type);
            }
            return null;
        }

        [ContextProperty("Заголовок", "Title")]
        public string Title
        {
            get
            {
                return CustomForm.LabelText;
            }
            set
            {
                CustomForm.LabelText = value;
            }
        }

        [ContextMethod("ПривязатьСобытие", "BindEvent")]
        public void BindHandler(string controlName, string eventName, string handlerName)
        {
            // First throws when no control has that name, and the bound handler calls the
            // procedure by name only when the event fires.
            var control = CustomForm.Controls.Find(controlName, true).First();
            AddEventHandler(control.GetType().GetEvent(eventName), control, () => CallHandler(handlerName));
        }

        [ContextMethod("ПодключитьБиблиотеку", "AddAssembly")]
        public void AddAssembly(string dllPath)
        {
            _assemlies.Add(dllPath);
        }

        [ContextMethod("Показать", "Show")]
        public void Show()
        {
            // Showing is non-modal, and the form is then raised and given focus.
            CustomForm.Show();
            CustomForm.BringToFront();
            CustomForm.Activate();
        }

        /// <summary>
        /// Пользовательская форма
        /// </summary>
        public CustomForm CustomForm
        {
            get
            {
                return _form;
            }

            set
            {
                _form = value;
            }
        }
    }
}

/*
 * Hosts the OneScript engine inside a WinForms form and runs scripts for it. ExecuteScript saves
 * the clipboard and keyboard layout, compiles the script once and caches the module on the Script
 * object. It passes a "Конфигуратор" structure that describes the foreground process, calls the
 * entry point, and then restores state. The UI-thread engine is built once and cached; a call from
 * another thread gets its own engine, which is disposed afterwards. Echo and the TraceListener
 * subscription both feed AddOutputMessage, which raises MessageReceived and appends to
 * OutputItems.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Newtonsoft.Json;
using OneScript.DebugServices;
using ScriptEngine;
using ScriptEngine.HostedScript;
using ScriptEngine.Environment;
using ScriptEngine.HostedScript.Library;
using ScriptEngine.Machine;
using TurboConf.Core;
using TurboConf.Core.LogTraceListener;
using TurboConf.Core.Module;
using TurboConf.Core.Native;
using TurboConf.Core.TurboAPI;
using TurboConf.HostApplication;
using TurboConf.Service;
using TurboConf.Service.Actions;
using Script = TurboConf.Core.TurboAPI.Script;

namespace TurboConf.HostApplication
{
    public class HostApplicationForm : MainForm, IHostApplication
    {
        /// <summary>
        /// Raised once per output message, on whichever thread called AddOutputMessage, and before
        /// the item is stored in OutputItems.
        /// </summary>
        public static event EventHandler<OutputEventArgs> MessageReceived;
        
        /// <summary>
        /// Static. Every form instance and thread appends here, one at a time, and items are
        /// never removed.
        /// </summary>
        public static System.Collections.Generic.List<OutputItem> OutputItems = new System.Collections.Generic.List<OutputItem>();


        /// <summary>
        /// The cached UI-thread engine, created in the constructor, reused by UI-thread script runs
        /// and disposed in FormClosing.
        /// </summary>
        private HostedScriptEngine _engine;
        /// <summary>
        /// Set only when the debugger setting is on and the engine is the cached one; FormClosing
        /// checks it before detaching.
        /// </summary>
        private BinaryTcpDebugServer _tcpDebugServer;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The engine is cached before the trace subscription starts, and FormClosing removes that
        /// subscription after disposing the engine.
        /// </summary>
        public HostApplicationForm()
        {
            InitializeComponent();
            InitEngine(false);
            TurboConfSingleton.Instance.MainForm.TraceListener.MessageReceived+=TraceListenerOnMessageReceived;
        }

        private void TraceListenerOnMessageReceived(object sender, TraceEventArgs e)
        {
            var status = MessageStatusEnum.Ordinary;
            // Categories are compared in lower case, so "Error" maps to Important and "WARNING" to
            // Attention. Any other category stays Ordinary.
            if (e.Category.ToLower() == "error")
            {
                status = MessageStatusEnum.Important;
            }
            else if (e.Category.ToLower() == "warning")
            {
                status = MessageStatusEnum.Attention;
            }
            
            AddOutputMessage(e.Message, status);
        }

        /// <summary>
        /// With false it returns the cached engine if one exists, and otherwise builds one and
        /// caches it. With true it always builds a new engine without the debugger and without
        /// caching it, so the caller must dispose it.
        /// </summary>
        private HostedScriptEngine InitEngine(bool backgroundThread)
        {
            if (_engine != null && !backgroundThread)
                return _engine;

            // The config file is looked up in the folder of the executing assembly.
            var configPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ocsript.cfg");
            
            var engine = new HostedScriptEngine();
            // Passing this form as the host sends script output to Echo and the other
            // IHostApplication members below.
            engine.SetGlobalEnvironment(this, null);
            engine.CustomConfig = configPath;
            
            // Attaching Api's assembly gives scripts access to the context classes it declares.
            engine.AttachAssembly(typeof(Api).Assembly);
            if (TurboConf.Service.Properties.Settings.Default.DebuggerEnabled && !backgroundThread)
            {
                _tcpDebugServer = new BinaryTcpDebugServer(TurboConf.Service.Properties.Settings.Default.DebuggerPort);
                // The debug controller is set before Initialize, and it is initialized and
                // attached to the thread only after Initialize returns.
                engine.DebugController = _tcpDebugServer.CreateDebugController();
            }
            
            engine.Initialize();

            if (TurboConf.Service.Properties.Settings.Default.DebuggerEnabled && !backgroundThread)
            {
                engine.DebugController?.Init();
                engine.DebugController?.AttachToThread();
                TurboApi.ShowPopupNotification($"Включена отладка на порту: {TurboConf.Service.Properties.Settings.Default.DebuggerPort}.\r\nОверлей будет отключен принудительно, чтобы не блокировать экран при отладке.");
            }

            if(!backgroundThread)
                _engine = engine;

            return engine;
        }

        /// <summary>
        /// Returns the entry function's result. It returns null when entryPoint is empty or the run
        /// fails, because exceptions are logged and shown, not thrown. ctrl, alt and shift are the
        /// hotkey modifiers to press again after the run.
        /// </summary>
        protected override IValue ExecuteScript(Script script, Keys ctrl, Keys alt, Keys shift, ScreenForm statusForm, string entryPoint, ScriptOptions options,
            IVariable[] parameters)
        {
            var stopWatch = new System.Diagnostics.Stopwatch();
            stopWatch.Start();

            IValue res = null;
            HostedScriptEngine engine = null;

            // The window in front when the call starts. Its layout is read here and restored by
            // the PostMessage in finally, even though the input language is changed to English
            // below.
            var ibd = User32.GetForegroundWindow();
            TurboApi.TraceDebug($"ExecuteScript {script.FileName}, entryPoint={entryPoint}, title={User32.GetText(ibd)}");
            
            var layout = TurboApi.GetKeyboardLayout(ibd);
            // Stays empty unless needCopy is true, and it is written back only in that case.
            string saveData = "";
            
            TurboApi.MainForm.HideTurboButtons();
            
            TurboApi.RetainClipboard = script.RetainClipboard;
            TurboApi.ScriptDirectory = Path.GetDirectoryName(script.FileName);

            var needCopy = script.RetainClipboard;
            // Either T9 entry-point name, compared ignoring case, forces document info. The
            // options can only turn the two flags on, never off.
            var needDocInfo = script.RequestDocInfo || "ПередПолучениемДанныхТ9".Equals(entryPoint, StringComparison.OrdinalIgnoreCase) ||
                              "ПриПолученииДанныхТ9".Equals(entryPoint, StringComparison.OrdinalIgnoreCase);
            
            if (options != null)
            {
                needCopy = needCopy || options.RetainClipboard;
                needDocInfo = needDocInfo || options.RequestDocInfo;
                
            }

            if (needCopy)
            {
                saveData = Helpers.GetClipboard();
            }
            
            // These statics are global state for the current run. RunningScript and ScriptRunning
            // are cleared in finally, and Results starts as null.
            Api.Instance.StatusForm = statusForm;
            TurboApi.StatusForm = statusForm;
            TurboApi.RunningScript = script;
            TurboApi.Results = null;
            
            try
            {

                // Reset before each run; a script may set it to skip re-pressing the modifiers
                // after the run.
                TurboApi.ReleaseModifiers = false;
                
                InputLanguage.CurrentInputLanguage = Helpers.EnglishInputLanguage;


                TurboApi.ScriptRunning = true;

                // Off the UI thread a fresh engine is built for this call and disposed after it,
                // while the compiled module cached on the script is shared across engines.
                engine = InitEngine(InvokeRequired);
                // Compiles only on the first run of this Script. Declaring "Конфигуратор" at
                // compile time lets the module refer to it, and its value comes from exData when
                // the object is created.
                if (script.LoadedModule == null)
                {
                    var scriptLoadStopWatch = new System.Diagnostics.Stopwatch();
                    scriptLoadStopWatch.Start();

                    ICodeSource codeSource = engine.Loader.FromFile(script.FileName);

                    var compilerService = engine.GetCompilerService();
                    compilerService.DefineVariable("Конфигуратор", "Designer", SymbolType.Variable);
                    var scriptSource = compilerService.Compile(codeSource);
                    script.LoadedModule = engine.EngineInstance.LoadModuleImage(scriptSource);

                    scriptLoadStopWatch.Stop();
                }

                
                // Both stay Undefined for the closing entry point, for a window that fails the
                // check with no ProcessId in the options, and when no process info is found.
                var pConfigurator = ValueFactory.Create();
                var docInfo = ValueFactory.Create();
                if (!"ПриЗакрытииКонфигуратора".Equals(entryPoint, StringComparison.OrdinalIgnoreCase))
                {

                    
                    // A nonzero options.ProcessId enters this branch even for another window. pid
                    // is replaced only when it is positive, so a ProcessId of -5 enters the branch
                    // but keeps the window's own pid.
                    if (TurboApi.IsV8Class(ibd) || (options != null && options.ProcessId != 0))
                    {
                        User32.GetWindowThreadProcessId(ibd, out var pid);
                        if (options?.ProcessId > 0)
                        {
                            TurboApi.TraceDebug($"processId передан в опциях, processId={options.ProcessId}");
                            pid = options.ProcessId;
                        }
                        var procInfo = TurboApi.GetConnectedProcessInfo(pid);

                        // Document info is read only when it was requested and a current document
                        // runtime id is known.
                        if (needDocInfo && !string.IsNullOrEmpty(TurboApi.CurrentDocumentRuntimeId))
                        {
                            docInfo = TurboApi.GetDocInfo(TurboConfActions.IdentifyDocument(new UIAutomationInfo
                            {
                                DocumentRuntimeId = TurboApi.CurrentDocumentRuntimeId,
                                ControlType = "документ"
                            }));
                        }

                        var ibParams = ValueFactory.Create();

                        if (procInfo != null)
                        {
                            ibParams = Api.CreateIBParams(procInfo.IbInfo);
                            
                            var lastDocDocInfo = ValueFactory.Create();
                            var lastDocument = TurboApi.GetLastDocument(pid);
                            if (lastDocument != null)
                            {
                                 var docWindow = new DocumentWindow();
                                 // A window already in TurboApi.Documents is reused and its
                                 // Position and Text are overwritten in place. An unknown one gets
                                 // a new object that is not added to the dictionary.
                                 if (!TurboApi.Documents.TryGetValue(lastDocument.DocumentRuntimeId, out docWindow))
                                 {
                                     docWindow = new DocumentWindow();
                                     docWindow.RuntimeId = lastDocument.DocumentRuntimeId;
                                     docWindow.Title = lastDocument.Title;
                                     docWindow.Pid = pid;
                                 }
                                 docWindow.Position = lastDocument.Position;
                                 docWindow.Text = lastDocument.Value;
                                 
                                 lastDocDocInfo = TurboApi.GetDocInfo(docWindow);
                            }

                            // Keys are comma-separated and match the seven values in order. Window
                            // handles go through long to decimal because script numbers are
                            // decimal.
                            pConfigurator = new StructureImpl("ГлавноеОкно,ОкноВызоваСкрипта,PID,ПараметрыИнформационнойБазы,ТекущийДокумент,ПоследнийДокумент,РазрядностьПроцесса",
                            new []
                            {
                                ValueFactory.Create((decimal)(long)procInfo.MainWindow),
                                ValueFactory.Create((decimal)(long)ibd),
                                ValueFactory.Create(procInfo.ProcessId),
                                ibParams,
                                docInfo,
                                lastDocDocInfo,
                                ValueFactory.Create(procInfo.Bits)
                            });
                        }
                    }
                }

                var exData = new ExternalContextData();
                exData.Add("Конфигуратор", pConfigurator);
                TurboApi.TraceDebug($"docInfo={docInfo}");
                var instance = engine.EngineInstance.NewObject(script.LoadedModule, exData);
                // With an empty entryPoint only the object is created, and res stays null.
                if (!string.IsNullOrEmpty(entryPoint))
                {
                
                    var memberNames = instance.GetMethods().ToList();
                    var entryPointMethod = memberNames.SingleOrDefault(m =>
                        m.Name.Equals(entryPoint, StringComparison.OrdinalIgnoreCase));
                    int methodIdx = memberNames.IndexOf(entryPointMethod);
                    // When no method matches, the index is -1 and the thrown exception ends in the
                    // catch, which reports "script->entry". Two methods that match ignoring case
                    // make SingleOrDefault throw instead.
                    if (methodIdx == -1)
                    {
                        throw new Exception($"Метод не найден: {entryPoint}");
                    }

                    if (parameters == null)
                        parameters = Array.Empty<Variable>();
                    instance.CallAsFunction(methodIdx, parameters, out res);
                }

                TurboApi.TraceDebug($"NeedReleaseModifiers: {TurboApi.ReleaseModifiers}");
				// Unless the script set ReleaseModifiers, each non-None modifier passed in is
				// pressed down again. For alt, left Ctrl is also sent as released.
				if (!TurboApi.ReleaseModifiers)
					{
						if (alt != Keys.None)
						{
							TurboApi.KeyDown(alt);
							TurboApi.Key(Keys.LControlKey, TurboButtonInfo.KeyUpDown.Up);
						}

						if (ctrl != Keys.None)
						{
							TurboApi.KeyDown(ctrl);

							TurboApi.TraceDebug($"Дожимаем: {ctrl.ToString()}");
						}

						if (shift != Keys.None)
						{
							TurboApi.KeyDown(shift);
						}
					}
			}
			catch (Exception ex)
            {

                var scriptName = script.ScriptName;
                if(!string.IsNullOrEmpty(entryPoint))
                    scriptName += $"->{entryPoint}";
                // BeginInvoke queues the popup on the form's UI thread, because this method can
                // run off that thread. Example title: "Foo->Run".
                BeginInvoke(new MethodInvoker(() =>
                {
                    ShowPopupNotification($"Не удалось выполнить скрипт {scriptName}", ex.ToString(), 10000);
                }
                ));

                TurboApi.TraceError($"Не удалось выполнить скрипт {scriptName}\r\n{ex}");

                // The catch clears IsProcess even for T9 entry points, which the finally block
                // leaves set.
                TurboApi.IsProcess = false;
            }
            finally
            {
                // возвращаем буфер обмена
                if (needCopy)
                {
                    Helpers.SetClipboard(saveData);
                }

                // For T9 handlers IsProcess stays set and the status form stays open. Other entry
                // points clear the flag and close the form when the script hides its actions.
                if (!TextProcessor.IsT9Handler(entryPoint))
                {
                    TurboApi.IsProcess = false;
                    // Если скрипт не активировал Т9 закрываем форму
                    if (script.HideActions)
                    {
                        TurboApi.SafeClose(statusForm);
                    }
                }

                TurboApi.ScriptRunning = false;
                TurboApi.RunningScript = null;
                // Only an engine made for this call is disposed; the cached engine stays alive.
                // engine is null if the failure came before InitEngine.
                if (engine != _engine)
                    engine?.Dispose();

                // Posted to the window saved at the start, whichever window is in front now.
                User32.PostMessage(ibd, WM.INPUTLANGCHANGEREQUEST, IntPtr.Zero, layout);

            }
            stopWatch.Stop();
            // The logged time includes compiling, which happens only on a script's first run.
            TurboApi.TraceDebug($"Время выполнения скрипта {script.ScriptName}: {stopWatch.ElapsedMilliseconds} ms");
            
            return res;
        }

        public override void Echo(string str, MessageStatusEnum status = MessageStatusEnum.Ordinary)
        {
            var traceType = "Debug";
            // Important and VeryImportant become "Error", Attention becomes "Warning", and every
            // other status stays "Debug".
            switch (status)
            {
                case MessageStatusEnum.Important:
                case MessageStatusEnum.VeryImportant:
                    traceType = "Error";
                    break;
                case MessageStatusEnum.Attention:
                    traceType = "Warning";
                    break;
            }
            
            // The line goes to the system trace only: TurboApi's trace listener does not see it, so
            // the output gets it once, below.
            System.Diagnostics.Trace.WriteLine(str, traceType);    
            AddOutputMessage(str, status);
        }

        /// <summary>
        /// Subscribers are called before the item is added and outside the lock. Only the Add
        /// itself is serialized on OutputItems.
        /// </summary>
        private void AddOutputMessage(string str, MessageStatusEnum status)
        {
            var msg = new OutputItem(status.ToString(), GetMessageString(str), status, DateTime.Now);
            MessageReceived?.Invoke(this, new OutputEventArgs() { OutputItem = msg });
            lock (OutputItems)
                OutputItems.Add(msg);
        }


        /// <summary>
        /// Returns the text unchanged.
        /// </summary>
        private static string GetMessageString(string str)
        {
            return str;
        }

        /// <summary>
        /// Logs the exception text, then throws it on to the caller.
        /// </summary>
        public void ShowExceptionInfo(Exception exc)
        {
            TurboApi.TraceError(exc.ToString());
            throw exc;
        }

        /// <summary>
        /// Scripts that ask the host for string input always get NotSupportedException.
        /// </summary>
        public bool InputString(out string result, string prompt, int maxLen, bool multiline)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns an empty array, never null, so scripts see no arguments.
        /// </summary>
        public string[] GetCommandLineArguments()
        {
            return new string[] { };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "Form1";
            var buttonOutput = new Button { Text = "Служебные сообщения", AutoSize = true, Location = new System.Drawing.Point(12, 12) };
            buttonOutput.Click += (sender, e) => new OutputForm(Handle, InputLanguage.CurrentInputLanguage.Handle).Show();
            this.Controls.Add(buttonOutput);
            
            this.FormClosing += HostApplicationForm_FormClosing;
            this.FormClosed += HostApplicationForm_FormClosed;



        }

        private void HostApplicationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // User closing is logged with a fixed reason; any other close reason is logged by its
            // enum name.
            var reason = "ПользовательЗакрывает";
            if (e.CloseReason != CloseReason.UserClosing)
            {
                reason = e.CloseReason.ToString();
            }
            TurboApi.TraceDebug($"Получена команда завершения программы: {reason}");
            // Detaches and disposes the debugger only when the server was created and the engine
            // still has a controller. After that the cached engine is disposed and the trace
            // subscription removed.
            if (_tcpDebugServer != null && _engine.DebugController != null)
            {
                TurboApi.TraceDebug("Останавливаем отладчик...");
                _engine.DebugController.DetachFromThread();
                _engine.DebugController.Dispose();
            }

            _engine.Dispose();
            TurboConfSingleton.Instance.MainForm.TraceListener.MessageReceived-=TraceListenerOnMessageReceived;
        }

        private void HostApplicationForm_FormClosed(object sender, FormClosedEventArgs e)
        {

        }



        #endregion

    }
}

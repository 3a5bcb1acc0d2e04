/*
 * Starts the host application. Main records command-line options in shared settings, swaps in
 * pending *.update files and restarts after an update. It then attaches a resolver for CefSharp
 * assemblies and calls LoadApp. LoadApp points native DLL loading at the X64 or X86 folder,
 * installs global error handlers and runs the host form. Once the form is shown, an optional start
 * script runs against a given configurator window.
 */
using CommandLine;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using TurboConf.Core;
using TurboConf.Core.TurboAPI;
using TurboConf.Service;

namespace TurboConf.HostApplication
{
    static class Program
    {
        private static class NativeMethods
        {
            [DllImport("kernel32.dll")]
            internal static extern bool SetDllDirectory(string pathName);

            [DllImport("dwmapi.dll", PreserveSig = false)]
            public static extern int DwmEnableComposition(bool fEnable);
        }

        [STAThread]
        static int Main(string[] args1)
        {
            Options startOptions = null;
            if (args1.Length > 0)
            {
                // Contains compares whole arguments, so only an argument exactly equal to LM, \LM
                // or /LM sets this. It is set before parsing, so it holds even when parsing fails.
                if (args1.Contains("LM") || args1.Contains(@"\LM") || args1.Contains("/LM"))
                    TurboConfSingleton.Instance.LicenseManager = true;

                try
                {
                    {
                        // A parse failure throws. The catch below writes the message to error.txt,
                        // startOptions stays null and startup goes on.
                        Parser.Default.ParseArguments<Options>(args1).WithParsed(options =>
                        {
                            TurboConfSingleton.Instance.IsTurboStore = options.TurboStore == 1;
                            startOptions = options;
                        }).WithNotParsed(errors => throw new ArgumentException("Неверные аргументы командной строки: " + string.Join(" ", args1)));
                    }

                }
                catch (Exception ex)
                {
                    SysUtils.SaveFile("error.txt", ex.Message);
                }
            }

            try
            {
                var programFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // Each *.update file replaces the file of the same name. The old file is deleted
                // first because File.Move fails when the target exists.
                var filesToUpdate = Directory.GetFiles(programFolder, "*.update");
                foreach (var file in filesToUpdate)
                {
                    // Replace strips every ".update" occurrence in the name, not only the suffix,
                    // so a name such as a.update.dll.update becomes a.dll; the folder is kept.
                    var destinationFile = Path.Combine(programFolder, Path.GetFileName(file).Replace(".update", ""));

                    if (File.Exists(destinationFile))
                    {
                        File.Delete(destinationFile);
                    }
                    File.Move(file, destinationFile);
                }

                // After any update, the matching executable is started without arguments and this
                // process exits with 0, so a fresh process loads the replaced files.
                if (filesToUpdate.Any())
                {
                    if (TurboConfSingleton.Instance.IsTurboStore)
                        Process.Start(Path.Combine(programFolder, "TurboStore.exe"));
                    else
                        Process.Start(Path.Combine(programFolder, "TurboConf.exe"));

                    Environment.Exit(0);
                }

            }
            catch (Exception ex)
            {
                // A failed update is logged, and startup goes on with the files as they are.
                SysUtils.SaveFile("update_error.txt", ex.Message);
            }

            AppDomain.CurrentDomain.AssemblyResolve += Resolver;

            return LoadApp(args1, startOptions);
        }

        private static Assembly Resolver(object sender, ResolveEventArgs args)
        {
            if (args.Name.StartsWith("CefSharp"))
            {
                // Keeps the simple name before the first comma, so "CefSharp.Core, Version=...,
                // Culture=neutral" becomes CefSharp.Core.dll. That file is looked for under the
                // application base, in x64 or x86 by process bitness.
                string assemblyName = args.Name.Split(new[] { ',' }, 2)[0] + ".dll";
                string archSpecificPath = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, Environment.Is64BitProcess ? "x64" : "x86", assemblyName);
                if (!File.Exists(archSpecificPath))
                {
                    // Null leaves the load to fail as it would without this handler; non-CefSharp
                    // names always get null.
                    return null;
                }

                return Assembly.LoadFile(archSpecificPath);
            }
            return null;
        }

        /// <summary>
        /// NoInlining keeps LoadApp a separate method, so the assemblies its code needs are
        /// resolved when it is JIT-compiled, after Main has attached Resolver.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int LoadApp(string[] args1, Options startOptions)
        {
            try
            {

                string rootFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                if (Environment.Is64BitProcess)
                    rootFolder = Path.Combine(rootFolder, "X64");
                else
                    rootFolder = Path.Combine(rootFolder, "X86");

                // Native DLLs loaded later by name are also searched for in the folder that
                // matches the process bitness.
                NativeMethods.SetDllDirectory(rootFolder);

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                Application.ThreadException += (sender, args) =>
                {
                    ShowErrorReport(args.Exception);
                };

                // CatchException sends UI-thread exceptions to ThreadException. Exceptions on
                // other threads reach UnhandledException. The mode must be set before any window
                // is created, which is why this comes before the form.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                AppDomain.CurrentDomain.UnhandledException += (sender, args) =>
                {
                    ShowErrorReport((Exception)args.ExceptionObject);
                };

                // If initialization returns false, no form is created and the method returns 0.
                if (TurboConfService.Initialize())
                {
                    var form = new HostApplicationForm();
                    // The start script waits for Shown so the host form exists and is visible
                    // before it runs.
                    form.Shown += (sender, args) => RunStartScript(form, startOptions);
                    Application.Run(form);
                }
            }
            catch (Exception ex)
            {
                if (ex is FileNotFoundException)
                {
                    // A missing CefSharp file is treated as a missing Visual C++ runtime. Yes
                    // opens the download page and exits; any other answer falls through to the
                    // error report.
                    if (ex.Message.Contains("CefSharp"))
                    {
                        if (MessageBox.Show("Для работы приложения необходимо установить библиотеки Visual C++ Redistributable. Перейти на сайт Microsoft для скачивания?", "TurboConf", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
                        {
                            Process.Start(new ProcessStartInfo("https://learn.microsoft.com/ru-ru/cpp/windows/latest-supported-vc-redist?view=msvc-170#visual-studio-2015-2017-2019-and-2022"));
                            Environment.Exit(0);
                        }
                    }
                }

                try
                {
                    ShowErrorReport(ex);
                }
                catch (Exception report_error)
                {
                    // If even the report fails, the raw error appears in a plain message box.
                    MessageBox.Show(report_error.ToString(), "");
                }
            }

            return 0;
        }

        /// <summary>
        /// Runs the script that the options give (-s a file, -b 1 the clipboard's text, -t a text)
        /// in the configurator window given by -c, and with -r 1 returns to that window afterwards.
        /// </summary>
        private static void RunStartScript(MainForm form, Options options)
        {
            var fileName = options?.SourceFile;
            // With null options, both fileName and text are null, so the method returns before
            // options is used below.
            var text = options?.Clipboard == 1 ? Helpers.GetClipboard() : options?.Text;
            if (string.IsNullOrEmpty(fileName))
            {
                if (string.IsNullOrEmpty(text))
                    return;
                // Inline or clipboard text goes to one fixed temp file, overwritten each run, so
                // RunScript always gets a file name.
                fileName = Path.Combine(Path.GetTempPath(), "TurboConf.os");
                SysUtils.SaveFile(fileName, text);
            }

            // ConfWindow holds a raw window handle; zero skips both focus changes.
            var confWindow = new IntPtr(options.ConfWindow);
            if (confWindow != IntPtr.Zero)
                TurboApi.SetForegroundWindow(confWindow);
            form.RunScript(new Script { FileName = Path.GetFullPath(fileName), ScriptName = Path.GetFileNameWithoutExtension(fileName), Text = text, HideActions = true }, "");
            if (options.ReturnToApp == 1 && confWindow != IntPtr.Zero)
                TurboApi.SetForegroundWindow(confWindow);
        }

        private static void ShowErrorReport(Exception ex)
        {
            // Settings and UAC state are collected on a best-effort basis; a failure leaves them
            // empty so the report can still be built.
            string settings = "";
            string uac = "";
            try
            {
                settings = JsonConvert.SerializeObject(TurboConf.Service.Properties.Settings.Default, Formatting.Indented, new JsonSerializerSettings() { ContractResolver = new ShouldSerializeContractResolver() });
                uac = SysUtils.IsUacEnabled.ToString();
            }
            catch { }
            TurboApi.IsProcess = false;
            var message = string.Format("Message: {0}\r\nStackTrace: {1}\r\nProductVersion: {2}\r\nUAC: {3}\r\nCompatibilityMode: {4}\r\nSystemInfo: {5}\r\nCPU: {6}\r\nTurboConf Settings: {7}\r\nDetails: {8}",
                ex.Message,
                ex.StackTrace,
                Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                uac,
                TurboApi.CompatibilityMode.ToString(),
                Environment.OSVersion.ToString() + (SysUtils.Is64BitOperatingSystem ? " x64" : ""),
                Environment.ProcessorCount,
                settings,
                ex.ToString());

            try
            {
                TurboApi.TraceError(message);
            }
            catch (Exception)
            {
                //Несмотря на ошибку - нужно показать окно ошибки
            }

            var report = new ErrorReportForm(message);
            report.ShowDialog();
        }
    }
}

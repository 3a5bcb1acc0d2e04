using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ScriptEngine.HostedScript;
using ScriptEngine.Machine;
using TurboConf.HostApplication;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TurboConf.Tests
{
    /// <summary>Drives the program's windows from the tests.</summary>
    static class Ui
    {
        /// <summary>Pumps the thread's messages until the condition holds.</summary>
        public static void WaitFor(Func<bool> condition, int milliseconds = 15000)
        {
            var until = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < until, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>Waits for an open form of the type, shown on any thread.</summary>
        public static T OpenForm<T>(params Form[] except) where T : Form
        {
            T form = null;
            WaitFor(() => (form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.IsHandleCreated && f.Visible && !except.Contains(f))) != null);
            return form;
        }

        /// <summary>A script module's object, as the engine stand-in makes it; its calls reach the host's Echo.</summary>
        public static IRuntimeContextInstance ScriptModule(IHostApplication host, string text)
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, text);
            var engine = new HostedScriptEngine();
            engine.SetGlobalEnvironment(host, null);
            engine.Initialize();
            var module = engine.EngineInstance.LoadModuleImage(engine.GetCompilerService().Compile(engine.Loader.FromFile(file)));
            File.Delete(file);
            return engine.EngineInstance.NewObject(module);
        }

        /// <summary>Calls a private static method of the program's Program class on a thread of its own.</summary>
        public static Thread StartProgram(string method, params object[] args)
        {
            var info = typeof(HostApplicationForm).Assembly.GetType("TurboConf.HostApplication.Program")
                .GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static);
            var thread = new Thread(() => info.Invoke(null, args));
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return thread;
        }

        /// <summary>Runs Program.Main with the arguments, calls whileShown in its main window, then closes the window.</summary>
        public static void RunProgram(string[] args, Action<HostApplicationForm> whileShown)
        {
            var open = Application.OpenForms.Cast<Form>().ToArray();
            var thread = StartProgram("Main", new object[] { args });
            var form = OpenForm<HostApplicationForm>(open);
            form.Invoke(new MethodInvoker(() =>
            {
                try
                {
                    whileShown(form);
                }
                finally
                {
                    form.Close();
                }
            }));
            Assert.True(thread.Join(15000));
        }
    }

    /// <summary>Tests against the program's shown main window, its service messages emptied; every window is closed afterwards.</summary>
    public abstract class HostTests : IDisposable
    {
        protected readonly HostApplicationForm Host = new HostApplicationForm();

        protected HostTests()
        {
            Host.Show();
            HostApplicationForm.OutputItems.Clear();
        }

        public virtual void Dispose()
        {
            Host.Close();
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                form.Close();
        }

        protected static string[] Messages() => HostApplicationForm.OutputItems.Select(i => i.DisplayedValue).ToArray();
    }
}

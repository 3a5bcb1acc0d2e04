/*
 * Starts the program in-process and as separate mono processes to check startup. It covers options
 * reaching TurboConfSingleton, a bad argument logged to error.txt without stopping startup,
 * pending update files being applied before a relaunch, and the debugger listening on the
 * configured port. The process tests run a private copy of the build output, so their file renames
 * and config edits leave the test folder alone. Each of them kills the processes it started in
 * finally.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using ScriptEngine.HostedScript.Library;
using TurboConf.Core.TurboAPI;
using TurboConf.HostApplication;
using TurboConf.Service;
using Xunit;

namespace TurboConf.Tests
{
    public class StartTests
    {
        [Fact]
        public void OptionsGoIntoTheSingletonAndTheMainWindowOpens()
        {
            // Both flags are reset first so that the assertions prove the options turned them on.
            TurboConfSingleton.Instance.IsTurboStore = TurboConfSingleton.Instance.LicenseManager = false;
            var shown = false;

            // The callback records whether the main window was visible.
            Ui.RunProgram(new[] { "--turbostore", "1", "/LM" }, form => shown = form.Visible);

            Assert.True(shown);
            Assert.True(TurboConfSingleton.Instance.IsTurboStore);
            Assert.True(TurboConfSingleton.Instance.LicenseManager);
        }

        [Fact]
        public void ABadArgumentGoesToErrorTxtAndTheStartGoesOn()
        {
            // Deleting the file first ensures that any "--bogus" found was written by this run.
            File.Delete("error.txt");
            var shown = false;

            Ui.RunProgram(new[] { "--bogus" }, form => shown = form.Visible);

            Assert.True(shown);
            Assert.Contains("--bogus", File.ReadAllText("error.txt"));
        }

        [Fact]
        public void PendingUpdatesReplaceTheirFilesAndTheProgramStartsAnew()
        {
            var dir = CopyOfTheProgram();
            File.WriteAllText(Path.Combine(dir, "a.txt"), "old");
            // "a.txt.update" must replace "a.txt", and "b.update.txt.update" must become the new
            // file "b.txt".
            File.WriteAllText(Path.Combine(dir, "a.txt.update"), "new");
            File.WriteAllText(Path.Combine(dir, "b.update.txt.update"), "added");
            try
            {
                var first = Process.Start(new ProcessStartInfo("mono", "TurboConf.exe") { WorkingDirectory = dir, UseShellExecute = false });
                // The updating run must exit with code 0 within 30 seconds, after which a fresh
                // instance is expected in the same folder.
                Assert.True(first.WaitForExit(30000));
                Assert.Equal(0, first.ExitCode);

                Assert.Equal("new", File.ReadAllText(Path.Combine(dir, "a.txt")));
                Assert.Equal("added", File.ReadAllText(Path.Combine(dir, "b.txt")));
                Assert.Empty(Directory.GetFiles(dir, "*.update"));
                Ui.WaitFor(() => ProgramsStartedIn(dir).Any(), 30000);
            }
            finally
            {
                // Kills the relaunched instances so they do not outlive the test.
                foreach (var process in ProgramsStartedIn(dir))
                    process.Kill();
            }
        }

        [Fact]
        public void TheDebuggerTurnedOnInTheProgramsConfigListensOnItsPort()
        {
            // Port 0 lets the system pick a free port, and the listener is stopped at once so the
            // program can bind that port.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            var dir = CopyOfTheProgram();
            var config = Path.Combine(dir, "TurboConf.exe.config");
            // Every False setting value in the copied config becomes True, the debugger flag among
            // them, and port 2801 becomes the free port.
            File.WriteAllText(config, File.ReadAllText(config).Replace("<value>False</value>", "<value>True</value>").Replace("<value>2801</value>", $"<value>{port}</value>"));
            var program = Process.Start(new ProcessStartInfo("mono", "TurboConf.exe") { WorkingDirectory = dir, UseShellExecute = false });
            try
            {
                Ui.WaitFor(() =>
                {
                    try
                    {
                        // A new client is made for each attempt, and a successful connect means
                        // the debugger is listening.
                        new TcpClient().Connect(IPAddress.Loopback, port);
                        return true;
                    }
                    catch (SocketException)
                    {
                        return false;
                    }
                }, 30000);
            }
            finally
            {
                program.Kill();
            }
        }

        /// <summary>A folder of its own holding the program as the build places it.</summary>
        private static string CopyOfTheProgram()
        {
            // A GUID-named folder keeps runs apart from each other.
            var dir = Path.Combine(Path.GetTempPath(), "turboconf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Only top-level files are copied, not subfolders.
            foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            return dir;
        }

        /// <summary>
        /// Scans the numeric entries of the Linux /proc tree and keeps the processes whose command
        /// line names TurboConf.exe and whose working directory is dir.
        /// </summary>
        private static Process[] ProgramsStartedIn(string dir) =>
            Directory.GetDirectories("/proc").Select(Path.GetFileName).Where(p => p.All(char.IsDigit))
                .Where(p => ReadProc($"cat /proc/{p}/cmdline").Contains("TurboConf.exe") && ReadProc($"readlink /proc/{p}/cwd").Trim() == dir)
                .Select(p => Process.GetProcessById(int.Parse(p))).ToArray();

        private static string ReadProc(string command)
        {
            // Errors are discarded, so a process that exits between the listing and the read
            // yields empty output.
            var process = Process.Start(new ProcessStartInfo("sh", $"-c \"{command} 2>/dev/null\"") { UseShellExecute = false, RedirectStandardOutput = true });
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }
}

/*
 * Downloads a file on a background task while showing its progress on a notification form, and
 * offers small system helpers for UTF-8 file reading and writing and for checking whether UAC is
 * on or Windows is 64-bit. During a download, a local helper routes every form update and both
 * completion callbacks to the form's thread, so the caller's callbacks may work with the UI.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;

namespace TurboConf.Core
{
    public static class AppUtils
    {
        /// <summary>
        /// Downloads the file in the background with its progress on the form, then calls onDone with
        /// the path, or onError with the error's text, on the form's thread.
        /// </summary>
        public static void DownloadFile(string url, string path, INotificationForm form, Action<string> onDone, Action<string> onError)
        {
            // Marshals onto the form's thread only when the form is a Control called from another
            // thread. For any other form the action runs at once on the calling thread, which here
            // is the download task.
            void OnFormThread(Action action)
            {
                if (form is Control window && window.InvokeRequired)
                    window.BeginInvoke(action);
                else
                    action();
            }

            form.Show();
            Task.Run(() =>
            {
                try
                {
                    using (var client = new WebClient())
                    using (var source = client.OpenRead(url))
                    using (var target = File.Create(path))
                    {
                        // Without a parseable Content-Length header the total is 0, and the
                        // percentage below stays 0 for the whole download.
                        var total = long.TryParse(client.ResponseHeaders[HttpResponseHeader.ContentLength], out var length) ? length : 0;
                        var buffer = new byte[81920];
                        long received = 0;
                        int read;
                        while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            target.Write(buffer, 0, read);
                            received += read;
                            var text = $"{Path.GetFileName(path)}: {received} байт";
                            // Multiplying before dividing keeps the result exact in long
                            // arithmetic: 40960 of 163840 bytes gives 4096000 / 163840 = 25.
                            var percent = total > 0 ? (int)(received * 100 / total) : 0;
                            // Only a ProgressForm shows progress; any other notification form gets
                            // no updates until it is closed.
                            OnFormThread(() => (form as ProgressForm)?.SetProgress(percent, text));
                        }
                    }
                    OnFormThread(() =>
                    {
                        form.Close();
                        onDone?.Invoke(path);
                    });
                }
                catch (Exception e)
                {
                    // Any failure closes the form and passes on only the message. The file already
                    // created at path stays with whatever had been written to it.
                    OnFormThread(() =>
                    {
                        form.Close();
                        onError?.Invoke(e.Message);
                    });
                }
            });
        }
    }
}

namespace TurboConf.Core.TurboAPI
{
    public static class SysUtils
    {
        /// <summary>
        /// Encoding.UTF8 makes File.WriteAllText begin the file with a UTF-8 byte order mark.
        /// </summary>
        public static void SaveFile(string path, string text) => File.WriteAllText(path, text, Encoding.UTF8);

        public static string LoadFile(string path) => File.ReadAllText(path, Encoding.UTF8);

        /// <summary>Whether User Account Control is on (EnableLUA in the system policies).</summary>
        public static bool IsUacEnabled
        {
            get
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System"))
                    return Convert.ToInt32(key?.GetValue("EnableLUA") ?? 0) != 0;
            }
        }

        public static bool Is64BitOperatingSystem => Environment.Is64BitOperatingSystem;
    }
}

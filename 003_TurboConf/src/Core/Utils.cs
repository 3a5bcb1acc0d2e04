using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using Microsoft.Win32;

namespace TurboConf.Core
{
    public static class AppUtils
    {
        /// <summary>
        /// Downloads the file with its progress on the form, then calls onDone with the path, or
        /// onError with the error's text.
        /// </summary>
        public static void DownloadFile(string url, string path, INotificationForm form, Action<string> onDone, Action<string> onError)
        {
            var client = new WebClient();
            client.DownloadProgressChanged += (s, e) =>
                (form as ProgressForm)?.SetProgress(e.ProgressPercentage, $"{Path.GetFileName(path)}: {e.BytesReceived} байт");
            client.DownloadFileCompleted += (s, e) =>
            {
                client.Dispose();
                form.Close();
                if (e.Error != null)
                    onError?.Invoke(e.Error.Message);
                else
                    onDone?.Invoke(path);
            };
            form.Show();
            client.DownloadFileAsync(new Uri(url), path);
        }
    }
}

namespace TurboConf.Core.TurboAPI
{
    public static class SysUtils
    {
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

using TurboConf.Core;
using TurboConf.Core.TurboAPI;

namespace TurboConf.Service
{
    /// <summary>The program's one instance: its main window and how it was started.</summary>
    public class TurboConfSingleton
    {
        public static TurboConfSingleton Instance { get; } = new TurboConfSingleton();

        public MainForm MainForm => TurboApi.MainForm;

        /// <summary>Started as TurboStore (--turbostore 1).</summary>
        public bool IsTurboStore { get; set; }

        /// <summary>Started with the licence manager's support (the LM flag).</summary>
        public bool LicenseManager { get; set; }
    }

    public static class TurboConfService
    {
        /// <summary>Loads the settings; the program starts when this succeeds.</summary>
        public static bool Initialize()
        {
            Properties.Settings.Default.Reload();
            return true;
        }
    }
}

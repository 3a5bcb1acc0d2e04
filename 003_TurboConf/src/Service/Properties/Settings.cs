using System.Configuration;

namespace TurboConf.Service.Properties
{
    /// <summary>The program's settings; their defaults stand in the program's .config.</summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool DebuggerEnabled
        {
            get => (bool)this[nameof(DebuggerEnabled)];
            set => this[nameof(DebuggerEnabled)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("2801")]
        public int DebuggerPort
        {
            get => (int)this[nameof(DebuggerPort)];
            set => this[nameof(DebuggerPort)] = value;
        }
    }
}

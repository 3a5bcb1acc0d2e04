/*
 * Gives the program's application-scoped settings through one synchronized shared instance. Each
 * property reads its value by its own name and falls back to the default in its attribute.
 */
using System.Configuration;

namespace TurboConf.Service.Properties
{
    /// <summary>The program's settings; their defaults stand in the program's .config.</summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [ApplicationScopedSetting]
        [DefaultSettingValue("False")]
        public bool DebuggerEnabled => (bool)this[nameof(DebuggerEnabled)];

        [ApplicationScopedSetting]
        [DefaultSettingValue("2801")]
        public int DebuggerPort => (int)this[nameof(DebuggerPort)];
    }
}

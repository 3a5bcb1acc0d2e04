using System;
using ScriptEngine.Machine;

namespace TurboConf.Core.TurboAPI
{
    public class Script
    {
        public string FileName { get; set; }
        public string ScriptName { get; set; }
        public string Text { get; set; }
        public bool RetainClipboard { get; set; }
        public bool RequestDocInfo { get; set; }
        public bool HideActions { get; set; }

        /// <summary>The compiled module, kept after the first run.</summary>
        public LoadedModule LoadedModule { get; set; }
    }

    public class ScriptOptions
    {
        public int ProcessId { get; set; }
        public bool RetainClipboard { get; set; }
        public bool RequestDocInfo { get; set; }
    }

    /// <summary>A document window of the configurator: a module's text and the caret in it.</summary>
    public class DocumentWindow
    {
        public string RuntimeId { get; set; }
        public string Title { get; set; }
        public int Pid { get; set; }
        public int Position { get; set; }
        public string Text { get; set; }
    }

    /// <summary>What UI Automation tells of the configurator's focused element.</summary>
    public class UIAutomationInfo
    {
        public string DocumentRuntimeId { get; set; }
        public string ControlType { get; set; }
    }

    public class TurboButtonInfo
    {
        public enum KeyUpDown
        {
            Down,
            Up
        }
    }

    public class InfoBaseInfo
    {
        public string Name { get; set; }
        public string ConnectionString { get; set; }
        public string UserName { get; set; }
    }

    /// <summary>A configurator process connected to the program.</summary>
    public class ConnectedProcessInfo
    {
        public int ProcessId { get; set; }
        public IntPtr MainWindow { get; set; }
        public int Bits { get; set; }
        public InfoBaseInfo IbInfo { get; set; }
    }

    /// <summary>The document last active in a configurator process.</summary>
    public class LastDocument
    {
        public string DocumentRuntimeId { get; set; }
        public string Title { get; set; }
        public int Position { get; set; }
        public string Value { get; set; }
    }
}

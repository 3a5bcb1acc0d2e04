/*
 * Declares the command-line switches the host parses with the CommandLine library; every switch is
 * optional.
 */
using CommandLine;

namespace TurboConf.HostApplication
{
    /// <summary>
    /// Command-line switches. TurboStore has only its long name: 't' is the script's text.
    /// </summary>
    class Options
    {
        [Option('s', "source", Required = false, HelpText = "Путь к файлу скрипта")]
        public string SourceFile { get; set; }

        [Option('t', "text", Required = false, HelpText = "Текст скрипта", Default = "")]
        public string Text { get; set; }

        /// <summary>
        /// Clipboard, ReturnToApp, TurboStore and LicenseManager are integer flags that default to
        /// 0; per their help texts, 1 turns the behaviour on.
        /// </summary>
        [Option('b', "clipboard", Required = false, HelpText = "Выполнить скрипт из буфера обмена - 1", Default = 0)]
        public int Clipboard { get; set; }

        /// <summary>
        /// Holds a window handle as a long and defaults to 0 when the switch is absent.
        /// </summary>
        [Option('c', "confwnd", HelpText = "Указатель на окно конфигуратора", Default = 0)]
        public long ConfWindow { get; set; }

        [Option('r', "return", HelpText = "Активировать исходное приложение после выполнения скрипта - 1", Default = 0)]
        public int ReturnToApp { get; set; }

        [Option("turbostore", HelpText = "Запустить в режиме TurboStore", Default = 0)]
        public int TurboStore { get; set; }

        /// <summary>
        /// The long name is the literal text \LM, backslash included, written as a verbatim string.
        /// </summary>
        [Option('l', @"\LM", HelpText = "Запустить с поддержкой менеджера лицензий", Default = 0)]
        public int LicenseManager { get; set; }
    }


}

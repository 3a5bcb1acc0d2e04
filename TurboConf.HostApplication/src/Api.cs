using ScriptEngine.HostedScript.Library;
using ScriptEngine.Machine;
using ScriptEngine.Machine.Contexts;
using TurboConf.HostApplication;

namespace TurboConf.Core.TurboAPI
{
    /// <summary>
    /// The program as the script sees it. Every script constructor call returns the same shared instance.
    /// </summary>
    [ContextClass("ТурбоКонф", "TurboConf")]
    public class Api : AutoContext<Api>
    {
        static readonly object _locker = new object();

        static Api _instance;

        public static Api Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_locker)
                    {
                        if (_instance == null)
                        {
                            _instance = new Api();
                        }
                    }
                }
                return _instance;
            }
        }

        [ScriptConstructor]
        public static IRuntimeContextInstance Constructor()
        {
            return Instance;
        }

        /// <summary>Shows a popup; the script sets the handler of a click on it through what it gets back.</summary>
        [ContextMethod("ПоказатьВсплывающееУведомление", "ShowPopupNotification")]
        public NotificationContext ShowPopupNotification(string title, string text, int timeout = 5000)
        {
            return new NotificationContext(TurboApi.ShowPopupNotification(title, text, timeout));
        }

        /// <summary>The status form of the running script.</summary>
        public ScreenForm StatusForm { get; set; }

        /// <summary>The infobase's parameters for the script; Undefined when they are not known.</summary>
        public static IValue CreateIBParams(InfoBaseInfo ibInfo)
        {
            if (ibInfo == null)
                return ValueFactory.Create();
            return new StructureImpl("Имя,СтрокаСоединения,Пользователь",
                ValueFactory.Create(ibInfo.Name ?? ""),
                ValueFactory.Create(ibInfo.ConnectionString ?? ""),
                ValueFactory.Create(ibInfo.UserName ?? ""));
        }
    }
}

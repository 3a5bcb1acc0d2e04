using ScriptEngine.HostedScript.Library;
using ScriptEngine.Machine;
using ScriptEngine.Machine.Contexts;

namespace TurboConf.Core.TurboAPI
{
    /// <summary>
    /// The program as the script sees it. Every script constructor call returns the same shared instance.
    /// </summary>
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

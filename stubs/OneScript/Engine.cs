// Stand-in for the OneScript engine (ScriptEngine.dll), which no registry serves here. It is not
// an interpreter: a module is compiled to the list of its procedures and functions, and calling
// one reports "Name(arg, arg)" through the host's Echo; no statement is executed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using ScriptEngine.Environment;
using ScriptEngine.HostedScript;
using ScriptEngine.HostedScript.Library;
using ScriptEngine.Machine;
using ScriptEngine.Machine.Contexts;
using MethodInfo = ScriptEngine.Machine.MethodInfo;

namespace ScriptEngine.Environment
{
    public interface ICodeSource
    {
        string SourceDescription { get; }
        string Code { get; }
    }

    public class ModuleImage
    {
        internal ModuleImage(string source, List<(string Name, string[] Parameters)> methods) { Source = source; Methods = methods; }
        public string Source { get; }
        internal List<(string Name, string[] Parameters)> Methods { get; }
    }
}

namespace ScriptEngine.Machine
{
    public class LoadedModule
    {
        internal LoadedModule(ModuleImage image) { Image = image; }
        public ModuleImage Image { get; }
    }

    public interface IDebugController : IDisposable
    {
        void Init();
        void AttachToThread();
        void DetachFromThread();
    }
}

namespace ScriptEngine
{
    public class FileCodeSource : ICodeSource
    {
        public FileCodeSource(string path) { SourceDescription = path; Code = File.ReadAllText(path); }
        public string SourceDescription { get; }
        public string Code { get; }
    }

    public class ScriptSourceFactory
    {
        public ICodeSource FromFile(string path) => new FileCodeSource(path);
    }

    public class CompilerService
    {
        static readonly Regex MethodDeclaration = new Regex(@"^[ \t]*(?:Процедура|Procedure|Функция|Function)[ \t]+(\w+)[ \t]*\(([^)]*)\)",
            RegexOptions.Multiline | RegexOptions.IgnoreCase);

        /// <summary>A variable the host will hand the module; nothing here reads the module's statements.</summary>
        public void DefineVariable(string name, string alias, SymbolType type)
        {
        }

        /// <summary>Collects the module's procedures and functions with their parameter names.</summary>
        public ModuleImage Compile(ICodeSource source)
        {
            var methods = MethodDeclaration.Matches(source.Code).Cast<Match>()
                .Select(m => (m.Groups[1].Value, m.Groups[2].Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(p => Regex.Replace(p.Split('=')[0], @"^\s*(?:Знач|Val)\s+", "", RegexOptions.IgnoreCase).Trim()).ToArray()))
                .ToList();
            return new ModuleImage(source.SourceDescription, methods);
        }
    }

    public class ScriptingEngine
    {
        readonly IHostApplication _host;
        internal ScriptingEngine(IHostApplication host) { _host = host; }

        public LoadedModule LoadModuleImage(ModuleImage image) => new LoadedModule(image);

        /// <summary>Raised for each new object of a module, with what the host handed it.</summary>
        public static event Action<ScriptModuleInstance> ObjectCreated;

        public IRuntimeContextInstance NewObject(LoadedModule module, ExternalContextData externalContext = null)
        {
            var instance = new ScriptModuleInstance(module, externalContext ?? new ExternalContextData(), _host);
            ObjectCreated?.Invoke(instance);
            return instance;
        }
    }

    /// <summary>An object of a loaded module: its methods are the module's; a call reports itself.</summary>
    public class ScriptModuleInstance : ContextValue, IRuntimeContextInstance
    {
        readonly LoadedModule _module;
        readonly IHostApplication _host;

        internal ScriptModuleInstance(LoadedModule module, ExternalContextData externalContext, IHostApplication host)
        {
            _module = module;
            _host = host;
            ExternalContext = externalContext;
        }

        /// <summary>What the host handed the module under the names it declared.</summary>
        public ExternalContextData ExternalContext { get; }

        public IEnumerable<MethodInfo> GetMethods() =>
            _module.Image.Methods.Select(m => new MethodInfo { Name = m.Name, ParamCount = m.Parameters.Length });

        public int FindMethod(string name)
        {
            var index = _module.Image.Methods.FindIndex(m => m.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            return index >= 0 ? index : throw new InvalidOperationException($"Метод объекта не обнаружен ({name})");
        }

        public void CallAsProcedure(int methodNumber, IValue[] arguments) => CallAsFunction(methodNumber, arguments, out _);

        public void CallAsFunction(int methodNumber, IValue[] arguments, out IValue retValue)
        {
            var method = _module.Image.Methods[methodNumber];
            if (arguments.Length > method.Parameters.Length)
                throw new InvalidOperationException($"Слишком много фактических параметров ({method.Name})");
            _host.Echo($"{method.Name}({string.Join(", ", arguments.Select(a => a?.AsString()))})");
            retValue = ValueFactory.Create();
        }
    }
}

namespace ScriptEngine.HostedScript
{
    public interface IHostApplication
    {
        void Echo(string str, MessageStatusEnum status = MessageStatusEnum.Ordinary);
        void ShowExceptionInfo(Exception exc);
        bool InputString(out string result, string prompt, int maxLen, bool multiline);
        string[] GetCommandLineArguments();
    }

    public class HostedScriptEngine : IDisposable
    {
        IHostApplication _host;

        public string CustomConfig { get; set; }
        public IDebugController DebugController { get; set; }
        public ScriptSourceFactory Loader { get; } = new ScriptSourceFactory();
        public ScriptingEngine EngineInstance { get; private set; }

        public void SetGlobalEnvironment(IHostApplication host, ICodeSource entryScript) => _host = host;

        /// <summary>Registers the assembly's system enumerations through their static CreateInstance.</summary>
        public void AttachAssembly(Assembly assembly)
        {
            // Only classes marked [SystemEnum] are registered here. OneScript's AttachAssembly
            // also registers the assembly's context classes and global contexts, so in this stub a
            // type marked [ContextClass] is not made known to scripts.
            foreach (var type in assembly.GetTypes().Where(t => t.GetCustomAttribute<SystemEnumAttribute>() != null))
                GlobalsManager.RegisterEnum((EnumerationContext)type.GetMethod("CreateInstance", BindingFlags.Public | BindingFlags.Static).Invoke(null, null));
        }

        public void Initialize() => EngineInstance = new ScriptingEngine(_host);

        public CompilerService GetCompilerService() => new CompilerService();

        public void Dispose() => EngineInstance = null;
    }
}

namespace ScriptEngine.HostedScript.Library
{
    public enum MessageStatusEnum
    {
        WithoutStatus,
        Ordinary,
        Information,
        Attention,
        Important,
        VeryImportant
    }

    public class ArrayImpl : ContextValue, IEnumerable<IValue>
    {
        readonly List<IValue> _values;
        public ArrayImpl() { _values = new List<IValue>(); }
        public ArrayImpl(IEnumerable<IValue> values) { _values = values.ToList(); }
        public void Add(IValue value) => _values.Add(value);
        public IValue Get(int index) => _values[index];
        public IEnumerator<IValue> GetEnumerator() => _values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class KeyAndValueImpl : ContextValue
    {
        public KeyAndValueImpl(IValue key, IValue value) { Key = key; Value = value; }
        public IValue Key { get; }
        public IValue Value { get; }
    }

    /// <summary>Соответствие: values by key, enumerated in the order they were inserted.</summary>
    public class MapImpl : ContextValue, IEnumerable<KeyAndValueImpl>
    {
        readonly List<KeyAndValueImpl> _items = new List<KeyAndValueImpl>();

        public void Insert(IValue key, IValue value)
        {
            _items.RemoveAll(i => i.Key.Equals(key));
            _items.Add(new KeyAndValueImpl(key, value));
        }

        /// <summary>
        /// A missing key throws here, whereas OneScript's Соответствие returns Undefined for a key
        /// it does not hold.
        /// </summary>
        public IValue GetIndexedValue(IValue key) =>
            _items.FirstOrDefault(i => i.Key.Equals(key))?.Value ?? throw new InvalidOperationException($"Значение не найдено по ключу: {key.AsString()}");

        public IEnumerator<KeyAndValueImpl> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Структура: named values, the names given as one comma-separated string.</summary>
    public class StructureImpl : ContextValue
    {
        readonly List<KeyValuePair<string, IValue>> _values;

        public StructureImpl(string names, params IValue[] values)
        {
            _values = names.Split(',').Select((n, i) => new KeyValuePair<string, IValue>(n.Trim(), i < values.Length ? values[i] : ValueFactory.Create())).ToList();
        }

        public IValue GetPropValue(string name) =>
            _values.FirstOrDefault(v => v.Key.Equals(name, StringComparison.OrdinalIgnoreCase)).Value ?? throw new InvalidOperationException($"Поле объекта не обнаружено ({name})");
    }
}

namespace OneScript.DebugServices
{
    /// <summary>The engine's debug server: listens on 127.0.0.1 at the port between Init and Dispose.</summary>
    public class BinaryTcpDebugServer
    {
        readonly int _port;
        public BinaryTcpDebugServer(int port) { _port = port; }
        public IDebugController CreateDebugController() => new TcpDebugController(_port);
    }

    public class TcpDebugController : IDebugController
    {
        readonly int _port;
        TcpListener _listener;
        public TcpDebugController(int port) { _port = port; }

        public void Init()
        {
            _listener = new TcpListener(IPAddress.Loopback, _port);
            _listener.Start();
        }

        /// <summary>
        /// Attaching and detaching threads do nothing here, so a debugger connected to the port
        /// never sees a script thread. In OneScript the controller attaches the running machine to
        /// the debug session.
        /// </summary>
        public void AttachToThread() { }
        public void DetachFromThread() { }
        public void Dispose() => _listener?.Stop();
    }
}

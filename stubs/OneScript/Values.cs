// Stand-in for the OneScript engine (ScriptEngine.dll), which no registry serves here: the values,
// contexts and enumerations that TurboConf's code calls, and no more. Not an interpreter.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ScriptEngine.Machine.Contexts;

namespace ScriptEngine
{
    [AttributeUsage(AttributeTargets.Enum)]
    public class EnumerationTypeAttribute : Attribute
    {
        /// <summary>
        /// createGlobalProperty is accepted and dropped, whereas OneScript's attribute keeps it.
        /// </summary>
        public EnumerationTypeAttribute(string name, string alias = null, bool createGlobalProperty = true) { Name = name; Alias = alias; }
        public string Name { get; }
        public string Alias { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class EnumItemAttribute : Attribute
    {
        public EnumItemAttribute(string name, string alias = null) { Name = name; Alias = alias; }
        public string Name { get; }
        public string Alias { get; }
    }
}

namespace ScriptEngine.Machine
{
    public interface IValue
    {
        string AsString();
    }

    public interface IVariable : IValue
    {
        IValue Value { get; set; }
    }

    public class Variable : IVariable
    {
        public IValue Value { get; set; } = ValueFactory.Create();
        public static Variable Create(IValue value) => new Variable { Value = value };
        public string AsString() => Value.AsString();
        public override string ToString() => AsString();
    }

    /// <summary>A primitive value: Undefined (null), string, number, boolean or date.</summary>
    public class PrimitiveValue : IValue
    {
        internal PrimitiveValue(object raw) { Raw = raw; }
        public object Raw { get; }

        public string AsString()
        {
            switch (Raw)
            {
                case null: return "";
                case bool b: return b ? "Истина" : "Ложь";
                case decimal d: return d.ToString(CultureInfo.InvariantCulture);
                case DateTime t: return t.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                default: return Raw.ToString();
            }
        }

        public override string ToString() => AsString();
        public override bool Equals(object obj) => obj is PrimitiveValue v && Equals(Raw, v.Raw);
        public override int GetHashCode() => Raw?.GetHashCode() ?? 0;
    }

    public static class ValueFactory
    {
        public static IValue Create() => new PrimitiveValue(null);
        public static IValue Create(string value) => new PrimitiveValue(value);
        public static IValue Create(bool value) => new PrimitiveValue(value);
        public static IValue Create(decimal value) => new PrimitiveValue(value);
        public static IValue Create(int value) => new PrimitiveValue((decimal)value);
        public static IValue Create(DateTime value) => new PrimitiveValue(value);
        public static IValue Create(IRuntimeContextInstance value) => (IValue)value;
    }

    /// <summary>A method as a context lists it: its name and the number of its parameters.</summary>
    public struct MethodInfo
    {
        public string Name;
        public int ParamCount;
    }

    public interface IRuntimeContextInstance
    {
        IEnumerable<MethodInfo> GetMethods();
        int FindMethod(string name);
        void CallAsProcedure(int methodNumber, IValue[] arguments);
        void CallAsFunction(int methodNumber, IValue[] arguments, out IValue retValue);
    }

    public class TypeDescriptor
    {
        public TypeDescriptor(string name, Type implementingClass) { Name = name; ImplementingClass = implementingClass; }
        public string Name { get; }
        public Type ImplementingClass { get; }
    }

    public static class TypeManager
    {
        static readonly Dictionary<string, TypeDescriptor> _types = new Dictionary<string, TypeDescriptor>(StringComparer.OrdinalIgnoreCase);

        public static TypeDescriptor RegisterType(string name, Type implementingClass)
        {
            lock (_types)
                return _types[name] = new TypeDescriptor(name, implementingClass);
        }
    }

    /// <summary>The engine's system enumerations, registered by HostedScriptEngine.AttachAssembly.</summary>
    public static class GlobalsManager
    {
        static readonly Dictionary<Type, EnumerationContext> _enums = new Dictionary<Type, EnumerationContext>();

        internal static void RegisterEnum(EnumerationContext instance)
        {
            lock (_enums)
                _enums[instance.GetType()] = instance;
        }

        public static T GetEnum<T>() where T : EnumerationContext
        {
            lock (_enums)
                return _enums.TryGetValue(typeof(T), out var instance) ? (T)instance : throw new InvalidOperationException($"Перечисление не зарегистрировано: {typeof(T).Name}");
        }
    }

    public enum SymbolType
    {
        Variable,
        ContextProperty
    }

    /// <summary>Values that the host hands a module instance under the names the module declared.</summary>
    public class ExternalContextData
    {
        readonly Dictionary<string, IValue> _values = new Dictionary<string, IValue>(StringComparer.OrdinalIgnoreCase);
        public void Add(string name, IValue value) => _values.Add(name, value);
        public IValue this[string name] => _values[name];
    }
}

namespace ScriptEngine.Machine.Contexts
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ContextClassAttribute : Attribute
    {
        public ContextClassAttribute(string name, string alias = "") { Name = name; Alias = alias; }
        public string Name { get; }
        public string Alias { get; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMethodAttribute : Attribute
    {
        public ContextMethodAttribute(string name, string alias = null) { Name = name; Alias = alias; }
        public string Name { get; }
        public string Alias { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ContextPropertyAttribute : Attribute
    {
        public ContextPropertyAttribute(string name, string alias = "") { Name = name; Alias = alias; }
        public string Name { get; }
        public string Alias { get; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ScriptConstructorAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    public class ByRefAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SystemEnumAttribute : Attribute
    {
        public SystemEnumAttribute(string name, string alias = "") { Name = name; Alias = alias; }
        public string Name { get; }
        public string Alias { get; }
    }

    /// <summary>An object of the engine: a value whose AsString is its type's name.</summary>
    public abstract class ContextValue : IValue
    {
        /// <summary>
        /// This stub gives the CLR class name, whereas OneScript gives the name of the type the
        /// object is registered under.
        /// </summary>
        public virtual string AsString() => GetType().Name;
        public override string ToString() => AsString();
    }

    /// <summary>
    /// A context class of the host: its [ContextMethod] methods are the methods a script sees,
    /// numbered in declaration order and found by either of their names.
    /// </summary>
    public abstract class AutoContext<T> : ContextValue, IRuntimeContextInstance where T : AutoContext<T>
    {
        static readonly List<(System.Reflection.MethodInfo Method, ContextMethodAttribute Names)> _methods = typeof(T)
            .GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .Select(m => (m, m.GetCustomAttribute<ContextMethodAttribute>()))
            .Where(m => m.Item2 != null)
            .ToList();

        public override string AsString() => typeof(T).GetCustomAttribute<ContextClassAttribute>()?.Name ?? base.AsString();

        public IEnumerable<MethodInfo> GetMethods() =>
            _methods.Select(m => new MethodInfo { Name = m.Names.Name, ParamCount = m.Method.GetParameters().Length });

        public int FindMethod(string name)
        {
            var index = _methods.FindIndex(m => string.Equals(m.Names.Name, name, StringComparison.OrdinalIgnoreCase) ||
                                                string.Equals(m.Names.Alias, name, StringComparison.OrdinalIgnoreCase));
            return index >= 0 ? index : throw new InvalidOperationException($"Метод объекта не обнаружен ({name})");
        }

        public void CallAsProcedure(int methodNumber, IValue[] arguments) => CallAsFunction(methodNumber, arguments, out _);

        public void CallAsFunction(int methodNumber, IValue[] arguments, out IValue retValue)
        {
            var method = _methods[methodNumber].Method;
            var parameters = method.GetParameters();
            var args = parameters.Select((p, i) => i < arguments.Length ? ToClr(arguments[i], p.ParameterType) : p.DefaultValue).ToArray();
            var result = method.Invoke(this, args);
            // Any result that is not an IValue is turned into a string here, so a method returning
            // true gives the string "True" and one returning 5 gives the string "5". OneScript
            // marshals such results to its own Boolean and Number values.
            retValue = result as IValue ?? (result == null ? ValueFactory.Create() : ValueFactory.Create(Convert.ToString(result, CultureInfo.InvariantCulture)));
        }

        static object ToClr(IValue value, Type type)
        {
            if (type.IsInstanceOfType(value))
                return value;
            if (value is IVariable variable && type.IsInstanceOfType(variable.Value))
                return variable.Value;
            var raw = (value as IVariable)?.Value ?? value;
            if (type == typeof(string))
                return raw.AsString();
            var primitive = (raw as PrimitiveValue)?.Raw;
            return primitive == null ? null : Convert.ChangeType(primitive, type, CultureInfo.InvariantCulture);
        }
    }

    public abstract class EnumerationValue : ContextValue
    {
        protected EnumerationValue(EnumerationContext owner) { Owner = owner; }
        public EnumerationContext Owner { get; }
        public override string AsString() => Owner.NameOf(this);
    }

    public class CLREnumValueWrapper<T> : EnumerationValue
    {
        public CLREnumValueWrapper(EnumerationContext owner, T value) : base(owner) { UnderlyingValue = value; }
        public T UnderlyingValue { get; }
    }

    /// <summary>A system enumeration: values found by either of their names.</summary>
    public abstract class EnumerationContext : ContextValue
    {
        readonly List<(string Name, string Alias, EnumerationValue Value)> _values = new List<(string, string, EnumerationValue)>();

        protected EnumerationContext(TypeDescriptor typeRepresentation, TypeDescriptor valuesType)
        {
            TypeRepresentation = typeRepresentation;
            ValuesType = valuesType;
        }

        public TypeDescriptor TypeRepresentation { get; }
        public TypeDescriptor ValuesType { get; }

        public void AddValue(string name, string alias, EnumerationValue value) => _values.Add((name, alias, value));

        public EnumerationValue this[string name] =>
            _values.FirstOrDefault(v => string.Equals(v.Name, name, StringComparison.OrdinalIgnoreCase) ||
                                        string.Equals(v.Alias, name, StringComparison.OrdinalIgnoreCase)).Value
            ?? throw new InvalidOperationException($"Значение перечисления не найдено: {name}");

        internal string NameOf(EnumerationValue value) => _values.First(v => v.Value == value).Name;
    }
}

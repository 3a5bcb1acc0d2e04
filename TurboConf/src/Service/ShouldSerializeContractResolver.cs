using System.Configuration;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace TurboConf.Service
{
    /// <summary>
    /// Serializes the settings' own values and leaves out the members of the settings' base classes
    /// (their providers, contexts and property collections).
    /// </summary>
    public class ShouldSerializeContractResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            property.ShouldSerialize = _ => member.DeclaringType.Assembly != typeof(SettingsBase).Assembly;
            return property;
        }
    }
}

/*
 * Builds the script-visible enumeration of dialog results. CreateInstance registers the
 * enumeration type and its value type with the engine's TypeManager. It then adds seven values,
 * each pairing a Russian and an English name with a wrapped DialogResult member, so scripts can
 * compare a dialog's result against them.
 */
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using ScriptEngine.Machine.Contexts;

namespace TurboConf.HostApplication
{
    [SystemEnum("КодВозвратаДиалога", "DialogReturnCode")]
    [Obfuscation(Exclude = true)]
    public class DialogReturnCode : EnumerationContext
    {
        /// <summary>
        /// Private, so instances come only from CreateInstance, which supplies both registered type
        /// descriptors.
        /// </summary>
        private DialogReturnCode(ScriptEngine.Machine.TypeDescriptor typeRepresentation, ScriptEngine.Machine.TypeDescriptor valuesType) : base(typeRepresentation, valuesType)
        {
        }

        public static DialogReturnCode CreateInstance()
        {
            // The enumeration and its values are registered as two separate types, and each value
            // added below is created with inst as its owner.
            var type = ScriptEngine.Machine.TypeManager.RegisterType("ПеречислениеКодВозвратаДиалога", typeof(DialogReturnCode));
            var valuesType = ScriptEngine.Machine.TypeManager.RegisterType("КодВозвратаДиалога", typeof(CLREnumValueWrapper<DialogResult>));
            var inst = new DialogReturnCode(type, valuesType);
            inst.AddValue("ОК", "OK", new CLREnumValueWrapper<DialogResult>(inst, DialogResult.OK));
            inst.AddValue("Отмена", "Cancel", new CLREnumValueWrapper<DialogResult>(inst, DialogResult.Cancel));
            inst.AddValue("Да", "Yes", new CLREnumValueWrapper<DialogResult>(inst, DialogResult.Yes));
            inst.AddValue("Нет", "No", new CLREnumValueWrapper<DialogResult>(inst, DialogResult.No));
            inst.AddValue("Прервать", "Abort", new CLREnumValueWrapper<DialogResult>(inst, DialogResult.Abort));
            inst.AddValue("Повторить", "Retry", new CLREnumValueWrapper<DialogResult>(inst, DialogResult.Retry));
            inst.AddValue("Пропустить", "Ignore", new CLREnumValueWrapper<DialogResult>(inst, DialogResult.Ignore));
            return inst;
        }
    }
}

/*
 * Defines a script-visible enumeration whose values wrap Windows Forms MessageBoxButtons choices,
 * so scripts can name a button set in Russian or in English.
 */
using ScriptEngine.Machine;
using ScriptEngine.Machine.Contexts;
using System.Reflection;
using System.Windows.Forms;

namespace TurboConf.HostApplication
{
    [SystemEnum("РежимДиалогаВопрос", "QuestionDialogMode")]
    [Obfuscation(Exclude = true)]
    public class QuestionDialogMode : EnumerationContext
    {
        private QuestionDialogMode(TypeDescriptor typeRepresentation, TypeDescriptor valuesType)
            : base(typeRepresentation, valuesType)
        {
        }

        public static QuestionDialogMode CreateInstance()
        {
            // Both types are registered before construction because the constructor needs both
            // descriptors: one for the enumeration object and one for the type of its values.
            var enumInst = TypeManager.RegisterType("ПеречислениеРежимДиалогаВопрос", typeof(QuestionDialogMode));
            var valuesType = TypeManager.RegisterType("РежимДиалогаВопрос", typeof(CLREnumValueWrapper<MessageBoxButtons>));
            var enumeration = new QuestionDialogMode(enumInst, valuesType);

            // Each value gets a Russian and an English name and wraps one MessageBoxButtons
            // member. Six values are added, each wrapping a distinct member.
            enumeration.AddValue("ОК", "OK", new CLREnumValueWrapper<MessageBoxButtons>(enumeration, MessageBoxButtons.OK));
            enumeration.AddValue("ОКОтмена", "OKCancel", new CLREnumValueWrapper<MessageBoxButtons>(enumeration, MessageBoxButtons.OKCancel));
            enumeration.AddValue("ДаНет", "YesNo", new CLREnumValueWrapper<MessageBoxButtons>(enumeration, MessageBoxButtons.YesNo));
            enumeration.AddValue("ДаНетОтмена", "YesNoCancel", new CLREnumValueWrapper<MessageBoxButtons>(enumeration, MessageBoxButtons.YesNoCancel));
            enumeration.AddValue("ПовторитьОтмена", "RetryCancel", new CLREnumValueWrapper<MessageBoxButtons>(enumeration, MessageBoxButtons.RetryCancel));
            enumeration.AddValue("ПрерватьПовторитьПропустить", "AbortRetryIgnore", new CLREnumValueWrapper<MessageBoxButtons>(enumeration, MessageBoxButtons.AbortRetryIgnore));
            return enumeration;
        }
    }
}

/*
 * Describes one inspection finding as a displayed item with scope, variable name, kind, text and
 * line. Also declares the inspection kind and metadata type enums.
 */
using System.Reflection;

namespace TurboConf.Shared
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class Warning : DisplayedItem
	{
		public string Name;
		public InspectionKind InspectionKind;
		public string CodeScopeName;
		public string Text;
		public int Line;
		public string ExtData;
		/// <summary>
		/// When omitted, text is empty and line is -1. ValueForFilter stays null because this
		/// constructor never sets it.
		/// </summary>
		public Warning(string codeScopeName, string displayedValue, string variableName, InspectionKind inspectionKind, string text = "", int line = -1)
		{
			this.CodeScopeName = codeScopeName;
			this.DisplayedValue = displayedValue;
			this.Name = variableName;
			this.InspectionKind = inspectionKind;
			this.Text = text;
			this.Line = line;
		}

		public override string ToString()
		{
			return this.DisplayedValue;
		}
	}

	public enum InspectionKind
	{
		/// <summary>
		/// NoErrors is 0, so a default InspectionKind means no finding.
		/// </summary>
		NoErrors = 0,
		Param, 
		Var, 
		Function, 
		Assignment,
		Return,
		NullReference,
		CodeUnreachable,
		ConstReturnValue,
		ConditionIsAlwaysTrue,
		ConditionIsAlwaysFalse,
		SpellChecking,
		Custom
	}

	[Obfuscation(Exclude = true)]
	public enum MetadataTypes
	{
		/// <summary>
		/// None is 0, the value of any unset MetadataTypes field such as Group.
		/// </summary>
		None = 0,
		CommonModule,
		CommonCommand,
		Subsystem,
		SharedForm,
		SharedTemplate,
		Constant,
		Catalog,
		Document,
		DocumentJournal,
		Enum,
		Report,
		DataProcessor,
		ChartsOfCharacteristicTypes,
		ChartOfAccounts,
		ChartOfCalculation,
		InformationRegister,
		AccumulationRegister,
		AccountingRegister,
		CalculationRegister,
		BusinessProcess,
		Task,
		Form
	}

}

/*
 * Holds a flat list of T9Item syntax entries plus item lists keyed by string. The constructor only
 * assigns the two public fields, and the parameterless one leaves both null.
 */
using System.Collections.Generic;
using System.Reflection;

namespace TurboConf.Shared
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class ContextData
	{
		public List<T9Item> SyntaxList;
		public Dictionary<string, List<T9Item>> ContextDictionary;

		public ContextData(List<T9Item> syntaxList, Dictionary<string, List<T9Item>> contextDictionary)
		{
			SyntaxList = syntaxList;
			ContextDictionary = contextDictionary;
		}

		public ContextData()
		{
		}
	}
}

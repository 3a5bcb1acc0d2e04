/*
 * Base item shown in lists, holding filter text, displayed text and extra strings, plus a subclass
 * for metadata entries with group, index and search string. ToString returns DisplayedValue, so
 * anything that prints the item shows that text.
 */
using System.Reflection;

namespace TurboConf.Shared
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class DisplayedItem
	{
		public string ValueForFilter;
		public string DisplayedValue;
		public string Details;
		public string SecondaryText;

		public DisplayedItem(string valueForFilter, string displayedValue)
		{
			this.ValueForFilter = valueForFilter;
			this.DisplayedValue = displayedValue;
		}

		public DisplayedItem()
		{
		}

		override public string ToString()
		{
			return this.DisplayedValue;
		}
	}

	[Obfuscation(Exclude = true)]
	public class DisplayedMetadataType: DisplayedItem
	{
		public int Index;
		public string OriginalValue;
		public MetadataTypes Group;
		public string SearchString;
		public bool FromHistory;

		public DisplayedMetadataType(string valueForFilter, string displayedValue, string originalValue, int index, MetadataTypes group, string searchString, bool fromHistory = false):base(valueForFilter, displayedValue)
		{
			this.OriginalValue = originalValue;
			this.Index = index;
			this.Group = group;
			this.FromHistory = fromHistory;
			// A null or empty search string falls back to the filter text, so search matches
			// filter text unless given.
			if (string.IsNullOrEmpty(searchString))
				this.SearchString = valueForFilter;
			else
				this.SearchString = searchString;
		}
	} // DisplayedMetadataType
}

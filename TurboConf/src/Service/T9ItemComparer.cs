/*
 * Three equality comparers that decide when two T9Item completion items count as the same. They
 * differ in what they compare: both texts ignoring case by culture, filter text ordinally plus
 * method and template flags, or displayed text plus context and method flag. Each one hashes only
 * text its Equals compares, with the same case rule, so equal items share a hash.
 */
using System.Collections.Generic;

namespace TurboConf.Service
{
	class T9ItemComparerSlow : IEqualityComparer<Shared.T9Item>
	{
		public bool Equals(Shared.T9Item x, Shared.T9Item y)
		{
			if (ReferenceEquals(x, y))
				return true;
			if (ReferenceEquals(x, null))
				return false;
			if (ReferenceEquals(y, null))
				return false;

			// Both texts must match ignoring case by the current culture's rules, so the result
			// can depend on the thread's culture.
			return x.DisplayedValue.Equals(y.DisplayedValue, System.StringComparison.CurrentCultureIgnoreCase) &&
						x.ValueForFilter.Equals(y.ValueForFilter, System.StringComparison.CurrentCultureIgnoreCase);
		}
		public int GetHashCode(Shared.T9Item t9Item)
		{
			if (ReferenceEquals(t9Item, null))
				return 0;

			// Hashed as Equals compares, so "Abc" and "abc" land in the same bucket.
			int hashDisplayedValue = t9Item.DisplayedValue == null ? 0 : System.StringComparer.CurrentCultureIgnoreCase.GetHashCode(t9Item.DisplayedValue);
			int hashValueForFilter = t9Item.ValueForFilter == null ? 0 : System.StringComparer.CurrentCultureIgnoreCase.GetHashCode(t9Item.ValueForFilter);

			// XOR mixes the two hashes, so swapping the texts between the fields gives the same
			// hash.
			return hashDisplayedValue ^ hashValueForFilter;
		}
	}

	public class T9ItemComparer : IEqualityComparer<Shared.T9Item>
	{
		public bool Equals(Shared.T9Item x, Shared.T9Item y)
		{
			// If either filter text is null, the items match only when both are null and IsMethod
			// agrees. IsStTemplate is not compared in this branch.
			if (x.ValueForFilter == null || y.ValueForFilter == null)
				return x.ValueForFilter == y.ValueForFilter && x.IsMethod == y.IsMethod;

			// For example, "Foo" and "foo" with equal IsMethod and IsStTemplate are equal.
			return x.ValueForFilter.Equals(y.ValueForFilter, System.StringComparison.OrdinalIgnoreCase) && x.IsMethod == y.IsMethod && x.IsStTemplate == y.IsStTemplate;
		}

		public int GetHashCode(Shared.T9Item t9Item)
		{
			if (t9Item.ValueForFilter == null)
				return 0;

			// Hashed as Equals compares, ordinally ignoring case, so "Foo" and "foo" land in the
			// same bucket under any culture.
			return System.StringComparer.OrdinalIgnoreCase.GetHashCode(t9Item.ValueForFilter);
		}
	}

	public class T9ItemEqualityComparer : System.Collections.Generic.IEqualityComparer<Shared.T9Item>
	{
		public bool Equals(Shared.T9Item x, Shared.T9Item y)
		{
			// Only items with no Template can be equal. Context and IsMethod must also match.
			return x.IsMethod == y.IsMethod && x.Context == y.Context && x.DisplayedValue.Equals(y.DisplayedValue, System.StringComparison.OrdinalIgnoreCase) && x.Template == null && y.Template == null;
		}

		public int GetHashCode(Shared.T9Item obj)
		{
			return System.StringComparer.OrdinalIgnoreCase.GetHashCode(obj.DisplayedValue);
		}
	}
}

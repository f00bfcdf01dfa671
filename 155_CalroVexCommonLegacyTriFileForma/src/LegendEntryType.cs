/*
 * Holds the legend entry type values as keywords. Each one is built by Keyword.Intern from the
 * shared Namespace string and the member's own name.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat
{

	public static class LegendEntryType
	{
		public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.LegendEntryType";
		public static readonly Keyword EveryCurve = Keyword.Intern(Namespace,"EveryCurve");
		public static readonly Keyword OnePerZone = Keyword.Intern(Namespace,"OnePerZone");
		public static readonly Keyword OnePerFile = Keyword.Intern(Namespace,"OnePerFile");
	}

}

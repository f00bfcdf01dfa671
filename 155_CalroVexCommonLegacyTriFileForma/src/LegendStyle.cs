/*
 * Holds the two legend style keywords, Column and Row, each interned under this class's Namespace
 * string.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat
{

	public static class LegendStyle
	{
		public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.LegendStyle";
		public static readonly Keyword Column = Keyword.Intern(Namespace,"Column");
		public static readonly Keyword Row = Keyword.Intern(Namespace,"Row");
	}

}

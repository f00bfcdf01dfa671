/*
 * Defines three log tick label style keywords. Each field passes Namespace and a literal name to
 * Keyword.Intern, so the literal, not the field name, fixes the keyword.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat
{

	public static class LogTickLabelStyle
	{
		public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.LogTickLabelStyle";
		public static readonly Keyword DisplayValue = Keyword.Intern(Namespace,"DisplayValue");
		public static readonly Keyword DisplayLogIndex = Keyword.Intern(Namespace,"DisplayLogIndex");
		public static readonly Keyword DisplayPower = Keyword.Intern(Namespace,"DisplayPower");
	}

}

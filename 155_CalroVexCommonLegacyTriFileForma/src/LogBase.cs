/*
 * Provides the two log base keywords, Base10 and Natural, interned under the Namespace string
 * declared beside them.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat
{

	public static class LogBase
	{
		public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.LogBase";
		public static readonly Keyword Base10 = Keyword.Intern(Namespace,"Base10");
		public static readonly Keyword Natural = Keyword.Intern(Namespace,"Natural");
	}

}

/*
 * Supplies Undefined, Linear and Log as keywords, each interned from the Namespace constant plus a
 * name string that matches its field.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat
{

	public static class LinearLog
	{
		public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.LinearLog";
		public static readonly Keyword Undefined = Keyword.Intern(Namespace,"Undefined");
		public static readonly Keyword Linear = Keyword.Intern(Namespace,"Linear");
		public static readonly Keyword Log = Keyword.Intern(Namespace,"Log");
	}

}

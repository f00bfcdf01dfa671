/*
 * Declares the export-schema key for a unit's name, interned under the Unit namespace.
 */
namespace CalroVex.Common.DataExportSchema
{
	using Immutable2;

	public static class Unit
	{
		public const string Namespace = "Unit";

		public static readonly IField<string> Name = new Field<string>(Keyword.Intern(Namespace, "Name"));
    }
}

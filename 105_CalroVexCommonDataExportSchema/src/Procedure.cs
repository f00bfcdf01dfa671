/*
 * Declares export-schema keys for procedure data, each interned from the Procedure namespace and a
 * name.
 */
namespace CalroVex.Common.DataExportSchema
{
	using Immutable2;

	public static class Procedure
	{
		public const string Namespace = "Procedure";

		public static readonly IField<string> Name = new Field<string>(Keyword.Intern(Namespace, "Name"));

		/// <summary>
		/// Unlike the IField entries, these bare keywords carry no value type.
		/// </summary>
		public static readonly Keyword Configuration = Keyword.Intern(Namespace, "Configuration");
		public static readonly Keyword Steps = Keyword.Intern(Namespace, "Steps");
		public static readonly IField<string> ProcedureField = new Field<string>(Keyword.Intern(Namespace, "ProcedureField"));
    }
}

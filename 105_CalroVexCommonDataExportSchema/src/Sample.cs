/*
 * Declares export-schema keys for sample data, each interned from the Sample namespace and a name.
 * Most are typed fields holding a string, int, double or bool, while UserProperties is a bare
 * keyword.
 */
namespace CalroVex.Common.DataExportSchema
{
	using Immutable2;

	public static class Sample
	{
		/// <summary>
		/// The Name keys here and in Procedure and Unit differ only by this prefix.
		/// </summary>
		public const string Namespace = "Sample";

		public static readonly IField<string> Name = new Field<string>(Keyword.Intern(Namespace, "Name"));
		public static readonly IField<string> Notes = new Field<string>(Keyword.Intern(Namespace, "Notes"));
		public static readonly IField<string> ProjectName = new Field<string>(Keyword.Intern(Namespace, "ProjectName"));
		public static readonly IField<string> FileName = new Field<string>(Keyword.Intern(Namespace, "FileName"));
		/// <summary>
		/// PanNumber and SampleIndex are the only int fields, while the masses and material values
		/// are doubles.
		/// </summary>
		public static readonly IField<int> PanNumber = new Field<int>(Keyword.Intern(Namespace, "PanNumber"));
		public static readonly IField<double> PanMass = new Field<double>(Keyword.Intern(Namespace, "PanMass"));
		public static readonly IField<double> Mass = new Field<double>(Keyword.Intern(Namespace, "Mass"));
		public static readonly IField<string> PanType = new Field<string>(Keyword.Intern(Namespace, "PanType"));
		public static readonly IField<string> Shape = new Field<string>(Keyword.Intern(Namespace, "Shape"));
		public static readonly IField<double> Density = new Field<double>(Keyword.Intern(Namespace, "Density"));
		public static readonly IField<double> PoissonsRatio = new Field<double>(Keyword.Intern(Namespace, "PoissonsRatio"));
		public static readonly IField<bool> IgnoreThisSample = new Field<bool>(Keyword.Intern(Namespace, "IgnoreThisSample"));
		public static readonly IField<int> SampleIndex = new Field<int>(Keyword.Intern(Namespace, "SampleIndex"));

		/// <summary>
		/// Unlike the fields above, this keyword has no value type attached.
		/// </summary>
		public static readonly Keyword UserProperties = Keyword.Intern(Namespace, "UserProperties");
    }
}

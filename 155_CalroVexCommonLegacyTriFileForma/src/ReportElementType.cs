/*
 * Holds the report element kinds as static Keyword fields, each built by Keyword.Intern from the
 * shared Namespace and a name spelled exactly like the field. Callers use these fields directly
 * rather than creating instances of the class.
 */
namespace CalroVex.Common.LegacyTriFileFormat
{
    using Immutable2;

    /// <summary>
    /// Report element type.
    /// </summary>
    public sealed class ReportElementType
    {
        /// <summary>
        /// Because this is a const, the field initializers below can use it regardless of
        /// declaration order, and any compiled caller keeps its own copy until rebuilt.
        /// </summary>
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.ReportElementType";

        /// <summary>
        /// Together with sealed, the private constructor prevents instantiation and subclassing, so
        /// the class only holds static values.
        /// </summary>
        private ReportElementType()
        {
        }

        public static readonly Keyword None = Keyword.Intern(Namespace, "None");
        public static readonly Keyword Field = Keyword.Intern(Namespace, "Field");
        public static readonly Keyword Sample = Keyword.Intern(Namespace, "Sample");
        public static readonly Keyword Procedure = Keyword.Intern(Namespace, "Procedure");
        public static readonly Keyword Geometry = Keyword.Intern(Namespace, "Geometry");
        public static readonly Keyword Experiment = Keyword.Intern(Namespace, "Experiment");
        public static readonly Keyword Spreadsheet = Keyword.Intern(Namespace, "Spreadsheet");
        public static readonly Keyword Graph = Keyword.Intern(Namespace, "Graph");
        public static readonly Keyword Document = Keyword.Intern(Namespace, "Document");
        public static readonly Keyword Analysis = Keyword.Intern(Namespace, "Analysis");
        public static readonly Keyword Parameters = Keyword.Intern(Namespace, "Parameters");
        public static readonly Keyword ResultsLog = Keyword.Intern(Namespace, "ResultsLog");
        public static readonly Keyword Section = Keyword.Intern(Namespace, "Section");
        public static readonly Keyword AnalysisSummary = Keyword.Intern(Namespace, "AnalysisSummary");
        public static readonly Keyword File = Keyword.Intern(Namespace, "File");
        /// <summary>
        /// SpecialReportType also declares these two names, but interns them under a different
        /// namespace string, so the namespace and name pairs differ.
        /// </summary>
        public static readonly Keyword SpecialTimeField = Keyword.Intern(Namespace, "SpecialTimeField");
        public static readonly Keyword SpecialDateField = Keyword.Intern(Namespace, "SpecialDateField");
        public static readonly Keyword ResultsLogField = Keyword.Intern(Namespace, "ResultsLogField");
    }
}

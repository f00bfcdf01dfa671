using Immutable2;

namespace CalroVex.Common.DataExportSchema
{


/// <summary>
/// ID: <code>AnalysisColumnReference</code>
/// <br/>Description: A reference to an analysis input or output column.
/// </summary>
    public static class AnalysisColumnReference
    {
        /// <summary>
        /// Namespace name: <code>AnalysisColumnReference</code>
        /// </summary>
        public const string Namespace = "AnalysisColumnReference";

        /// <summary>
        /// Nested record keyword: <code>ResultsStep</code>
        /// </summary>
        /// <remarks>The results step</remarks>
        public static readonly Keyword ResultsStep = Keyword.Intern("AnalysisColumnReference", "ResultsStep");

        /// <summary>
        /// Nested record keyword: <code>Column</code>
        /// </summary>
        /// <remarks>The column in the results step</remarks>
        public static readonly Keyword Column = Keyword.Intern("AnalysisColumnReference", "Column");
        }}

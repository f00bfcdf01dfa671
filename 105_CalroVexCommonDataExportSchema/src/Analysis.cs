using Immutable2;

namespace CalroVex.Common.DataExportSchema
{


/// <summary>
/// ID: <code>Analysis</code>
/// <br/>Description: Defines an analysis.
/// </summary>
    public static class Analysis
    {
        /// <summary>
        /// Namespace name: <code>Analysis</code>
        /// </summary>
        public const string Namespace = "Analysis";

        /// <summary>
        /// Nested record keyword: <code>Type</code>
        /// </summary>
        /// <remarks>The analysis type</remarks>
        public static readonly Keyword Type = Keyword.Intern("Analysis", "Type");

        /// <summary>
        /// Nested tuple keyword: <code>Inputs</code>
        /// </summary>
        /// <remarks>Input columns.</remarks>
        public static readonly Keyword Inputs = Keyword.Intern("Analysis", "Inputs");

        /// <summary>
        /// Nested tuple keyword: <code>Outputs</code>
        /// </summary>
        /// <remarks>Output columns.  The analysis may produce new columns or overwrite existing ones.</remarks>
        public static readonly Keyword Outputs = Keyword.Intern("Analysis", "Outputs");

        /// <summary>
        /// Nested record keyword: <code>PassFailResults</code>
        /// </summary>
        /// <remarks>Pass/Fail results</remarks>
        public static readonly Keyword PassFailResults = Keyword.Intern("Analysis", "PassFailResults");
        }}

using Immutable2;

namespace CalroVex.Common.DataExportSchema
{


/// <summary>
/// ID: <code>AnalysisType</code>
/// <br/>Description: Describes a type of analysis.
/// </summary>
    public static class AnalysisType
    {
        /// <summary>
        /// Namespace name: <code>AnalysisType</code>
        /// </summary>
        public const string Namespace = "AnalysisType";

        /// <summary>
        /// Field name: <code>Name</code>
        /// </summary>
        public static readonly IField<string> Name = new Field<string>(Keyword.Intern("AnalysisType", "Name"));

        /// <summary>
        /// Field name: <code>Equation</code>
        /// </summary>
        public static readonly IField<string> Equation = new Field<string>(Keyword.Intern("AnalysisType", "Equation"));
    }}

// AnalysisValue.cs.auto.cs
namespace CalroVex.Common.DataExportSchema {
    using Immutable2;
    /// <summary>
    /// Holds a single bare Keyword, namespace "AnalysisValue" and name "Value", with no typed Field
    /// wrapper around it.
    /// </summary>
    public static class AnalysisValue {
        public const string Namespace = "AnalysisValue";
        public static readonly Keyword Value = Keyword.Intern("AnalysisValue", "Value");
    } // AnalysisValue
} // CalroVex.Common.DataExportSchema

// AnalysisPassFailResult.cs.auto.cs
namespace CalroVex.Common.DataExportSchema {
    using System;
    using Immutable2;
    /// <summary>
    /// Declares typed field descriptors for an analysis pass/fail record: strings for the check's
    /// type and parameter, a boolean for whether it passed, and doubles for the measured value, its
    /// minimum and maximum bounds, the target, and the percentage and absolute tolerances. Each
    /// descriptor wraps a Keyword interned from the namespace "AnalysisPassFailResult", which
    /// matches the Namespace constant, and the member's own name. Renaming a member or that
    /// namespace string therefore changes the key the descriptor carries.
    /// </summary>
    public static class AnalysisPassFailResult {
        public const string Namespace = "AnalysisPassFailResult";
        public static readonly IField<String> Type = new Field<String>(Keyword.Intern("AnalysisPassFailResult", "Type"));
        public static readonly IField<String> Parameter = new Field<String>(Keyword.Intern("AnalysisPassFailResult", "Parameter"));
        public static readonly IField<Boolean> Passed = new Field<Boolean>(Keyword.Intern("AnalysisPassFailResult", "Passed"));
        public static readonly IField<Double> Value = new Field<Double>(Keyword.Intern("AnalysisPassFailResult", "Value"));
        public static readonly IField<Double> MinValue = new Field<Double>(Keyword.Intern("AnalysisPassFailResult", "MinValue"));
        public static readonly IField<Double> MaxValue = new Field<Double>(Keyword.Intern("AnalysisPassFailResult", "MaxValue"));
        public static readonly IField<Double> TargetValue = new Field<Double>(Keyword.Intern("AnalysisPassFailResult", "TargetValue"));
        public static readonly IField<Double> PercentageTolerance = new Field<Double>(Keyword.Intern("AnalysisPassFailResult", "PercentageTolerance"));
        public static readonly IField<Double> ValueTolerance = new Field<Double>(Keyword.Intern("AnalysisPassFailResult", "ValueTolerance"));
    } // AnalysisPassFailResult
} // CalroVex.Common.DataExportSchema

/*
 * Provides four keyword values, each made by passing the Namespace constant and a literal name to
 * Keyword.Intern when the class is initialized.
 */
using Immutable2;
using JetBrains.Annotations;
namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class AnalysisMasterCurveGenerateAt
    {
        [UsedImplicitly]
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AnalysisMasterCurveGenerateAt";
        /// <summary>
        /// Changing any of these name strings changes the text given to Keyword.Intern, not merely
        /// the C# identifier.
        /// </summary>
        [UsedImplicitly]
        public static readonly Keyword ExplicitTemperature = Keyword.Intern(Namespace, "ExplicitTemperature");
        [UsedImplicitly]
        public static readonly Keyword ReferenceTemperature = Keyword.Intern(Namespace, "ReferenceTemperature");
        [UsedImplicitly]
        public static readonly Keyword ExplicitFrequency = Keyword.Intern(Namespace, "ExplicitFrequency");
        [UsedImplicitly]
        public static readonly Keyword ExplicitAngularFrequency = Keyword.Intern(Namespace, "ExplicitAngularFrequency");
    }
}

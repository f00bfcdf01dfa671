/*
 * Exposes four keyword values, each created once during static initialization by passing this
 * class's Namespace string and the value's name to Keyword.Intern.
 */
using Immutable2;
using JetBrains.Annotations;
namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class AnalysisAxesType
    {
        [UsedImplicitly]
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AnalysisAxesType";
        /// <summary>
        /// None is an ordinary Keyword value like the others here, not a null reference.
        /// </summary>
        [UsedImplicitly]
        public static readonly Keyword None = Keyword.Intern(Namespace, "None");
        [UsedImplicitly]
        public static readonly Keyword SingleY = Keyword.Intern(Namespace, "SingleY");
        [UsedImplicitly]
        public static readonly Keyword DoubleY = Keyword.Intern(Namespace, "DoubleY");
        [UsedImplicitly]
        public static readonly Keyword Arbitrary = Keyword.Intern(Namespace, "Arbitrary");
    }
}

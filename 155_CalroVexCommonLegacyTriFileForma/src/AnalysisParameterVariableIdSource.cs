/*
 * Lists nine keyword values, each created at type initialization by passing this class's Namespace
 * constant and the value's literal name to Keyword.Intern.
 */
using Immutable2;
using JetBrains.Annotations;
namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class AnalysisParameterVariableIdSource
    {
        [UsedImplicitly]
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AnalysisParameterVariableIdSource";
        /// <summary>
        /// None and the three NoneWith names below are interned from different strings, so each is
        /// its own keyword.
        /// </summary>
        [UsedImplicitly]
        public static readonly Keyword None = Keyword.Intern(Namespace, "None");
        /// <summary>
        /// X and Y here use this class's Namespace, so their Intern arguments differ from those of
        /// the same-named fields in other classes.
        /// </summary>
        [UsedImplicitly]
        public static readonly Keyword X = Keyword.Intern(Namespace, "X");
        [UsedImplicitly]
        public static readonly Keyword Y = Keyword.Intern(Namespace, "Y");
        [UsedImplicitly]
        public static readonly Keyword YUnnormalized = Keyword.Intern(Namespace, "YUnnormalized");
        [UsedImplicitly]
        public static readonly Keyword YNormalized = Keyword.Intern(Namespace, "YNormalized");
        [UsedImplicitly]
        public static readonly Keyword NoneWithXYUnitString = Keyword.Intern(Namespace, "NoneWithXYUnitString");
        [UsedImplicitly]
        public static readonly Keyword NoneWithYUnitStringNoLog = Keyword.Intern(Namespace, "NoneWithYUnitStringNoLog");
        /// <summary>
        /// YNoConvert is one more name under the same Namespace; its string differs from Y,
        /// YUnnormalized and YNormalized.
        /// </summary>
        [UsedImplicitly]
        public static readonly Keyword YNoConvert = Keyword.Intern(Namespace, "YNoConvert");
        [UsedImplicitly]
        public static readonly Keyword NoneWithYOverXUnitString = Keyword.Intern(Namespace, "NoneWithYOverXUnitString");
    }
}

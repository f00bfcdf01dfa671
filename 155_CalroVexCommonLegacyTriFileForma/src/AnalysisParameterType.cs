/*
 * Declares seven keyword values, each built by Keyword.Intern from the shared Namespace constant
 * and a literal name that matches its field.
 */
using Immutable2;
using JetBrains.Annotations;
namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class AnalysisParameterType
    {
        [UsedImplicitly]
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AnalysisParameterType";
        [UsedImplicitly]
        public static readonly Keyword InputValue = Keyword.Intern(Namespace, "InputValue");
        /// <summary>
        /// CalculatedValueInput and CalculatedValueOutput pass different name strings, so
        /// Keyword.Intern is called with distinct arguments for each.
        /// </summary>
        [UsedImplicitly]
        public static readonly Keyword CalculatedValueInput = Keyword.Intern(Namespace, "CalculatedValueInput");
        [UsedImplicitly]
        public static readonly Keyword CalculatedValueOutput = Keyword.Intern(Namespace, "CalculatedValueOutput");
        [UsedImplicitly]
        public static readonly Keyword OutputValue = Keyword.Intern(Namespace, "OutputValue");
        [UsedImplicitly]
        public static readonly Keyword LimitValue = Keyword.Intern(Namespace, "LimitValue");
        /// <summary>
        /// LimitValueX and LimitValueY are separate keywords from LimitValue; their names share a
        /// prefix but are interned as three distinct strings.
        /// </summary>
        [UsedImplicitly]
        public static readonly Keyword LimitValueX = Keyword.Intern(Namespace, "LimitValueX");
        [UsedImplicitly]
        public static readonly Keyword LimitValueY = Keyword.Intern(Namespace, "LimitValueY");
    }
}

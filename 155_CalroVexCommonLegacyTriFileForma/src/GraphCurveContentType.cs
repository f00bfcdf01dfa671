/*
 * Interns one keyword per graph curve content kind under a single Namespace string. The first
 * eight names cover every mix of Single and Multiple across three slots, giving 2 × 2 × 2 = 8,
 * listed with the last slot changing fastest.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class GraphCurveContentType
    {
        /// <summary>
        /// Because this is a const, its text is copied at compile time into every assembly that
        /// reads it, so changing it means rebuilding those callers so they agree.
        /// </summary>
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.GraphCurveContentType";
        public static readonly Keyword SingleSingleSingle = Keyword.Intern(Namespace, "SingleSingleSingle");
        public static readonly Keyword SingleSingleMultiple = Keyword.Intern(Namespace, "SingleSingleMultiple");
        public static readonly Keyword SingleMultipleSingle = Keyword.Intern(Namespace, "SingleMultipleSingle");
        public static readonly Keyword SingleMultipleMultiple = Keyword.Intern(Namespace, "SingleMultipleMultiple");
        public static readonly Keyword MultipleSingleSingle = Keyword.Intern(Namespace, "MultipleSingleSingle");
        public static readonly Keyword MultipleSingleMultiple = Keyword.Intern(Namespace, "MultipleSingleMultiple");
        public static readonly Keyword MultipleMultipleSingle = Keyword.Intern(Namespace, "MultipleMultipleSingle");
        public static readonly Keyword MultipleMultipleMultiple = Keyword.Intern(Namespace, "MultipleMultipleMultiple");
        /// <summary>
        /// The Thermal entries repeat the same eight combinations in the same order with a Thermal
        /// prefix, bringing the content kinds to sixteen.
        /// </summary>
        public static readonly Keyword ThermalSingleSingleSingle = Keyword.Intern(Namespace, "ThermalSingleSingleSingle");
        public static readonly Keyword ThermalSingleSingleMultiple = Keyword.Intern(Namespace, "ThermalSingleSingleMultiple");
        public static readonly Keyword ThermalSingleMultipleSingle = Keyword.Intern(Namespace, "ThermalSingleMultipleSingle");
        public static readonly Keyword ThermalSingleMultipleMultiple = Keyword.Intern(Namespace, "ThermalSingleMultipleMultiple");
        public static readonly Keyword ThermalMultipleSingleSingle = Keyword.Intern(Namespace, "ThermalMultipleSingleSingle");
        public static readonly Keyword ThermalMultipleSingleMultiple = Keyword.Intern(Namespace, "ThermalMultipleSingleMultiple");
        public static readonly Keyword ThermalMultipleMultipleSingle = Keyword.Intern(Namespace, "ThermalMultipleMultipleSingle");
        public static readonly Keyword ThermalMultipleMultipleMultiple = Keyword.Intern(Namespace, "ThermalMultipleMultipleMultiple");
        /// <summary>
        /// EntryCount is interned like the other fields, so it is a Keyword in the same namespace,
        /// not an integer count.
        /// </summary>
        public static readonly Keyword EntryCount = Keyword.Intern(Namespace, "EntryCount");
    }
}

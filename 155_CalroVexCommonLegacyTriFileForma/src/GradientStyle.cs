/*
 * Holds three gradient style keywords, Linear, Radial and Rectangular, each interned once at type
 * initialization under the shared Namespace string.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class GradientStyle
    {
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.GradientStyle";
        public static readonly Keyword Linear = Keyword.Intern(Namespace, "Linear");
        public static readonly Keyword Radial = Keyword.Intern(Namespace, "Radial");
        public static readonly Keyword Rectangular = Keyword.Intern(Namespace, "Rectangular");
    }
}

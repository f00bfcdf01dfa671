/*
 * Provides six temperature calibration keywords, each interned from the shared Namespace and a
 * string equal to its field name.
 */
namespace CalroVex.Common.LegacyTriFileFormat
{
    using Immutable2;

    /// <summary>
    /// Temperature calibration type.
    /// </summary>
    public static class TemperatureCalibrationType
    {
        /// <summary>
        /// Changing this text changes the namespace part of all six keywords, and because it is
        /// const, compiled callers must be rebuilt.
        /// </summary>
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.TemperatureCalibrationType";

        public static readonly Keyword Ref = Keyword.Intern(Namespace, "Ref");
        public static readonly Keyword T1 = Keyword.Intern(Namespace, "T1");
        public static readonly Keyword T4 = Keyword.Intern(Namespace, "T4");
        public static readonly Keyword T4P = Keyword.Intern(Namespace, "T4P");
        public static readonly Keyword TGA = Keyword.Intern(Namespace, "TGA");
        public static readonly Keyword SA = Keyword.Intern(Namespace, "SA");
    }
}

namespace CalroVex.Common.LegacyTriFileFormat
{
    using Immutable2;

    /// <summary>
    /// Unit conversion types.
    /// </summary>
    public static class UnitConversionType
    {
        /// <summary>
        /// The three conversion keywords below are interned under this namespace.
        /// </summary>
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.UnitConversionType";

        /// <summary>
        /// Normal units.
        /// </summary>
        public static readonly Keyword Normal = Keyword.Intern(Namespace, "Normal");

        /// <summary>
        /// Inverse units.
        /// </summary>
        public static readonly Keyword Inverse = Keyword.Intern(Namespace, "Inverse");

        /// <summary>
        /// Relative units.
        /// </summary>
        public static readonly Keyword Relative = Keyword.Intern(Namespace, "Relative");
    }
}

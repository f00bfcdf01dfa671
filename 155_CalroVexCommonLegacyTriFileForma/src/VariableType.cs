namespace CalroVex.Common.LegacyTriFileFormat
{
    using Immutable2;
    
    /// <summary>
    /// Defines the possible keywords for <see cref="TriNamedDataFile.VariableTypes"/>.
    /// </summary>
    public static class VariableType
    {
        /// <summary>
        /// The namespace for the defined keywords.
        /// </summary>
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.VariableType";

        /// <summary>
        /// Normal variable.
        /// </summary>
        public static readonly Keyword Normal = Keyword.Intern(Namespace, "Normal");

        /// <summary>
        /// Variable will not be saved/loaded from disk.
        /// </summary>
        public static readonly Keyword Temporary = Keyword.Intern(Namespace, "Temporary");

        /// <summary>
        /// User Defined.
        /// </summary>
        public static readonly Keyword UserDefined = Keyword.Intern(Namespace, "UserDefined");
    }
}

/*
 * Provides two Keyword values naming scalar pools, each interned from the shared Namespace and a
 * name equal to the field name.
 */
namespace CalroVex.Common.LegacyTriFileFormat
{
    using Immutable2;

    /// <summary>
    /// Results scalar pool type.
    /// </summary>
    public static class ResultsScalarPoolType
    {
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.ResultsScalarPoolType";

        public static readonly Keyword FileScalars = Keyword.Intern(Namespace, "FileScalars");
        public static readonly Keyword Options = Keyword.Intern(Namespace, "Options");
    }
}

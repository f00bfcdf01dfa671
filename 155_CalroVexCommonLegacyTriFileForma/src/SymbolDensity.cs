/*
 * Declares symbol density values as Keyword fields in the order Coarse, Medium, Fine, EveryPoint,
 * each interned from the shared Namespace and a name equal to its field name.
 */
namespace CalroVex.Common.LegacyTriFileFormat
{
    using Immutable2;

    /// <summary>
    /// Symbol density.
    /// </summary>
    public static class SymbolDensity
    {
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.SymbolDensity";

        public static readonly Keyword Coarse = Keyword.Intern(Namespace, "Coarse");
        public static readonly Keyword Medium = Keyword.Intern(Namespace, "Medium");
        public static readonly Keyword Fine = Keyword.Intern(Namespace, "Fine");
        public static readonly Keyword EveryPoint = Keyword.Intern(Namespace, "EveryPoint");
    }
}

/*
 * Lists monotonic standard-mode keywords, each interned at type initialization from the Namespace
 * constant and the field's name text. Unknown and two custom entries sit alongside the
 * standard-named ones.
 */
namespace CalroVex.Common.LegacyTriFileFormat;

public static class MonotonicStandardMode
{
    public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.MonotonicStandardMode";

    public static readonly Immutable2.Keyword Unknown = Immutable2.Keyword.Intern(Namespace, "Unknown");
    /// <summary>
    /// Names are written without spaces or punctuation, such as ASTMD638, and that exact text is
    /// what Intern receives.
    /// </summary>
    public static readonly Immutable2.Keyword ASTMD638 = Immutable2.Keyword.Intern(Namespace, "ASTMD638");
    public static readonly Immutable2.Keyword ASTME8 = Immutable2.Keyword.Intern(Namespace, "ASTME8");
    public static readonly Immutable2.Keyword ISO527 = Immutable2.Keyword.Intern(Namespace, "ISO527");
    public static readonly Immutable2.Keyword ISO37 = Immutable2.Keyword.Intern(Namespace, "ISO37");
    public static readonly Immutable2.Keyword ASTMD790 = Immutable2.Keyword.Intern(Namespace, "ASTMD790");
    public static readonly Immutable2.Keyword Custom1 = Immutable2.Keyword.Intern(Namespace, "Custom1");
    public static readonly Immutable2.Keyword Custom2 = Immutable2.Keyword.Intern(Namespace, "Custom2");
}

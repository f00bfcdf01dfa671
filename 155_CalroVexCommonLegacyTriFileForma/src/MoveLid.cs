/*
 * Two lid-move keywords, Close and Open, each interned once from this class's Namespace and the
 * field's name text.
 */
namespace CalroVex.Common.LegacyTriFileFormat;

public static class MoveLid
{
    public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.MoveLid";
    public static readonly Immutable2.Keyword Close = Immutable2.Keyword.Intern(Namespace, "Close");
    public static readonly Immutable2.Keyword Open = Immutable2.Keyword.Intern(Namespace, "Open");
}

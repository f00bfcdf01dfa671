/*
 * Gives two default-value kinds, Zero and Unknown, as Keyword fields built by Keyword.Intern from
 * the shared Namespace.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat;

public static class DefaultValueType
{
    public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.DefaultValueType";

    public static readonly Keyword Zero = Keyword.Intern(Namespace, "Zero");
    public static readonly Keyword Unknown = Keyword.Intern(Namespace, "Unknown");
}

/*
 * Lists four border-style options as static Keyword fields, each obtained from Keyword.Intern with
 * the shared Namespace string and a name matching the field.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat;

public static class BorderStyle
{
    public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.BorderStyle";

    public static readonly Keyword None = Keyword.Intern(Namespace, "None");
    public static readonly Keyword Thin = Keyword.Intern(Namespace, "Thin");
    public static readonly Keyword Thick = Keyword.Intern(Namespace, "Thick");
    public static readonly Keyword Double = Keyword.Intern(Namespace, "Double");
}

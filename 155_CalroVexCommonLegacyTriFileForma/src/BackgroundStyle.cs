/*
 * Defines four background-style options as Keyword values; each pairs this class's Namespace
 * string with the option's name through Keyword.Intern when the class is initialized.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat;

public static class BackgroundStyle
{
    public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.BackgroundStyle";

    public static readonly Keyword None = Keyword.Intern(Namespace, "None");
    public static readonly Keyword Solid = Keyword.Intern(Namespace, "Solid");
    public static readonly Keyword Gradient = Keyword.Intern(Namespace, "Gradient");
    public static readonly Keyword Image = Keyword.Intern(Namespace, "Image");
}

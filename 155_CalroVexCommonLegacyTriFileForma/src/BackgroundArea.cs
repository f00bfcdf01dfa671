/*
 * Names two background-area options as Keyword values, each built by Keyword.Intern from the
 * shared Namespace string and a name.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat;

public static class BackgroundArea
{
    public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.BackgroundArea";

    public static readonly Keyword EntireControl = Keyword.Intern(Namespace, "EntireControl");
    public static readonly Keyword PlotAreaSeparate = Keyword.Intern(Namespace, "PlotAreaSeparate");
}

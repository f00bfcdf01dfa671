/*
 * Offers two end-of-run cooler choices, DoNotFill and Fill, as Keyword values made by
 * Keyword.Intern under this class's Namespace string.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat;

public static class CoolerEndOfRun
{
    public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.CoolerEndOfRun";
    
    public static readonly Keyword DoNotFill = Keyword.Intern(Namespace, "DoNotFill");
    public static readonly Keyword Fill = Keyword.Intern(Namespace, "Fill");
}

/*
 * Provides General and Axis coordinate-system choices as Keyword fields created by Keyword.Intern
 * with the shared Namespace constant.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat;

public static class CoordinateSystem
{
    public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.CoordinateSystem";

    public static readonly Keyword General = Keyword.Intern(Namespace, "General");
    public static readonly Keyword Axis = Keyword.Intern(Namespace, "Axis");
}

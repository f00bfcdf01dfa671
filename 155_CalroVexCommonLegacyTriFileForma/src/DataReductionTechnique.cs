/*
 * Holds the single data-reduction option, EveryXthPoint, as a Keyword made by Keyword.Intern under
 * this class's Namespace string.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat;

public static class DataReductionTechnique
{
    public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.DataReductionTechnique";

    public static readonly Keyword EveryXthPoint = Keyword.Intern(Namespace, "EveryXthPoint");
}

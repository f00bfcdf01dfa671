/*
 * Declares three float fields for one heat-flow table row. Baseline and Temperature reuse names
 * from DeltaTBaselineTableEntry, but their keys are built under this class's Namespace.
 */
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
  public static class HeatFlowTableEntry
  {
    public const string Namespace = "HeatFlowTableEntry";

    public static readonly IField<float> Baseline =
      new Field<float>(Keyword.Intern(Namespace, "Baseline"));

    public static readonly IField<float> Temperature =
      new Field<float>(Keyword.Intern(Namespace, "Temperature"));

    public static readonly IField<float> ExponentialGrowthCurve =
      new Field<float>(Keyword.Intern(Namespace, "ExponentialGrowthCurve"));
  }
}

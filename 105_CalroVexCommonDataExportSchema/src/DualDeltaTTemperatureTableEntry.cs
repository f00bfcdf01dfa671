/*
 * Declares the float fields of one table row that holds a temperature with sample and reference
 * delta-T readings side by side. Each key combines this class's Namespace with the field name, so
 * these keys are kept apart from same-named fields elsewhere.
 */
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
  public static class DualDeltaTTemperatureTableEntry
  {
    public const string Namespace = "DualDeltaTTemperatureTableEntry";

    public static readonly IField<float> Temperature =
      new Field<float>(Keyword.Intern(Namespace, "Temperature"));

    public static readonly IField<float> SampleDeltaT =
      new Field<float>(Keyword.Intern(Namespace, "SampleDeltaT"));

    public static readonly IField<float> ReferenceDeltaT =
      new Field<float>(Keyword.Intern(Namespace, "ReferenceDeltaT"));
  }
}

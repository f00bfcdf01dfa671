/*
 * Declares the float fields of one table row that pairs a temperature with a sample weight and a
 * reference weight. Each key is formed from this class's Namespace, so Temperature here is built
 * differently from Temperature in the other entry classes.
 */
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
  public static class DualWeightTemperatureTableEntry
  {
    public const string Namespace = "DualWeightTemperatureTableEntry";

    public static readonly IField<float> Temperature =
      new Field<float>(Keyword.Intern(Namespace, "Temperature"));

    public static readonly IField<float> SampleWeight =
      new Field<float>(Keyword.Intern(Namespace, "SampleWeight"));

    public static readonly IField<float> ReferenceWeight =
      new Field<float>(Keyword.Intern(Namespace, "ReferenceWeight"));
  }
}

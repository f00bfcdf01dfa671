/*
 * Declares the two float fields of one heat-capacity table row. Each field is keyed by this
 * class's Namespace and its own name.
 */
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
  public static class HeatCapacityTableEntry
  {
    public const string Namespace = "HeatCapacityTableEntry";

    public static readonly IField<float> HeatCapacity =
      new Field<float>(Keyword.Intern(Namespace, "HeatCapacity"));

    public static readonly IField<float> Temperature =
      new Field<float>(Keyword.Intern(Namespace, "Temperature"));
  }
}

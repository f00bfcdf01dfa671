/*
 * Declares the two float fields of one table row, pairing a cell constant with a temperature. Each
 * key is built from this class's Namespace plus the field name.
 */
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
  public static class CellConstantTemperatureTableEntry
  {
    public const string Namespace = "CellConstantTemperatureTableEntry";

    public static readonly IField<float> CellConstant =
      new Field<float>(Keyword.Intern(Namespace, "CellConstant"));

    public static readonly IField<float> Temperature =
      new Field<float>(Keyword.Intern(Namespace, "Temperature"));
  }
}

/*
 * Declares the two float fields of one temperature table row, pairing a measured temperature with
 * a known one. Both are keyed under this class's Namespace.
 */
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
  public static class TemperatureTableEntry
  {
    public const string Namespace = "TemperatureTableEntry";

    public static readonly IField<float> MeasuredTemperature =
      new Field<float>(Keyword.Intern(Namespace, "MeasuredTemperature"));

    public static readonly IField<float> KnownTemperature =
      new Field<float>(Keyword.Intern(Namespace, "KnownTemperature"));
  }
}

/*
 * Describes a number with its unit. Value is a typed double field, while Unit is only a bare
 * keyword with no declared value type.
 */
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
  public static class NumericValue
  {
    public const string Namespace = "NumericValue";

    public static readonly IField<double> Value =
      new Field<double>(Keyword.Intern(Namespace, "Value"));

    public static readonly Keyword Unit = Keyword.Intern(Namespace, "Unit");
  }
}

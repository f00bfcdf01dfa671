/*
 * Declares the two float fields of one baseline table row. Temperature shares its name with other
 * entry classes, but its key is built under this Namespace.
 */
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
  public static class DeltaTBaselineTableEntry
  {
    public const string Namespace = "DeltaTBaselineTableEntry";

    public static readonly IField<float> Baseline =
      new Field<float>(Keyword.Intern(Namespace, "Baseline"));

    public static readonly IField<float> Temperature =
      new Field<float>(Keyword.Intern(Namespace, "Temperature"));
  }
}

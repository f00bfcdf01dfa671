/*
 * Declares three float fields for one KCellPointXTableEntry row, two named after T4P and one
 * holding a known melt temperature. All are keyed under this class's Namespace.
 */
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
  public static class KCellPointXTableEntry
  {
    public const string Namespace = "KCellPointXTableEntry";

    public static readonly IField<float> T4P =
      new Field<float>(Keyword.Intern(Namespace, "T4P"));

    public static readonly IField<float> OnsetSlopeT4P =
      new Field<float>(Keyword.Intern(Namespace, "OnsetSlopeT4P"));

    public static readonly IField<float> KnownMeltTemperature =
      new Field<float>(Keyword.Intern(Namespace, "KnownMeltTemperature"));
  }
}

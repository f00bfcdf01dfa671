/*
 * Declares the single string field that holds the schema URL in exported data.
 */
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
  public static class Schema
  {
    public const string Namespace = "Schema";

    public static readonly IField<string> Url =
      new Field<string>(Keyword.Intern(Namespace, "Url"));
  }
}

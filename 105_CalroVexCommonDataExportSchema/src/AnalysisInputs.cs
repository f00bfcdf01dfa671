/*
 * Supplies the single keyword that names the analysis-inputs element in exported data.
 */
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
  public static class AnalysisInputs
  {
    public const string Namespace = "AnalysisInputs";

    public static readonly Keyword Element = Keyword.Intern(Namespace, "Element");
  }
}

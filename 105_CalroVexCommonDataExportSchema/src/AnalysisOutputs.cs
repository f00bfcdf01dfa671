/*
 * Supplies the single keyword for the analysis-outputs element, shaped like AnalysisInputs but
 * under its own namespace.
 */
using Immutable2;

namespace CalroVex.Common.DataExportSchema
{
  public static class AnalysisOutputs
  {
    public const string Namespace = "AnalysisOutputs";

    public static readonly Keyword Element = Keyword.Intern(Namespace, "Element");
  }
}

/*
 * Provides three evaluation-method choices, NonLinearMinimization, LinearLeastSquares and Detect,
 * as Keyword fields. Each is built by passing the class's Namespace and its own name to
 * Keyword.Intern.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat;

public static class EvaluationMethod
{
    public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.EvaluationMethod";

    public static readonly Keyword NonLinearMinimization = Keyword.Intern(Namespace, "NonLinearMinimization");
    public static readonly Keyword LinearLeastSquares = Keyword.Intern(Namespace, "LinearLeastSquares");
    public static readonly Keyword Detect = Keyword.Intern(Namespace, "Detect");
}

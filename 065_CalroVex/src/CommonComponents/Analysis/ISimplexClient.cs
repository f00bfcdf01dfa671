/*
 * Lets a caller push or read the non-fixed parameters as a TAVector, regenerate the theoretical
 * curve, get a double standard error, report progress, and poll Accepted and Aborted.
 * TerminationReason can only be set.
 */
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis
{
	public interface ISimplexClient
	{
		int Iterations { get; set; }
		void GenerateTheoreticalCurve ( TAVector modelConstants );
		double CalculateStandardError();
		void UpdateProgressIndicators ( double value );
		AnalysisStepTerminationReason TerminationReason { set; }
		bool Accepted { get; }
		bool Aborted { get; }
		int NonFixedParameterCount { get; }
		void SetNonFixedParameters ( TAVector modelConstants );
		TAVector GetNonFixedParameters();
		void GenerateTheoreticalCurve ( );
	}
}

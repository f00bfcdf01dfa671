/*
 * A results zone that is its own calculator factory, creating an AnalysisResultsMatrixCalculator
 * for each matrix.
 */
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Analysis
{
	public class AnalysisZone : ResultsZone
	{
		public override IResultsMatrixCalculatorFactory CalculatorFactory { get { return this; } }

		public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
		{
			return new AnalysisResultsMatrixCalculator(matrix);
		}
	}
}

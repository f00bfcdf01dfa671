/*
 * Matrix calculator that ResultsFileOrche hands out as its calculator factory; it only adds a
 * trace of the proxy's IsActive state.
 */
using CalroVex.CommonComponents.ResultsHandler;
using System.Diagnostics;

namespace CalroVex.CommonComponents.InstrumentOrche
{
	public class ResultsMatrixCalcOrche : ResultsMatrixCalculator
	{
		public ResultsMatrixCalcOrche(ResultsMatrix results) : base(results)
		{
			Trace.WriteLine("ResultsMatrixCalcOrche OrcheProxy.IsActive: " + OrcheProxy.Instance.IsActive.ToString());
		}
	}
}

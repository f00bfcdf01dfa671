/*
 * Factory that returns a new ResultsFileRslFactory instance as the results file loader on every
 * call.
 */
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.InstrumentAR
{
	/// <summary>AR results file loader factory</summary>
	public class ResultsFileLoaderFactory : IResultsFileLoaderFactory
	{
		/// <inheritdoc />
		public IResultsFileLoader CreateResultsFileLoader()
		{
			return new ResultsFileRslFactory();
		}
	}
}

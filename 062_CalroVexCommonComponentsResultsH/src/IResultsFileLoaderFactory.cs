/*
 * A factory that creates an IResultsFileLoader, which loads a results file from a file name.
 */
namespace CalroVex.CommonComponents.ResultsHandler
{
	public interface IResultsFileLoaderFactory
	{
		IResultsFileLoader CreateResultsFileLoader();
	}
}

/*
 * A factory that creates an IResultsFileSaver, which saves a results document to a file name.
 */
namespace CalroVex.CommonComponents.ResultsHandler
{
	public interface IResultsFileSaverFactory
	{	
		IResultsFileSaver CreateResultsFileSaver();
	}
}

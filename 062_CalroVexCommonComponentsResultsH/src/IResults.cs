using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// Summary description for IResults.
	/// </summary>
	public interface IResults
	{
        /// <summary>
        /// Gives access to the results file held by the implementer.
        /// </summary>
        IResultsFile Results { get;}
	}
}

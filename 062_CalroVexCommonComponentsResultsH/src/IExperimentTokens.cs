namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// A class that wants to help populate experiment tokens for printing 
	/// (think header or footer of plot) should implement IExperimentTokens.
	/// </summary>
	public interface IExperimentTokens
	{
		/// <summary>
		/// Returns a helper for the given results file.
		/// </summary>
		IExperimentTokensHelper GetExperimentTokensHelper(IResultsFile resultsFile);
    }
}

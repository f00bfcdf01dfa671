namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// Summary description for IResultsLogAdditionalText.
	/// </summary>
	public interface IResultsLogAdditionalText
	{
		/// <summary>
		/// Extra text that an object supplies for a results log entry.
		/// </summary>
		string AdditionalTextForResultsLog {get;}
	}
}

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// Defines an Additional Text interface for Results Log
	/// </summary>
	public interface IResultsLogAdditionalText
	{
		/// <summary>
		/// Text a type supplies for inclusion in a run log record; it may be empty.
		/// </summary>
		string AdditionalTextForResultsLog {
			get;
		}
	}
}

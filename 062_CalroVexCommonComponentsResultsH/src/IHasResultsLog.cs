namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// Summary description for IHasResultsLog.
	/// A file or anything that has a results log that is used to track events, deviations from standard practice,
	/// alarms, etc.
	/// </summary>
	public interface IHasResultsLog
	{
		/// <summary>
		/// The overloads without userID and time leave those to the implementation.
		/// </summary>
		IResultsLog ResultsLog {get;}

        void AddResultsLogRecord(ResultsLog.ResultsLogItemType itemType, ushort messageCode, string message, string stepName);

        void AddResultsLogRecord(ResultsLog.ResultsLogItemType itemType, ushort messageCode, string message, string stepName, string additionalData);
        
		void AddResultsLogRecord(ResultsLog.ResultsLogItemType itemType, ushort messageCode, string message, string stepName, string additionalData, string analysisId);
    }
}

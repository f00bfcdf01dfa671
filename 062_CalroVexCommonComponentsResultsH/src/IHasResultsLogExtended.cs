/*
 * Adds a results-log overload that takes an explicit DateTime, so a record can carry a time the
 * caller supplies.
 */
using System;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// Summary description for IHasResultsLogExtended.
	/// </summary>
	public interface IHasResultsLogExtended : IHasResultsLog
	{
		void AddResultsLogRecord(ResultsLog.ResultsLogItemType itemType, ushort messageCode, string message, string stepName, DateTime time);
	}
}

/*
 * One writable results-log record: item type, message code, message, time, user, analysis id, step
 * name and additional data, each of which can be read and set.
 */
using System;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.ResultsHandler
{
	public interface IResultsLogItem : IWritable
	{
		ResultsLog.ResultsLogItemType ItemType {get;set;}
		ushort MessageCode {get;set;}
		string Message {get;set;}
		DateTime Time {get;set;}
        string UserID { get;set;}
        string AnalysisId { get;set;}
        string StepName { get;set;}
        string AdditionalData { get;set;}
	}
}

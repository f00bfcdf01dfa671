/*
 * A transactional log of results records that can be counted, indexed by position and enumerated
 * as IResultsLogItem values. Records are added either from their separate fields through the
 * AddRecord overloads or as a ready-made item. Suspend, Resume and the settable SuppressComment
 * flag sit alongside a TransactedEventsManager for the log's events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler
{
	public interface IResultsLog : CalroVex.CommonComponents.General.ITransactionable, IEnumerable<IResultsLogItem>
	{
		int Count {get;}
		
		IResultsLogItem this[int index] { get; }

		/// <summary>
		/// The AddRecord overloads differ in whether they take a time, additionalData and an
		/// analysisId; in the forms without a DateTime, the implementation decides what time to
		/// record.
		/// </summary>
		void AddRecord(ResultsLog.ResultsLogItemType itemType, ushort messageCode, string message, string stepName, string userID, DateTime time);

		void AddRecord(ResultsLog.ResultsLogItemType itemType, ushort messageCode, string message, string stepName, string userID, DateTime time, string additionalData);

        void AddRecord(ResultsLog.ResultsLogItemType itemType, ushort messageCode, string message, string stepName, string userID);

		void AddRecord(ResultsLog.ResultsLogItemType itemType, ushort messageCode, string message, string stepName, string userID, string additionalData);

        void AddRecord(ResultsLog.ResultsLogItemType itemType, ushort messageCode, string message, string stepName, string userID, string additionalData, string analysisId);

		void AddRecord (IResultsLogItem item);

		void Suspend ();
		void Resume ();
        bool SuppressComment { get; set; }
        TransactedEventsManager Events { get;}
	}
}

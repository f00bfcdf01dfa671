using System;

using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
    /// A run log of events which were generated during a run of an instrument.
	/// </summary>
	public interface IResultsLog : ITransactionable
	{
		/// <summary>
		/// Count bounds the indexer below: valid indices run from 0 to Count - 1.
		/// </summary>
		int Count { get ; }
		CalroVex.CommonComponents.ResultsHandler.IResultsLogItem this[int index] { get; }

		/// <summary>
		/// Add run log item.
		/// </summary>
		void AddRecord ( byte itemType, ushort messageCode, string message, string stepName, string userID, DateTime time);
        /// <summary>
        /// Overloads without a time argument leave the timestamp to the implementation; pass time
        /// explicitly when replaying or importing records.
        /// </summary>
        void AddRecord(byte itemType, ushort messageCode, string message, string stepName, string userID, DateTime time, string additionalData);
        void AddRecord(byte itemType, ushort messageCode, string message, string stepName, string userID);
        void AddRecord(byte itemType, ushort messageCode, string message, string stepName, string userID, string additionalData);
        /// <summary>
        /// Only this overload, and AddRecord(IResultsLogItem), can supply an analysis id for the
        /// record.
        /// </summary>
        void AddRecord(byte itemType, ushort messageCode, string message, string stepName, string userID, string additionalData, string analysisId);
        void AddRecord(IResultsLogItem item);

        /// <summary>
        /// Suspend and Resume bracket a stretch of logging; call them in pairs.
        /// </summary>
        void Suspend();
        void Resume();

        /// <summary>
        /// Tells us that we don't want any comments to be added to run log (eg. report comments).
        /// </summary>
        bool SuppressComment { get; set; }

        /// <summary>
        /// Log change notifications go through this manager, so they follow the transaction rules
        /// of ITransactionable.
        /// </summary>
        TransactedEventsManager Events { get; }
	}
}

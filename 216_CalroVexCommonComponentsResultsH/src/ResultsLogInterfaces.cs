using System;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// IHasResultsLog interface
    /// </summary>
    public interface IHasResultsLog
    {
        /// <summary>
        /// The results log.
        /// </summary>
        IResultsLog ResultsLog { get; }

        /// <summary>
        /// Add a record to the results log.
        /// </summary>
        void AddResultsLogRecord(byte itemType, ushort messageCode, string message, string stepName);

        /// <summary>
        /// Add a record with additional data to the results log.
        /// </summary>
        void AddResultsLogRecord(byte itemType, ushort messageCode, string message, string stepName, string additionalData);

        /// <summary>
        /// Add a record with additional data and analysis id to the results log.
        /// </summary>
        void AddResultsLogRecord(byte itemType, ushort messageCode, string message, string stepName, string additionalData, string analysisId);
    }


    /// <summary>
    /// IHasResultsLogExtended interface
    /// </summary>
    public interface IHasResultsLogExtended : IHasResultsLog
    {
        /// <summary>
        /// Add a record with a time to the results log.
        /// </summary>
        void AddResultsLogRecord(byte itemType, ushort messageCode, string message, string stepName, DateTime time);
    }
}

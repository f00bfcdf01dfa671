using System;

using CalroVex.Common.LegacyTriFileFormat;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// This interface is added to any TriosControl that needs to perform its duty when the ResultsFile is being closed.
    /// Note: This functionality is similar to the IScalarsEditable interface, but the AffectedByScalarsChange method
    /// is called whenever a limit or scalar is changed.
    /// </summary>
    public interface ISupportEndOfResultFileAction
    {
        /// <summary>
        /// This method is called by ManagerCore when a ResultFile is closed (before actually doing the closing).
        /// </summary>
        /// <param name="item">Not used at the moment. Exists for future use and compatibility for other instruments.</param>
        /// <returns>Currently not used. It was intended to prevent the ResultFile from being closed if PerformEndResultFileTask returns false.</returns>
        bool PerformEndResultFileTask(Object item = null);
    }
}

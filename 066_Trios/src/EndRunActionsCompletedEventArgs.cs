using System;
using CalroVex.CommonComponents.ResultsHandler;

namespace Trios
{
    /// <summary>
    /// Conveys information about a completion of end actions
    /// </summary>
    public sealed class EndRunActionsCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructs the event for when the end actions were finished
        /// </summary>
        /// <param name="resultsDoc"></param>
        /// <param name="runStateEventArgsInstrumentSpecificData"></param>
        public EndRunActionsCompletedEventArgs(IResultsDoc resultsDoc, object runStateEventArgsInstrumentSpecificData)
        {
            // Both values are stored as given. Null is not checked.
            ResultsDoc = resultsDoc;
            RunStateEventArgsInstrumentSpecificData = runStateEventArgsInstrumentSpecificData;
        }

        /// <summary>
        /// The result document that raised this event
        /// </summary>
        public IResultsDoc ResultsDoc
        {
            // The setter is private, so the document cannot change after construction.
            get;
            private set;
        }

        /// <summary>
        /// Gets the given RunStateEventArgs.InstrumentSpecificData object.
        /// </summary>
        /// <value>The run state event arguments instrument specific data.</value>
        /// <remarks>
        /// This passes data to the run state SM via the End run actions.
        /// </remarks>
        public object RunStateEventArgsInstrumentSpecificData
        {
            // Passed through without being looked at. Its type depends on the instrument that
            // supplied it.
            get;
            private set;
        }
    }
}

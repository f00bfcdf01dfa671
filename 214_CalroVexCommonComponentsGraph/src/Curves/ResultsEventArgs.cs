/*
 * Carries the results matrix for a results event, plus a ManualSettingsCopied flag that stays
 * settable after the event is created.
 */
using System;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// 
    /// Class ResultsEventArgs contains the arguments to the results event.
    /// 
    /// </summary>
    public class ResultsEventArgs : EventArgs
    {
        #region Constructors

        protected ResultsEventArgs() {}

        public ResultsEventArgs(IGraphResultsMatrix resultsMatrix)
        {
            ResultsMatrix = resultsMatrix;
        }
        #endregion // Constructors

        #region Public Properties

        public IGraphResultsMatrix ResultsMatrix { get; private set; }

        public bool ManualSettingsCopied { get; set; }

        #endregion // Public Properties
    }
}

using System;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    #region NewResults

    /// <summary>
    /// Provides data for the <see cref="ITestControl.InitializeNewResultsForOnlineRun"/> event.
    /// </summary>
    public class NewResultsEventArgs : EventArgs
    {
        /// <summary>
        /// Reference to the new results that have to be inserted into the document.
        /// </summary>
        public ResultsFile Results;

        /// <summary>
        /// Determines what kind of view should be added to the app doc/ results doc.
        /// </summary>
        public ResultsDocDefaultViewType DefaultViewType;

        /// <summary>
        /// Instructs the results doc to attempt to use the results name for the Doc's FileName. Multi-method instruments like DMA claim that the method name is not appropriate for the file name. The RandomUserInterface.IncludeRunNameFieldUponMethodDefinition returns false in those cases. The Results will not be exposed via ResultsManager/HistoryManager
        /// </summary>
        public bool UseResultsFileName;

        /// <summary>
        /// Instructs the ResultsDoc to have the FileManager prompt the user to save the file.
        /// </summary>
        public bool DoPromptSaveFile;
        
        /// <summary>
        /// true if saved runs should not be added to "Test Results --> Results Manager"; else, false (default)
        /// </summary>
        public bool DontAddToResultsManager;        

        /// <summary>
        /// Whether to do a brute force reconcilation of views
        /// </summary>
        public bool ReconsileViews;        

        /// <summary>
        /// Initializes a new instance of the <see cref="NewResultsEventArgs"/> class.
        /// </summary>
        /// <param name="results">The new results.</param>
        /// <param name="defaultViewType">The default view type for the new results.</param>
        public NewResultsEventArgs(ResultsFile results, ResultsDocDefaultViewType defaultViewType = ResultsDocDefaultViewType.LastZoneSpreadsheetAndGraph, 
            bool useResultsFileName = false, bool doPromptSaveFile = false,
            bool dontAddToResultsManager = false, bool reconsileViews = false)
        {
            // The defaults show a spreadsheet and graph of the last zone, with no prompt to save
            // and with registration in the Results Manager.
            Results = results;
            DefaultViewType = defaultViewType;
            UseResultsFileName = useResultsFileName;
            DoPromptSaveFile = doPromptSaveFile;
            DontAddToResultsManager = dontAddToResultsManager;
            ReconsileViews = reconsileViews;
        }
    }

    /// <summary>
    /// Provides data for the <see cref="ITestControl.StepRun"/> event.
    /// </summary>
    public class StepRunEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Provides data for the <see cref="ITestControl.RunStateChanged"/> event.
    /// </summary>
    public class RunStateEventArgs : EventArgs
    {
        private readonly RunState _oldRunState;
        private readonly RunState _newRunState;

        /// <summary>
        /// Initializes a new instance of the <see cref="RunStateEventArgs"/> class.
        /// </summary>
        /// <param name="oldRunState">State of the run before the change.</param>
        /// <param name="newRunState">State of the run after the change.</param>
        public RunStateEventArgs(RunState oldRunState, RunState newRunState)
        {
            _oldRunState = oldRunState;
            _newRunState = newRunState;
        }

        /// <summary>
        /// Leaves both states at RunState's default value, for derived types that supply their own.
        /// </summary>
        protected RunStateEventArgs()
        {
        }

        /// <summary>
        /// Gets the state of the run before the change.
        /// </summary>
        public RunState OldRunState
        {
            get
            {
                return _oldRunState;
            }
        }

        /// <summary>
        /// Gets the state of the run after the change.
        /// </summary>
        public RunState NewRunState
        {
            get
            {
                return _newRunState;
            }
        }
    }
    #endregion
}

/*
 * Immutable event payload holding the running state before and after a change, tagged with the
 * ResultsDocRunningStateChanged identifier.
 */
using System;
using CalroVex.CommonComponents.General;


namespace CalroVex.CommonComponents.ResultsHandler
{
    public class ResultsDocRunningStateChangedEventArgs : SingleEventArgs
    {
        private readonly RunningState _oldRunningState;
        private readonly RunningState _newRunningState;

        /// <summary>
        /// Unlike the file and geometry payloads, old comes first here; both states are stored as
        /// given, so equal values are not rejected.
        /// </summary>
        public ResultsDocRunningStateChangedEventArgs( RunningState oldRunningState, RunningState newRunningState) 
            : base( (Int16)SingleEventArgsIdentifier.ResultsDocRunningStateChanged )
        {
            _oldRunningState = oldRunningState;
            _newRunningState = newRunningState;
        }

        public RunningState OldRunningState
        {
            get { return _oldRunningState; }
        }
        public RunningState NewRunningState
        {
            get { return _newRunningState; }
        }
    }
}

using System;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// <see cref="EventArgs"/> for run state changed events.
	/// </summary>
	public class RunStateEventArgs : EventArgs
    {
        /// <summary>
        /// Both states and the extra data are fixed at construction.
        /// </summary>
        private readonly RunState _oldRunState;
        private readonly RunState _newRunState;
        private readonly object _instrumentSpecificData;

        /// <summary>
        /// Create a new instance of <see cref="RunStateEventArgs"/> indicating a particular run state change.
        /// </summary>
        /// <param name="oldRunState">The old run state.</param>
        /// <param name="newRunState">The new run state.</param>
        public RunStateEventArgs(RunState oldRunState, RunState newRunState)
            : this(oldRunState, newRunState, null)
        { }

        /// <summary>
        /// Create a new instance of <see cref="RunStateEventArgs"/> indicating a particular run state change.
        /// </summary>
        /// <param name="oldRunState">The old run state.</param>
        /// <param name="newRunState">The new run state.</param>
        /// <param name="instrumentSpecificData">Instrument specific data.</param>
        public RunStateEventArgs(RunState oldRunState, RunState newRunState, object instrumentSpecificData)
        {
            _oldRunState = oldRunState;
            _newRunState = newRunState;
            // Stored as given with no type check; receivers must know which instrument supplied it
            // in order to cast it.
            _instrumentSpecificData = instrumentSpecificData;
        }

        /// <summary>
        /// The old run state.
        /// </summary>
        public RunState OldRunState
        {
            get { return _oldRunState; }
        }

        /// <summary>
        /// The new run state.
        /// </summary>
        public RunState NewRunState
        {
            get { return _newRunState; }
        }

        /// <summary>
		/// Instrument specific data.
		/// </summary>
		public object InstrumentSpecificData
		{
			get { return _instrumentSpecificData; }
        }

        /// <summary>
        /// Create a new instance of <see cref="RunStateEventArgs"/> with default values.
        /// </summary>
        protected RunStateEventArgs()
        {}
    }
}

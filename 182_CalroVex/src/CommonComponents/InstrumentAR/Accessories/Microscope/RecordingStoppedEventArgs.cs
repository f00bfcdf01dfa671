using System;
using System.Collections.Generic;


using CalroVex.InstrumentARComms;


namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
    /// <summary>
    /// Event args to the event MicroscopeVideoRecordingStopped
    /// </summary>
    public class RecordingStoppedEventArgs : EventArgs
    {
        #region Constructors
        /// <summary>
        /// Internal Constructor for normal completion of the recording
        /// </summary>
        /// <param name="fileDefinitions">The list of files of the recording</param>
        public RecordingStoppedEventArgs(List<ImageFileInformation> fileDefinitions)
        {
            // HasError stays false here, so listeners treat this as a normal stop; only the
            // failure constructor below sets it.
            FileDefinitions = fileDefinitions;
            HasError = false;
        }

        /// <summary>
        /// Internal Constructor for failure completion of the recording
        /// </summary>
        /// <param name="fileDefinitions">The list of files of the recording</param>
        /// <param name="exception">The cause of the stop</param>
        /// <param name="failReason">The actual communication failure if sensor is unplugged</param>
        /// <param name="errorMessage">Any further error message associated to this failure</param>
        public RecordingStoppedEventArgs(List<ImageFileInformation> fileDefinitions, Exception exception,
            ActualCommsError failReason, string errorMessage)
        {
            // The file list is still passed on failure, so files written before the error are
            // reported along with the cause.
            FileDefinitions = fileDefinitions;
            Exception = exception;
            FailReason = failReason;
            ErrorMessage = errorMessage;
            // HasError has a private setter, so the constructor used is the only thing that
            // decides whether a stop counts as an error.
            HasError = true;
        }
        #endregion


        #region Public Event Arguments
        /// <summary>
        /// The list of files of the recording
        /// </summary>
        public List<ImageFileInformation> FileDefinitions { get; set; }


        /// <summary>
        /// The cause of the stop
        /// </summary>
        public Exception Exception { get; set; }

        /// <summary>
        /// The actual communication failure if sensor is unplugged
        /// </summary>
        public ActualCommsError FailReason { get; set; }

        /// <summary>
        /// Any further error message associated to this failure
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Indicates whether the stop is due to unexpected error
        /// </summary>
        public bool HasError { get; private set; }
        #endregion
    }
}

using System;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
    /// <summary>
    /// Arguments for when video recording fails (typically storing video)
    /// </summary>
    public class VideoFileFailEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Gets/sets the exception which caused the failure (if any)
        /// </summary>
        public Exception Exception { get; set; }

        /// <summary>
        /// Gets/sets the reason for the failure
        /// </summary>
        public ActualCommsError FailReason { get; set; }

        /// <summary>
        /// Gets/sets the failure message (used if no exception supplied)
        /// </summary>
        public string ErrorMessage { get; set; }      

        #endregion Properties
    }
}

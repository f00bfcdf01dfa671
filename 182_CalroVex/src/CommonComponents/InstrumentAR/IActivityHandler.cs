using System;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Provides a common interface to the activities in the firmware update
    /// </summary>
    public interface IActivityHandler
    {
        #region Events & Properties

        /// <summary>
        /// Subscribe before calling Perform so that state changes made during the run are not
        /// missed.
        /// </summary>
        event EventHandler<ActivityStateChangedEventArgs> ActivityStateChanged;

        /// <summary>
        /// Gets a value indicating whether this activity have not yet been performed.
        /// </summary>
        /// <value><c>true</c> if this activity have not been performed; otherwise, <c>false</c>.</value>
        bool IsIdle { get; }

        /// <summary>
        /// Gets a value indicating whether this activity performing.
        /// </summary>
        /// <value><c>true</c> if this activity performing; otherwise, <c>false</c>.</value>
        bool IsRunning { get; }

        /// <summary>
        /// Gets a value indicating whether this activity have been completed succeessfully.
        /// </summary>
        /// <value><c>true</c> if this activity was completed succeessfully; otherwise, <c>false</c>.</value>
        bool IsCompletedSuccessfully { get; }

        /// <summary>
        /// The value is read-only here; ICalibrationBase adds Accept for handlers that wait in this
        /// state.
        /// </summary>
        bool IsWaitingForAccept { get; }

        /// <summary>
        /// Gets a value indicating whether this activity have been aborted by the user.
        /// </summary>
        /// <value><c>true</c> if this activity was aborted by the user; otherwise, <c>false</c>.</value>
        bool IsAborted { get; }

        /// <summary>
        /// Gets a value indicating whether this activity have been failed.
        /// </summary>
        /// <value><c>true</c> if this activity was failed; otherwise, <c>false</c>.</value>
        bool IsFailed { get; }

        /// <summary>
        /// Gets a value indicating whether this activity have been completed.
        /// </summary>
        /// <value><c>true</c> if this activity was completed; otherwise, <c>false</c>.</value>
        bool IsCompleted { get; }

        /// <summary>
        /// Unlike the other state flags, this one has a setter, so code outside the handler can
        /// change it.
        /// </summary>
        bool IsWaitingForMsgAck { get; set; }

        /// <summary>
        /// Check this before offering Cancel to the user; Cancel acts only where possible.
        /// </summary>
        bool AllowCancel { get; }

        IInstrumentAr Instrument { get; }
        /// <summary>
        /// Read this together with IsFailed when reporting why an activity stopped.
        /// </summary>
        ActualCommsError FailReason { get; }
        /// <summary>
        /// The type is not nullable, so check IsIdle before treating this as a real start time.
        /// </summary>
        DateTime TimeStarted { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Performs this instance.
        /// </summary>
        void Perform();

        /// <summary>
        /// Cancels the current instance if possible.
        /// </summary>
        void Cancel();

        #endregion
    }
}

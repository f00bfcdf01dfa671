/*
 * Wraps an ICalibrationBase handler for one asphalt calibration type. Most members forward
 * straight to the handler, and the wrapper re-raises the handler's state-change events with the
 * handler as sender. On top of that it adds asphalt prompt text, elapsed and remaining time, and a
 * local failure reason. Perform clears the local failure reason and InitializeTemperatureSystem
 * sets it. While it holds an error, CalibratingState reports CalibrationFailed and FailReason
 * returns the local error instead of the handler's. Subclasses override the virtual members to
 * change timing, state or event handling.
 */
using System;
using CalroVex.Asphalt.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using Calibrations = CalroVex.CommonComponents.InstrumentAR.Calibrations;
using static CalroVex.Misc.CustomControls.AsphaltLabView;

namespace CalroVex.Asphalt
{
    internal class AsphaltCalibrationWrapper : ICalibrationBase, IYesNoHandler
    {
        protected bool IsCompleting { get; set; }
        /// <summary>
        /// Failure found by the wrapper itself rather than by the handler; it takes precedence over
        /// the handler's state and reason until Perform resets it.
        /// </summary>
        protected ActualCommsError LocalFailReason { get; set; }

        public AsphaltCalibrationWrapper(ICalibrationBase calibrationHandler, AsphaltCalibrationType calibrationType)
        {
            CalibrationHandler = calibrationHandler;
            CalibrationType = calibrationType;

            // Every state change of the handler flows through the virtual
            // HandlerCalibrationStateChanged, so subclasses can react before listeners of this
            // wrapper see it.
            calibrationHandler.CalibrationStateChanged += HandlerCalibrationStateChanged;
        }

        public ICalibrationBase CalibrationHandler { get; private set; }

        public AsphaltCalibrationType CalibrationType { get; private set; }

        public virtual ViewState LabViewStateCalibrating
        {
            get
            {
                return ViewState.ViewCalibrate;
            }
        }

        /// <summary>
        /// Fills the prompt's {0} placeholder with the diameter, e.g. "Attach {0} mm plate" with 25
        /// gives "Attach 25 mm plate".
        /// </summary>
        public static String MakeGeometryPrompt(String prompt, int diameter)
        {
            return String.Format(prompt, diameter);
        }

        /// <summary>
        /// TotalTime is 0 whenever the handler is not calibrating, so the time is hidden then and
        /// also when CalibrationTime is not positive.
        /// </summary>
        public virtual bool DoShowTime
        {
            get
            {
                // Don't Show Calibration Time when Initial Data Read (for Calibration, this is when DoPromptUser = True)
                return TotalTime > 0;
            }
        }

        public virtual int TotalTime
        {
            get
            {
                // Zero when there is no handler or when it is not calibrating, which the time
                // display and RemainingTime rely on.
                return CalibrationHandler != null && CalibrationHandler.IsCalibrating ? CalibrationHandler.CalibrationTime : 0;
            }
        }

        /// <summary>
        /// Clamps elapsed seconds to the range 0 to total before subtracting, e.g. total 120 with a
        /// start 150 s ago gives 0, and a start time in the future gives the full 120.
        /// </summary>
        public virtual int RemainingTime
        {
            get
            {
                if (CalibrationHandler != null && CalibrationHandler.IsCalibrating)
                {
                    var total = TotalTime;
                    // DateTime subtraction ignores Kind, so this is correct only when TimeStarted
                    // is in UTC; subclasses overriding TimeStarted shift the result.
                    var elapsedSec = (int)(DateTime.UtcNow -  TimeStarted).TotalSeconds;
                    if (elapsedSec < 0)
                        elapsedSec = 0;
                    else if (elapsedSec > total)
                        elapsedSec = total;

                    return TotalTime - elapsedSec;
                }
                else
                {
                    return 0;
                }
            }
        }

        public virtual bool DoPromptUser
        {
            get
            {
                // Asks the user only once the handler has finished its initial data read and is
                // waiting at that state.
                return CalibrationHandler != null && CalibrationHandler.CalibratingState == CalibratingState.CalibrationInitialDataReadComplete;
            }
        }

        public virtual bool DoFlashTime
        {
            get { return false; }
        }

        // This is used for Asphalt Thermal Printing
        public bool DoPrint { get; set; }

        // This is used for Asphalt Thermal Printing
        public bool IsPrintComplete { get; set; }

        // This is used for Asphalt Thermal Printing
        public bool IsGeneratingReport { get; set; }

        //ScalarsSaved
        public event EventHandler ScalarsSaved;
        /// <summary>
        /// Raised with a null sender, so subscribers cannot tell which wrapper saved.
        /// </summary>
        protected void RaiseScalarsSavedEvent()
        {
            EventHandler handler = ScalarsSaved;
            if (handler != null)
                handler(null, new EventArgs());
        }

        /// <summary>
        /// Lets other code in the assembly push a synthetic transition to listeners, with the
        /// wrapper as sender and the handler's state left unchanged.
        /// </summary>
        internal void ForceStateChanged(CalibratingState oldState, CalibratingState newState)
        {
            RaiseCalibrationStateChanged(this, new Calibrations.CalibrationStateChangedEventArgs(oldState, newState));
        }

        #region ICalibrationBase Members

        public bool IsInitialDataReadComplete
        {
            get { return CalibrationHandler.IsInitialDataReadComplete; }
        }

        public event EventHandler<Calibrations.CalibrationStateChangedEventArgs> CalibrationStateChanged;

        public CalibrationRequiredState CalibrationRequiredState
        {
            get { return CalibrationHandler.CalibrationRequiredState; }
        }

        public string BeforeCalibrationText
        {
            get
            {
                // Starts from the handler's text and replaces it only for the types listed; any
                // other type, e.g. UhpZeroHeatFlow, keeps the handler's text.
                var result = CalibrationHandler.BeforeCalibrationText;
                switch (CalibrationType)
                {
                    case AsphaltCalibrationType.InstrumentInertia:
                        result = Resources.EnsureNoGeometryAttached;
                        break;

                    case AsphaltCalibrationType.Plate8Inertia:
                    case AsphaltCalibrationType.Plate8Friction:
                    case AsphaltCalibrationType.Plate8GapTemperatureCompensation:
                    case AsphaltCalibrationType.Plate25Inertia:
                    case AsphaltCalibrationType.Plate25Friction:
                    case AsphaltCalibrationType.Plate25GapTemperatureCompensation:
                        result = Resources.PromptAttachGeometryGeneral;
                        break;

                    case AsphaltCalibrationType.TemperatureRange1:
                    case AsphaltCalibrationType.TemperatureRange2:
                        // The kit flag takes priority; only without it does a manual temperature
                        // handler choose between the thermistor and the probe prompt, and any
                        // other handler keeps its own text.
                        if (TemperatureCalibrationWrapper.UseAutoAsphaltCalibrationKit)
                        {
                            result = Resources.AutoAsphaltCalibrationKitRequired;
                        }
                        else
                        {
                            var handler = CalibrationHandler as ManualAsphaltTemperatureCalibrationHandler;
                            if (handler != null)
                            {
                                result = handler.UsingCannonThermistor ? Resources.CannonThermistorRequired : Resources.TemperatureProbeRequired;
                            }
                        }
                        break;
                }
                return result;
            }
        }

        public int WhatToDisplay
        {
            get { return CalibrationHandler.WhatToDisplay; }
        }

        public virtual CalibratingState CalibratingState
        {
            // A local error forces CalibrationFailed whatever the handler reports, so a failed
            // temperature initialisation shows as failed.
            get { return LocalFailReason.IsNoError ? CalibrationHandler.CalibratingState : CalibratingState.CalibrationFailed; }
        }

        public bool IsCalibrating
        {
            get { return CalibrationHandler.IsCalibrating; }
        }

        public bool IsCompletingCalibration
        {
            get { return CalibrationHandler.IsCompletingCalibration; }
        }

        public bool IsReadingInitialData
        {
            get { return CalibrationHandler.IsReadingInitialData; }
        }

        public virtual int CalibrationTime
        {
            get { return CalibrationHandler.CalibrationTime; }
        }

        public bool CalibrationStarted
        {
            get { return CalibrationHandler.CalibrationStarted; }
            set { CalibrationHandler.CalibrationStarted = value; }
        }

        public void ReadInitial()
        {
            CalibrationHandler.ReadInitial();
        }

        public virtual void Accept()
        {
            CalibrationHandler.Accept();
        }

        public void Reset()
        {
            CalibrationHandler.Reset();
        }

        #endregion ICalibrationBase Members

        #region IActivityHandler Members

        public event EventHandler<ActivityStateChangedEventArgs> ActivityStateChanged;
        public virtual bool IsIdle
        {
            get { return CalibrationHandler.IsIdle; }
        }

        public bool IsRunning
        {
            get { return CalibrationHandler.IsRunning; }
        }

        public bool IsCompletedSuccessfully
        {
            get { return CalibrationHandler.IsCompletedSuccessfully; }
        }

        public bool IsWaitingForAccept
        {
            get { return CalibrationHandler.IsWaitingForAccept; }
        }

        public bool IsAborted
        {
            get { return CalibrationHandler.IsAborted; }
        }

        public bool IsFailed
        {
            get { return CalibrationHandler.IsFailed; }
        }

        public bool IsCompleted
        {
            get { return CalibrationHandler.IsCompleted; }
        }

        public bool IsWaitingForMsgAck
        {
            get { return CalibrationHandler.IsWaitingForMsgAck; }
            set { CalibrationHandler.IsWaitingForMsgAck = value; }
        }

        public bool AllowCancel
        {
            get { return CalibrationHandler.AllowCancel; }
        }

        public IInstrumentAr Instrument
        {
            get { return CalibrationHandler.Instrument; }
        }

        public ActualCommsError FailReason
        {
            // The handler's reason is used only while no local error is set.
            get { return LocalFailReason.IsNoError ? CalibrationHandler.FailReason : LocalFailReason; }
        }

        public virtual DateTime TimeStarted
        {
            get { return CalibrationHandler.TimeStarted; }
        }

        public void Initialize()
        {
            CalibrationHandler.Initialize();
        }

        public virtual void Perform()
        {
            // Cleared before the handler starts, so a failure from an earlier temperature
            // initialisation does not mark the new run as failed.
            LocalFailReason = ActualCommsError.NoError;
            CalibrationHandler.Perform();
        }

        public void Cancel()
        {
            CalibrationHandler.Cancel();
        }

        #endregion IActivityHandler Members

        #region IHasScalars Members

        public ScalarPool ScalarPool
        {
            get { return CalibrationHandler.ScalarPool; }
        }

        #endregion IHasScalars Members

        #region IYesNoHandler Members

        public void ActionYes()
        {
            // Yes and No reach the handler only when it implements IYesNoHandler; otherwise they
            // do nothing.
            var handler = CalibrationHandler as IYesNoHandler;
            if (handler != null)
                handler.ActionYes();
        }

        public void ActionNo()
        {
            var handler = CalibrationHandler as IYesNoHandler;
            if (handler != null)
                handler.ActionNo();
        }

        #endregion IYesNoHandler Members

        #region IDisposable Members

        public void Dispose()
        {
            // Disposes the wrapped handler, so the wrapper owns it and callers must not use the
            // handler afterwards.
            CalibrationHandler.Dispose();
        }
        #endregion IDisposable Members

        protected virtual void HandlerCalibrationStateChanged(object sender, Calibrations.CalibrationStateChangedEventArgs e)
        {
            RaiseCalibrationStateChanged(sender, e);
        }

        protected void RaiseCalibrationStateChanged(object sender, Calibrations.CalibrationStateChangedEventArgs e)
        {
            // Copying the delegate before the null check keeps a concurrent unsubscribe from
            // causing a null invocation.
            EventHandler<Calibrations.CalibrationStateChangedEventArgs> handler = CalibrationStateChanged;
            if (handler != null)
                handler(sender, e);
        }

        protected void OnActivityStateChanged()
        {
            if (ActivityStateChanged != null)
            {
            }
        }

        /// <summary>
        /// Stores the result as the local failure reason and, on error, reports a
        /// PreparationForCalibration to CalibrationFailed transition with this wrapper as sender,
        /// before returning the error to the caller.
        /// </summary>
        protected ActualCommsError InitializeTemperatureSystem()
        {
            LocalFailReason = AsphaltUtilities.InitializeTemperatureSystem();
            if (!LocalFailReason.IsNoError)
            {
                RaiseCalibrationStateChanged(this, new Calibrations.CalibrationStateChangedEventArgs(CalibratingState.PreparationForCalibration, CalibratingState.CalibrationFailed));
            }
            return LocalFailReason;
        }
    }
}

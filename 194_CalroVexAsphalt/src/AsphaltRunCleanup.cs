using System.Threading;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.InstrumentARComms;
using CalroVex.Asphalt.Properties;
using static CalroVex.Misc.CustomControls.DynamicRangerControl;
using static CalroVex.Utils.MainApp;


namespace CalroVex.Asphalt
{
    /// <summary>
    /// this class is the controller of the AsphaltCleanup as a whole.
    /// through this class can the SubHandler access the Instruments
    /// and Controllers needed.
    /// </summary>
    public class AsphaltRunCleanup : AsphaltBase
    {
        private readonly AsphaltRun _runHandler;
        // initializethe class-data
        public AsphaltRunCleanup(AsphaltRun runHandler)
        {
            this._runHandler = runHandler;
            // Registers this object as the run's active sub handler before the clean-up thread
            // starts, so the run can reach it, for example through Cancel, while clean-up is
            // running.
            _runHandler.SubHandler = this;
            // Clean-up runs by itself to the end, so the user is never asked to press continue.
            DoAllowContinue = false;    // no user control required
            // Kept as the last statement so the field and the sub handler link are set before the
            // worker thread can read them.
            StartCleanup();             // start the clean up stage
        }

        /// <summary>
        /// this will be the text that is displaed to the user during
        /// the different stages of the Run cleanup. THis reflects what
        /// is happeneing inside the SubHandler.
        /// </summary>
        public string CurrentPrompt => PromptMessage;

        

        /// <summary>
        /// the actual test title returned from the experiment handler
        /// </summary>
        public string TestTitle => _runHandler == null ? string.Empty : _runHandler.TestTitle;

        /// <summary>
        /// the asphalt stage is reflected here. We don't need other stages
        /// as this is a 1:1 report
        /// </summary>
        protected override int Stage
        {
            // Always 0, and the setter ignores any value, so this handler stays at a single stage.
            get => 0;
            set { }
        }

        /// <summary>
        /// stops the current activity and gets out
        /// </summary>
        public override void Cancel()
        {
            // The base is cancelled first, which sets this handler's own state before the owning
            // run is cancelled.
            base.Cancel();
            if (_runHandler != null)
            {
                _runHandler.Cancel();
            }
        }

        #region Setup Sub steps

        /// <summary>
        /// starts the clean up stage after the Generator is instanciated
        /// </summary>
        private void StartCleanup()
        {
            SetUpDisplayForStage(Resources.StartCleanUp, AsphaltImage.None, false);
            // Runs on its own thread so the temperature wait does not block the caller, which is
            // likely the UI thread. The name makes the thread easy to find in a debugger.
            new Thread(Cleanup) { Name = "Asphalt Clean up" }.Start();
        }

        /// <summary>
        /// here the actual clean up takes place. This method is visible here
        /// however the actual instanciation of the thread is done inside 
        /// this class.
        /// </summary>
        private void Cleanup()
        {
            // Clears any state left from an earlier stage, so only a cancel or failure during
            // clean-up is reported.
            Cancelled = false;
            FailReason = ActualCommsError.NoError;
            // If there is no instrument or there are no controllers, the hardware steps are
            // skipped and FailReason stays NoError, so the run still moves to the next stage.
            if (InstrumentAr != null && InstrumentControllers != null)
            {
                InstrumentAr.UserAborted = false;
                ResetTemperature();
                // The sample clean-up only runs once the reset temperature has been accepted, so a
                // failed set point never leads on to handling the sample.
                if (FailReason.IsNoError)
                {
                    CleanUpSample();
                }
            }
            // A failure is only reported when the user did not cancel or stop. A user abort is not
            // passed on as an instrument error.
            if (!FailReason.IsNoError && !Cancelled && !Stopped)
            {
                _runHandler.Failed(FailReason, true);
            }
            // Always called, on success, failure and cancel alike, so the run never stops at the
            // clean-up stage.
            _runHandler.NextStage();
        }

        #endregion
        #region Calibration Procedures
        private void ResetTemperature()
        {
            // Takes the controllers once into a local, so every use below in this method reads the
            // same reference.
            IArInstrumentControllers arControllers = InstrumentControllers;
            SetUpDisplayForStage(Resources.StartCleanUp, AsphaltImage.None, true);
            // prepare the timer for display and ramping.
            FailReason = arControllers.TemperatureControlBackground.SetTemperature(_runHandler.ResetTemperature);
            if (FailReason.IsNoError)
            {
                // The status panel ramp is only started after the instrument accepted the set
                // point, so the display never shows a ramp that did not happen.
                AsphaltApp.Instance.MainAsphaltForm.InstrumentStatusPanel.RampTemperature(_runHandler.ResetTemperature, State.Equilibrating);
            }
        }

        #endregion
    }
}

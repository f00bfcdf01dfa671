/*
 * Runs a powder consolidation step that presses the sample to a target normal force and then lets
 * the user load or trim it. The target force is converted from the consolidation stress once, in
 * the instrument constructor. PerformStepInstActions speeds up the far gap motor and closes the
 * gap. It applies the force and moves back to the backoff gap. It prompts the user, sets the gap
 * just above the starting gap and restores the motor speed. Finally it applies the force again.
 * While the force is being applied, StoreData signals _consolidationStressReachedEvent, which
 * SetNormalForceAndWait hands to its wait handler so the wait can end early.
 */
using CalroVex.InstrumentARComms;
using System.Threading;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR.Creep;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Powder
{
    internal class PowderConsolidationStep : PowderSampleLoadStepBase
    {
        #region Private Constants

        /// <summary>
        /// Placeholder {0} takes the normal force and {1} the timeout; the other fields are sent as
        /// written.
        /// </summary>
        private const string _normalForceCommandTemplate = "CONTROLNF {0} {1} 0 150000 12";

        private const double _timeoutSeconds = 45;

        #endregion

        #region Protected Properties

        public override int RampType => 9;

        public override ResultsHandler.InstrumentGeneral.ProcedureType ProcedureType => ResultsHandler.InstrumentGeneral.ProcedureType.Tool;

        public override int DataRampType => 9;

        public double ConsolidationStress => ((SuperValue)Step.ScalarPool[ARScalarIds.ARProcedurePowderConsolidationStress]).GetDouble();

        protected override bool DoCollectData => true;

        private bool DoStoreData => GetBoolParameter(RheologyScalarIds.ProcedureGapAcqOn);
        #endregion

        #region Private Fields
        private readonly AutoResetEvent _consolidationStressReachedEvent = new AutoResetEvent(false);

        /// <summary>
        /// This stays NaN when the constructor without an instrument is used.
        /// </summary>
        private readonly double _normalForce = double.NaN;

        #endregion

        #region Constructor

        public PowderConsolidationStep(ResultsHandler.InstrumentGeneral.IProcedure stepToRun, ArInstrument instrumentToUse) : base(stepToRun, instrumentToUse)
        {
            _normalForce = ArInstrumentConversion.NormalStressToNormalForce(ConsolidationStress, Instrument);
        }

        public PowderConsolidationStep(ResultsHandler.InstrumentGeneral.IProcedure stepToRun) : base(stepToRun)
        {
        }

        #endregion

        #region Public Methods
        public static void InitializeProcedureParameters(ResultsHandler.InstrumentGeneral.IProcedure procedure, ArInstrument instrument)
        {
            ProcedureStep.AddStandardTemperatureScalars(procedure);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureConstantStress, instrument);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureGapAcqOn, instrument);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureSaveImage, instrument);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureImageTime, instrument);
        }
        #endregion

        #region Protected Methods
        protected override ActualCommsError PerformStepInstActions()
        {
            // Both gaps are NaN when no geometry is loaded, and that NaN is then passed to the gap
            // moves further down.
            double backOffGap = Instrument.CurrentGeometry != null ? Instrument.CurrentGeometry.BackoffDistance : double.NaN;
            double initialGap = Instrument.CurrentGeometry != null ? Instrument.CurrentGeometry.Gap : double.NaN;

            ActualCommsError error = Instrument.SendCommsRequest("SAMPLETRIG", CommsRequestFlags.NonQueued);
            const double investigateGap = .05;
            double averageSamplingFrequency = double.NaN;
            bool fastSpeedSet = false;

            if (CheckStepCanContinue(error))
            {
                // averageSamplingFrequency receives the current far gap-setting velocity so that
                // it can be written back after the fast move.
                error = Instrument.ReadPrmValue(ParameterConstant.MotorVelocityGapSettingFar,
                    CommsRequestFlags.NonQueued, out averageSamplingFrequency);
            }

            if (CheckStepCanContinue(error))
            {
                // The flag is set before the send is attempted, so the restore below also runs
                // when the fast-speed send fails.
                fastSpeedSet = true;
                error = Instrument.SendNewPrmValue(ParameterConstant.MotorVelocityGapSettingFar, 330000, CommsRequestFlags.NonQueued);
            }

            // The gap is moved only when it is above investigateGap; a gap already at or below
            // 0.05 is left where it is.
            if (CheckStepCanContinue(error) && Instrument.GapControl.CurrentGap.GapForConversion > investigateGap)
            {
                error = Instrument.GapControlInternal.SetGapAndWait(investigateGap);
            }

            if (CheckStepCanContinue(error))
            {
                error = SetNormalForceAndWait(_normalForce);
            }
            
            if (CheckStepCanContinue(error))
            {
                //move the gap back to the backoff gap and user prompt
                error = Instrument.GapControlInternal.SetGapAndWait(backOffGap);
            }

            if (CheckStepCanContinue(error))
            {
                TAMessageBox.ShowWithRequest(Properties.Resources.PowderConsolidationStepPrompt, "CalroVex TRIOS", 
                    MessageBoxIcon.Asterisk);

                // After the user dismisses the prompt, the gap is set to the starting gap plus
                // 0.005.
                error = Instrument.GapControlInternal.SetGapAndWait(initialGap + 5e-3);
            }

            if (fastSpeedSet)
            {
                ActualCommsError restoreError = Instrument.SendNewPrmValue(ParameterConstant.MotorVelocityGapSettingFar, averageSamplingFrequency,
                    CommsRequestFlags.NonQueued);
                // A restore failure replaces error only when nothing failed earlier, so the first
                // failure is the one reported.
                if (CheckStepCanContinue(error))
                {
                    error = restoreError;
                }
            }

            if (CheckStepCanContinue(error))
            {
                // The event is cleared before the second force application, so a signal left over
                // from the first wait cannot end this wait.
                _consolidationStressReachedEvent.Reset();
                error = SetNormalForceAndWait(_normalForce);
            }

            return error;
        }

        protected override bool StoreData(Creep.PtData record)
        {
            if (!base.StoreData(record))
            {
                // Only records that the base class declined are checked; a value in column 4 at or
                // above the target force signals that the consolidation force was reached.
                if (record.GetValue(4) >= _normalForce)
                {
                    _consolidationStressReachedEvent.Set();
                }
            }

            return record.NotReady;
        }

        /// <summary>
        /// Override this to store only the tool limit data
        /// </summary>
        protected override void StoreAllData()
        {
            if (DoStoreData)
            {
                base.StoreAllData();
            }
            else if (BlockDataReader != null && BlockDataReader.Count > 0)
            {
                // Without gap acquisition the block reader is still emptied through StoreData, so
                // the force check keeps working even though no data is kept.
                while (BlockDataReader.Count > 0)
                {
                    StoreData(BlockDataReader.GetData());
                }
            }
        }

        protected override void CreateResults()
        {
            // Results are created only when gap acquisition is on, matching the choice made in
            // StoreAllData.
            if (DoStoreData)
            {
                base.CreateResults();
            }
        }
        
        #endregion

        #region Private Methods
        private ActualCommsError SetNormalForceAndWait(double normalForce)
        {
            ActualCommsError error;
            using (WaitTimeHandler waitHandler = new WaitTimeHandler(_timeoutSeconds, 
                Properties.Resources.WaitingForConsolidationStress,
                AllowUserOverride.Yes, Instrument))
            {
                waitHandler.Event2 = _consolidationStressReachedEvent;

                bool do_continue;
                do
                {
                    // InvariantCulture keeps a '.' decimal separator in the command whatever the
                    // PC's locale.
                    error = Instrument.SendCommsRequest(string.Format(CultureInfo.InvariantCulture, _normalForceCommandTemplate, normalForce, _timeoutSeconds), 
                        CommsRequestFlags.NonQueued);

                    if (CheckStepCanContinue(error))
                    {
                        error = waitHandler.Wait();
                    }

                    // The command is resent and the wait repeated as long as the step can continue
                    // and the wait ended for a reason other than TimeExpired; an error or an
                    // expired timeout ends the loop.
                    do_continue = CheckStepCanContinue(error) &&
                                  waitHandler.TerminationReason != WaitTerminationReason.TimeExpired;
                }
                while (do_continue);
            }

            return error;
        }
        #endregion
    }
}

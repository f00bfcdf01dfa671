/*
 * Runs an auto-trim conditioning step. It can lock the motor, then sends the initial temperature,
 * moves to a first gap, captures an image, lowers the trimmer, captures a second image and moves
 * to a second gap, with optional relaxation waits along the way. Image capture is a handshake
 * between SaveImage on the step's thread and StoreImageIfRequired on the data path, through a
 * volatile flag and a manual reset event. The scalar handler seeds the fixed-gap parameters from
 * the current geometry when a gap mode switches to 1. The trail item raises the trimmer after the
 * experiment when the step asks for it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using MathNet.Numerics.RootFinding;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.AutoTrimmer;
using CalroVex.CommonComponents.InstrumentAR.Creep;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// Gap and relaxation settings are read from procedure scalars on each property access, so they
    /// reflect the parameter values at the moment they are used.
    /// </summary>
    internal class ConditioningAutoTrimStep : ConditioningSampleLoadStep
    {
        public override ProcedureType ProcedureType { get { return ProcedureType.AutoTrim; }  }
        /// <summary>
        /// Same value as the RampType of ConditioningAutoTrimTrailItem.
        /// </summary>
        public override int RampType => 31;

        /// <summary>
        /// Gap mode 0 takes the instrument's geometry gap plus its trim gap, and any other mode
        /// uses the stored Gap1 parameter; for example, a geometry gap of 1.0 and a trim gap of
        /// 0.05 give 1.05 in mode 0.
        /// </summary>
        public double Gap1 => GetIntParameter(RheologyScalarIds.ProcedureAutoTrimGapMode1) == 0
          ? Instrument.GeometryGap +
            Instrument.TrimGap
          : GetParameter(RheologyScalarIds.ProcedureAutoTrimGap1);

        /// <summary>
        /// Gap mode 0 moves to the instrument's geometry gap without the trim gap that Gap1 adds,
        /// and any other mode uses the stored Gap2 parameter.
        /// </summary>
        public double Gap2 => GetIntParameter(RheologyScalarIds.ProcedureAutoTrimGapMode2) == 0
          ? Instrument.GeometryGap
          : GetParameter(RheologyScalarIds.ProcedureAutoTrimGap2);

        public bool WaitForRelaxation1 => GetBoolParameter(RheologyScalarIds.ProcedureAutoTrimWaitForRelaxation1);

        public bool WaitForRelaxation2 => GetBoolParameter(RheologyScalarIds.ProcedureAutoTrimWaitForRelaxation2);

        /// <summary>
        /// Values follow declaration order, so an int parameter of 0 means AxialForce and 1 means
        /// Time.
        /// </summary>
        public enum RelaxiationMode { AxialForce, Time }

        /// <summary>
        /// Only Time selects a timed wait in PerformStepInstActions; every other value, including
        /// out-of-range integers, falls through to the normal force wait.
        /// </summary>
        public RelaxiationMode RelaxationMode2 => (RelaxiationMode)GetIntParameter(RheologyScalarIds.ProcedureAutoTrimRelaxationMode2);

        public int RelaxationTime1 => GetIntParameter(RheologyScalarIds.ProcedureAutoTrimRelaxationTime1);

        public int RelaxationTime2 => GetIntParameter(RheologyScalarIds.ProcedureAutoTrimRelaxationTime2);

        public double RelaxationNormalForce2 => GetParameter(RheologyScalarIds.ProcedureAutoTrimRelaxationAxialForce2);

        public bool MoveUpAfterProcedure => GetBoolParameter(RheologyScalarIds.ProcedureAutoTrimMoveUpAfterProcedure);

        public bool EnableMotorLock => GetBoolParameter(RheologyScalarIds.ProcedureAutoTrimEnableMotorLock);

        /// <summary>
        /// Guards Dispose so the reset event is disposed at most once.
        /// </summary>
        private volatile bool _alreadyDisposed;

        public ConditioningAutoTrimStep(IProcedure stepToRun, ArInstrument instrumentToUse) : base(stepToRun, instrumentToUse)
        {
        }

        public ConditioningAutoTrimStep()
        {
        }

        public ConditioningAutoTrimStep(IProcedure stepToRun) : base(stepToRun)
        {
        }

        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            // Base parameters are registered first, then each auto-trim scalar that the properties
            // above read is added to the procedure.
            base.InitializeParameters(procedure, instrument);
            AddScalar(procedure, RheologyScalarIds.ProcedureAutoTrimGap1, null);
            AddScalar(procedure, RheologyScalarIds.ProcedureAutoTrimWaitForRelaxation1, null);
            AddScalar(procedure, RheologyScalarIds.ProcedureAutoTrimGapMode1, null);
            AddScalar(procedure, RheologyScalarIds.ProcedureAutoTrimRelaxationTime1, null);
            AddScalar(procedure, RheologyScalarIds.ProcedureAutoTrimGap2, null);
            AddScalar(procedure, RheologyScalarIds.ProcedureAutoTrimWaitForRelaxation2, null);
            AddScalar(procedure, RheologyScalarIds.ProcedureAutoTrimGapMode2, null);
            AddScalar(procedure, RheologyScalarIds.ProcedureAutoTrimRelaxationTime2, null);
            AddScalar(procedure, RheologyScalarIds.ProcedureAutoTrimRelaxationAxialForce2, null);
            AddScalar(procedure, RheologyScalarIds.ProcedureAutoTrimRelaxationMode2, null);
            AddScalar(procedure, RheologyScalarIds.ProcedureAutoTrimMoveUpAfterProcedure, null);
            AddScalar(procedure, RheologyScalarIds.ProcedureAutoTrimEnableMotorLock, null);
        }

        /// <summary>
        /// Creates the results.
        /// </summary>
        protected override void CreateResults()
        {
            // Results must exist when images are saved even if data collection is off, because
            // image capture stores a data record and an image into them.
            if (DoCollectData || GetBoolParameter(RheologyScalarIds.ProcedureSaveImage))
            {
                CreateResultsRegardlessofDoCollectData();
            }
        }

        /// <summary>
        /// Tells the user and returns UserAbort when the auto trimmer cannot proceed, which stops
        /// InitializeParametersForRun before any trail item is added.
        /// </summary>
        private ActualCommsError CanAutoTrim()
        {
            if (AutoTrimmer.AutoTrimmer.CanAutoTrim(Instrument))
            {
                return ActualCommsError.NoError;
            }

            MainAppNotify.NotifyDialogWithRequest(
              NotificationLevel.SEVERE_ERROR_REQUIRING_INSTRUMENT_SUPPORT, // notification level
              (ushort)DialogRequestId.DialogMessage        // Request ID
              ,
              Resources.AutoTrimmerCanContinueState         // message
              , null                                       // exception
              , false                                      // do not close parent form
              , false                                      // dont show technical support 
            );
            return ActualCommsError.UserAbort;
        }
        
        /// <summary>
        /// Sends nothing up front; the initial temperature is sent inside PerformStepInstActions
        /// after the optional motor lock.
        /// </summary>
        protected override ActualCommsError SendInitialValues()
        {
            return ActualCommsError.NoError;
        }

        /// <summary> Performs the instrumment actions for the step. </summary>
        /// <returns> Returns an error if the actions fail. </returns>
        protected override ActualCommsError PerformStepInstActions()
        {
            var error = ActualCommsError.NoError;
            // Views are suppressed while zones are added during the trim sequence and restored in
            // the finally block, even if a stage throws.
            var resultsFileAr = ResultsFile as ResultsFileAr;
            if (resultsFileAr != null)
                resultsFileAr.SuppressViewsOnZoneAdded = true;

            try
            {
                // Motor lock uses the instrument state when that is supported, and otherwise holds
                // the motor by commanding zero velocity.
                if (EnableMotorLock)
                {
                    if (Instrument.SupportsInstrumentState)
                    {
                        error = Instrument.SetState(DhrInstrumentState.BearingLock);
                    }
                    else
                    {
                        error = Instrument.MotorControlInternal.SetVelocity(0, CommsRequestFlags.OperationImportant);
                    }
                }

                // Each later stage runs only if CheckStepCanContinue accepts the error so far, so
                // the first failure skips every stage after it while the finally block still runs.
                if (CheckStepCanContinue(error))
                    error = TemperatureRamp.SendInitialTemperature();

                if (CheckStepCanContinue(error))
                    error = SetGap(Gap1);

                if (CheckStepCanContinue(error))
                    if (WaitForRelaxation1)
                        error = WaitTime(RelaxationTime1);

                // First image, taken at Gap1 before the trimmer moves.
                if (CheckStepCanContinue(error))
                    SaveImage();

                if (CheckStepCanContinue(error))
                {
                    error = AutoTrimmer.AutoTrimmer.GoDownAndWait(Instrument, Resources.Trim, false);
                    // A failed descent is reported to the user here, and the same error then stops
                    // the remaining stages.
                    if (!CheckContinue(error))
                    {
                        MainAppNotify.NotifyDialog(
                            NotificationLevel.SEVERE_ERROR_REQUIRING_INSTRUMENT_SUPPORT, // notification level
                            (ushort)DialogRequestId.DialogMessage        // Request ID
                            ,
                            Resources.AutoTrimmerDidNotGoDown         // message
                            , null                                       // exception
                            , false                                      // do not close parent form
                            , false                                      // dont show technical support
                        );
                    }
                }

                if (CheckStepCanContinue(error))
                {
                    // Short pause before the second image, which is taken after the trimmer has
                    // gone down.
                    WaitTime(1);
                    SaveImage();
                }

                if (CheckStepCanContinue(error))
                    error = SetGap(Gap2);
                // A RelaxationMode2 of Time waits RelaxationTime2; otherwise the step waits until
                // the value it reads drops below RelaxationNormalForce2.
                if (CheckStepCanContinue(error))
                    if (WaitForRelaxation2)
                        error = RelaxationMode2 == RelaxiationMode.Time ? WaitTime(RelaxationTime2) : WaitForNormalForce(RelaxationNormalForce2);

            }
            finally
            {
                if (resultsFileAr != null)
                    resultsFileAr.SuppressViewsOnZoneAdded = false;
            }

            return error;
        }

        private ActualCommsError SetGap(double gap)
        {
            // A NaN gap skips the move and reports no error.
            if (!double.IsNaN(gap))
            {
                SendGapParameters gapToSend = new SendGapParameters(gap)
                {
                    WaitForGap = true
                };
                ShowStatusTextOnly(Resources.WaitForGap);
                Instrument.GapControlBackground.SendGapAndWait(ref gapToSend);

                // CannotRaiseHead is shown only when the move otherwise succeeded; either way the
                // returned error is FailReason.
                if (gapToSend.FailReason.IsNoError && gapToSend.CannotRaiseHead)
                {
                    TAMessageBox.ShowWithRequest(Resources.HeadCouldNotBeRaised);
                }
                return gapToSend.FailReason;
            }
            return ActualCommsError.NoError;
        }

        private ActualCommsError WaitForNormalForce(double requiredValue)
        {
            string loopText = Resources.WaitingForNormalForce;
            ShowStatusTextOnly(Resources.WaitingForNormalForce);
            // Reads the StatusCurrentValue scalar from the main bucket of the status pool, with
            // one retry per read.
            var request = new ScalarCommsRequest("READ NF" // debug text
              , CommsRequestFlags.OperationImportant // comms flags
              , Instrument // instrument
              , 1) // 1==retries
            {
                ScalarId = ScalarIds.StatusCurrentValue,
                Scalars = Instrument.StatusScalarPool.MainBucket
            };
            // LessThan ends the wait once the read value falls below requiredValue; the user may
            // override the wait, and the handler is disposed whatever Wait returns.
            var requiredhandler = new WaitValueRequiredFixed(request, requiredValue)
            {
                TestType = WaitValueTestType.LessThan 
            };

            using (WaitValueHandler handler = new WaitValueHandler(requiredhandler, loopText, AllowUserOverride.Yes, Instrument))
            {
                return handler.Wait();
            }
        }

        private ActualCommsError WaitTime(int timeToWait)
        {
            // The wait handler and the countdown display are both disposed when Wait returns, so
            // the display stops with the wait.
            using (WaitTimeHandler handler = new WaitTimeHandler(timeToWait, Resources.WaitingForTime, AllowUserOverride.Yes, Instrument))
            {
                using (TimeLeftDisplayHandler timeHandler = new TimeLeftDisplayHandler(this, DateTime.UtcNow, timeToWait))
                {
                    // The time-left display is set up for timeToWait before its handler starts
                    // counting from the UtcNow captured above.
                    InitializeTimeLeftDisplay(timeToWait);
                    timeHandler.Start();
                    return handler.Wait();
                }
            }
        }

        private void SaveImage()
        {
            // With ProcedureSaveImage off this returns at once and no image is captured.
            if (GetBoolParameter(RheologyScalarIds.ProcedureSaveImage))
            {
                // Raises the flag read by StoreImageIfRequired and
                // StoreSpecialDataWhenCollectDataNotSet, then blocks until StoreImageIfRequired
                // signals the event after handling the next point.
                _saveImage = true;
                _manualResetEvent.WaitOne();
                // The event is reset after waking so the next SaveImage call blocks again instead
                // of passing straight through.
                _manualResetEvent.Reset();
            }
        }
        
        /// <summary>
        /// Volatile because it is written here and read by the data storing methods while SaveImage
        /// is blocked waiting on the event.
        /// </summary>
        private volatile bool _saveImage = false;
        private ManualResetEvent _manualResetEvent = new ManualResetEvent(false);
        
        protected override void StoreSpecialDataWhenCollectDataNotSet(PtData record, ResultsMatrix results)
        {
          // With data collection off, a record is stored only for the point on which an image is
          // pending, so each saved image has its data row.
          if (_saveImage)
          {
            StoreData(record, results);
          }
        }
        
        
        
        /// <summary> Store images. </summary>
        /// <param name="pointNumber"> Number of points. </param>
        /// <param name="results">     The results. </param>
        protected override void StoreImageIfRequired(int pointNumber, ResultsMatrix results)
        {
            // The image is stored only when a run trail exists, but the flag is cleared and the
            // event set in either case, so SaveImage is released once this runs with the flag set.
            if (_saveImage && RunTrail != null)
            {
                Image capturedImage;
                StoreImage(pointNumber, results, out capturedImage);
            }
            if (_saveImage)
            {
                _saveImage = false;
                _manualResetEvent.Set();
            }

        }


        /// <summary>
        /// Initialize for run.
        /// </summary>
        /// <returns></returns>
        protected override ActualCommsError InitializeParametersForRun()
        {
            // The trimmer check runs first; a failure returns its error and skips both the trail
            // item and base initialisation.
            var error = CanAutoTrim();
            if (CheckStepCanContinue(error))
            {
                // The trail item raises the trimmer after the whole experiment and reaches the
                // instrument through this step.
                if (MoveUpAfterProcedure)
                    RunTrail.AddTrailItem(
                      new ConditioningAutoTrimTrailItem
                      {
                        ProcedureStep = this
                      });

                return base.InitializeParametersForRun();
            }

            return error;
        }

        protected override void Dispose(bool disposing)
        {
            // The reset event is disposed only once, while base disposal runs on every call.
            if (disposing && !_alreadyDisposed)
            {
                _manualResetEvent.Dispose();


                _alreadyDisposed = true;
            }

            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Keeps the auto-trim gap parameters in line with the current geometry when the gap mode
    /// scalars are edited.
    /// </summary>
    internal class ConditioningAutoTrimStepScalarHandler : StepScalarHandler
    {

        public ConditioningAutoTrimStepScalarHandler(ArProcedureScalarHandler handler)
            : base(handler)
        {
        }

        protected ConditioningAutoTrimStepScalarHandler()
        { }


        /// <summary>
        /// Procedures the scalar changed.
        /// </summary>
        /// <param name="scalarBucket">The scalar bucket.</param>
        /// <param name="scalarId">The scalar id.</param>
        /// <param name="scalarIndex">The scalar index.</param>
        public override void ProcedureScalarChanged(ScalarBucket scalarBucket, Guid scalarId, int scalarIndex)
        {
          // Only the two gap mode scalars are handled here; every change, these two included, is
          // then passed to the base handler.
          if (scalarId == RheologyScalarIds.ProcedureAutoTrimGapMode1)
          {
            HandleChangeToProcedureAutoTrimGapMode1(scalarBucket);
          }
          else if (scalarId == RheologyScalarIds.ProcedureAutoTrimGapMode2)
          {
            HandleChangeToProcedureAutoTrimGapMode2(scalarBucket);
          }
          base.ProcedureScalarChanged(scalarBucket, scalarId, scalarIndex);
        }

      private void HandleChangeToProcedureAutoTrimGapMode1(ScalarBucket scalarBucket)
        {
        // seed the gap with the gap of the current geometry
        var gapMode = scalarBucket[RheologyScalarIds.ProcedureAutoTrimGapMode1].GetInt();
        // Switching to mode 1 seeds Gap1 with the current geometry's gap plus trim gap, mirroring
        // the sum Gap1 computes in mode 0.
        if (gapMode == 1)
        {
            var geom = Handler.Instrument.GetCurrentGeometry() as ConeAndPlate;
            if (geom != null)
            {
                scalarBucket[RheologyScalarIds.ProcedureAutoTrimGap1].SetValue(geom.Gap +
                                                                               geom.TrimGap);
            }
            else
            {
                // Only cone-and-plate and parallel-plate geometries are seeded; for any other
                // geometry Gap1 keeps its stored value.
                var plate = Handler.Instrument.GetCurrentGeometry() as ParallelPlate;
                if (plate != null)
                {
                    scalarBucket[RheologyScalarIds.ProcedureAutoTrimGap1].SetValue(plate.Gap +
                                                                                   plate.TrimGap);
                }
            }
        }
        }
      
      private void HandleChangeToProcedureAutoTrimGapMode2(ScalarBucket scalarBucket)
      {
        // seed the gap with the gap of the current geometry
        var gapMode = scalarBucket[RheologyScalarIds.ProcedureAutoTrimGapMode2].GetInt();
        // Mode 1 seeds Gap2 with the current geometry's gap without any trim gap, matching how
        // Gap2 differs from Gap1 in mode 0.
        if (gapMode == 1)
        {
          IGeometry geom = Handler.Instrument.GetCurrentGeometry();
          scalarBucket[RheologyScalarIds.ProcedureAutoTrimGap2].SetValue(((RheologyGeometry)geom).Gap); 
        }
      }
    }



    /// <summary>
    /// Added to the run trail by InitializeParametersForRun when MoveUpAfterProcedure is set; every
    /// hook here returns without acting except AfterExperiement.
    /// </summary>
    internal class ConditioningAutoTrimTrailItem : IRunTrailItem
    {
      #region Implementation of IRunTrailItem

      public ProcedureType ProcedureType
      {
        get { return ProcedureType.AutoTrim; }
      }

      public int RampType
      {
        get { return 31; }
      }

      public int AccessoryType
      {
        // has to be in tot eh RunTrailItemType.Last and move after any condiionign
        // procedures that change the sample gap - not after procejdures that rely
        // upon a set gap position!!!!!!!
        get { return (int)RunTrailItemType.Last; }
      }

      public bool Enabled
      {
        get;
        set;
      }

      public bool AddVariablesIfRequired(IResultsZone zone, ProcedureStep procedureStep)
      {
        return false;
      }

      public List<DataConfigurationToVariable> GetAdditionalDataConfigurationVariables(DataConfigureSettings dataFlags, ProcedureStep step)
      {
        return new List<DataConfigurationToVariable>();
      }
      
      public ActualCommsError BeforeStep(ProcedureStep step)
      {
        return ActualCommsError.NoError;
      }

      public ActualCommsError AfterStep(ProcedureStep step)
      {
        return ActualCommsError.NoError;
      }

      public ActualCommsError AfterExperiement(IProcedure procedure)
      {
        // Uses the Instrument of ProcedureStep, so ProcedureStep must be set before the experiment
        // ends, as InitializeParametersForRun does.
        var error = AutoTrimmer.AutoTrimmer.GoUpAndWait(ProcedureStep.Instrument, Resources.Trim, false);
        return error;
      }
      
      #endregion

      #region Public Properties

      /// <summary>
      /// Set by the step that creates this item.
      /// </summary>
      public ConditioningAutoTrimStep ProcedureStep { get; set; }

      #endregion
    }
}

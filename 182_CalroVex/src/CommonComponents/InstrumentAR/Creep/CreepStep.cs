/*
 * Keeps a creep procedure's torque and stress scalars in step, and reads creep point data in the
 * background in one of two ways. CreepStepScalarHandler reacts to procedure creation, geometry
 * changes and torque edits by recomputing the pair from whichever member the controlled-stress
 * scalar selects. LocalCreepDataReader polls the instrument one point at a time, waiting between
 * points, and it can double that wait after a set number of points. PtBlockDataReader issues block
 * requests back to back and, when diagnostic signals are configured, adds a diagnostic request
 * that a one-second timer re-enables. Both readers run ReadPtData on the thread owned by
 * PtBackgroundDataReader. Both stop when EndDataCollection is set or a request fails, and they
 * keep the failing error in RequestError.
 */
using System;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using AccessoryDataPoint = CalroVex.CommonComponents.InstrumentAR.CommonStep.AccessoryDataPoint;
using Res = CalroVex.CommonComponents.InstrumentAR.Properties.Resources;

namespace CalroVex.CommonComponents.InstrumentAR.Creep
{
    /// <summary>
    /// Scalar handler for creep steps: every hook below ignores which scalar changed and recomputes
    /// from the controlled variable.
    /// </summary>
    internal class CreepStepScalarHandler : StepScalarHandler
    {
        #region constructors
        public CreepStepScalarHandler(ArProcedureScalarHandler handler) : base(handler)
        {
        }

        protected CreepStepScalarHandler()

        { }
        #endregion


        public override void ProcedureGeometryChanged(ScalarBucket scalarBucket)
        {
            UpdateControlledVariable(scalarBucket);
        }

        public override void ProcedureCreated(ScalarBucket scalarBucket)
        {
            // The torque/stress pair is reconciled before the base creation handling runs.
            UpdateControlledVariable(scalarBucket);
            base.ProcedureCreated(scalarBucket);
        }

        /// <summary>
        /// Both overloads ignore the changed scalar's id and index and always recompute from the
        /// variable chosen by the controlled-stress scalar.
        /// </summary>
        protected override void ProcedureTorqueValueChanged(Guid scalarId,
            GuidPair definition, int indexInDefinition, ScalarBucket scalarBucket)
        {
            UpdateControlledVariable(scalarBucket);
        }

        protected override void ProcedureTorqueValueChanged(Guid scalarId,
            GuidPair definition, int indexInDefinition, ScalarBucket scalarBucket, int scalarIndex)
        {
            UpdateControlledVariable(scalarBucket);
        }


        /// <summary>
        /// Reads the controlled-stress scalar as an integer cast to CreepVariable. Torque makes
        /// torque the source, and any other value, including one outside the enum, makes stress the
        /// source.
        /// </summary>
        private void UpdateControlledVariable(ScalarBucket scalarBucket)
        {
            CreepVariable variable =
                (CreepVariable)((SuperValue)scalarBucket[ARScalarIds.ARProcedureControlledStressVariable]).GetInt();
            if (variable == CreepVariable.Torque)
            {
                UpdateTorqueOrStressFrom(TorqueIndex.Torque, scalarBucket);
            }
            else
            {
                UpdateTorqueOrStressFrom(TorqueIndex.Stress, scalarBucket);
            }
        }

        /// <summary>
        /// The index tells the base TorqueValueChanged which member of the torque scalar set to
        /// derive the others from.
        /// </summary>
        private void UpdateTorqueOrStressFrom(TorqueIndex scalarIndex, ScalarBucket scalarBucket)
        {
            TorqueValueChanged(scalarIndex, ArProcedureScalarHandler.TorqueScalars, scalarBucket);
        }
    }

    /// <summary>
    /// Point-by-point reader: each point is an explicit request, followed by an optional accessory
    /// request, spaced by a wait that can grow.
    /// </summary>
    internal class LocalCreepDataReader : PtBackgroundDataReader
    {
        private readonly CreepStepBase _step;
        private readonly CreepExplicitRequest _request;

        #region constructors
        public LocalCreepDataReader(CreepStepBase step)
        {
            _step = step;
            // One request object, with no screen updates and the step's diagnostic signals, is
            // reused for every point read by ReadPtData.
            _request = new CreepExplicitRequest(CommsRequestFlags.NoScreenUpdate, step.Instrument,
                step.DiagnosticSignals);
            DataFlags = step.AccessoryDataConfigurationOnly;
            AccessoryDataPoint = new AccessoryDataPoint(step, step.Instrument);
        }

        protected LocalCreepDataReader()
        { }
        #endregion

        public AccessoryDataPoint AccessoryDataPoint { get; set; }

        public DataConfigureSettings DataFlags { get; set; }

        /// <summary>
        /// The accessory is only contacted when its data flags are non-zero; otherwise NoError is
        /// returned without any comms.
        /// </summary>
        public ActualCommsError SendInitialValues()
        {
            ActualCommsError error = ActualCommsError.NoError;

            if (AccessoryDataPoint.DataFlags != 0)
            {
                //we need to figure out what we are looking for.
                error = AccessoryDataPoint.SendInitialValues();
            }

            return error;
        }

        protected override void ReadPtData()
        {
            // Snapshots step settings once: later changes to start time, interval or adjust
            // settings on the step are not seen by a running loop.
            _request.StepStartTime = _step.StepStartTime;
            // Reference time for the first wait; after that it is taken from each point's reported
            // time.
            DateTime lastPointTime = DateTime.UtcNow;
            int counter = 0;

            double timeBetweenPoints = _step.InitialTimeBetweenPoints;
            int numberOfPointsBeforeAdjust = _step.NumberOfPointsBeforeAdjust;
            bool doAdjustTime = _step.DoAdjustTime;

            //added RequestError.IsNoError so that we stop collecting data if there is an error
            while (!EndDataCollection && RequestError.IsNoError)
            {
                WaitForPointTime(lastPointTime, timeBetweenPoints);
                // Checked again after the wait, because the wait can end early when the end event
                // is set or the step terminates.
                if (EndDataCollection == false && !_step.HasStepEnded)
                {
                    ActualCommsError error = _request.Request();

                    // The accessory is only queried after the main point request succeeded, so a
                    // failure in either ends collection on the same path.
                    if (error.IsNoError)
                    {
                        error = AccessoryDataPoint.Request();
                    }

                    // On failure the error is stored and the end flag set before returning, so the
                    // step and Stop see a finished reader.
                    if (!error.IsNoError)
                    {
                        RequestError = error;
                        System.Diagnostics.Trace.WriteLine("DataReadLocalSampling - failed");
                        EndDataCollection = true;
                        return;
                    }

                    // Accessory values go after the standard values. With StandardValuesCount 5
                    // and two accessory values, they land in slots 5 and 6.
                    if (AccessoryDataPoint.DataFlags != 0)
                    {
                        for (int accessoryIndex = 0; accessoryIndex < AccessoryDataPoint.Count; accessoryIndex++)
                        {
                            double value = AccessoryDataPoint.GetValue(accessoryIndex);

                            _request.DataRecord.SetValue(accessoryIndex + _request.DataRecord.StandardValuesCount, value);
                        }
                    }

                    AddData(_request.DataRecord);
                    // The next interval is measured from the instrument's point time, not from
                    // when processing finished.
                    lastPointTime = _request.PointTime;
                    // Interval doubling: with an initial 1 s and 10 points before adjust, points
                    // 1–10 are 1 s apart, the next 10 are 2 s apart, then 4 s, because the counter
                    // resets after each doubling.
                    if (doAdjustTime)
                    {
                        counter++;
                        if (counter >= numberOfPointsBeforeAdjust)
                        {
                            System.Diagnostics.Trace.WriteLine("Adjust time after " + numberOfPointsBeforeAdjust);
                            timeBetweenPoints *= 2;
                            counter = 0;
                        }
                    }

                }
                else
                {
                    // OnDataChanged is raised only when the step itself ended, not when collection
                    // was stopped from outside.
                    if (_step.HasStepEnded)
                    {
                        OnDataChanged();
                    }
                    return; //from here data collection completely stops.                   
                }
                // Yields the rest of the time slice between points.
                System.Threading.Thread.Sleep(0); //this will hopefully keep proper communication with the instrument
            }

        }

        /// <summary>
        /// Converts the interval from seconds to milliseconds. The end-collection event is attached
        /// so a Stop cuts the wait short. The wait gives no status updates, no time-to-go display
        /// and no user override.
        /// </summary>
        private void WaitForPointTime(DateTime lastPointTime, double timeBetweenPoints)
        {
            using (WaitTimeHandler waitHandler = new WaitTimeHandler(timeBetweenPoints * 1000, null, AllowUserOverride.No, _step.Instrument))
            {
                waitHandler.Event1 = EndDataCollectionEvent;
                waitHandler.StatusUpdateRequired = StatusDisplaySettingsUpdates.None;
                waitHandler.ShowTimeToGo = false;
                _step.WaitForTime(waitHandler, timeBetweenPoints * 1000, lastPointTime, StepTerminationTypes.All);
            }
        }
    }


    /// <summary>
    /// Block reader: the block request is driven in a tight loop, with temperature diagnostics
    /// throttled by a timer.
    /// </summary>
    internal class PtBlockDataReader : PtBackgroundDataReader
    {

        #region constructor
        public PtBlockDataReader(ProcedureStep step,
            DataConfigureSettings dataFlags = DataConfigureSettings.PtAll)
        {
            _request = new CreepBlockRequest(CommsRequestFlags.NoScreenUpdate, step.Instrument, this, dataFlags);
            // The diagnostic request and its one-second auto-reset timer exist only when
            // diagnostic signals are set. Without them the temperature properties return NaN.
            if (step.DiagnosticSignals != 0)
            {
                _diagnosticDataRequest = new DiagnosticDataRequest(CommsRequestFlags.NoScreenUpdate,
                    step.Instrument, step.DiagnosticSignals);
                _diagnositicDataRequestTimer = new System.Timers.Timer(1000.0);
                _diagnositicDataRequestTimer.AutoReset = true;
                _diagnositicDataRequestTimer.Elapsed += OnTimerElapsed;
            }
            _step = step;
            DataFlags = step.GetDataConfigurationSettings(dataFlags);
        }

        /// <summary>
        /// constructor is hidden as it is required for inherited types
        /// </summary>
        protected PtBlockDataReader()
        { }
        #endregion

        #region propeties
        private DataConfigureSettings DataFlags { get; set; }

        /// <summary>
        /// NaN means no diagnostic request was configured, not a failed reading.
        /// </summary>
        public override double UppHeatSinkTemperature
        {
            get
            {
                return _diagnosticDataRequest != null ? _diagnosticDataRequest.UppHeatSinkTemperature : double.NaN;
            }
        }

        public override double LppHeatSinkTemperature
        {
            get
            {
                return _diagnosticDataRequest != null ? _diagnosticDataRequest.LppHeatSinkTemperature : double.NaN;
            }
        }

        public override double CirculatorSetTemperature
        {
            get
            {
                return _diagnosticDataRequest != null ? _diagnosticDataRequest.CirculatorSetTemperature : double.NaN;
            }
        }

        public override double CirculatorTemperature
        {
            get
            {
                return _diagnosticDataRequest != null ? _diagnosticDataRequest.CirculatorTemperature : double.NaN;
            }
        }

        #endregion


        #region methods
        /// <summary>
        /// appends the 'doZeroDisplacement' argument to the 'baseCommand'.
        /// </summary>
        /// <param name="baseCommand">The base sample command to which the 'doZeroDisplacement'
        /// argument is appended.</param>
        /// <param name="doZeroDisplacement">Indicates whether to send the doZeroDisplacement parameter
        /// instructing the instrument to perform a zero point
        /// displacement before starting the data collection.</param>
        /// <returns>Returns the full command.</returns>
        [System.ComponentModel.Localizable(false)]
        public static string MakeSampleCommand([System.ComponentModel.Localizable(false)]string baseCommand,
            bool doZeroDisplacement)
        {
            // True appends " 0" and false appends " 1", so MakeSampleCommand("SAMPLEB", true)
            // gives "SAMPLEB 0".
            if (doZeroDisplacement)
            {
                return baseCommand + " 0";
            }
            else
            {
                return baseCommand + " 1";
            }
        }

        /// <summary>
        /// Builds the SAMPLEB command with the zero-displacement flag, then the three values, the
        /// first two each followed by a space by AppendValueForComms.
        /// </summary>
        public static string MakeSampleBCommand(bool doZeroDisplacement, int initialRate, int rateDividePoints, int extendDataSample)
        {
            System.Text.StringBuilder sample = new System.Text.StringBuilder();
            sample.Append(MakeSampleCommand("SAMPLEB", doZeroDisplacement));
            sample.Append(" ");
            CommsRequest.AppendValueForComms(initialRate, ' ', sample);
            CommsRequest.AppendValueForComms(rateDividePoints, ' ', sample);
            CommsRequest.AppendValueForComms(extendDataSample, sample);
            return sample.ToString();
        }
        #endregion

        /// <summary>
        /// Opens the data collection for the given length of time and then stops the data collection after processing all the
        /// data returned.
        /// </summary>
        protected override void ReadPtData()
        {
            //so gap value doesn't need to be read at every point
            IStepGapValue stepGapValue = _step as IStepGapValue;
            // The gap is read from the step once, before the loop, and held on the request.
            if (stepGapValue != null)
            {
                _request.GapValue = stepGapValue.GapValue;
            }
            if (_diagnositicDataRequestTimer != null)
                _diagnositicDataRequestTimer.Start();

            while (!EndDataCollection)
            {
                //slow down turbo response by polling slower for temperatures and sensors
                ActualCommsError error = ActualCommsError.NoError;
                // A diagnostic request is sent at most once per timer tick: the flag is cleared
                // here and set again every second by OnTimerElapsed, while block requests run on
                // every pass.
                if (_diagnosticDataRequest != null && _diagnosticDataRequestAllowed)
                {
                    error = _diagnosticDataRequest.Request();
                    _diagnosticDataRequestAllowed = false;
                }

                // The block request is skipped for this pass if the diagnostic request failed, and
                // that error then ends the loop.
                if (error.IsNoError)
                {
                    error = _request.Request();
                }

                if (!error.IsNoError)
                {
                    RequestError = error;
                    EndDataCollection = true;
                    // A break rather than a return, so the timer below is still stopped on
                    // failure.
                    break;
                }
            }
            if (_diagnositicDataRequestTimer != null)
                _diagnositicDataRequestTimer.Stop();
        }

        /// <summary>
        /// Starts true so the first pass fetches diagnostics without waiting a second. It is
        /// written from the timer's thread and read on the data thread.
        /// </summary>
        private bool _diagnosticDataRequestAllowed = true;

        void OnTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            _diagnosticDataRequestAllowed = true;
        }

        #region private fields

        private readonly ProcedureStep _step;
        private readonly CreepBlockRequest _request;

        private readonly DiagnosticDataRequest _diagnosticDataRequest;

        private readonly System.Timers.Timer _diagnositicDataRequestTimer;
        private bool _alreadyDisposed = false;
        #endregion


        /// <summary>
        /// Unhooks and disposes the timer once; repeat calls only reach the base Dispose, which is
        /// always called.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !_alreadyDisposed)
            {
                if (_diagnositicDataRequestTimer != null)
                {
                    _diagnositicDataRequestTimer.Elapsed -= OnTimerElapsed;
                    _diagnositicDataRequestTimer.Dispose();
                }
                _alreadyDisposed = true;
            }
            base.Dispose(disposing);
        }

    }



}

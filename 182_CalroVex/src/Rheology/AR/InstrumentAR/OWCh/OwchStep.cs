/*
 * Runs a frequency-swept (chirp) oscillation step. For each chirp it configures the chirp, relaxes
 * the sample, waits a baseline time, applies the chirp and records time, position, torque,
 * temperature, gap and normal force to a tab-separated raw file through a background sampling
 * task. It then reads that file back and turns it into oscillatory torque, displacement, velocity
 * and raw phase per frequency by Fourier analysis. PerformStep picks a temperature sweep, a single
 * chirp or repeated chirps until a time limit, and every path runs chirps through PerformSingle.
 * PerformSingle stores one control-frequency point in _controlMatrix at once and leaves full
 * result processing to a background task. The next chirp awaits that task, or PerformStep's
 * finally block does. InitializeParametersForRun must run before PerformStep because it creates
 * _controlMatrix, and PostPerformStep disposes it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Threading;
using System.Threading.Tasks;
using MathNet.Numerics;
using MathNet.Numerics.IntegralTransforms;
using MathNet.Numerics.Integration;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.InstrumentAR.OtherSteps;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.AR.ArTransientExtended;
using CalroVex.Rheology.AR.InstrumentAR.Interfaces;
using CalroVex.Utils;
using CalroVex.InstrumentARComms;

using WinFormUi = System.Windows.Forms;

using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.VideoCapture;

namespace CalroVex.Rheology.AR.InstrumentAR.OWCh
{
    /// <summary>
    /// Also exposes temperature-ramp information through ITemperatureControlStep, so callers can
    /// tell whether this step sweeps temperature and which scalar sets its temperature inheritance.
    /// </summary>
    internal sealed class OwchStep : ProcedureStep, ITemperatureControlStep
    {
        /// <summary>
        /// Enumerates FT filter types.
        /// </summary>
        private enum FilterType
        {
            /// <summary>
            /// None makes FT use a plain DFT with the supplied normalization; Tukey and Gabor make
            /// FT build a window around each analysis frequency with the matching window generator.
            /// </summary>
            None,
            Tukey,
            Gabor
        }

        /// <summary>
        /// Variables reported as this step's real-time variables through the RealTimeVariables
        /// override.
        /// </summary>
        private static readonly Guid[] LocalRealTimeVariables =
        {
            VariableConstants.ZoneTimeSeconds,
            VariableConstants.Temperature,
            VariableConstants.ShearStress,
            VariableConstants.Strain,
            VariableConstants.NormalForce,
            VariableConstants.Gap,
        };

        /// <summary>
        /// Message id for the info notification that reports each chirp's signed amplitude before
        /// the chirp starts.
        /// </summary>
        private const ushort ChirpAmplitudeMessageId = 1234;

        private readonly double _chirpMinFrequency;
        private readonly double _chirpMaxFrequency;
        private readonly double _fmaxTime;
        /// <summary>
        /// Seconds of slack added to the sampling timeout so that data collection is not cancelled
        /// right at the nominal end of chirp plus baseline.
        /// </summary>
        private readonly double _paddingAfterChirpDuration = 10;
        /// <summary>
        /// Width and range factors handed only to the Gabor window generator; the Tukey generator
        /// receives the width factor from the scalar pool instead.
        /// </summary>
        private readonly double _gaborWindowWidthFactor = 1.68;
        private readonly double _gaborWindowRangeFactor = 3;
        /// <summary>
        /// Maximum window point count passed to both window generators; it is set to the largest
        /// int value.
        /// </summary>
        private readonly int _gaborWindowMaxPointCount = int.MaxValue;
        private readonly Chirp _chirp;
        private readonly double _chirpDuration;
        /// <summary>
        /// Timeout in milliseconds for the CancellationTokenSource that bounds each chirp's
        /// background data collection in PerformChirp.
        /// </summary>
        private readonly int _chirpDataCollectionMsMax;
        private readonly double _controlFrequency;
        private readonly double _baselineTimeSec;
        private readonly double _temperatureIncrement;
        /// <summary>
        /// Passed to the data collector as its sampleRate argument.
        /// </summary>
        private readonly int _sampleRateDivider;
        /// <summary>
        /// When true, odd-numbered chirps (1, 3, 5, ...) are driven with the amplitude negated in
        /// PerformChirp.
        /// </summary>
        private readonly bool _phaseAlternation;
        private readonly double _relaxationTime;
        /// <summary>
        /// Brings the sample to rest before each chirp and restores axial force control in
        /// PostPerformStep; the concrete type depends on the relaxation motor mode.
        /// </summary>
        private readonly OwchRelaxationHandler _relaxationHandler;
        
        private readonly bool _torqueControl;
        /// <summary>
        /// Returns the stress constant divided by the strain constant of the geometry at a given
        /// gap; GetControlSampleStiffness divides G* by it.
        /// </summary>
        private readonly Func<double, double> _getGeometryFactor;
        private const double DefaultTukeyWindowWidthFactor = 1;
        private readonly FilterType _resultsFilterType;
        private readonly double _tukeyWindowWidthFactor = DefaultTukeyWindowWidthFactor;
        private readonly bool _useStrainRate;
        private readonly FrequencyRamp _frequencyRamp; // null when using fft
        /// <summary>
        /// Both flags are set from the acquisition mode scalar and decide which result zones
        /// ProcessChirpData creates.
        /// </summary>
        private readonly bool _saveTransientData;
        private readonly bool _saveCorrelatedData;
        private readonly bool _saveImage;
        private readonly TemperatureRampBase _temperatureRamp;
        private readonly TemperatureControlType _temperatureControlType;

        /// <summary>
        /// Columns per raw-data row: time, position, torque, chirp marker, temperature, gap and
        /// normal force. A shorter row stops the read.
        /// </summary>
        private const int RawSignalCount = 7;

        /// <summary>
        /// Working copy of the results file, holding the zone into which each chirp's single
        /// control-frequency point is written.
        /// </summary>
        private IResultsFile _resultsAtControlFrequency;
        /// <summary>
        /// Matrix of that zone. Point index n holds chirp n's control values, which the GetControl
        /// methods and the termination checks read.
        /// </summary>
        private ResultsMatrix _controlMatrix;


        #region Public Properties & Methods
        public override ProcedureType ProcedureType => ProcedureType.ControlledOscillationStep;
        public override int RampType => ProcedureRampTypes.InternalOscStepRamp;
        public override Guid[] RealTimeVariables => LocalRealTimeVariables;
        public override int DataRampType => ProcedureRampTypes.StandardAnalysisRamp;
        public override Guid StepTerminationBoundsCheckVariableId => GetGuidParameter(ARScalarIds.ARProcedureOscTerminationVariable);
        public override Guid StepTerminationEquilibriumVariableId => GetGuidParameter(ARScalarIds.ARProcedureOscEquilibriumVariable);
        public double ControlFrequency => _controlFrequency;
        

        public OwchStep(IProcedure stepToRun) : base(stepToRun)
        {
        }

        public OwchStep()
        {
        }

        /// <summary>
        /// Reads every run setting from the procedure's scalar pool. The geometry must already be
        /// set on the instrument, because its clone is captured here.
        /// </summary>
        public OwchStep(IProcedure stepToRun, ArInstrument instrumentToUse) : base(stepToRun, instrumentToUse)
        {
            ScalarPool scalars = stepToRun.ScalarPool;
            //ArProcedureOscillationControlled scalar is used as Lower Level. It has the same number of values as the ControlledOscillationVariableNoStrainRate enum,
            //and is a superset of ArProcedureOscControlled (Higher Level scalar)             
            var oscControl = (ControlledOscillationVariableNoStrainRate) scalars[ARScalarIds.ARProcedureOscillationControlledVariable].GetInt();
            // Stress and torque control select the stress-controlled chirp and set _torqueControl.
            // That flag makes the Fourier methods end the analysed range at the last-but-one
            // sample instead of the second chirp marker.
            if (oscControl == ControlledOscillationVariableNoStrainRate.Stress ||
                oscControl == ControlledOscillationVariableNoStrainRate.Torque)
            {
                _chirp = new StressControlledChirp(this);
                _torqueControl = true;
            }
            else
            {
                _chirp = new StrainControlledChirp(this);
                _torqueControl = false;
            }

            // Frequency range, duration, time at the top frequency and control frequency all come
            // from the chosen chirp object. They are cached because the analysis reads them for
            // every point.
            _chirpMinFrequency = _chirp.ChirpMinFrequency;
            _chirpMaxFrequency = _chirp.ChirpMaxFrequency;
            _chirpDuration = _chirp.ChirpDuration;
            _fmaxTime = _chirp.FmaxTime;
            _controlFrequency = _chirp.ControlFrequency;
            _baselineTimeSec = scalars[RheologyScalarIds.ProcedureWaitingTime].GetDouble();
            _chirpDataCollectionMsMax = (int)((_chirpDuration + _baselineTimeSec*2 +_paddingAfterChirpDuration) * 1000);

            // The GStarRe flag and the maintain-axial-force setting go to both handler types.
            bool isGStarRe = (ShearRelaxationType)scalars[ARScalarIds.ARProcedureShearRelaxationType].GetInt() ==
                             ShearRelaxationType.GStarRe;
            _relaxationTime = scalars[ARScalarIds.ARProcedureShearRelaxationTime].GetDouble();
            // Angular-velocity motor mode uses the zero-velocity handler with a torque tolerance.
            // Any other mode uses the zero-torque handler with an angular velocity tolerance, and
            // that handler also receives the baseline time.
            if (scalars[ARScalarIds.ARProcedureShearRelaxationMotorMode].GetInt() ==
                (int)ShearRelaxationType.AngularVelocity)
            {
                _relaxationHandler =  new OwchRelaxationZeroVelocityHandler(
                    _relaxationTime,
                    scalars[ARScalarIds.ARProcedureShearRelaxationTorqueTolerance].GetDouble(),
                    isGStarRe,
                    scalars[ARScalarIds.ARProcedureMaintainAxialForce].GetBool()
                );
            }
            else
            {
                _relaxationHandler = new OwchRelaxationZeroTorqueHandler(
                    _relaxationTime,
                    scalars[ARScalarIds.ARProcedureShearRelaxationAngularVelocityTolerance].GetDouble(),
                    isGStarRe,
                    scalars[ARScalarIds.ARProcedureMaintainAxialForce].GetBool(),
                    _baselineTimeSec
                );
            }


            // The final timeout covers chirp, two baselines, padding and relaxation. Example:
            // chirp 60 s, baseline 5 s, padding 10 s, relaxation 20 s gives (60 + 10 + 10 + 20) ×
            // 1000 = 100000 ms.
            _chirpDataCollectionMsMax = (int)((_chirpDuration + _baselineTimeSec * 2 + _paddingAfterChirpDuration +
                _relaxationTime) * 1000);
            // The lambda captures the object returned by Clone here, so later gap lookups use the
            // geometry as it was at construction.
            var geometry = (RheologyGeometry)instrumentToUse.CurrentGeometry.Clone();
            _getGeometryFactor = (gap) =>
            {
                var factors = geometry.GetFactors(RheologyScalarIds.Gap, gap);
                return factors[RheologyScalarIds.StressConstant].GetDouble() / factors[RheologyScalarIds.StrainConstant].GetDouble();
            };
            // A correlation variable value of 1 selects strain-rate correlation; any other value
            // correlates against displacement.
            _useStrainRate = scalars[RheologyScalarIds.ProcedureOwchCorrelationVariable].GetInt() == 1;
            _sampleRateDivider = scalars[ARScalarIds.ArProcedureArbyWaveRateDivider].GetInt();

            // Acquisition mode 0 saves only correlated data, 1 saves only transient raw data, and
            // any other value saves both.
            int saveTypes = scalars[RheologyScalarIds.ProcedureOscAcqMode].GetInt();
            _saveTransientData = saveTypes != 0;
            _saveCorrelatedData = saveTypes != 1;
            _saveImage = scalars[RheologyScalarIds.ProcedureSaveImage].GetBool();
            // Step becomes SingleTemperatureForSweep and Ramp becomes TemperatureRamp; every other
            // value falls back to SingleTemperature. MaxTime casts to TemperatureRamp in the Ramp
            // case and depends on this mapping.
            _temperatureControlType = (TemperatureControlType) scalars[RheologyScalarIds.ProcedureMultiwaveType].GetInt();
            switch (_temperatureControlType)
            {
                case TemperatureControlType.Step:
                    _temperatureRamp = new SingleTemperatureForSweep(this);
                    break;
                case TemperatureControlType.Ramp:
                    _temperatureRamp = new TemperatureRamp(this);
                    break;
                case TemperatureControlType.Isothermal:
                    _temperatureRamp = new SingleTemperature(this);
                    break;
                default:
                    _temperatureRamp = new SingleTemperature(this);
                    break;
            }

            // Magnitude of the temperature change between chirps in a temperature sweep.
            // PerformTemperatureSweep applies the sign from the sweep direction.
            _temperatureIncrement = scalars[RheologyScalarIds.ProcedureTemperatureSteps].GetDouble();


            FrequencyRampType frequencyRampType = (FrequencyRampType)scalars[RheologyScalarIds.ProcedureFrequencyTypeSelect].GetInt();
            // Ramp types at or after OneWave leave _frequencyRamp null, which selects the FFT path
            // in ProcessChirpData. Earlier types analyse the discrete frequencies of a
            // FrequencyRamp with the DFT path.
            if (frequencyRampType >= FrequencyRampType.OneWave)
            {
                _frequencyRamp = null;
            }
            else
            {
                _frequencyRamp = new FrequencyRamp(frequencyRampType, this);
            }

            _phaseAlternation = scalars[RheologyScalarIds.ProcedurePhaseAlternation].GetBool();

            // FT windowing applies only to the correlated results, where it selects a Tukey
            // window. The control-frequency point always uses a Gabor window (see
            // CalcControlValues).
            if (scalars[ARScalarIds.ARProcedureOwchApplyFTWindowing].GetBool())
            {
                _resultsFilterType = FilterType.Tukey;
                var desiredTukeyWindowFactor = scalars[ARScalarIds.ARProcedureOwchFTTukeyWindowFactor].GetDouble();
                // A non-positive factor falls back to the default of 1. For example, 0 becomes 1
                // and 0.5 stays 0.5.
                _tukeyWindowWidthFactor = desiredTukeyWindowFactor > 0
                    ? desiredTukeyWindowFactor
                    : DefaultTukeyWindowWidthFactor;
            }
            else
            {
                _resultsFilterType = FilterType.None;
            }
        }

        /// <summary>
        /// A ramp step is bounded by the ramp's total duration and an isothermal step by Duration.
        /// Everything else returns -1, meaning no time limit: PerformIsoTherm then runs one chirp,
        /// the time-left display is skipped, and WaitForTime shows its own countdown.
        /// </summary>
        public override double MaxTime
        {
            get
            {
                switch (_temperatureControlType)
                {
                    case TemperatureControlType.Ramp:
                        {
                            var ramp = (TemperatureRamp)_temperatureRamp;
                            return ramp.GetTotalDuration();
                        }
     
                    case TemperatureControlType.Isothermal:
                        return Duration;
                }

                return -1;
            }
        }

        public bool IsTemperatureRampStep => _temperatureControlType == TemperatureControlType.Ramp ||
                                             _temperatureControlType == TemperatureControlType.Step;

        /// <summary>
        /// Ramp and step sweeps read inheritance from the instrument-specific scalar; other types
        /// read it from the general rheology scalar.
        /// </summary>
        public TemperatureInherit TemperatureInherit => (TemperatureInherit) (IsTemperatureRampStep
            ? GetIntParameter(ARScalarIds.ARProcedureInheritTemperature)
            : GetIntParameter(RheologyScalarIds.ProcedureInheritTemperature));

        /// <summary>
        /// The step reports a single point regardless of the decades requested.
        /// </summary>
        public override int GetActualPointCount(FullDecade fullDecades)
        {
            return 1;
        }

        public override double GetMaxTemperature()
        {
            return _temperatureRamp.GetMaxTemperature();
        }

        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            // Each AddScalar registers a frequency-related scalar for this procedure on the given
            // instrument before the termination scalars are added.
            AddScalar(procedure, RheologyScalarIds.ProcedureFrequencyType, instrument);

            AddScalar(procedure, RheologyScalarIds.ProcedureFrequency, instrument);
            AddScalar(procedure, RheologyScalarIds.ProcedureEndFrequency, instrument);

            AddScalar(procedure, RheologyScalarIds.ProcedureAngularFrequency, instrument);
            AddScalar(procedure, RheologyScalarIds.ProcedureEndAngularFrequency, instrument);

            AddScalar(procedure, RheologyScalarIds.ProcedureFrequencyPointsPerDecade, instrument);

            AddScalar(procedure, RheologyScalarIds.ProcedureFrequencyLinearPointCountType, instrument);
            AddScalar(procedure, RheologyScalarIds.ProcedureFrequencyIncrement, instrument);
            AddScalar(procedure, RheologyScalarIds.ProcedureAngularFrequencyIncrement, instrument);
            AddScalar(procedure, RheologyScalarIds.ProcedureFrequencyNumberOfPoints, instrument);
            AddScalar(procedure, RheologyScalarIds.ProcedureDiscreteAngularFrequencies, instrument);
            AddScalar(procedure, RheologyScalarIds.ProcedureDiscreteFrequencies, instrument);
            // Registers the lists and selected variables for bounds and equilibrium termination,
            // plus the repeat variable list.
            AddStepTerminationScalars(procedure, 
                ARScalarIds.ARProcedureOscTerminationVariables, ARScalarIds.ARProcedureOscTerminationVariable,
                ARScalarIds.ARProcedureOscEquilibriumVariables, ARScalarIds.ARProcedureOscEquilibriumVariable,
                StepRepeatVariableListId, ARScalarIds.ARProcedureRepeatScalarId
            );
            // Initialize derived parameters after the string scalars
            InitializeDerivedParameters(procedure, instrument);
        }

        /// <summary>
        /// Warns when an FFT-based ramp type has a baseline time longer than the chirp itself. The
        /// warning text is added once even if several steps raise it.
        /// </summary>
        public override void CheckParametersWarning(ref List<string> paramWarnings)
        {
            if(!IsStepDisabled)
            {
                var freqType = (FrequencyRampType)Scalars[RheologyScalarIds.ProcedureFrequencyTypeSelect].GetInt();
                if (freqType >= FrequencyRampType.OneWave && _baselineTimeSec > _chirpDuration)
                {
                    var warning = Resources.OwchStepFFTBaselineTimeWarning;
                    if(!paramWarnings.Contains(warning))
                        paramWarnings.Add(warning);
                }
            }
        }

        /// <summary>
        /// Calls the step's scalar handler as though each listed scalar had changed, passing 0 each
        /// time, so values derived from them are computed for a freshly created procedure.
        /// </summary>
        private void InitializeDerivedParameters(IProcedure procedure, ArInstrument instrument)
        {
            var handler = new OwchStepScalarHandler(instrument.ProcedureScalarHandler);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket,
                RheologyScalarIds.ProcedureOscillatoryDisplacement, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket,
                RheologyScalarIds.ProcedureOscillatoryTorque, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket,
                RheologyScalarIds.ProcedureAngularVelocity, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket,
                RheologyScalarIds.ProcedureFrequency, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket,
                RheologyScalarIds.ProcedureEndFrequency, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket,
                ARScalarIds.ARProcedureOscTerminationVariables, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket,
                ARScalarIds.ARProcedureOscEquilibriumVariables, 0);
        }

        protected override CommsReply<double> GetRequiredTemperature()
        {
            return _temperatureRamp.GetRequiredTemperature();
        }

        protected override ActualCommsError InitializeParametersForRun()
        {
            // FT filtering will occur in this file
            _resultsAtControlFrequency = (IResultsFile) ((ICloneable) ResultsFile).Clone();
            // Inserts the zone for control-frequency points at index 0 of the copied results file
            // and records the correlation mode on it. Nothing here is written to the step's
            // visible results.
            var zone = _resultsAtControlFrequency.InsertZone(0, ProcedureType.ControlledOscillationStep,
                1, global::CalroVex.CommonComponents.ResultsHandler.ResultsFile.AddDefaultVariables.OscillatorySweep, FromExperiment.No, false, false, false, false);
            zone.ScalarPool.MainBucket[RheologyScalarIds.ProcedureOwchCorrelationVariable].SetValue(_useStrainRate);

            // Kept so termination checks and the GetControl methods can reach the control points
            // without looking up the zone again.
            _controlMatrix = zone.Matrix;

            UpdateStepTerminationType();

            return ActualCommsError.NoError;
        }

        /// <summary>
        /// CheckContinue runs once before anything is sent so that the step can end before any
        /// instrument command.
        /// </summary>
        protected override ActualCommsError SendInitialValues()
        {

            ActualCommsError failReason = ActualCommsError.NoError;
            if (!CheckContinue(failReason))
                return failReason;


            // The initial temperature must be sent before the chirp waveform, and a failure stops
            // before the waveform is sent.
            failReason = _temperatureRamp.SendInitialTemperature();
            if (!CheckContinue(failReason))
                return failReason;

            // The waveform's result becomes the step's initial-values result.
            return _chirp.SendWaveForm(Instrument);
        }

        /// <summary>
        /// Returns the first failure that stopped the chirps. For a temperature ramp, the reply to
        /// RAMPABORT is returned instead.
        /// </summary>
        protected override ActualCommsError PerformStep()
        {
            StoreStartTime();
            // Tracks the background processing of the most recent chirp so it can be awaited
            // before the next chirp's results and before the step finishes.
            Task lastDataProcessing = Task.CompletedTask;
            ActualCommsError failReason = ActualCommsError.NoError;

            // create a synchroneous comm channel
            try
            {

                // A separate connection to the instrument's IP address, used by the data collector
                // and closed when all chirps are done.
                using (var simpleArComms = new SimpleArComms(Instrument.Comms.IPAddress.ToString()))
                {
                    if (MaxTime > 0.0)
                    {
                        // Frequency sweep with time limit or combined temperature and frequency sweep
                        InitializeTimeLeftDisplay();
                    }

                    // Step runs a temperature sweep and SingleTemperature runs one chirp. Ramp,
                    // Isothermal and any other value repeat chirps for MaxTime seconds, which for
                    // -1 means exactly one chirp.
                    switch (_temperatureControlType)
                    {
                        case TemperatureControlType.Step:
                            (failReason, lastDataProcessing) = PerformTemperatureSweep(simpleArComms);
                            break;
                        case TemperatureControlType.SingleTemperature:
                            double GapSetting = Instrument.GapControl.CurrentGap.GapForConversion;
                            (failReason, lastDataProcessing) = PerformSingle(simpleArComms, 0, lastDataProcessing);
                            break;
                        default:
                            (failReason, lastDataProcessing) = PerformIsoTherm(simpleArComms, MaxTime);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Not an instrument error. Even if something goes wrong will terminate
                // gracefuly. We just send a critical message
                MainAppNotify.NotifyDialog(global::CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                    MessageIds.RheometerAlert, ex.Message);
                // Any exception is reported to the user and treated as a user abort, so the
                // finally block still restores the instrument.
                failReason = ActualCommsError.UserAbort;
            }
            finally
            {
                // Waits for the last chirp's result processing so that its zones exist before the
                // termination reason is copied to the last zone.
                if (!lastDataProcessing.IsCompleted)
                    lastDataProcessing.Wait();

                // The chirp configuration is restored on every exit path, including after
                // exceptions.
                CopyTerminationReasonToLastZone(DetermineTerminationReason(failReason));
                _chirp.RestoreConfiguration(Instrument);
                if (_temperatureControlType == TemperatureControlType.Ramp)
                {
                    // Abort the temperature ramp
                    failReason = Instrument.SendCommsRequest("RAMPABORT");
                }
            }

            return failReason;
        }

        /// <summary>
        /// Blocks on PerformChirp, which returns only after sampling and the previous chirp's
        /// processing have finished. On failure it returns a completed task and no control point is
        /// added.
        /// </summary>
        private (ActualCommsError failReason, Task lastDataProcessing) PerformSingle(SimpleArComms simpleArComms, int chirpNumber, Task lastDataProcessing)
        {
            string rawDataFileName = GenerateRawDataFileName(chirpNumber);
            var (failReason, zoneStartTime, imageAttachment) = PerformChirp(simpleArComms, _chirp, chirpNumber, rawDataFileName, lastDataProcessing).GetAwaiter().GetResult();
            if (!CheckContinue(failReason))
                return (failReason, Task.CompletedTask);
            // Calculate the values derived from the chirp without waiting to process the remaining data
            // This way we can start preparing for the next temperature for which this procedure was repeatedly called
            CalcControlValues(rawDataFileName);
            // CalcControlValues must read the raw file before this task starts, because
            // ProcessChirpData may delete the file. The control point is therefore available for
            // termination checks while the full analysis runs in the background.
            return (failReason, Task.Run(() => ProcessChirpData(rawDataFileName, zoneStartTime, imageAttachment)));
        }

        /// <summary>
        /// Repeats chirps until a chirp fails, a termination condition is met, or durationSec has
        /// elapsed since the ramp start, checked after each chirp. The loop always runs at least
        /// one chirp.
        /// </summary>
        private (ActualCommsError failReason, Task lastDataProcessing) PerformIsoTherm(SimpleArComms simpleArComms, double durationSec)
        {
            int chirpNumber = 0;
            ActualCommsError failReason;
            Task lastDataProcessing = Task.CompletedTask;


            // Elapsed time is measured from the step start unless a delayed ramp is started below,
            // in which case the clock restarts at that moment.
            var rampStartTime = StepStartTime;
            do
            {
                (failReason, lastDataProcessing) = PerformSingle(simpleArComms, chirpNumber, lastDataProcessing);
                chirpNumber++;

                CheckStepEnded(TerminationValue.FromMatrix, StepTerminationTypes.All, _controlMatrix);
                // Only after the first successful chirp, and only for a TemperatureRamp with
                // DelayRampStart, the ramp is started, so the first chirp is measured before the
                // temperature begins to move.
                if (chirpNumber == 1 && failReason.IsNoError && !HasStepEnded &&
                    _temperatureRamp is TemperatureRamp ramp && ramp.DelayRampStart)
                {
                    failReason = ramp.StartRamp();
                    rampStartTime = DateTime.UtcNow;
                }

            } while (CheckContinue(failReason) && !HasStepEnded && DateTime.UtcNow - rampStartTime < TimeSpan.FromSeconds(durationSec));
            

            return (failReason, lastDataProcessing);
        }

        /// <summary>
        /// Steps from the initial temperature toward the end temperature by the increment, running
        /// one chirp per temperature. Example: start 20, end 50, increment 10 runs chirps at 20,
        /// 30, 40 and 50, then 60 fails the end test.
        /// </summary>
        private (ActualCommsError, Task lastDataProcessing) PerformTemperatureSweep(SimpleArComms simpleArComms)
        {
            double currentTemp = _temperatureRamp.InitialTemperature;
            double endTemp = GetParameter(RheologyScalarIds.ProcedureEndTemperature);
            // The sign of the step follows the sweep direction, so a falling sweep subtracts the
            // increment and stops once the temperature goes below the end value.
            double tempStep = currentTemp < endTemp ? _temperatureIncrement : -_temperatureIncrement;
            ActualCommsError failReason;
            int chirpNumber = 0;
            Task lastDataProcessing = Task.CompletedTask;
            // Each iteration sets and soaks the temperature, runs a chirp, then checks termination
            // against the control matrix that the chirp just extended.
            do
            {
                failReason = _temperatureRamp.SendTemperature(currentTemp, DoWaitForTemperature, SoakTime);
                if (!CheckContinue(failReason))
                    break;

                (failReason, lastDataProcessing) = PerformSingle(simpleArComms, chirpNumber, lastDataProcessing);
                if(!CheckContinue(failReason))
                    break;

                currentTemp += tempStep;
                chirpNumber++;
                // Check user termination + freq sweep at this temp termination condition + total sweep termination condition
                CheckStepEnded(TerminationValue.FromMatrix, StepTerminationTypes.All, _controlMatrix);
            } while (!HasStepEnded && (tempStep > 0 ? currentTemp <= endTemp : currentTemp >= endTemp));

            return (failReason, lastDataProcessing);
        }

        /// <summary>
        /// Order: configure, start sampling, relax, prepare chirp, wait baseline, read amplitude,
        /// start chirp, wait chirp plus baseline. Every exit after sampling starts cancels or
        /// awaits the sampling task and the previous chirp's processing before returning.
        /// </summary>
        private async ValueTask<(ActualCommsError failReason, DateTime zoneStartTime, Attachment imageAttachment)> PerformChirp(SimpleArComms simpleArComms, Chirp chirp,
            int chirpNumber, string rawDataFileName, Task lastDataProcessing)
        {
            // The chirp is configured before sampling starts, and a failure returns without
            // creating any sampling task.
            ActualCommsError failReason = _chirp.ConfigureChirp(Instrument, chirpNumber);
            if (!CheckContinue(failReason))
                return (failReason, DateTime.UtcNow, null);
            // The collector signals this event once sampling has started; the wait below gives up
            // after one second and continues regardless.
            using (var dataCollectionStartedEvent = new ManualResetEventSlim(false))
            {
                var extendedSignalsProvider = new ExtendedSignalsProvider(Instrument);
                var zoneStartTime = DateTime.UtcNow;
                try
                {
                    // The token cancels sampling after _chirpDataCollectionMsMax milliseconds even
                    // if the chirp never finishes, so the collector cannot run indefinitely.
                    using (var cts = new CancellationTokenSource(_chirpDataCollectionMsMax))
                    {
                        // Create a Data Sampling task
                        var dataCollectionTask = Task.Run(() => DataCollectorExtended.CollectData(
                            arComms: simpleArComms,
                            sampleMode: 0,  // Should be controlled from ParallelArComms
                            sampleRate: _sampleRateDivider,
                            binaryMode: 0, // Automatic
                            extendedSignalsProvider,
                            fileName: rawDataFileName,
                            baselineTimeSecOnMotorStop: _baselineTimeSec,
                            dataCollectionStartedEvent,
                            cts.Token));

                        DateTime chirpStartTime = DateTime.UtcNow;
                        dataCollectionStartedEvent.Wait(1000);
                        // Configure normal force servo if necessary
                        IRunTrailItem runTrailItem = RunTrail.FindLastItem(RunTrailItemTypes.StartConstantTermination);
                        INormalForceControlParameters nfParams =
                            runTrailItem as INormalForceControlParameters;

                        // Relaxation runs while sampling is already recording, and receives the
                        // normal force parameters of the last constant-termination run trail item,
                        // if any. The last argument is true when there is no time limit.
                        failReason = _relaxationHandler.Perform(Instrument, nfParams,
                            MaxTime < 0); 
                        // Early exits cancel sampling and still await both tasks, so no background
                        // work from this or the previous chirp outlives the call.
                        if (!CheckContinue(failReason))
                        {
                            cts.Cancel();
                            await dataCollectionTask.ConfigureAwait(false);
                            await lastDataProcessing.ConfigureAwait(false);
                            return (failReason, zoneStartTime, null);
                        }



                        failReason = _chirp.BeforeChirp(Instrument);
                        if (!CheckContinue(failReason))
                        {
                            cts.Cancel();
                            await dataCollectionTask.ConfigureAwait(false);
                            await lastDataProcessing.ConfigureAwait(false);
                            return (failReason, zoneStartTime, null);
                        }

                        // This baseline wait precedes the chirp and provides the pre-chirp samples
                        // that the analysis averages and subtracts.
                        failReason = WaitForTime(_baselineTimeSec, Resources.WaitForBaselineTime);

                        failReason = chirp.GetAmplitude(Instrument, chirpNumber, out double amplitude);

                        if (!CheckContinue(failReason))
                        {
                            cts.Cancel();
                            await dataCollectionTask.ConfigureAwait(false);
                            await lastDataProcessing.ConfigureAwait(false);
                            return (failReason, zoneStartTime, null);
                        }

                        // Example with phase alternation: an amplitude of 2E-03 is sent as 2E-03
                        // for chirp 0 and as -2E-03 for chirp 1.
                        amplitude = _phaseAlternation && chirpNumber%2 == 1 ? -amplitude : amplitude;
                        MainAppNotify.NotifyNoDialog(global::CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info,
                            ChirpAmplitudeMessageId,
                            $"{rawDataFileName} Chirp amplitude: {amplitude.ToString("E5")}");

                        failReason = chirp.StartChirp(Instrument, amplitude);



                        chirpStartTime = DateTime.UtcNow;
                        // The image is captured right after the chirp starts and later attached to
                        // the first correlated point.
                        Attachment imageAttachment = CreateImageAttachmentIfRequired();

                        if (CheckContinue(failReason))
                        {
                            failReason = WaitForTime(_chirpDuration, "perform chirp");
                            if (CheckContinue(failReason))
                            {
                                failReason = WaitForTime(_baselineTimeSec, Resources.WaitForBaselineTime);
                            }
                        }

                        // After the chirp and trailing baseline complete normally, sampling is not
                        // cancelled and ends on its own or at the timeout.
                        if (!CheckContinue(failReason))
                        {
                            // On any chirp failure, cancel data collect and terminate the chirp as soon as possible
                            cts.Cancel();
                            chirp.StopChirp(Instrument);
                        }

                        // The previous chirp's processing is awaited only here, so at most one
                        // ProcessChirpData runs at a time and result zones are added in chirp
                        // order.
                        await dataCollectionTask.ConfigureAwait(false);

                        await lastDataProcessing.ConfigureAwait(false);
                        return (failReason, zoneStartTime, imageAttachment);
                    }


                }
                catch (Exception ex)
                {
                    MainAppNotify.NotifyDialog(global::CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                        MessageIds.RheometerAlert, ex.Message, ex);
                    // An exception anywhere in the sequence is shown to the user and reported as a
                    // user abort with no image.
                    return (ActualCommsError.UserAbort, DateTime.UtcNow, null);
                }
                finally
                {
                    // Removes the background refresh of temperature, gap and normal force whether
                    // the chirp succeeded or not.
                    extendedSignalsProvider.Dispose();
                }
            }
        }

        /// <summary>
        /// Parses the raw file after its header line. Columns are time, position, torque, marker,
        /// temperature, gap and normal force. Unparsable numbers become NaN so that all signal
        /// lists stay index-aligned.
        /// </summary>
        private static void ReadChirpData(string rawDataFileName, out List<double> time, out List<double> position, out List<double> torque,
            out List<double> temperature, out List<double> gap, out List<double> normalForce, out int[] chirpMarkers)
        {
            time = new List<double>();
            position = new List<double>();
            torque = new List<double>();
            temperature = new List<double>();
            gap = new List<double>();
            normalForce = new List<double>();
            // Holds the row indices of the first two rows whose marker column is 1, which are
            // taken as chirp start and end. A missing marker leaves 0, which the Fourier methods
            // treat as markers not found.
            chirpMarkers = new int[2];
            char[] delimiters = { '\t' };
            int markerID = 0;
            int pointID = 0;
            foreach (string line in File.ReadLines(rawDataFileName).Skip(1))
            {
                var values = line.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                // The first short row ends the read, so any rows after it are ignored.
                if (values.Length < RawSignalCount)
                    break; // Data Sampling interrupted (usually when data is not saved)
                if (double.TryParse(values[0], out double timeUsec))
                {
                    time.Add(timeUsec);
                }
                else
                {
                    time.Add(double.NaN);
                }


                if (double.TryParse(values[1], out double pos))
                {
                    position.Add(pos);
                }
                else
                {
                    position.Add(double.NaN);
                }

                if (double.TryParse(values[2], out double tor))
                {
                    torque.Add(tor);
                }
                else
                {
                    torque.Add(double.NaN);
                }

                // Marker rows still add samples to every list; the marker only records the current
                // row index.
                if (int.TryParse(values[3], out int val))
                {
                    if (val == 1)
                        chirpMarkers[markerID++] = pointID;
                }

                if (double.TryParse(values[4], out double temp))
                {
                    temperature.Add(temp);
                }
                else
                {
                    temperature.Add(double.NaN);
                }

                if (double.TryParse(values[5], out double g))
                {
                    gap.Add(g);
                }
                else
                {
                    gap.Add(double.NaN);
                }

                if (double.TryParse(values[6], out double val2))
                {
                    normalForce.Add(val2);
                }
                else
                {
                    normalForce.Add(double.NaN);
                }

                pointID++;
            }
        }

        protected override void CreateResults()
        {
        }

        /// <summary>
        /// The background normal force servo is resumed before anything else, and its error
        /// replaces the incoming failure reason.
        /// </summary>
        protected override ActualCommsError PostPerformStep(ActualCommsError failReason)
        {
            // Normal Force servo runs in the background so we have to make sure it is terminated before we move on
            if (RunTrail.FindLastItem(RunTrailItemTypes.StartConstantTermination) is INormalForceControlParameters item)
            {
                ActualCommsError servoError = _relaxationHandler.ResumeAxialForceControl(Instrument, item);
                if (!servoError.IsNoError)
                    failReason = servoError;
            }

            ((IDisposable)_resultsAtControlFrequency).Dispose();
            // With the matrix cleared, GetControl methods return NaN after the step.
            _controlMatrix = null;
            return base.PostPerformStep(failReason);
        }

        /// <summary>
        /// Adds exactly one control point per chirp at the control frequency, analysed with a Gabor
        /// window.
        /// </summary>
        private void CalcControlValues(string rawDataFileName)
        {
            ReadChirpData(rawDataFileName, out var rawTime, out var rawPosition, out var rawTorque, 
                out var rawTemperature, out var rawGap, out var rawNormalForce, out var chirpMarkers);
            if (!GenerateCorrelatedDataDFT(_controlMatrix, rawTime, rawPosition, rawTorque, rawTemperature, rawGap, rawNormalForce, chirpMarkers, 
                ()=> 1, (i)=>_controlFrequency, FilterType.Gabor, rawDataFileName))
            {
                // When chirp markers are missing, an empty point is still added so that point n of
                // the control matrix stays paired with chirp n.
                _controlMatrix.AddPoint();
            }
        }

        /// <summary>
        /// 1) Analyze raw data and save it in the Zone->ChirpN->Results
        /// 2) Run correlated data analysis and save it in the Zone->Correlated->Results
        /// </summary>
        /// <param name="rawDataFileName"></param>
        private void ProcessChirpData(string rawDataFileName, DateTime zoneStartTime, Attachment imageAttachment)
        {
            // Runs on a background task. It writes a transient zone of raw signals and a
            // correlated zone of per-frequency results, depending on the save flags.
            ReadChirpData(rawDataFileName, out var rawTime, out var rawPosition, out var rawTorque, out var rawTemperature,
                out var rawGap, out var rawNormalForce, out var chirpMarkers);

            // The temporary raw file is deleted only for user levels above Module, and a failed
            // delete only produces a warning.
            if (MainApp.App.UserLevel > UserLevels.Module)
            {
                try
                {
                    File.Delete(rawDataFileName);
                }
                catch (Exception)
                {
                    MainAppNotify.NotifyNoDialog(global::CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning, MessageIds.RheometerAlert,
                        $"Cannot delete temporary file {rawDataFileName}");
                }
            }

            // Seconds from the test start to this chirp's zone start, stored on each zone so it
            // can be placed on the experiment time axis.
            double runTimeAtStart = (zoneStartTime - Instrument.TestStartTime).TotalSeconds;

            if (_saveTransientData)
            {
                AddResults(
                    GetUniqueZoneName(Name, zoneStartTime, rawTemperature),
                    ProcedureType.StandardAnalysis,
                    DataRampType, global::CalroVex.CommonComponents.ResultsHandler.ResultsFile.AddDefaultVariables.OscillatorySweep, true, false);
                ResultsMatrix rawMatrix = LastResults;
                rawMatrix.Zone.ScalarPool.MainBucket[ScalarIds.RunTimeAtStart].SetValue(runTimeAtStart);
                int timeID = rawMatrix.GetVariableIndex(VariableConstants.ZoneTimeSeconds);
                int torqueID = rawMatrix.GetVariableIndex(VariableConstants.Torque);
                int dispID = rawMatrix.GetVariableIndex(VariableConstants.Displacement);
                int tempID = rawMatrix.GetVariableIndex(VariableConstants.Temperature);
                int gapID = rawMatrix.GetVariableIndex(VariableConstants.Gap);
                int normalForceID = rawMatrix.GetVariableIndex(VariableConstants.NormalForce);

                // start at 0 by subtracting the time at start.
                int rawPointCount = rawTime.Count;

                // The mean sample interval sets how many samples make up the baseline. Example:
                // 1001 samples over 10 s give 0.01 s; a 2 s baseline is 200 samples, so a chirp
                // marker at row 500 starts the baseline at row 300.
                var timeDelta = (rawTime[rawPointCount - 1] - rawTime[0]) / (rawPointCount - 1);
                int baselinePointCount = (int)Math.Round(_baselineTimeSec / timeDelta);
                int baselineStartIndex = chirpMarkers[0] - baselinePointCount;
                if (baselineStartIndex < 0)
                {
                    MainAppNotify.NotifyNoDialog(global::CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning,
                        MessageIds.RheometerAlert, $"oscillation frequency chirp {rawDataFileName}: baseline is not fully collected");
                }

                // If fewer baseline samples were recorded, the zone starts at the first sample
                // after the warning.
                baselineStartIndex = Math.Max(0, baselineStartIndex);
                var baselineStartTime = rawTime[baselineStartIndex];

                rawPointCount -= baselineStartIndex;
                rawMatrix.PointCount = rawPointCount;

                // Times are shifted so the zone starts at 0 at the baseline start, and every
                // signal is cut at the same index to stay aligned.
                rawMatrix.SetValues(timeID, 0, rawPointCount, rawTime.Skip(baselineStartIndex).Select(x => x - baselineStartTime).ToArray());
                rawMatrix.SetValues(torqueID, 0, rawPointCount, rawTorque.Skip(baselineStartIndex).ToArray());
                rawMatrix.SetValues(dispID, 0, rawPointCount, rawPosition.Skip(baselineStartIndex).ToArray());
                rawMatrix.SetValues(tempID, 0, rawPointCount, rawTemperature.Skip(baselineStartIndex).ToArray());
                rawMatrix.SetValues(gapID, 0, rawPointCount, rawGap.Skip(baselineStartIndex).ToArray());
                rawMatrix.SetValues(normalForceID, 0, rawPointCount, rawNormalForce.Skip(baselineStartIndex).ToArray());
            }

            if (_saveCorrelatedData)
            {
                AddResults(
                    GetUniqueZoneName("Correlated", zoneStartTime, rawTemperature),
                    ProcedureType.ControlledOscillationStep,
                    1, global::CalroVex.CommonComponents.ResultsHandler.ResultsFile.AddDefaultVariables.OscillatorySweep, true, false);
                ResultsMatrix correlatedMatrix = LastResults;
                correlatedMatrix.Zone.ScalarPool.MainBucket[ScalarIds.RunTimeAtStart].SetValue(runTimeAtStart);
                correlatedMatrix.Zone.ScalarPool.MainBucket[
                        RheologyScalarIds.ProcedureOwchCorrelationVariable]
                    .SetValue(_useStrainRate);

                // A null frequency ramp means FFT bins over the chirp range; otherwise the DFT is
                // evaluated at each frequency of the ramp with the user's filter choice.
                if(_frequencyRamp == null)
                {
                    GenerateCorrelatedDataFFT(correlatedMatrix, rawTime, rawPosition, rawTorque, rawTemperature, rawGap, rawNormalForce, chirpMarkers, rawDataFileName);
                }
                else
                {
                    GenerateCorrelatedDataDFT(correlatedMatrix, rawTime, rawPosition, rawTorque, rawTemperature, rawGap, rawNormalForce, chirpMarkers,
                        () => _frequencyRamp.PointCount, (i) => _frequencyRamp.GetFrequency(i), _resultsFilterType, rawDataFileName);
                }

                // The image goes on point 0 of the correlated zone only.
                if (imageAttachment != null)
                    correlatedMatrix.AddPointAttachment(0, imageAttachment);
            }
        }
        /// <summary>
        /// Places the raw file beside the experiment file, named after it with the chirp number and
        /// a .dat extension; for example, experiment run with chirp 3 gives run3.dat.
        /// </summary>
        private string GenerateRawDataFileName(int chirpNumber)
        {
            var experimentFile = ResultsFile.Doc.FileName;
            var rawDataFileName = Path.Combine(Path.GetDirectoryName(experimentFile),
                Path.GetFileNameWithoutExtension(experimentFile) + $"{chirpNumber}.dat");
            return rawDataFileName;
        }

        /// <summary>
        /// SingleTemperature uses the plain base name. Isothermal appends seconds since the step
        /// start, and other types append the mean chirp temperature, both formatted in the user's
        /// current units.
        /// </summary>
        private string GetUniqueZoneName(string baseName, DateTime zoneStartTime,
            List<double> rawTemperature)
        {
            if(_temperatureControlType == TemperatureControlType.SingleTemperature)
            {
                return GetUniqueStepName(baseName);
            }
            else
            {
                IVariablesApp va = (IVariablesApp)MainApp.App;
                IVariablesHandler vh = va.VariablesHandler;
                IVariablePreferences vp = vh.VariablePreferences;
                var xAxisVariable = _temperatureControlType == TemperatureControlType.Isothermal ? VariableConstants.ExperimentTimeSeconds : VariableConstants.Temperature;
                var zoneAxisValue = _temperatureControlType == TemperatureControlType.Isothermal ? (zoneStartTime - StepStartTime).TotalSeconds : rawTemperature.Average();

                IVariableDisplay vd = vh.GetVariable(xAxisVariable);
                string varValue = vd.Format(zoneAxisValue, vp, null, false, 0, false);
                string varUnit = vd.GetCurrentUnits(vp, null);
                return GetUniqueStepName($"{baseName} {varValue} {varUnit}");
            }
        }

        /// <summary>
        /// Returns NaN when there is no control matrix or the chirp has no point yet.
        /// </summary>
        public double GetControlOscillatoryTorque(int chirpNumber)
        {
            if (_controlMatrix == null || chirpNumber >= _controlMatrix.PointCount)
                return Double.NaN;
            return _controlMatrix.GetDouble(VariableConstants.OscillatoryTorque, chirpNumber);
        }

        public double GetControlOscillatoryDisplacement(int chirpNumber)
        {
            if (_controlMatrix == null || chirpNumber >= _controlMatrix.PointCount)
                return Double.NaN;
            return _controlMatrix.GetDouble(VariableConstants.OscillatoryDisplacement, chirpNumber);
        }


        /// <summary>
        /// Reads the gap from the same control point, so the geometry factor matches the gap
        /// measured during that chirp.
        /// </summary>
        public double GetControlSampleStiffness(int chirpNumber)
        {
            if (_controlMatrix == null || chirpNumber >= _controlMatrix.PointCount)
                return Double.NaN;
            // Calulates Kstar independently. We can't use the equation K*=T/X, because we clamp the values which might result in 0 displacement
            double gstar = _controlMatrix.GetDouble(VariableConstants.GStar, chirpNumber);
            double gap = _controlMatrix.GetDouble(VariableConstants.Gap, chirpNumber);
            double geometryFactor = _getGeometryFactor(gap);
            return gstar / geometryFactor;
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Calculates end-of-chirp oscillatory stress with fourier transform
        /// </summary>
        private bool GenerateCorrelatedDataFFT(ResultsMatrix matrix,
            List<double> rawTime,
            List<double> rawPosition,
            List<double> rawTorque, List<double> rawTemperature, List<double> rawGap, List<double> rawNormalForce,
            int[] chirpMarkers, string rawDataName)
        {
            // For torque control the analysed range ends at the last-but-one sample instead of the
            // second marker. A missing second marker, or an end not after the start, reports an
            // error and adds no points.
            int chirpStartIndex = chirpMarkers[0];
            int chirpEndIndex = _torqueControl ? rawTime.Count - 2 : chirpMarkers[1];
            if (chirpMarkers[1] == 0 || chirpEndIndex <= chirpStartIndex)
            {
                MainAppNotify.NotifyNoDialog(global::CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, MessageIds.RheometerAlert, "Chirp markers not found " + rawDataName);
                return false;
            }


            int chirpPointCount = chirpEndIndex - chirpStartIndex;
            double chirpStartTime = rawTime[chirpStartIndex];
            var chirpEndTime = rawTime[chirpEndIndex];
            // Sample spacing over the chirp, rounded to five decimals. Example: rows 100 to 1100
            // spanning 1.0 s to 11.0 s give 10 / 999 ≈ 0.01001 s.
            double Tdelta = Math.Round((chirpEndTime - chirpStartTime) / (chirpPointCount - 1), 5);

            var rpCount = rawTime.Count;
            var rpDelta = (rawTime[rpCount - 1] - rawTime[0]) / (rpCount - 1);
            // The baseline is the stretch just before the chirp start. Its averages are removed
            // from torque and position so the zero-frequency offset does not leak into the
            // spectrum. An empty stretch makes LINQ Average throw.
            int baselinePointCount = (int)Math.Round(_baselineTimeSec / rpDelta);
            var baselineStartIndex = Math.Max(0, chirpMarkers[0] - baselinePointCount);
            var baselinePosition = rawPosition.Skip(baselineStartIndex).Take(chirpStartIndex - baselineStartIndex)
                .Average();
            var baselineTorque = rawTorque.Skip(baselineStartIndex).Take(chirpStartIndex - baselineStartIndex).Average();

            // The expected sample count covers the chirp duration, plus one baseline for torque
            // control. Example: 10 s at 0.01 s gives 1000, or 1200 with a 2 s baseline under
            // torque control.
            int norminalPointCount = (int)Math.Round((_torqueControl ? _chirpDuration + _baselineTimeSec : _chirpDuration) / Tdelta);

            // Takes samples from the chirp start, subtracts the baseline, truncates to the
            // expected count and zero-pads any shortfall. Example: 950 captured against 1000
            // expected appends 50 zeros, so every transform has the same length and frequency
            // grid.
            Func<IEnumerable<double>, double, Complex32[]> rawToComponent = (rawData, baselineValue) =>
                                                                                rawData.Skip(chirpStartIndex).Take(Math.Min(chirpPointCount, norminalPointCount))
                                                                                    .Select(x => new Complex32((float)(x - baselineValue), 0.0f)).Concat(
                                                                                        Enumerable.Repeat(new Complex32(0, 0), Math.Max(0, norminalPointCount - chirpPointCount)))
                                                                                    .ToArray();
            Complex32[] torque = rawToComponent(rawTorque, baselineTorque);
            Complex32[] displacement = rawToComponent(rawPosition, baselinePosition);
            // Velocity is the forward difference of position divided by the sample spacing, with
            // no baseline subtracted, since a constant offset cancels in the difference.
            Complex32[] velocity = rawToComponent(
                rawPosition.Zip(rawPosition.Skip(1), (a, b) => (b - a) / Tdelta),
                0.0);
            

            // Temperature, gap and normal force are averaged over the whole file and stored
            // identically on every frequency point.
            var temperature = rawTemperature.Average();
            var gap = rawGap.Average();
            var normalForce = rawNormalForce.Average();


           
            // fit the FT result to multiply by Tdelta to keep the same magnitude
            Func<double, double> dftNormalizationFunction = GetDftNormalizationFunction(Tdelta, torque.Length);

            // The transforms run in place without scaling; scaling is applied per frequency
            // through dftNormalizationFunction when values are stored.
            Fourier.Forward(torque, FourierOptions.NoScaling);
            Fourier.Forward(displacement, FourierOptions.NoScaling);
            Fourier.Forward(velocity, FourierOptions.NoScaling);

            // Bin k has frequency k / (N × Tdelta). Example: N = 1000 and Tdelta = 0.01 s give 0.1
            // Hz spacing.
            double[] frequencies = Fourier.FrequencyScale(torque.Length, 1 / Tdelta);

            //ROI is _chirpMinFrequency to _chirpMaxFrequency
            for (int k = 1; k < frequencies.Length; k++)
            {
                var f = frequencies[k];

                // Skips the DC bin and bins up to one spacing below the minimum, and stops at the
                // first bin above the maximum. Example: minimum 0.5 Hz and spacing 0.1 Hz keeps
                // 0.5 Hz onward.
                if (f <= _chirpMinFrequency - frequencies[1])
                    continue;
                if(f > _chirpMaxFrequency)
                    break;

                using (var tn = Transaction.On(matrix))
                {

                    // Each kept bin adds one matrix point inside a transaction on the matrix.
                    matrix.AddPoint();
                    var id = matrix.PointCount - 1;
                    double data, phase;

                    double angular = f * 2 * Math.PI;
                    Complex32 tq = torque[k];
                    Complex32 pos = displacement[k];
                    Complex32 vel = velocity[k];


                    // For strain rate the velocity phase lags displacement by π/2. The term
                    // Tdelta/2 × 2πf removes the half-sample delay of the forward difference.
                    if (_useStrainRate)
                    {
                        //correlation mode - phase correlated to the strain rate.
                        //magnitude = | 1 / w T FT(straint rate) | 
                        data = vel.Magnitude / (angular);
                        phase = (tq.Phase) - vel.Phase + Math.PI / 2 + Tdelta / 2 * 2 * Math.PI * f;
                    }
                    else
                    {
                        //stress correclation mode - phase correlated to the strain itself instead
                        //magnitude = FT[Stress(t)]
                        data = pos.Magnitude;
                        phase = (tq.Phase) - pos.Phase;
                    }

                    // Wraps phase into [-π/2, 3π/2). Example: -2.0 becomes -2.0 + 2π ≈ 4.283.
                    if (phase < -Math.PI / 2)
                    {
                        phase += 2*Math.PI;
                    }

                    if (phase >= 3* Math.PI / 2)
                        phase -= 2 * Math.PI;

                    // Subtracts a frequency-dependent delay, converted to phase as delay × 2πf.
                    // Only the lower bound is unwrapped again afterwards.
                    var inherentTime = (446.02 + 4.85475e-3 * f + 9.73779e-4 * f * f) * 1.0e-6;
                    var rawPhase = phase - inherentTime * f*2* Math.PI;
                    if (rawPhase < -Math.PI / 2)
                    {
                        rawPhase += 2 * Math.PI;
                    }

                    

                    matrix.SetValue(VariableConstants.ZoneTimeSeconds, id, 0);
                    matrix.SetValue(VariableConstants.AngularFrequency, id, f * 2 * Math.PI);
                    matrix.SetValue(VariableConstants.Temperature, id, temperature);
                    matrix.SetValue(VariableConstants.Gap, id, gap);
                    matrix.SetValue(VariableConstants.NormalForce, id, normalForce);
                    // Magnitudes are divided by the normalization at this bin's frequency, which
                    // falls as 1/√f, so the stored values grow with √f for a flat spectrum.
                    matrix.SetValue(VariableConstants.OscillatoryTorque, id, tq.Magnitude / dftNormalizationFunction(f));
                    matrix.SetValue(VariableConstants.OscillatoryDisplacement, id, pos.Magnitude / dftNormalizationFunction(f));
                    matrix.SetValue(VariableConstants.Velocity, id, vel.Magnitude / dftNormalizationFunction(f));

                    matrix.SetValue(VariableConstants.RawPhase, id, rawPhase);
                }




            }

            return true;
        }

     


        /// <summary>
        /// Calculates oscillatory torque, displacement, velocity and raw phase
        /// at the requested frequencies with a discrete Fourier transform
        /// </summary>
        private bool GenerateCorrelatedDataDFT(ResultsMatrix matrix, List<double> rawTime,
            List<double> rawPosition,
            List<double> rawTorque, List<double> rawTemperature, List<double> rawGap, List<double> rawNormalForce,
            int[] chirpMarkers, Func<int> getFrequencyCount, Func<int, double> getFrequency, FilterType filterType, string rawDataName)
        {
            // Same marker checks as the FFT path. A false return makes CalcControlValues add an
            // empty point.
            int chirpStartIndex = chirpMarkers[0];
            int chirpEndIndex = _torqueControl ? rawTime.Count - 2 : chirpMarkers[1];
            if (chirpMarkers[1] == 0 || chirpEndIndex <= chirpStartIndex)
            {
                MainAppNotify.NotifyNoDialog(global::CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, MessageIds.RheometerAlert, "Chirp markers not found " + rawDataName);
                return false;
            }


            int chirpPointCount = chirpEndIndex - chirpStartIndex;
            double chirpStartTime = rawTime[chirpStartIndex];
            var chirpEndTime = rawTime[chirpEndIndex];
            // Here the spacing is the span divided by the point count, without rounding. Example:
            // 10 s over 1000 intervals gives 0.01 s.
            double dt = (chirpEndTime - chirpStartTime) / chirpPointCount;

            // Do not include points past the end of the chirp time
            var time = rawTime.Skip(chirpStartIndex).Take(chirpPointCount).Select(x => x - chirpStartTime).ToList();
            var torque = rawTorque.Skip(chirpStartIndex).Take(chirpPointCount).ToList();
            var position = rawPosition.Skip(chirpStartIndex).Take(chirpPointCount).ToList();

            
            var rpCount = rawTime.Count;
            var rpDelta = (rawTime[rpCount - 1] - rawTime[0]) / (rpCount - 1);
            int baselinePointCount = (int)Math.Round(_baselineTimeSec / rpDelta);
            // The baseline is computed as in the FFT path and subtracted from position and torque
            // before the transform.
            var baselineStartIndex = Math.Max(0, chirpMarkers[0] - baselinePointCount);
            var baselinePosition = rawPosition.Skip(baselineStartIndex).Take(chirpStartIndex - baselineStartIndex).Average();
            position = position.Select(x => x - baselinePosition).ToList();
            var baselineTorque = rawTorque.Skip(baselineStartIndex).Take(chirpStartIndex - baselineStartIndex).Average();
            torque = torque.Select(x => x - baselineTorque).ToList();

            var velocity = new List<double>();
            // Forward differences give one fewer value than positions.
            for (int i = 0; i < chirpPointCount - 1; i++)
            {
                velocity.Add((position[i + 1] - position[i]) / dt);
            }

            // The last velocity uses the raw samples at the end index and the one after it, so
            // velocity has the same length as time. Under torque control the end index is Count -
            // 2, so the sample after it is the last row.
            velocity.Add((rawPosition[chirpEndIndex+1] - rawPosition[chirpEndIndex]) / dt);


            var temperature = rawTemperature.Average();
            var gap = rawGap.Average();
            var normalForce = rawNormalForce.Average();

            // The normalization is passed into FT and not applied here, so stored magnitudes come
            // straight from FT.
            var dftNormalizationFunction = GetDftNormalizationFunction(dt, time.Count);

            // The frequency count is read once, and getFrequency is then called for indices 0 up
            // to count - 1.
            var frequencyCount = getFrequencyCount();
            for (int k = 0; k < frequencyCount; k++)
            {
                using (var tn = Transaction.On(matrix))
                {

                    matrix.AddPoint();
                    var id = matrix.PointCount - 1;
                    double data, phase;

                    double f = getFrequency(k);



                    double angular = f * 2 * Math.PI;

                    // All three signals use the same time base, window choice and normalization at
                    // each frequency, so their phases are directly comparable.
                    Complex tq = FT(time, torque, f, filterType, dftNormalizationFunction);
                    Complex pos = FT(time, position, f, filterType, dftNormalizationFunction); 
                    Complex vel = FT(time, velocity, f, filterType, dftNormalizationFunction); 

                    if (_useStrainRate)
                    {
                        data = vel.Magnitude / (angular);
                        phase = tq.Phase - vel.Phase + Math.PI / 2 + dt/2 * 2 * Math.PI * f;
                    }
                    else
                    {
                        data = pos.Magnitude;
                        phase = tq.Phase - pos.Phase;
                    }

                    // Same phase wrapping and delay subtraction as the FFT path.
                    if (phase < -Math.PI / 2)
                        phase += 2 * Math.PI;
                    if (phase >= 3 * Math.PI / 2)
                        phase -= 2 * Math.PI;

                    var inherentTime = (446.02 + 4.85475e-3 * f + 9.73779e-4 * f * f) * 1.0e-6;
                    var rawPhase = phase - inherentTime * f * 2 * Math.PI;
                    if (rawPhase < -Math.PI / 2)
                    {
                        rawPhase += 2 * Math.PI;
                    }

                    matrix.SetValue(VariableConstants.ZoneTimeSeconds, id, 0);
                    matrix.SetValue(VariableConstants.AngularFrequency, id, f * 2 * Math.PI);
                    matrix.SetValue(VariableConstants.Temperature, id, temperature);
                    matrix.SetValue(VariableConstants.Gap, id, gap);
                    matrix.SetValue(VariableConstants.NormalForce, id, normalForce);

                    // Magnitudes are stored as returned by FT, without the extra division done in
                    // the FFT path.
                    matrix.SetValue(VariableConstants.OscillatoryTorque, id, tq.Magnitude);
                    matrix.SetValue(VariableConstants.OscillatoryDisplacement, id, pos.Magnitude);
                    matrix.SetValue(VariableConstants.Velocity, id, vel.Magnitude);

                    // can use strain to calc phasecorrect gprime
                    matrix.SetValue(VariableConstants.RawPhase, id, rawPhase);


                }
            }

            return true;
        }

        /// <summary>
        /// Fourier transform
        /// </summary>
        /// <param name="times"></param>
        /// <param name="signal"></param>
        /// <param name="f"></param>
        /// <param name="filterType"></param>
        /// <returns></returns>
        private Complex FT(List<double> times, List<double> signal,
            double f, FilterType filterType, 
            Func<double, double> dftNormalizationFunction)
        {
            // None, and any window that does not fit the data, use the unwindowed DFT with the
            // supplied normalization. A window that fits uses the windowed DFT, scaled by the
            // window area instead.
            switch (filterType)
            {
                case FilterType.None:
                    return WaveletAnalysis.DFTWCustomizedNormalization(times, signal, f, dftNormalizationFunction);
                case FilterType.Tukey:
                case FilterType.Gabor:
                {
                    // Windowing
                    int rawCount = times.Count;
                    // Times start at 0 here, so the last time is the analysed duration. The sample
                    // step is taken as duration divided by count.
                    double rawDuration = times[rawCount - 1];
                    double rawDt = rawDuration / (rawCount);
                    double fmaxTime = Math.Min(rawDuration, _fmaxTime);

                    // Convert To Equivalent time. 
                    // FMaxTime is actualy an equivalent t_c athe frequency 1/chirpMinFrequency. to get
                    // the width in time of a window at frequency f: 
                    // FMax / T /(FMax/ T2 - Fmin/T1)  = FMax/T1 /(FMax/T2 - FMin/T1)) * log(f/fmin) / log (fmax/fmin)
                    // = log(f/FMin)/log(FMax/fMin) * fmax/T1
                    // for large frequency variation, these are about the same.
                    double windowRelativeTimeSize =
                        Math.Log(f / _chirpMinFrequency) / Math.Log(_chirpMaxFrequency / _chirpMinFrequency) * _fmaxTime;
                    // The window width in time grows logarithmically from 0 at the minimum
                    // frequency to _fmaxTime at the maximum. Example: range 0.1 to 10 Hz,
                    // _fmaxTime 2 s, f = 1 Hz gives log(10)/log(100) × 2 = 1 s, which is 100
                    // points at 0.01 s.
                    int pointsPerWindow = (int)Math.Round(windowRelativeTimeSize / rawDt);

                    // Both generators get the frequency range, the top-frequency time clamped to
                    // the duration, the sample step and count. Tukey also gets its width factor;
                    // Gabor gets its width and range factors.
                    IWaveletAnalysisWindowGenerator windowGenerator = filterType == FilterType.Tukey ?
                        (IWaveletAnalysisWindowGenerator)
                            new OwchTukeyWindowGenerator(_chirpMinFrequency, _chirpMaxFrequency, fmaxTime,
                                rawDt, rawCount, _tukeyWindowWidthFactor, _gaborWindowMaxPointCount)

                        : new OwchGarboWindowGenerator(_chirpMinFrequency, _chirpMaxFrequency, fmaxTime,
                        rawDt, rawCount, _gaborWindowWidthFactor, _gaborWindowRangeFactor, _gaborWindowMaxPointCount); 
                    // The generator returns start and end indices, the window's point count, the
                    // window values and its area for this frequency.
                    var (si, ei, windowPointsPerWindow, window, area) =
                        windowGenerator.GetWindowParameters(f, pointsPerWindow);

                    // A window that would start before the first sample or end past the last falls
                    // back to the unwindowed DFT.
                    if (si < 0 || ei > rawCount)
                    {
                        return WaveletAnalysis.DFTWCustomizedNormalization(times, signal, 
                            f, dftNormalizationFunction);
                    }

                    return WaveletAnalysis.DFTWindowedW(times, signal, window, 
                        si, ei, windowPointsPerWindow, f, area);

                }

            }

            // Reached only for values outside the three FilterType members.
            return WaveletAnalysis.DFTWCustomizedNormalization(times, signal, f, dftNormalizationFunction);
        }


        /// <summary>
        /// Builds a normalization of the form c / √f, with c = √(N / dt / ln(fmax / fmin)) / 2.
        /// Example: N = 1000, dt = 0.01 s, fmax/fmin = 100 gives c ≈ 73.7, and at 4 Hz the divisor
        /// is about 36.8.
        /// </summary>
        private Func<double, double> GetDftNormalizationFunction(double dt, double rawPointCount)
        {
            // fit the FT result to multiply by Tdelta to keep the same magnitude
            double dftNormalizationFactor =
                Math.Sqrt(rawPointCount / dt / Math.Log(_chirpMaxFrequency / _chirpMinFrequency)) / 2;

            return (f) => dftNormalizationFactor / Math.Sqrt(f);
        }

        /// <summary>
        /// Waits with user override allowed. Only a user abort maps to UserAbort; every other
        /// termination reason counts as success.
        /// </summary>
        private ActualCommsError WaitForTime(double timeToWaitSec, string statusText)
        {
            using (var waiter = new WaitTimeHandler(timeToWaitSec, statusText, AllowUserOverride.Yes, Instrument)
            {
                ShowTimeToGo = MaxTime <= 0.0,
                StatusUpdateRequired = StatusDisplaySettingsUpdates.Merge
            })
            {
                waiter.Wait();
                // The countdown is shown only when the step has no overall time limit, since a
                // limited step already shows its own time-left display.
                return waiter.TerminationReason == WaitTerminationReason.UserAborted
                    ? ActualCommsError.UserAbort
                    : ActualCommsError.NoError;
            }
        }

        /// <summary>
        /// Returns null when images are not saved, there is no run trail, or no captured image is
        /// available.
        /// </summary>
        private Attachment CreateImageAttachmentIfRequired()
        {
            if (!_saveImage || RunTrail == null)
                return null;

            Image image = RunTrail.CreateCopyOfLastCapturedImage(Instrument, out bool isVideoTapeImage);
            if (image == null)
                return null;
            ExperimentImageStoreFormat storeFormat = Instrument.ImageStoreFormat;
            ImageFormat imageFormat = Instrument.ImageFileFormat;

            // A 24-bit colour store format turns images that are not from video tape to grayscale.
            // The attachment's final flag is true whenever the store format is Color24Bit.
            if (storeFormat == ExperimentImageStoreFormat.Color24Bit && !isVideoTapeImage)
            {
                image = BitmapManipulator.ConvertToGrayScale(image as Bitmap);
            }

            return ImageHelper.MakeAttachment(image, imageFormat, storeFormat == ExperimentImageStoreFormat.Color24Bit);
        }
        #endregion


        /// <summary>
        /// Supplies temperature, gap and normal force as extra columns for the data collector.
        /// Values are kept current by a background refresh registered on construction and removed
        /// on dispose.
        /// </summary>
        private class ExtendedSignalsProvider : IExtendedSignalsProvider, IDisposable
        {
            private readonly ArInstrument _instrument;

            /// <summary>
            /// One refresh definition per extra signal, each writing into the matching scalar of
            /// _signals.
            /// </summary>
            private readonly List<RefreshValueDefinition> _backgroudRefreshDefinitions = new List<RefreshValueDefinition>()
            {
                new RefreshValueDefinition("READ TEMP", ARScalarIds.ARTemperature, 1, 0, true, 6),
                new RefreshValueDefinition("READ GAP", RheologyScalarIds.ControlGap, 1e-6, 0, true, 6),
                new RefreshValueDefinition("READ NF", ARScalarIds.NormalForce, 1, 0, true, 6),
            };

            private readonly IEnumerable<Guid> _signalIds = new[]
            {
                ARScalarIds.ARTemperature,
                RheologyScalarIds.ControlGap,
                ARScalarIds.NormalForce,
            };

            private readonly ScalarBucket _signals = new ScalarBucket();
            private bool _disposed = false;
            
            public ExtendedSignalsProvider(ArInstrument instrument)
            {
                _instrument = instrument;
                foreach (var varId in _signalIds)
                {
                    _signals.Add(varId);
                }
                // Registration happens in the constructor, so values are refreshed as soon as
                // PerformChirp creates the provider, before sampling starts.
                _instrument.AddBackgroundRefresh(_backgroudRefreshDefinitions, _signals);
            }
            public string GetHeader()
            {
                // The leading tab appends these three columns after the collector's own. Their
                // order matches _signalIds and so columns 4 to 6 that ReadChirpData parses.
                return "\tTemperature(C)\tGap(m)\tNormalForce(N)";
            }

            public IEnumerable<double> GetSignalsRecord()
            {
                // Materialises the current scalar values in _signalIds order, one record per call.
                return _signalIds.Select(x => _signals[x].GetDouble()).ToArray();
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Repeated calls do nothing after the first. The refresh is removed before the bucket
            /// it writes into is disposed.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (_disposed)
                    return;

                if (disposing)
                {
                    _instrument.RemoveBackgroundRefresh(_backgroudRefreshDefinitions, _signals);
                    _signals.Dispose();
                }


                _disposed = true;
            }
        }
    }
}

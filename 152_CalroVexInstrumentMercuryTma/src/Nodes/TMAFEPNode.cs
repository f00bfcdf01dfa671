/*
 * Keeps a local copy of a TMA instrument's FEP state and turns user actions into instrument
 * commands. The constructor registers every command, status and action status the node uses, and
 * builds the calibration table, choosing entries by whether the instrument type is Bending. Init
 * then runs a background chain of Get commands between StartInit and EndInit to seed the
 * properties. StatusReceived updates those properties as status messages arrive, and fetches
 * stored calibration data when a calibration reports completion. Most On* methods queue a command
 * on a background task and return true at once, so callers learn the outcome only through property
 * changes and logs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryTypesTma;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.CTECal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.ForceCal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.ForceCoilCal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.MTMACTECal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.OscillatoryComplianceCal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.PhaseCal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.PurgeRingFlowCal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.RangeCal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.StageMotorCal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.TopPlateTemperatureCal;
using CalroVex.InstrumentMercuryTypesTma.Statuses;
using CalroVex.InstrumentMercuryTypesTma.Statuses.TmaRHStatus;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTma.Nodes
{
    /// <summary>
    /// Defines a TMA FEP (Furnace and Environmental Package) node within a TMA instrument
    /// </summary>
    public class TMAFEPNode : MercuryNode, IMercuryTMAFEP
    {
        #region "Constructor"

        /// <summary>
        /// Starts at 25.0 only until Init or a status reply replaces it. Init writes this field
        /// directly, so loading the instrument's value does not send it back through the
        /// StandbyTemperature setter.
        /// </summary>
        protected float _standbyTemperature = 25.0f;
        protected int _measureSampleLength;
        /// <summary>
        /// These two fields are written only through their private setters, from Init and
        /// StatusReceived. Their getters also rebuild StatusText and PhaseStatusText each time they
        /// are read.
        /// </summary>
        private ForceStateEnum _forceCalStatus;
        private PhaseCalStateEnum _phaseCalStatus;
        private TMAOscillatoryComplianceCalStatus.OscillatoryCalStateEnum _oscillatroyCalStatus;
        private ForceWeightPhaseEnum _forceWeightPhase;
        private ProbeControlStateEnum _controlState;
        private ProbeCalibrationStateEnum _calibrationState;
        private ProbePositionStateEnum _positionState;
        private CloseProbeStateEnum _closeState;
        private OpenProbeStateEnum _openState;
        private FurnaceMotionStateEnum _furnaceMotionState;
        /// <summary>
        /// Filled from the same TMAFepSensorStatus as _furnaceMotionState, so the pair holds both
        /// the current and the previous furnace motion state as reported together.
        /// </summary>
        private FurnaceMotionStateEnum _previousFurnaceMotionState;
        private PurgeRingMassFlowStateEnum _purgeRingMassFlowState;
        private DoneStateEnum _done;
        private double _slopeLow;
        private double _offsetLow;
        private double _slopeHigh;
        private double _offsetHigh;
        /// <summary>
        /// This field belongs to force calibration and is filled from the force calibration status
        /// and reply. _failedSyslog below belongs to phase calibration.
        /// </summary>
        private uint _failedStateSyslog;
        private uint _autoOffset;
        private double _ffGaugeBlockLength;
        private double _autoCellConstant;
        private double _slopeSpecLowerRange;
        private double _slopeSpecUpperRange;
        private double _autoCellConstantLowerRange;
        private double _autoCellConstantUpperRange;
        private string _statusText, _phaseStatusText;
        private uint _failedSyslog = 0;
        /// <summary>
        /// The cortex passed to the constructor. The CoolerType setter uses it to switch the cortex
        /// cooler off when the cooler type becomes Air, and skips that step when it is null.
        /// </summary>
        private readonly ITmaCortex _tmaCortexNode;
        /// <summary>
        /// Mirrors the ProbeZeroed value carried by TMAProbeControlStatus.
        /// </summary>
        private uint _probeZeroed = 0;

        /// <summary>
        ///  Gets or sets whether or not the probe has been zeroed
        /// </summary>
        public uint ProbeZeroed
        {
            get => _probeZeroed;
            set
            {
                // A change is raised only when the value differs. Every probe control status
                // reassigns this property, and an unchanged value then raises nothing.
                if (_probeZeroed != value)
                {
                    _probeZeroed = value;
                    RaisePropertyChanged(nameof(ProbeZeroed));
                }
            }

        }
        /// <summary>
        /// The node reports itself as required for an experiment whatever its state.
        /// </summary>
        public override bool RequiredForExperiment => true;

        /// <summary>
        /// Gets or sets the ForceCalStatus String
        /// </summary>
        public String StatusText
        {
            get => _statusText;

            set
            {
                // Mostly written by the ForceCalStatus getter. This setter raises a change every
                // time, even for the same text, so each read of ForceCalStatus also notifies
                // StatusText.
                _statusText = value;
                this.RaisePropertyChanged(nameof(StatusText));
            }
        }

        /// <summary>
        /// Gets or sets the Phase Calibration String
        /// </summary>
        public String PhaseStatusText
        {
            get => _phaseStatusText;

            set
            {
                _phaseStatusText = value;
                this.RaisePropertyChanged(nameof(PhaseStatusText));
            }
        }

        /// <summary>
        /// Gets or sets the ForceCalibration Status
        /// </summary>
        public new ForceStateEnum ForceCalStatus
        {
            get
            {
                // Reading ForceCalStatus has a side effect: it rewrites StatusText from the
                // current state. StatusReceived reads it while logging and in its Done check, so
                // the text is refreshed on every force calibration status. A state missing from
                // this switch leaves StatusText at its previous text. Example: after a status with
                // State Raising, the next read sets StatusText to "Raising".
                switch (_forceCalStatus)
                {
                    case ForceStateEnum.Idle:
                        StatusText = "Idle";
                        break;
                    case ForceStateEnum.StateInit:
                        StatusText = "State Init";
                        break;
                    case ForceStateEnum.WaitZeroStart:
                        StatusText = "Wait zero start";
                        break;
                    case ForceStateEnum.ZeroingProbe:
                        StatusText = "Zeroing probe";
                        break;
                    case ForceStateEnum.Starting:
                        StatusText = "Starting";
                        break;
                    case ForceStateEnum.Raising:
                        StatusText = "Raising";
                        break;
                    case ForceStateEnum.Averaging:
                        StatusText = "Averaging";
                        break;
                    case ForceStateEnum.Done:
                        StatusText = "Done";
                        break;
                    case ForceStateEnum.WaitingForUser:
                        StatusText = "Waiting for user";
                        break;
                    case ForceStateEnum.Failed:
                        StatusText = "Failed";
                        break;
                    case ForceStateEnum.UserStoppedCal:
                        StatusText = "User stopped the calibration";
                        break;
                }

                return _forceCalStatus;
            }
            private set
            {
                // The setter compares against the field, not the getter, so setting the status
                // does not refresh StatusText by itself. Only an unchanged value is skipped.
                if (_forceCalStatus == value) return;
                _forceCalStatus = value;
                this.RaisePropertyChanged(nameof(ForceCalStatus));
            }
        }

        /// <summary>
        /// Gets or sets the Phase Calibration Status
        /// </summary>
        public new PhaseCalStateEnum PhaseCalStatus
        {
            get
            {
                // Works like ForceCalStatus: each read rewrites PhaseStatusText. Two pairs of
                // states share one text: lowering and lowering-done both show "Furnace lowering",
                // and measuring and wait-measure-done both show "Measuring phase". StatusReceived
                // reads this property in its PhaseDone check, which keeps the text current after
                // each phase calibration status.
                switch (_phaseCalStatus)
                {
                    case PhaseCalStateEnum.Idle:
                        PhaseStatusText = "Idle";
                        break;
                    case PhaseCalStateEnum.PhaseCalStart:
                        PhaseStatusText = "Phase cal start";
                        break;
                    case PhaseCalStateEnum.PhaseProbeCalStart:
                        PhaseStatusText = "Probe cal start";
                        break;
                    case PhaseCalStateEnum.PhaseProbeCalEnd:
                        PhaseStatusText = "Probe cal end";
                        break;
                    case PhaseCalStateEnum.PhaseWaitForContinuePhaseProbeCalStart:
                        PhaseStatusText = "Waiting for user to press Continue";
                        break;
                    case PhaseCalStateEnum.PhaseZeroProbeStart:
                        PhaseStatusText = "Zero probe start";
                        break;
                    case PhaseCalStateEnum.PhaseZeroing:
                        PhaseStatusText = "Zeroing";
                        break;
                    case PhaseCalStateEnum.PhaseZeroingProbeDone:
                        PhaseStatusText = "Zeroing done";
                        break;
                    case PhaseCalStateEnum.PhaseWaitingForCloseDone:
                        PhaseStatusText = "Waiting for user to press Close";
                        break;
                    case PhaseCalStateEnum.PhaseFurnaceLowing:
                    case PhaseCalStateEnum.PhaseFurnaceLowingDone:
                        PhaseStatusText = "Furnace lowering";
                        break;
                    case PhaseCalStateEnum.PhaseMeasuring:
                    case PhaseCalStateEnum.PhaseWaitMeasureDone:
                        PhaseStatusText = "Measuring phase";
                        break;
                    case PhaseCalStateEnum.PhaseSaveValues:
                        PhaseStatusText = "Saving values";
                        break;
                    case PhaseCalStateEnum.PhaseDone:
                        PhaseStatusText = "Done";
                        break;
                    case PhaseCalStateEnum.Error:
                        PhaseStatusText = "Error";
                        break;
                }

                return _phaseCalStatus;
            }
            private set
            {
                if (_phaseCalStatus == value) return;
                _phaseCalStatus = value;
                this.RaisePropertyChanged(nameof(PhaseCalStatus));
            }
        }


        /// <summary>
        /// Gets or sets the Phase Calibration Failed Systestamp
        /// </summary>
        public uint FailedSyslog
        {
            get => _failedSyslog;
            set
            {
                // There is no equality check. Every phase calibration status raises a change for
                // FailedSyslog, even when the value is the same.
                _failedSyslog = value;
                this.RaisePropertyChanged(nameof(FailedSyslog));
            }
        }

        private float _initialLength_um;
        public float InitialLength_um
        {
            get => _initialLength_um;
            set
            {
                // The float comparison lets any different value through, however small. The old
                // and new values are logged before the new one is stored. The value comes from
                // Init, from TMAFEPMeasureCommandDoneStatus, and from the action statuses for
                // measure sample length and zero probe length.
                if (_initialLength_um == value) return;
                Instrument.Log.Debug("INITIAL LENGTH CHANGED FROM: " + _initialLength_um.ToString() + " TO: " + value.ToString() + " um", false, null);
                _initialLength_um = value;
                this.RaisePropertyChanged(nameof(InitialLength_um));
            }
        }

        /// <summary>
        /// Created empty in the constructor. It is a public field rather than a property, so
        /// replacing the collection raises no change notification.
        /// </summary>
        public ObservableCollection<TMATemperatureCalTable> CalData;

        /// <summary>
        /// Gets or sets the Oscillatory Calibration State
        /// </summary>
        public TMAOscillatoryComplianceCalStatus.OscillatoryCalStateEnum OscillatoryCalStatus
        {
            get => _oscillatroyCalStatus;
            set
            {

                // Unlike most state setters in this class, this one has no equality check. It
                // raises a change on every oscillatory calibration status.
                _oscillatroyCalStatus = value;
                this.RaisePropertyChanged(nameof(this.OscillatoryCalStatus));


            }
        }

        /// <summary>
        /// Gets or sets the Force Calibration Phase
        /// </summary>
        public new ForceWeightPhaseEnum ForceWeightPhase
        {
            get => _forceWeightPhase;
            private set
            {
                if (_forceWeightPhase == value) return;
                _forceWeightPhase = value;
                this.RaisePropertyChanged(nameof(ForceWeightPhase));
            }
        }

        /// <summary>
        /// Gets or sets the Probe Control State
        /// </summary>
        public new ProbeControlStateEnum ControlStateEnum
        {
            get => _controlState;
            set
            {
                // ControlStateEnum has a public setter. The other probe states have private
                // setters and are written only from StatusReceived.
                if (_controlState == value) return;
                _controlState = value;
                RaisePropertyChanged(nameof(ControlStateEnum));
            }
        }

        /// <summary>
        /// Gets or sets the Probe Calibration State
        /// </summary>
        public new ProbeCalibrationStateEnum CalibrationStateEnum
        {
            get => _calibrationState;
            private set
            {
                if (_calibrationState == value) return;
                _calibrationState = value;
                RaisePropertyChanged(nameof(CalibrationStateEnum));
            }
        }

        /// <summary>
        /// Gets or sets the Probe Position State
        /// </summary>
        public new ProbePositionStateEnum PositionStateEnum
        {
            get => _positionState;
            private set
            {
                if (_positionState == value) return;
                _positionState = value;
                RaisePropertyChanged(nameof(PositionStateEnum));
            }
        }

        /// <summary>
        /// Gets or sets the close probe state
        /// </summary>
        public new CloseProbeStateEnum CloseProbeState
        {
            get => _closeState;
            private set
            {
                if (_closeState == value) return;
                _closeState = value;
                RaisePropertyChanged(nameof(CloseProbeState));
            }
        }

        /// <summary>
        /// Gets or sets the current probe open state
        /// </summary>
        public new OpenProbeStateEnum OpenProbeState
        {
            get => _openState;
            private set
            {
                if (_openState == value) return;
                _openState = value;
                RaisePropertyChanged(nameof(OpenProbeState));
            }
        }

        /// <summary>
        /// Gets or sets teh state of the furnace motion
        /// </summary>
        public FurnaceMotionStateEnum FurnaceState
        {
            // Set from TMAFepSensorStatus. It is separate from FurnacePositionState, which tracks
            // Up or Down from the critical and furnace position statuses.
            get => _furnaceMotionState;
            private set
            {
                if (_furnaceMotionState == value) return;
                _furnaceMotionState = value;
                RaisePropertyChanged(nameof(FurnaceState));
            }
        }

        /// <summary>
        ///  Gets or sets the Purge Ring Mass Flow Cal Status
        /// </summary>
        public PurgeRingMassFlowStateEnum PurgeRingMassFlowState
        {
            get => _purgeRingMassFlowState;
            private set
            {
                if (_purgeRingMassFlowState == value) return;
                _purgeRingMassFlowState = value;
                RaisePropertyChanged(nameof(PurgeRingMassFlowState));
            }
        }

        /// <summary>
        /// Gets or sets the previous state of the furnace motion
        /// </summary>
        public FurnaceMotionStateEnum PreviousFurnaceState
        {
            get => _previousFurnaceMotionState;
            set
            {
                // The setter is public, unlike FurnaceState's, but StatusReceived writes both from
                // the same sensor status.
                if (_previousFurnaceMotionState == value) return;
                _previousFurnaceMotionState = value;
                RaisePropertyChanged(nameof(PreviousFurnaceState));
            }
        }

        /// <summary>
        /// Gets or sets the state of the calibration process
        /// </summary>
        public DoneStateEnum Done
        {
            get => _done;
            set
            {
                // StatusReceived also raises Done explicitly when the value is CalibrationDone.
                // That way a repeated CalibrationDone still notifies, even though this setter
                // skips unchanged values.
                if (_done == value) return;
                _done = value;
                RaisePropertyChanged(nameof(Done));
            }
        }

        /// <summary>
        /// Gets or sets the low slope
        /// </summary>
        public double SlopeLow
        {
            get => _slopeLow;
            set
            {
                // This and the slope, offset and range setters below have no equality check. Each
                // force calibration status and the Init query re-raise all of them.
                _slopeLow = value;
                RaisePropertyChanged(nameof(SlopeLow));
            }
        }

        /// <summary>
        /// Gets or sets the low offset
        /// </summary>
        public double OffsetLow
        {
            get => _offsetLow;
            set
            {
                _offsetLow = value;
                RaisePropertyChanged(nameof(OffsetLow));
            }
        }

        /// <summary>
        /// Gets or sets the high slope
        /// </summary>
        public double SlopeHigh
        {
            get => _slopeHigh;
            set
            {
                _slopeHigh = value;
                RaisePropertyChanged(nameof(SlopeHigh));
            }
        }

        /// <summary>
        /// Gets or sets the high offset
        /// </summary>
        public double OffsetHigh
        {
            get => _offsetHigh;
            set
            {
                _offsetHigh = value;
                RaisePropertyChanged(nameof(OffsetHigh));
            }
        }

        /// <summary>
        /// Gets or sets the failed state
        /// </summary>
        public uint FailedStateSyslog
        {
            get => _failedStateSyslog;
            set
            {
                _failedStateSyslog = value;
                RaisePropertyChanged(nameof(FailedStateSyslog));
            }
        }

        /// <summary>
        /// Gets or sets the Auto Offset
        /// </summary>
        public uint AutoOffset
        {
            get => _autoOffset;
            set
            {
                // Filled from DoAutoOffsetCalculation in the reply to TmaCmdGetStartProbeCal,
                // which StatusReceived requests after a start probe calibration action status.
                _autoOffset = value;
                RaisePropertyChanged(nameof(AutoOffset));
            }
        }

        /// <summary>
        /// Gets or sets the Gauge value
        /// </summary>
        public double FFGaugeBlockLength
        {
            get => _ffGaugeBlockLength;
            set
            {
                // Also raises a change for the name AutoOffsetValue, so anything bound to that
                // name re-reads when the gauge block length changes. StatusReceived has already
                // divided the value by 1000 before it arrives here.
                _ffGaugeBlockLength = value;
                RaisePropertyChanged(nameof(FFGaugeBlockLength));
                RaisePropertyChanged("AutoOffsetValue");
            }
        }

        /// <summary>
        /// Gets or sets the Auto cell Constant
        /// </summary>
        public double AutoCellConstant
        {
            get => _autoCellConstant;
            set
            {
                _autoCellConstant = value;
                RaisePropertyChanged(nameof(AutoCellConstant));
            }
        }

        /// <summary>
        /// Gets or sets the Slope Lower Range 
        /// </summary>
        public double SlopeSpecLowerRange
        {
            get => _slopeSpecLowerRange;
            set
            {
                _slopeSpecLowerRange = value;
                RaisePropertyChanged(nameof(SlopeSpecLowerRange));
            }
        }


        /// <summary>
        /// Gets or sets the Slope Upper Range
        /// </summary>
        public double SlopeSpecUpperRange
        {
            get => _slopeSpecUpperRange;
            set
            {
                _slopeSpecUpperRange = value;
                RaisePropertyChanged(nameof(SlopeSpecUpperRange));
            }
        }

        /// <summary>
        /// Gets or sets the Auto Cell Constant Lower Range 
        /// </summary>
        public double AutoCellConstantLowerRange
        {
            get => _autoCellConstantLowerRange;
            set
            {
                _autoCellConstantLowerRange = value;
                RaisePropertyChanged(nameof(AutoCellConstantLowerRange));
            }
        }

        /// <summary>
        ///  Gets or sets the Auto Cell Constant Upper Range 
        /// </summary>
        public double AutoCellConstantUpperRange
        {
            get => _autoCellConstantUpperRange;
            set
            {
                _autoCellConstantUpperRange = value;
                RaisePropertyChanged(nameof(AutoCellConstantUpperRange));
            }
        }

        /// <summary>
        /// TMAFEP Node Constructor
        /// </summary>
        /// <param name="instrument">Parent Instrument</param>
        /// <param name="cortex">TMA Cortexs Node</param>
        public TMAFEPNode(IMercuryInstrument instrument,
                          ITmaCortex cortex)
            : base(instrument, MercuryNodeRole.Data, 6)
        {
            // Initialize FEP variables
            CalData = new ObservableCollection<TMATemperatureCalTable>();
            // Defaults used until Init reads the instrument's own values. The cooler type and
            // probe type are written to their fields rather than their properties, so no command
            // is sent to the instrument during construction.
            _topPlateSinglePointTemperature = 50.0f;
            _coolerType = MercuryTMACoolerTypeEnum.Liquid;
            _preloadForce = 0.05f;                  // 5 grams
            _weight1 = 50.0f;                       // 50 grams
            _weight2 = 100.0f;                      // 100 grams
            _criteria = 5.0f;                       // 5 microns
            _probeType = ProbeTypeEnum.Quartz_2;      // Quartz 1 = 0, Quartz 2 = 1, sapphire = 2;

            // _furnaceState is initialised to Up at its declaration and overwritten to Down here,
            // before any status arrives.
            _furnaceState = FurnaceDownStateEnum.Down;

            //Define NodeTypeAndVersion
            _versionId = (uint)MercuryCommandIdsTma.GeneralProductInfoVersion;
            // These base node fields receive the TMA command ids for version, bootloader version,
            // active errors, upgrade enables and heartbeat exchanges.
            _versionBootloaderId = (uint)MercuryCommandIdsTma.GeneralProductInfoVersionBootload;
            _activeErrorsId = (uint)MercuryCommandIdsTma.GeneralActiveErrors;
            _upgradeId = (uint)MercuryCommandIdsTma.GeneralUpgradeActiveEnableCommand;
            _upgradeBootloaderId = (uint)MercuryCommandIdsTma.GeneralUpgradeBootloadEnableCommand;
            _heartbeatStatusId = (uint)MercuryCommandIdsTma.GeneralHeartbeat;
            _getHeartbeatStatusId = (uint)MercuryCommandIdsTma.GeneralHeartbeatRequest;
            // The display name comes from the resource string FEP.
            LocalizedName = CalroVex.ThermalResources.Properties.Resources.FEP;

            // Kept for the CoolerType setter. The constructor does not check it for null; the
            // setter does.
            _tmaCortexNode = cortex;

            // A command that returns data is registered with a response prototype, and set or
            // action commands with null. The last argument is 120000 for measure and zero probe
            // length, 100000 for probe moves and 30000 for furnace moves; the other commands use
            // 10000.
            instrument.AddCommandDefinition(new TmaCmdSetForceCommand(), null, 10000);
            instrument.AddCommandDefinition(new TMACmdGetInitialLengthCommand(), new TMACmdGetInitialLengthResponse(), 10000);
            // The critical status supplies furnace closed and at-requested-temperature flags,
            // which StatusReceived maps into FurnacePositionState and AtRequestedTemp.
            instrument.AddStatusDefinition(this, new TMAFEPCriticalStatus());

            instrument.AddCommandDefinition(new TmaCmdSetTempCal(), null, 10000);
            instrument.AddCommandDefinition(new TmaCmdMeasureSampleLength(), null, 120000);
            instrument.AddCommandDefinition(new TmaCmdZeroProbeLength(), null, 120000);

            instrument.AddCommandDefinition(new TmaFEPStartForceCal(), null, 10000);
            instrument.AddCommandDefinition(new TMAFEPSetForceCal(), null, 10000);
            instrument.AddCommandDefinition(new TMACmdSetStageMotorCal(), null, 10000);
            instrument.AddCommandDefinition(new TmaCmdSetTemp(), null, 10000);
            instrument.AddCommandDefinition(new TmaCmdsetStandByTemp(), null, 10000);
            instrument.AddCommandDefinition(new TmaCmdSetCTECalConstant(), null, 10000);
            instrument.AddCommandDefinition(new TmaCmdSetMTMACTECalConstant(), null, 10000);

            instrument.AddCommandDefinition(new TMAFEPGetForceCal(), new TMAFEPGetForceCalResponse(), 10000);
            instrument.AddCommandDefinition(new TMAGetForceCalibrationStatus(), new TMAGetForceCalibrationStatusResponse(), 10000);
            instrument.AddCommandDefinition(new TMAGetPhaseCalStatus(), new TMAGetPhaseCalStatusResponse(), 10000);
            instrument.AddCommandDefinition(new TmaCmdGetMTMACTECalConstant(), new TmaCmdGetMTMACTECalConstantResponse(), 10000);
            instrument.AddCommandDefinition(new TmaCmdGetCTECalConstant(), new TmaCmdGetCTECalConstantResponse(), 10000);
            instrument.AddCommandDefinition(new TmaCmdGetStartProbeCal(), new TmaCmdGetStartProbeCalResponse(), 10000);

            instrument.AddCommandDefinition(new TmaFEPContinueForceCal(), null, 10000);
            instrument.AddCommandDefinition(new TMACmdContinuePhaseCal(), null, 10000);
            instrument.AddCommandDefinition(new TmaFEPStartForceCoilCal(), null, 10000);
            instrument.AddCommandDefinition(new TMACmdStartOscillatoryCal(), null, 10000);
            instrument.AddCommandDefinition(new TmaFEPContinueForceCoilCal(), null, 10000);
            instrument.AddCommandDefinition(new TmaCmdContinueProbeCal(), null, 10000);

            instrument.AddCommandDefinition(new TmaCmdSinglePointTempCal(), null, 10000);
            instrument.AddCommandDefinition(new TmaCmdGetSinglePointTempCal(), new TmaCmdGetSinglePointTempCalResponse(), 10000);

            instrument.AddCommandDefinition(new TmaCmdGetStageMotorCal(), new TmaCmdGetStageMotorCalResponse(), 10000);
            instrument.AddCommandDefinition(new TmaCmdGetFilmFiberOffset(), new TmaCmdGetFilmFiberOffsetResponse(), 10000);
            instrument.AddCommandDefinition(new TmaCmdGetRangeCal(), new TmaCmdGetRangeCalResponse(), 10000);
            instrument.AddCommandDefinition(new TmaCmdMoveProbeUp(), null, 100000);
            instrument.AddCommandDefinition(new TmaCmdMoveProbeDown(), null, 100000);
            instrument.AddCommandDefinition(new TmaCmdFurnaceClose(), null, 30000);
            instrument.AddCommandDefinition(new TmaCmdFurnaceOpen(), null, 30000);
            instrument.AddCommandDefinition(new TMACmdStartPhaseCal(), null, 10000);
            instrument.AddCommandDefinition(new TmaRHFEPStartPurgeRingFlowCal(), null, 10000);
            instrument.AddCommandDefinition(new TmaCmdStartProbeCal(), null, 10000);
            instrument.AddCommandDefinition(new TMACmdStopPhaseCal(), null, 10000);
            instrument.AddCommandDefinition(new TmaRHSetTopPlateTempCal(), null, 10000);
            instrument.AddCommandDefinition(new TMACmdStopOscillatoryCal(), null, 10000);

            instrument.AddCommandDefinition(new TmaCmdSetProbeCal(), null, 10000);
            instrument.AddCommandDefinition(new TMACmdSetOscillatoryCal(), null, 10000);
            instrument.AddCommandDefinition(new TMACmdSetPhaseCal(), null, 10000);

            instrument.AddCommandDefinition(new TmaCmdGetProbeCal(), new TmaCmdGetProbeCalResponse(), 10000);
            instrument.AddCommandDefinition(new TMACmdGetOscillatoryCal(), new TMACmdGetOscillatoryCalResponse(), 10000);
            instrument.AddCommandDefinition(new TMACmdGetPhaseCal(), new TMACmdGetPhaseCalResponse(), 10000);
            instrument.AddCommandDefinition(new TmaCmdSetProbeType(), null, 10000);
            instrument.AddCommandDefinition(new TmaCmdGetProbeType(), new TmaCmdGetProbeTypeResponse(), 10000);
            instrument.AddCommandDefinition(new TmaCmdSetPreloadForce(), null, 10000);
            instrument.AddCommandDefinition(new TmaRHSetPurgeTableCommand(), null, 10000);
            instrument.AddCommandDefinition(new TMACmdSetCoolerType(), null, 10000);
            instrument.AddCommandDefinition(new TmaRHGetPurgeTableCommand(), new TmaRHGetPurgeTableResponse(), 10000);
            instrument.AddCommandDefinition(new TmaRHFEPGetPurgeRingFlowCal(), new TmaRHFEPGetPurgeRingFlowCalResponse(), 10000);
            instrument.AddCommandDefinition(new TmaRHGetTopPlateTempCal(), new TmaRHGetTopPlateTempCalResponse(), 10000);
            instrument.AddCommandDefinition(new TMACmdGetCoolerType(), new TMACmdGetCoolerTypeResponse(), 10000);
            instrument.AddCommandDefinition(new TmaCmdGetPreloadForce(), new TmaCmdGetPreloadForceResponse(), 10000);
            instrument.AddCommandDefinition(new TmaCmdSetTempCal(), null, 10000);
            instrument.AddCommandDefinition(new TmaRHFEPSetPurgeRingFlowCal(), null, 10000);
            instrument.AddCommandDefinition(new TmaCmdGetTempCal(), new TmaCmdGetTempCalResponse(), 10000);
            instrument.AddCommandDefinition(new TmaCmdGetFurnacePositionState(), new TmaCmdGetFurnacePositionStateResponse(), 10000);
            instrument.AddCommandDefinition(new TmaCmdGetElectronicCalibration(), new TmaCmdGetElectronicCalibrationResponse(), 10000);
            instrument.AddCommandDefinition(new TmaCmdGetTemp(), new TmaCmdGetTempResponse(), 10000);
            instrument.AddCommandDefinition(new TmaRHSetSinglePointTopPlateTemp(), null, 10000);
            instrument.AddCommandDefinition(new TmaRHGetSinglePointTopPlateTemp(), new TmaRHGetSinglePointTopPlateTempResponse(), 10000);
            instrument.AddCommandDefinition(new TmaCmdGetStandByTemp(), new TmaCmdGetStandByTempResponse(), 10000);

            // Bending instruments get the RH sensor status and the purge ring flow calibration
            // status. Other types get TMAFepSensorStatus, the status StatusReceived reads the
            // furnace motion states from.
            if (this.Instrument.GetInstrumentType == MercuryInstrumentTypes.Bending)
            {
                instrument.AddStatusDefinition(this, new TMARHFEPSensorStatus());
                instrument.AddStatusDefinition(this, new TmaRHFEPPurgeRingFlowCalStatus());
            }
            else
            {
                instrument.AddStatusDefinition(this, new TMAFepSensorStatus());
            }

            // These statuses are registered for every instrument type. StatusReceived handles
            // several of them by checking the runtime type of each incoming status.
            instrument.AddStatusDefinition(this, new TMAForceCalibrationStatus());
            instrument.AddStatusDefinition(this, new TMAFurnacePositionStatus());
            instrument.AddStatusDefinition(this, new TMAForceCoilDiagnosticStatus());
            instrument.AddStatusDefinition(this, new TMAProbeControlStatus());
            instrument.AddStatusDefinition(this, new TMAProbeCalibrationStatus());
            instrument.AddStatusDefinition(this, new TMAPhaseCalStatus());
            instrument.AddStatusDefinition(this, new TMAOscillatoryComplianceCalStatus());
            instrument.AddStatusDefinition(this, new TMAForceDiagnosticStatus());
            instrument.AddStatusDefinition(this, new TMAFEPMeasureCommandDoneStatus());
            instrument.AddStatusDefinition(this, new TMAForceCoilCalibrationStatus());

            // These action status definitions let the instrument report completion of seven
            // commands as MercuryActionStatus. StatusReceived matches the command id and re-reads
            // the value each command changed.
            instrument.AddActionStatusDefinition(this, new MercuryGenericAction((uint)MercuryCommandIdsTma.TmaFEPStartForceCal, "TmaFEPStartForceCal"));
            instrument.AddActionStatusDefinition(this, new MercuryGenericAction((uint)MercuryCommandIdsTma.TmaCmdZeroProbeLength, "TmaCmdZeroProbeLength"));
            instrument.AddActionStatusDefinition(this, new MercuryGenericAction((uint)MercuryCommandIdsTma.TmaCmdStartProbeCal, "TmaCmdStartProbeCal"));
            instrument.AddActionStatusDefinition(this, new MercuryGenericAction((uint)MercuryCommandIdsTma.TmaCmdSetProbeType, "TmaCmdSetProbeType"));
            instrument.AddActionStatusDefinition(this, new MercuryGenericAction((uint)MercuryCommandIdsTma.TmaCmdSetTemp, "TmaCmdSetTemp"));
            instrument.AddActionStatusDefinition(this, new MercuryGenericAction((uint)MercuryCommandIdsTma.TmaCmdsetStandByTemp, "TmaCmdsetStandByTemp"));
            instrument.AddActionStatusDefinition(this, new MercuryGenericAction((uint)MercuryCommandIdsTma.TmaCmdSetPreloadForce, "TmaCmdSetPreloadForce"));

            if (this.Instrument.GetInstrumentType == MercuryInstrumentTypes.Bending)
            {
  
                // Bending instruments get eight calibration entries, including top plate
                // temperature and purge ring flow. Each entry pairs the Get request that reads a
                // stored calibration with the Set request that writes it.
                SupportedCalibrations = new Dictionary<CalibrationTypes, MercuryCalibrationCommand>() {
                    {CalibrationTypes.TopPlateTemperature, new MercuryCalibrationCommand() {GetRequest=new TmaRHGetTopPlateTempCal(), SetRequest=new TmaRHSetTopPlateTempCal() } },
                    {CalibrationTypes.ForceCal, new MercuryCalibrationCommand() {GetRequest=new TMAFEPGetForceCal(), SetRequest = new TMAFEPSetForceCal() } },
                    {CalibrationTypes.ProbeCal, new MercuryCalibrationCommand() {GetRequest = new TmaCmdGetProbeCal(), SetRequest = new TmaCmdSetProbeCal() } },
                    {CalibrationTypes.PhaseCal, new MercuryCalibrationCommand(){GetRequest = new TMACmdGetPhaseCal(), SetRequest = new TMACmdSetPhaseCal() } },
                    {CalibrationTypes.CTE, new MercuryCalibrationCommand(){GetRequest = new TmaCmdGetCTECalConstant(), SetRequest = new TmaCmdSetCTECalConstant() } },
                    {CalibrationTypes.OscillatoryCal, new MercuryCalibrationCommand() {GetRequest = new TMACmdGetOscillatoryCal(), SetRequest = new TMACmdSetOscillatoryCal() } },
                    {CalibrationTypes.PurgeRingFlow, new MercuryCalibrationCommand(){GetRequest = new TmaRHFEPGetPurgeRingFlowCal(),SetRequest = new TmaRHFEPSetPurgeRingFlowCal() } },
                    {CalibrationTypes.StageMotor, new MercuryCalibrationCommand() {GetRequest = new TmaCmdGetStageMotorCal(), SetRequest = new TMACmdSetStageMotorCal() } }
                };  
            }
            else
            {
                // Other instrument types get nine entries. They add single point temperature,
                // temperature and MTMACTE, and leave out top plate temperature and purge ring
                // flow.
                SupportedCalibrations = new Dictionary<CalibrationTypes, MercuryCalibrationCommand>() {
                     {CalibrationTypes.StageMotor, new MercuryCalibrationCommand() {GetRequest = new TmaCmdGetStageMotorCal(), SetRequest = new TMACmdSetStageMotorCal() } },
                     {CalibrationTypes.TMASinglePointTemp, new MercuryCalibrationCommand() {GetRequest = new TmaCmdGetSinglePointTempCal(), SetRequest = new TmaCmdSinglePointTempCal() } },
                     {CalibrationTypes.ForceCal, new MercuryCalibrationCommand() {GetRequest=new TMAFEPGetForceCal(), SetRequest = new TMAFEPSetForceCal() } },
                    {CalibrationTypes.ProbeCal, new MercuryCalibrationCommand() {GetRequest = new TmaCmdGetProbeCal(), SetRequest = new TmaCmdSetProbeCal() } },
                    {CalibrationTypes.PhaseCal, new MercuryCalibrationCommand(){GetRequest = new TMACmdGetPhaseCal(), SetRequest = new TMACmdSetPhaseCal() } },
                    {CalibrationTypes.Temperature, new MercuryCalibrationCommand(){GetRequest = new TmaCmdGetTempCal(), SetRequest = new TmaCmdSetTempCal() } },
                    {CalibrationTypes.CTE, new MercuryCalibrationCommand(){GetRequest = new TmaCmdGetCTECalConstant(), SetRequest = new TmaCmdSetCTECalConstant() } },
                    {CalibrationTypes.MTMACTE, new MercuryCalibrationCommand(){GetRequest = new TmaCmdGetMTMACTECalConstant(), SetRequest = new TmaCmdSetMTMACTECalConstant() } },
                    {CalibrationTypes.OscillatoryCal, new MercuryCalibrationCommand() {GetRequest = new TMACmdGetOscillatoryCal(), SetRequest = new TMACmdSetOscillatoryCal() } }
                };
            }
        }

        private float _topPlateSinglePointTemperature;
        public float TopPlateSinglePointTemperature
        {
            get => _topPlateSinglePointTemperature;
            set
            {
                // OnTopPlateTempSetPoint sends this value as ObservedTemp. On Bending instruments,
                // Init refreshes it from TmaRHGetSinglePointTopPlateTemp.
                _topPlateSinglePointTemperature = value;
                RaisePropertyChanged(nameof(TopPlateSinglePointTemperature));
            }
        }

        /// <summary>
        /// Gets or sets the response for the Force Calibration
        /// </summary>
        public TMAFEPGetForceCalResponse AppliedForceCalibration
        {
            // The Applied* properties hold the last stored calibration replies. Init loads them,
            // and StatusReceived replaces them when the matching calibration reports completion.
            // None of them checks for equality.
            get => _appliedForceCalibration;
            set
            {
                _appliedForceCalibration = value;
                RaisePropertyChanged(nameof(AppliedForceCalibration));
            }
        }

        /// <summary>
        /// Gets or sets the response for the Probe Calibration
        /// </summary>
        public new TmaCmdGetProbeCalResponse AppliedProbeCalibration
        {
            get => _appliedProbeCalibration;
            set
            {
                _appliedProbeCalibration = value;
                RaisePropertyChanged(nameof(AppliedProbeCalibration));
            }
        }

        /// <summary>
        /// Gets or sets the response for the Phase Calibration
        /// </summary>
        public new TMACmdGetPhaseCalResponse AppliedPhaseCalibration
        {
            get => _appliedPhaseCalibration;
            set
            {
                _appliedPhaseCalibration = value;
                RaisePropertyChanged(nameof(AppliedPhaseCalibration));
            }
        }

        /// <summary>
        /// Gets or sets the response for the Oscillatory Calibration
        /// </summary>
        public new TMACmdGetOscillatoryCalResponse AppliedOscillatoryCalibration
        {
            get => _appliedOscillatoryCalibration;
            set
            {
                _appliedOscillatoryCalibration = value;
                RaisePropertyChanged(nameof(AppliedOscillatoryCalibration));
            }
        }

        /// <summary>
        /// _weight0 changes only through Weight0, which force calibration statuses feed. _calCoeff*
        /// hold phase calibration coefficients and _oCalCoeff* oscillatory ones; Init loads both
        /// sets.
        /// </summary>
        private TMAFEPGetForceCalResponse _appliedForceCalibration;
        private TmaCmdGetProbeCalResponse _appliedProbeCalibration;
        private TMACmdGetPhaseCalResponse _appliedPhaseCalibration;
        private TMACmdGetOscillatoryCalResponse _appliedOscillatoryCalibration;
        private MercuryTMACoolerTypeEnum _coolerType;
        private float _preloadForce;
        private float _weight0;
        private float _weight1;
        private float _weight2;
        private double _calCoeff1;
        private double _calCoeff2;
        private double _calCoeff3;
        private double _oCalCoeff1;
        private double _oCalCoeff2;
        private double _oCalCoeff3;
        /// <summary>
        /// Gets or sets a value indicating whether the calibration coil is at the requested temperature
        /// </summary>
        public bool AtRequestedTemp { get; set; }

        #endregion

        /// <summary>
        /// Gets or sets the cooler type (Liquid/Air)
        /// </summary>
        public MercuryTMACoolerTypeEnum CoolerType
        {
            get => _coolerType;
            set
            {
                // The setter first sends TMACmdSetCoolerType synchronously on the caller's thread.
                // The cached value changes only when the instrument reports Success. A failed send
                // leaves CoolerType and its bindings untouched and writes a debug log.
                var req = new TMACmdSetCoolerType { CoolerType = value };
                var res = this.Instrument.SendCommand(req);
                if (res.Result == InstrumentCommandResult.Success)
                {
                    // The change notifications and the info log fire only when the value really
                    // differs. The Air step below runs on every successful set.
                    if (_coolerType != value)
                    {

                        _coolerType = value;
                        RaisePropertyChanged(nameof(CoolerType));
                        RaisePropertyChanged("AirCoolEnableVisibility");
                        Instrument.Log.Info(
                            2570,
                            string.Format(CalroVex.ThermalResources.Properties.Resources.CoolerTypeChanged, value),
                            false,
                            null);
                    }

                    // With an Air cooler the cortex cooler is switched off. Example: setting Air
                    // twice sends the command twice and sets CoolerOn to false both times, but the
                    // CoolerType change is raised only the first time.
                    if (_coolerType == MercuryTMACoolerTypeEnum.Air)
                    {
                        if (_tmaCortexNode != null)
                        {
                            _tmaCortexNode.CoolerOn = false;
                            Instrument.Log.Info(
                                2571,
                                string.Format(CalroVex.ThermalResources.Properties.Resources.CoolerOnChanged, value),
                                false,
                                null);
                        }
                    }
                }
                else
                {
                    Instrument.Log.Debug("Failed to set cooler type to " + value + " Result: " + res.Result, false, null);
                }
            }
        }


        /// <summary>
        /// Gets or sets the pre-load force for Quartz I, Quartz II and Sapphire 
        /// </summary> 
        public float PreLoadForceUI
        {
            get => _preloadForce;
            set
            {
                // Only the cached value changes here. OnPreLoadForce sends it to the instrument.
                // The action status for TmaCmdSetPreloadForce later writes the instrument's value
                // back into _preloadForce.
                _preloadForce = value;
                RaisePropertyChanged(nameof(PreLoadForceUI));
            }
        }

        public float Weight0
        {
            get => _weight0;
            // Raises no change notification. Force calibration statuses set it, and ForceCalNode
            // passes it to TmaFEPStartForceCal.
            set => _weight0 = value;
        }

        public float Weight1
        {
            get => _weight1;
            set
            {
                // Weight1 and Weight2 start at 50 and 100. Force calibration statuses replace
                // them, and so does the reply to TMAFEPGetForceCal after a start force calibration
                // action status.
                _weight1 = value;
                RaisePropertyChanged(nameof(Weight1));
            }
        }

        public float Weight2
        {
            get => _weight2;
            set
            {
                _weight2 = value;
                RaisePropertyChanged(nameof(Weight2));
            }
        }

        /// <summary>
        /// Probe coefficient #1
        /// </summary>
        public double CalCoeff1
        {
            get => _calCoeff1;
            set
            {
                // CalCoeff1 to CalCoeff3 are loaded from the phase calibration reply in Init.
                _calCoeff1 = value;
                RaisePropertyChanged(nameof(CalCoeff1));
            }
        }
        /// <summary>
        /// Probe coefficient #2
        /// </summary>
        public double CalCoeff2
        {
            get => _calCoeff2;
            set
            {
                _calCoeff2 = value;
                RaisePropertyChanged(nameof(CalCoeff2));
            }
        }
        /// <summary>
        /// Probe coefficient #3
        /// </summary>
        public double CalCoeff3
        {
            get => _calCoeff3;
            set
            {
                _calCoeff3 = value;
                RaisePropertyChanged(nameof(CalCoeff3));
            }
        }

        /// <summary>
        /// Oscillatory calibration coefficient #1
        /// </summary>
        public double OCalCoeff1
        {
            get => _oCalCoeff1;
            set
            {
                // OCalCoeff1 to OCalCoeff3 are loaded from the oscillatory calibration reply in
                // Init.
                _oCalCoeff1 = value;
                RaisePropertyChanged(nameof(OCalCoeff1));
            }
        }

        /// <summary>
        /// Oscillatory calibration coefficient #2
        /// </summary>
        public double OCalCoeff2
        {
            get => _oCalCoeff2;
            set
            {
                _oCalCoeff2 = value;
                RaisePropertyChanged(nameof(OCalCoeff2));
            }
        }
        /// <summary>
        /// Oscillatory calibration coefficient #3
        /// </summary>
        public double OCalCoeff3
        {
            get => _oCalCoeff3;
            set
            {
                _oCalCoeff3 = value;
                RaisePropertyChanged(nameof(OCalCoeff3));
            }
        }

        private bool _gotoStandbyTemperatureWhenIdle;
        public bool GotoStandbyTemperatureWhenIdle
        {
            get => _gotoStandbyTemperatureWhenIdle;
            set
            {
                // When the cooler is liquid, the requested value is forced to true before the
                // comparison below. The comparison is therefore made against what the field held
                // before.
                if (CoolerType == MercuryTMACoolerTypeEnum.Liquid)
                {
                    // This raise lets a bound control that tried to clear the option snap back to
                    // true. Example: the cooler is Liquid, the field is already true and the user
                    // sets false. The value becomes true, the comparison below finds no change,
                    // nothing is sent, and only this notification fires.
                    value = true;
                    RaisePropertyChanged(nameof(GotoStandbyTemperatureWhenIdle));
                }

                if (_gotoStandbyTemperatureWhenIdle != value)
                {
                    // The old value is kept so the background task can restore it. The field is
                    // updated at once, before the command goes out.
                    var temp = _gotoStandbyTemperatureWhenIdle;
                    _gotoStandbyTemperatureWhenIdle = value;
                    // The command runs on a background task. If it does not succeed, the field
                    // returns to temp and a change is raised from that task.
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {

                        var req = new TmaCmdsetStandByTemp() { gotoStandbyTemperatureWhenIdle = value };
                        var res = Instrument.SendCommand(req);
                        if (res.Result != InstrumentCommandResult.Success)
                        {
                            Instrument.Log.Debug("Failed to Set Stand By Temp Value: " + res.Result, false, null);
                            _gotoStandbyTemperatureWhenIdle = temp;
                            RaisePropertyChanged(nameof(GotoStandbyTemperatureWhenIdle));
                        }
                    });

                    // A change for UsePostTestTempWindow is raised alongside, so bindings to that
                    // name re-read whenever the flag changes.
                    RaisePropertyChanged("UsePostTestTempWindow");
                    RaisePropertyChanged(nameof(GotoStandbyTemperatureWhenIdle));
                }
            }
        }

        /// <summary>
        /// Gets or sets the standby Temperature.
        /// </summary>
        public virtual float StandbyTemperature
        {
            get => _standbyTemperature;
            set
            {
                // The new value is stored and announced immediately, then TmaCmdSetTemp is sent in
                // the background. Example: changing 25 to 40 shows 40 at once; if the send fails,
                // the task puts 25 back and raises another change from the background task.
                if (_standbyTemperature != value)
                {
                    var temp = _standbyTemperature;
                    this._standbyTemperature = value;
                    this.RaisePropertyChanged(nameof(StandbyTemperature));
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                   {
                       var req = new TmaCmdSetTemp() { StandByTemp = value };
                       var res = this.Instrument.SendCommand(req);
                       //Command not completed or timeout
                       if (res.Result != InstrumentCommandResult.Success)
                       {
                           _standbyTemperature = temp;
                           RaisePropertyChanged(nameof(StandbyTemperature));
                       }
                   });
                }
            }
        }

        /// <summary>
        /// Gets or sets a list of the purge table values
        /// </summary>
        public List<float> PurgeValues
        {
            get => _purgeValues;
            set
            {
                // Stores the list reference as given. OnSetPurgeTable sends whatever list this
                // holds at the moment its task runs.
                _purgeValues = value;
                RaisePropertyChanged(nameof(PurgeValues));
            }
        }

        /// <summary>
        /// Gets or sets a list of the PurgeRingFlowCal Table 
        /// </summary>
        public List<TmaRHPurgeRingFlowTable> PurgeRingFlowCalTable
        {
            get => _purgeRingFlowCalTable;
            set
            {
                _purgeRingFlowCalTable = value;
                RaisePropertyChanged(nameof(PurgeRingFlowCalTable));
            }
        }

        /// <summary>
        /// Gets or sets a list of the PurgeRingFlowVerification Table 
        /// </summary>
        public List<TmaRHPurgeRingFlowTable> PurgeRingFlowVerTable
        {
            get => _purgeRingFlowVerTable;
            set
            {
                _purgeRingFlowVerTable = value;
                RaisePropertyChanged(nameof(PurgeRingFlowVerTable));
            }
        }

        private DateTime _purgeRingCalTimeApplied;
        public DateTime PurgeRingCalTimeApplied
        {
            get => _purgeRingCalTimeApplied;
            set
            {
                _purgeRingCalTimeApplied = value;
                RaisePropertyChanged(nameof(PurgeRingCalTimeApplied));
            }
        }

        private TestMethodEnum _testMethod;
        public TestMethodEnum TestMethod
        {
            get => _testMethod;
            set
            {
                _testMethod = value;
                RaisePropertyChanged(nameof(TestMethod));
            }
        }


        private float _criteria;
        public float Criteria
        {
            get => _criteria;
            set
            {
                _criteria = value;
                RaisePropertyChanged(nameof(Criteria));
            }
        }
        private List<float> _purgeValues;
        private List<TmaRHPurgeRingFlowTable> _purgeRingFlowCalTable;
        private List<TmaRHPurgeRingFlowTable> _purgeRingFlowVerTable;
        /// <summary>
        /// OnStartPurgeRingCal stamps purgeRingTime just before sending the start command.
        /// StatusReceived copies it to PurgeRingCalTimeApplied when the purge ring status reaches
        /// StateDone. Until a start, it holds default(DateTime).
        /// </summary>
        private DateTime purgeRingTime;

        /// <summary>
        /// OnGotoStandby
        /// </summary>
        public virtual bool GotoStandby()
        {
            // Queues a generic action carrying the TmaCmdSetTemp id through SendCommandAsync. It
            // returns true without waiting for the result.
            this.Instrument.SendCommandAsync(new MercuryGenericAction((uint)MercuryCommandIdsTma.TmaCmdSetTemp, "GenericAction"));
            return true;
        }

        private ProbeTypeEnum _probeType;
        /// <summary>
        /// Gets the probe type.
        /// </summary>
        public ProbeTypeEnum ProbeType
        {
            get => _probeType;
            set
            {
                // An unchanged value returns without sending anything. Otherwise SetProbeType
                // sends the command synchronously, and the field changes only on success. The
                // notifications below fire either way, so after a failed change, bindings read the
                // old probe type back.
                if (_probeType == value) return;
                if (SetProbeType(value))
                {
                    _probeType = value;
                }
                RaisePropertyChanged(nameof(this.ProbeType));
                RaisePropertyChanged("ProbeUpVisibility");
                RaisePropertyChanged("ProbeTypeList");
            }
        }
        private string _cellSerialNumber;
        public virtual string CellSerialNumber
        {
            get { return _cellSerialNumber; }
            set { _cellSerialNumber = value; }
        }

        protected FurnaceDownStateEnum _furnaceState = FurnaceDownStateEnum.Up;
        public FurnaceDownStateEnum FurnacePositionState
        {
            get => _furnaceState;
            set
            {
                // There is no equality check. Every critical status and furnace position status
                // reassigns this value and raises both this property and AirCoolStateToolTip.
                _furnaceState = value;
                this.RaisePropertyChanged(nameof(FurnacePositionState));
                this.RaisePropertyChanged("AirCoolStateToolTip");
            }
        }

        public new MercuryMotionState FurnaceMotionState { get; set; }

        /// <summary>
        /// Gets the stand by temperature.
        /// </summary>
        public bool OnGetStandByTemperature()
        {
            // Runs synchronously on the caller's thread. On success the reply goes through the
            // StandbyTemperature setter, so a value that differs from the cache is also sent back
            // with TmaCmdSetTemp. A null or wrong-typed response falls through to false.
            var req = new TmaCmdGetTemp();

            var res = this.Instrument.SendCommand(req);
            if (res.Result == InstrumentCommandResult.Success)
            {
                var response = res.Response as TmaCmdGetTempResponse;

                if (response != null)
                {
                    Instrument.Log.Debug("Stand By response: " + response.StandByTemp.ToString(), true, null);
                    StandbyTemperature = response.StandByTemp;
                    return true;
                }
            }

            // This returns false when the query did not succeed.
            return false;
        }


        public bool OnMeasureLength()
        {
            // The method returns true as soon as the task is queued. The measured length does not
            // come back here. It arrives later in StatusReceived, through
            // TMAFEPMeasureCommandDoneStatus or the action status for TmaCmdMeasureSampleLength.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                var req = new TmaCmdMeasureSampleLength();
                var res = Instrument.SendCommand(req);
                if (res.Result == InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Success" + res.Result, true, null);
                }
                else
                {
                    Instrument.Log.Debug("Measuring sample length failure...." + res.Result, false, null);
                }
            });
            return true;
        }

        public bool OnStartPurgeRingCal()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                var req = new TmaRHFEPStartPurgeRingFlowCal();
                // TestMethod and Criteria are read when the task runs, not when the method was
                // called. A change made in between is the one that gets sent.
                req.TestMethod = TestMethod;
                req.VerificationCriteria = Criteria;
                // The start time is recorded before the send, whether or not the send succeeds.
                // StatusReceived later copies it into PurgeRingCalTimeApplied on StateDone.
                purgeRingTime = DateTime.Now;
                var res = Instrument.SendCommand(req);
                if (res.Result == InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Start Purge Ring Flow calibration request is successful" + res.Result, true, null);
                }
                else
                {
                    Instrument.Log.Debug("Start Purge Ring Flow calibration request is failed" + res.Result, false, null);
                }
            });

            return true;
        }

        public bool OnProbeLength()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // Zeroes the probe length in the background. When the instrument reports the
                // TmaCmdZeroProbeLength action status, StatusReceived reads the initial length
                // again.
                var req = new TmaCmdZeroProbeLength();
                var res = Instrument.SendCommand(req);
                if (res.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Zero Probe Length command failed:  " + res.Result, false, null);
                }
            });
            return true;
        }

        public bool OnStopDTMAPhaseCal()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // The stop request goes out in the background. The true returned to the caller
                // does not reflect the outcome, which only reaches the debug log.
                var req = new TMACmdStopPhaseCal();
                var res = Instrument.SendCommand(req);
                if (res.Result == InstrumentCommandResult.Success)
                {

                    Instrument.Log.Debug("Button Press: Phase calibration stopped " + res.Result, true, null);
                }
                else
                {
                    Instrument.Log.Debug("Failed stopping phase calibration" + res.Result, true, null);
                }

            });
            return true;
        }

        public bool OnStopDTMAOscillatoryCal()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // Same pattern as the phase stop: the oscillatory stop is sent in the background,
                // and only the log records whether it succeeded.
                TMACmdStopOscillatoryCal req = new TMACmdStopOscillatoryCal();
                var res = Instrument.SendCommand(req);
                if (res.Result == InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Button Press: Compliance calibration stopped" + res.Result, true, null);
                }
                else
                {
                    Instrument.Log.Debug("Failed stopping oscillatory calibration" + res.Result, true, null);
                }
            });
            return true;
        }

        public bool OnClearSinglePoint()
        {
            // The request is built on the caller's thread, and only the send happens in the
            // background. The outcome is logged at debug level and not returned.
            TmaCmdSinglePointTempCal request = new TmaCmdSinglePointTempCal(null)
            {
                GUID = Guid.Empty
            };

            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                var res = Instrument.SendCommand(request);
                if (res.Result == InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Clear command sent for Single Point Calibration" + res.Result, false, null);
                }
                else
                {
                    Instrument.Log.Debug("Failure in sending clear command for Single Point Calibration" + res.Result, false, null);
                }
            });
            return true;
        }

        public bool OnClearForceCalNode()
        {
            TMAFEPSetForceCal request = new TMAFEPSetForceCal(null)
            {
                GUID = Guid.Empty
            };
            // ForceCalGUID is reset locally before the command is sent, so the displayed
            // identifier changes even if the later send fails.
            ForceCalGUID = Guid.Empty;
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                var res = Instrument.SendCommand(request);
                if (res.Result == InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Clear command sent for Force Calibration" + res.Result, false, null);
                }
                else
                {
                    Instrument.Log.Debug("Failure in sending clear command for Force Calibration" + res.Result, false, null);
                }
            });
            return true;
        }

        public bool ForceCalNode()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // A fresh GUID is created for each start and published through ForceCalGUID before
                // the send, so the node holds the new identifier even when the command fails. When
                // the calibration reports Done, StatusReceived replaces it with the GUID of the
                // instrument's stored calibration.
                var req = new TmaFEPStartForceCal(null)
                {
                    GUID = Guid.NewGuid()
                };
                ForceCalGUID = req.GUID;
                // The weights are taken at send time: Weight0 as last reported by a force
                // calibration status, and Weight1 and Weight2 as last edited or reported.
                req.Weight0 = Weight0;
                req.Weight1 = Weight1;
                req.Weight2 = Weight2;
                var res = this.Instrument.SendCommand(req);
                if (res.Result == InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Button press: Force Calibration started " + res.Result, false, null);
                }
                else
                {
                    Instrument.Log.Debug("Force Calibration Failed" + res.Result, false, null);
                }
            });
            return true;
        }
        public bool OnGetPurgeFlowCalTable()
        {
            var req = new TmaRHFEPGetPurgeRingFlowCal();
            var res = this.Instrument.SendCommand(req);
            if (res.Result == InstrumentCommandResult.Success)
            {
                // Synchronous, unlike most On* methods, and the return value is the real success
                // flag. The response is cast directly rather than with as, so a successful reply
                // of another type would throw here.
                var resp = (TmaRHFEPGetPurgeRingFlowCalResponse)res.Response;
                PurgeRingFlowCalTable = resp.PurgeFlowRingCalTable;
            }
            else
            {
                Instrument.Log.Debug("Get Purge Ring Flow Cal command failed " + res.Result, false, null);
            }
            return (res.Result == InstrumentCommandResult.Success);
        }



        public bool GetPurgeTable()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                var req = new TmaRHGetPurgeTableCommand();
                var res = Instrument.SendCommand(req);
                if (res.Result == InstrumentCommandResult.Success)
                {
                    var resp = (TmaRHGetPurgeTableResponse)res.Response;

                    // Writes the field rather than the PurgeValues property, so no change is
                    // raised for PurgeValues when the table arrives. The method returns true
                    // before the request completes.
                    _purgeValues = resp.PurgeValues;
                }
                else
                {
                    Instrument.Log.Debug("Get Purge Table command failed " + res.Result, false, null);
                }
            });
            return true;
        }

        public bool OnSetPurgeTable()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                var req = new TmaRHSetPurgeTableCommand();
                // Sends the list PurgeValues holds when the task runs. On success PurgeValues is
                // announced again from the background task.
                req.PurgeValues = PurgeValues;
                var res = Instrument.SendCommand(req);
                if (res.Result == InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Button press: Set Purge Table " + res.Result, false, null);
                    RaisePropertyChanged(nameof(this.PurgeValues));
                }
                else
                {
                    Instrument.Log.Debug("Set purge table command failed" + res.Result, false, null);
                }
            });
            return true;
        }


        public bool OnTopPlateTempSetPoint()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                var req = new TmaRHSetSinglePointTopPlateTemp();
                // The current TopPlateSinglePointTemperature is sent as the observed temperature.
                req.ObservedTemp = this.TopPlateSinglePointTemperature;

                var res = Instrument.SendCommand(req);
                if (res.Result == InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Button press: Set Top plate temperature set point successful " + res.Result, false, null);
                    RaisePropertyChanged(nameof(this.PurgeValues));
                }
                else
                {
                    Instrument.Log.Debug("Set Top plate temperature set point failed" + res.Result, false, null);
                }
            });
            return true;
        }

        public bool OnContinueForceCal()
        {
            // A synchronous send that blocks the caller until the instrument answers. The method
            // returns true whatever the result; the result only reaches the debug log.
            var req = new TmaFEPContinueForceCal();
            var res = Instrument.SendCommand(req);
            if (res.Result == InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Successfuly sent a continue force cal" + res.Result, false, null);
            }
            else
            {
                Instrument.Log.Debug("Continue Force Calibration failure..." + res.Result, false, null);
            }
            return true;
        }

        public bool OnContinuePhaseCal()
        {
            // Same as OnContinueForceCal, but for phase calibration: it blocks on the send and
            // always returns true.
            var req = new TMACmdContinuePhaseCal();
            var res = Instrument.SendCommand(req);
            if (res.Result == InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Successfuly sent a continue phase cal" + res.Result, false, null);
            }
            else
            {
                Instrument.Log.Debug("Continue phase Calibration failure..." + res.Result, false, null);
            }
            return true;
        }

        /// <summary>
        /// Probe Up
        /// </summary>
        public bool OnProbeUp(Action<bool> onCompletion = null)
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                var req = new TmaCmdMoveProbeUp();
                var res = Instrument.SendCommand(req);
                if (res.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Failed to receive ACK: " + res.Result, false, null);
                }

                // When a callback is given, it runs on the background task's thread with true only
                // for Success. Callers that touch UI state from it must marshal back themselves.
                // Without a callback, the outcome is only logged.
                if (onCompletion != null)
                {
                    Instrument.Log.Debug("Probe Up Successful: " + res.Result, false, null);
                    onCompletion(res.Result == InstrumentCommandResult.Success);
                }
            });
            return true;
        }

        /// <summary>
        /// Probe Down
        /// </summary>
        public bool OnProbeDown(Action<bool> onCompletion = null)
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                var req = new TmaCmdMoveProbeDown();
                var res = Instrument.SendCommand(req);
                if (res.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Failed to receive ACK: " + res.Result, false, null);
                }
                // Same as OnProbeUp: the optional callback gets the success flag on the background
                // task's thread.
                if (onCompletion != null)
                {
                    Instrument.Log.Debug("Probe Down Successful: " + res.Result, false, null);
                    onCompletion(res.Result == InstrumentCommandResult.Success);
                }
            });
            return true;
        }

        /// <summary>
        /// Sends the probe type command.
        /// </summary>
        private bool SetProbeType(ProbeTypeEnum probe)
        {
            // Runs synchronously and is called by the ProbeType setter before the field changes.
            // On failure it rewrites the field with the value captured at entry and raises a
            // change. It then returns false, so the setter leaves the field alone.
            var original = _probeType;
            var req = new TmaCmdSetProbeType();
            req.ProbeType = probe;
            var res = Instrument.SendCommand(req);
            if (res.Result == InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Probe type command sent" + req.ProbeType.ToString(), true, null);
                return true;
            }
            else
            {
                Instrument.Log.Debug("Failed to send probe type command" + res.Result, false, null);
                _probeType = original;
                RaisePropertyChanged(nameof(ProbeType));
            }
            return false;
        }

        public bool OnFurnaceOpen()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                var req = new TmaCmdFurnaceOpen();
                var res = Instrument.SendCommand(req);
                if (res.Result == InstrumentCommandResult.Success)
                {

                    // The lambda's true or false becomes the result of a task that is not awaited,
                    // so the caller always receives true. Only the log shows whether the open
                    // request succeeded.
                    Instrument.Log.Debug("Furnace Open request is successful" + res.Result, true, null);
                    return true;
                }
                else
                {
                    Instrument.Log.Debug("Furnace Open request is failed" + res.Result, false, null);
                    return false;
                }
            });
            return true;
        }

        public bool OnFurnaceClose()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                var req = new TmaCmdFurnaceClose();
                var res = Instrument.SendCommand(req);
                if (res.Result == InstrumentCommandResult.Success)
                {
                    // As with OnFurnaceOpen, the caller gets true at once, and the close result
                    // appears only in the log.
                    Instrument.Log.Debug("Furnace Close request is successful" + res.Result, true, null);
                    return true;
                }
                else
                {
                    Instrument.Log.Debug("Furnace Close request is failed" + res.Result, false, null);
                    return false;
                }
            });
            return true;
        }

        public bool OnPreLoadForce()
        {
            // Sends the cached PreLoadForceUI synchronously and, unlike most On* methods, returns
            // the real outcome. On success, the TmaCmdSetPreloadForce action status in
            // StatusReceived reads the force back into _preloadForce.
            var req = new TmaCmdSetPreloadForce();
            req.PreloadForce = PreLoadForceUI;
            var res = Instrument.SendCommand(req);
            if (res.Result == InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Setting preload force" + res.Result, true, null);
                return true;
            }
            else
            {
                Instrument.Log.Debug("Preload Force failure...." + res.Result, false, null);
            }

            return false;
        }

        private Guid _forceCalGUID;
        public Guid ForceCalGUID
        {
            get => _forceCalGUID;
            set
            {
                // There is no equality check. ForceCalNode, OnClearForceCalNode, Init and
                // StatusReceived all write it, the last when a force calibration reaches Done.
                _forceCalGUID = value;
                RaisePropertyChanged(nameof(ForceCalGUID));
            }
        }

        private Guid _probeCalGUID;
        public Guid ProbeCalGUID
        {
            get => _probeCalGUID;
            set
            {
                // Written from the stored probe calibration's GUID in Init, and again after a
                // probe calibration reports CalibrationDone.
                _probeCalGUID = value;
                RaisePropertyChanged(nameof(ProbeCalGUID));
            }
        }

        public override void Init()
        {
            // StartInit runs before base.Init. EndInit is called only as the last step of the
            // background task, so initialisation stays open until every query below has been
            // tried.
            StartInit();
            base.Init();
            // The whole query chain runs on one background task in a fixed order. Each step checks
            // its own result. A failed query leaves its properties at their previous values, and
            // the next query still runs.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                var req = new TMAGetForceCalibrationStatus();
                var res = Instrument.SendCommand(req);
                if (res.Result == InstrumentCommandResult.Success)
                {
                    var response = (TMAGetForceCalibrationStatusResponse)res.Response;
                    // Going through the private setters here means state values raise changes only
                    // when they differ, and reading ForceCalStatus later refreshes StatusText.
                    this.ForceCalStatus = response.State;
                    this.ForceWeightPhase = response.WeightPhase;
                    this.SlopeLow = response.SlopeLow;
                    this.OffsetLow = response.OffsetLow;
                    this.SlopeHigh = response.SlopeHigh;
                    this.OffsetHigh = response.OffsetHigh;
                    this.FailedStateSyslog = response.FailedStateSyslog;
                    this.AutoCellConstant = response.AutoCellConstant;
                    this.SlopeSpecLowerRange = response.SlopeSpecLowerRange;
                    this.SlopeSpecUpperRange = response.SlopeSpecUpperRange;
                    this.AutoCellConstantLowerRange = response.AutoCellConstantLowerRange;
                    this.AutoCellConstantUpperRange = response.AutoCellConstantUpperRange;
                    // The name "Init" is raised after each successful step, so bindings on that
                    // name can react as data arrives.
                    RaisePropertyChanged("Init");
                }

                var phaseCalreq = new TMAGetPhaseCalStatus();
                res = Instrument.SendCommand(phaseCalreq);
                if (res.Result == InstrumentCommandResult.Success)
                {
                    var response = (TMAGetPhaseCalStatusResponse)res.Response;
                    this.PhaseCalStatus = response.CalibrationState;
                    this.FailedSyslog = response.FailedSyslog;

                    RaisePropertyChanged("Init");
                }

                // The purge table, purge ring calibration, top plate calibration and single point
                // top plate temperature are queried only on Bending instruments.
                if (Instrument.GetInstrumentType == MercuryInstrumentTypes.Bending)
                {

                    var purgeReq = new TmaRHGetPurgeTableCommand();
                    res = this.Instrument.SendCommand(purgeReq);
                    if (res.Result == InstrumentCommandResult.Success)
                    {
                        var response = (TmaRHGetPurgeTableResponse)res.Response;
                        // The field is written directly, so only the "Init" notification below
                        // announces the new purge values.
                        _purgeValues = response.PurgeValues; //loaded from the response
                        RaisePropertyChanged("Init");
                    }

                    var tmaPurgeReq = new TmaRHFEPGetPurgeRingFlowCal();
                    res = Instrument.SendCommand(tmaPurgeReq);
                    if (res.Result == InstrumentCommandResult.Success)
                    {
                        var response = (TmaRHFEPGetPurgeRingFlowCalResponse)res.Response;
                        PurgeRingCalTimeApplied = response.TimeApplied;
                        PurgeRingFlowCalTable = response.PurgeFlowRingCalTable;
                        RaisePropertyChanged("Init");
                    }

                    // The top plate calibration reply is not read. Success only raises "Init".
                    var topPlateReq = new TmaRHGetTopPlateTempCal();
                    res = Instrument.SendCommand(topPlateReq);
                    if (res.Result == InstrumentCommandResult.Success)
                    {
                        RaisePropertyChanged("Init");
                    }

                    var singlePointReq = new TmaRHGetSinglePointTopPlateTemp();
                    res = Instrument.SendCommand(singlePointReq);
                    if (res.Result == InstrumentCommandResult.Success)
                    {
                        var response = (TmaRHGetSinglePointTopPlateTempResponse)res.Response;
                        TopPlateSinglePointTemperature = response.ObservedTemp;
                        RaisePropertyChanged("Init");
                    }
                }

                var coolerTypereq = new TMACmdGetCoolerType();
                res = Instrument.SendCommand(coolerTypereq);
                if (res.Result == InstrumentCommandResult.Success)
                {
                    var response = (TMACmdGetCoolerTypeResponse)res.Response;
                    // The field is written directly because assigning CoolerType would send
                    // TMACmdSetCoolerType back to the instrument and, for Air, switch the cortex
                    // cooler off.
                    this._coolerType = response.CoolerType;
                    RaisePropertyChanged(nameof(CoolerType));
                }

                var preloadreq = new TmaCmdGetPreloadForce();
                res = Instrument.SendCommand(preloadreq);
                if (res.Result == InstrumentCommandResult.Success)
                {
                    var response = (TmaCmdGetPreloadForceResponse)res.Response;
                    // PreLoadForceUI only stores the value, so going through the property here
                    // sends nothing to the instrument.
                    this.PreLoadForceUI = response.PreLoadForce; //loaded from the response
                    RaisePropertyChanged("Init");
                    Instrument.Log.Debug("Getting Preload Force Response: " + response, true, null);
                }


                var forceReq = new TMAFEPGetForceCal();
                res = Instrument.SendCommand(forceReq);
                if (res.Result == InstrumentCommandResult.Success)
                {
                    var response = (TMAFEPGetForceCalResponse)res.Response;
                    ForceCalGUID = response.GUID;
                    RaisePropertyChanged("Init");
                    Instrument.Log.Debug("Getting  Force cal Response: " + response, true, null);
                }

                // The stage motor calibration is requested, but its reply is not examined; res is
                // overwritten by the next query.
                var stageMotorReq = new TmaCmdGetStageMotorCal();
                res = Instrument.SendCommand(stageMotorReq);

                var probeType = new TmaCmdGetProbeType();
                res = Instrument.SendCommand(probeType);
                if (res.Result == InstrumentCommandResult.Success)
                {
                    var response = (TmaCmdGetProbeTypeResponse)res.Response;
                    // The field is written directly for the same reason as the cooler type: the
                    // ProbeType setter would send TmaCmdSetProbeType.
                    this._probeType = response.ProbeType;
                    RaisePropertyChanged("ProbeType");
                    Instrument.Log.Debug("Getting Probe Type Response during initializing: " + response, true, null);
                }

                var tempReq = new TmaCmdGetTemp();
                res = Instrument.SendCommand(tempReq);
                if (res.Result == InstrumentCommandResult.Success)
                {
                    var response = (TmaCmdGetTempResponse)res.Response;
                    // Writing the field avoids the StandbyTemperature setter, which would send the
                    // value back with TmaCmdSetTemp.
                    this._standbyTemperature = response.StandByTemp;
                    RaisePropertyChanged(nameof(StandbyTemperature));
                    Instrument.Log.Debug("Getting StandBy Response: " + response, true, null);
                }

                var standby = new TmaCmdGetStandByTemp();
                res = Instrument.SendCommand(standby);
                if (res.Result == InstrumentCommandResult.Success)
                {
                    var response = (TmaCmdGetStandByTempResponse)res.Response;
                    // The field is written directly because the GotoStandbyTemperatureWhenIdle
                    // setter sends TmaCmdsetStandByTemp, and with a liquid cooler it would force
                    // the flag to true.
                    this._gotoStandbyTemperatureWhenIdle = response.GotoStandbyTemperatureWhenIdle;
                    RaisePropertyChanged(nameof(GotoStandbyTemperatureWhenIdle));
                    Instrument.Log.Debug("Getting StandBy when idle Response: " + response, true, null);
                }

                var initialLengthReq = new TMACmdGetInitialLengthCommand();
                res = this.Instrument.SendCommand(initialLengthReq);
                if (res.Result == InstrumentCommandResult.Success)
                {
                    var initialLengthResp = (TMACmdGetInitialLengthResponse)res.Response;
                    // Goes through the property, so a changed initial length is logged with its
                    // old and new values.
                    InitialLength_um = initialLengthResp.InitalLengthMicroMeter;
                }

                var furnacePosition = new TmaCmdGetFurnacePositionState();
                res = Instrument.SendCommand(furnacePosition);
                if (res.Result == InstrumentCommandResult.Success)
                {
                    var response = (TmaCmdGetFurnacePositionStateResponse)res.Response;
                    FurnacePositionState = response.FurnaceDown;
                    RaisePropertyChanged("Init");
                }

                var probeReq = new TmaCmdGetProbeCal();
                res = Instrument.SendCommand(probeReq);
                if (res.Result == InstrumentCommandResult.Success)
                {
                    var response = (TmaCmdGetProbeCalResponse)res.Response;
                    // ProbeCalGUID and AppliedProbeCalibration both come from the same probe
                    // calibration reply.
                    ProbeCalGUID = response.GUID;
                    AppliedProbeCalibration = response;
                    RaisePropertyChanged("ProbeCal");
                }

                var phaseReq = new TMACmdGetPhaseCal();
                res = Instrument.SendCommand(phaseReq);
                if (res.Result == InstrumentCommandResult.Success)
                {
                    var response = (TMACmdGetPhaseCalResponse)res.Response;
                    // The phase coefficients are copied into CalCoeff1 to CalCoeff3, and the full
                    // reply is kept as AppliedPhaseCalibration.
                    this.CalCoeff1 = response.CalCoeff1;
                    this.CalCoeff2 = response.CalCoeff2;
                    this.CalCoeff3 = response.CalCoeff3;


                    AppliedPhaseCalibration = response;
                    RaisePropertyChanged("PhaseCal");
                }

                var oscillatoryReq = new TMACmdGetOscillatoryCal();
                res = Instrument.SendCommand(oscillatoryReq);
                if (res.Result == InstrumentCommandResult.Success)
                {
                    var response = (TMACmdGetOscillatoryCalResponse)res.Response;
                    // The oscillatory coefficients are copied into OCalCoeff1 to OCalCoeff3, and
                    // the full reply is kept as AppliedOscillatoryCalibration.
                    this.OCalCoeff1 = response.CalCoeff1;
                    this.OCalCoeff2 = response.CalCoeff2;
                    this.OCalCoeff3 = response.CalCoeff3;


                    AppliedOscillatoryCalibration = response;
                    RaisePropertyChanged("OscillatoryCal");
                }

                // The force calibration is fetched a second time, through a generic get with the
                // TmaFEPGetForceCal id. This reply is checked with as and kept as
                // AppliedForceCalibration; the earlier typed query only supplied ForceCalGUID.
                var gcReq = new MercuryGenericGet((uint)MercuryCommandIdsTma.TmaFEPGetForceCal, "GenericGet");
                res = this.Instrument.SendCommand(gcReq);
                if (res.Result == InstrumentCommandResult.Success)
                {
                    var response = res.Response as TMAFEPGetForceCalResponse;
                    if (response != null)
                    {
                        AppliedForceCalibration = response;
                        RaisePropertyChanged("ForceCal");
                    }
                    else
                    {
                        Instrument.Log.Debug("Failed to cast response to Get Force Cal Response", false, null);
                    }
                }
                else
                {
                    Instrument.Log.Debug("Get Force Cal Command Failed: Result = " + res.Result, false, null);
                }
                // EndInit runs after the last query, whichever of the queries failed.
                EndInit();
            });
        }

        public override void StatusReceived(IMercuryStatus status)
        {
            // The base handler runs first. The checks below are separate if blocks rather than an
            // else-if chain. Several of them send synchronous Get commands, so the thread
            // delivering the status waits on those replies.
            base.StatusReceived(status);
            if (status is TMAForceCalibrationStatus)
            {
                if (status is TMAForceCalibrationStatus)
                {
                    // Every field of the force calibration status is copied. ForceCalStatus is
                    // read while logging, which also refreshes StatusText.
                    Weight0 = ((TMAForceCalibrationStatus)status).Weight0;
                    Weight1 = ((TMAForceCalibrationStatus)status).Weight1;
                    Weight2 = ((TMAForceCalibrationStatus)status).Weight2;
                    ForceCalStatus = ((TMAForceCalibrationStatus)status).State;
                    Instrument.Log.Debug("Force Cal Status" + ForceCalStatus.ToString(), false, null);
                    ForceWeightPhase = ((TMAForceCalibrationStatus)status).WeightPhase;
                    SlopeLow = ((TMAForceCalibrationStatus)status).SlopeLow;
                    OffsetLow = ((TMAForceCalibrationStatus)status).OffsetLow;
                    SlopeHigh = ((TMAForceCalibrationStatus)status).SlopeHigh;
                    OffsetHigh = ((TMAForceCalibrationStatus)status).OffsetHigh;
                    FailedStateSyslog = ((TMAForceCalibrationStatus)status).FailedStateSyslog;
                    AutoCellConstant = ((TMAForceCalibrationStatus)status).AutoCellConstant;
                    SlopeSpecLowerRange = ((TMAForceCalibrationStatus)status).SlopeSpecLowerRange;
                    SlopeSpecUpperRange = ((TMAForceCalibrationStatus)status).SlopeSpecUpperRange;
                    AutoCellConstantLowerRange = ((TMAForceCalibrationStatus)status).AutoCellConstantLowerRange;
                    AutoCellConstantUpperRange = ((TMAForceCalibrationStatus)status).AutoCellConstantUpperRange;
                    // Only when the state is Done is the stored force calibration fetched. It is
                    // then written into Calibrations under ForceCal together with its GUID, so the
                    // calibration table follows a finished calibration.
                    if (ForceCalStatus == ForceStateEnum.Done)
                    {
                        var gcReq = new MercuryGenericGet((uint)MercuryCommandIdsTma.TmaFEPGetForceCal, "GenericGet");
                        var res = this.Instrument.SendCommand(gcReq);
                        if (res.Result == InstrumentCommandResult.Success)
                        {
                            var response = res.Response as TMAFEPGetForceCalResponse;
                            if (response != null)
                            {
                                AppliedForceCalibration = response;
                                ForceCalGUID = response.GUID;

                                Calibrations[CalibrationTypes.ForceCal] = response;
                                RaisePropertyChanged("ForceCal");
                            }
                            else
                            {
                                Instrument.Log.Debug("Failed to cast response to Get Force Cal Response", false, null);
                            }
                        }
                        else
                        {
                            Instrument.Log.Debug("Get Force Cal Command Failed: Result = " + res.Result, false, null);
                        }
                    }
                }
                else
                {
                    Instrument.Log.Debug("Failed to cast status to Force Cal Status", false, null);
                }
            }

            if (status is TMAFEPCriticalStatus)
            {
                var sysCriticalStatus = status as TMAFEPCriticalStatus;
                // A FurnaceClosed value of zero maps to Up, and any other value maps to Down.
                if (sysCriticalStatus.FurnaceClosed == 0x00)
                {
                    FurnacePositionState = FurnaceDownStateEnum.Up;
                }
                else
                {
                    FurnacePositionState = FurnaceDownStateEnum.Down;
                }
                // AtRequestedTemp is an auto-property, so the change is raised by hand, and only
                // when the flag flips.
                if (this.AtRequestedTemp != sysCriticalStatus.IsAtRequestedTemp)
                {
                    this.AtRequestedTemp = sysCriticalStatus.IsAtRequestedTemp;
                    this.RaisePropertyChanged("AtRequestedTemp");
                }
            }

            if (status is TMAFEPMeasureCommandDoneStatus)
            {
                // MeasureLength is cast to float, then logged and assigned through
                // InitialLength_um, whose setter logs the change too.
                var mes = (float)(((TMAFEPMeasureCommandDoneStatus)status).MeasureLength);
                this.Instrument.Log.Debug("Measure Command Done Seen: Value = " + mes.ToString(), false, null);
                this.InitialLength_um = mes;
            }

            if (status is TMAProbeCalibrationStatus)
            {
                // Done is reassigned on every probe calibration status. The explicit raise below
                // covers the case where CalibrationDone repeats and the setter stays silent.
                Done = ((TMAProbeCalibrationStatus)status).Done;

                if (Done == DoneStateEnum.CalibrationDone)
                {
                    RaisePropertyChanged(nameof(Done));
                    // On CalibrationDone the stored probe calibration is fetched. It is recorded
                    // in AppliedProbeCalibration, in ProbeCalGUID and in the Calibrations entry
                    // for ProbeCal.
                    var getProbeCalCmd = new TmaCmdGetProbeCal();
                    var probeGetResp = this.Instrument.SendCommand(getProbeCalCmd);
                    if (probeGetResp.Result == InstrumentCommandResult.Success)
                    {
                        var response = probeGetResp.Response as TmaCmdGetProbeCalResponse;
                        if (response != null)
                        {
                            AppliedProbeCalibration = response;
                            ProbeCalGUID = response.GUID;


                            Calibrations[CalibrationTypes.ProbeCal] = response;
                            RaisePropertyChanged("ProbeCal");
                        }
                        else
                        {
                            Instrument.Log.Debug("Failed to cast response to Get Probe Cal Response", false, null);
                        }
                    }
                    else
                    {
                        Instrument.Log.Debug("Get Probe Cal Command Failed: Result = " + probeGetResp.Result, false, null);
                    }
                }
            }

            if (status is TMAProbeControlStatus)
            {
                // All six probe control values are copied. Their setters skip unchanged values, so
                // only real changes reach bindings.
                this.ControlStateEnum = ((TMAProbeControlStatus)status).ControlState;
                this.CalibrationStateEnum = ((TMAProbeControlStatus)status).CalibrationState;
                this.PositionStateEnum = ((TMAProbeControlStatus)status).PositionState;
                this.CloseProbeState = ((TMAProbeControlStatus)status).CloseState;
                this.OpenProbeState = ((TMAProbeControlStatus)status).OpenState;
                this.ProbeZeroed = ((TMAProbeControlStatus)status).ProbeZeroed;
            }

            if (status is TMAFurnacePositionStatus)
            {
                // The furnace position status writes the same FurnacePositionState as the critical
                // status, so whichever arrives last decides the value.
                this.FurnacePositionState = ((TMAFurnacePositionStatus)status).FurnaceDown;
                RaisePropertyChanged(nameof(this.StatusReceived));
                RaisePropertyChanged("AirCoolStateToolTip");
            }

            if (status is TMAPhaseCalStatus)
            {

                // Reading PhaseCalStatus in the check below also refreshes PhaseStatusText.
                this.PhaseCalStatus = ((TMAPhaseCalStatus)status).CalibrationState;
                this.FailedSyslog = ((TMAPhaseCalStatus)status).FailedSyslog;

                if (PhaseCalStatus == PhaseCalStateEnum.PhaseDone)
                {
                    //Get Phase Cal Command to get the values
                    var getPhaseCalCmd = new MercuryGenericGet((uint)MercuryCommandIdsTma.TMACmdGetPhaseCal, "GenericGet");
                    // A generic get with the TMACmdGetPhaseCal id. Its reply updates
                    // AppliedPhaseCalibration and the PhaseCal entry of Calibrations; a reply of
                    // another type is only logged.
                    var phaseGetResp = this.Instrument.SendCommand(getPhaseCalCmd);
                    if (phaseGetResp.Result == InstrumentCommandResult.Success)
                    {
                        var response = phaseGetResp.Response as TMACmdGetPhaseCalResponse;
                        if (response != null)
                        {
                            AppliedPhaseCalibration = response;            
                            Calibrations[CalibrationTypes.PhaseCal] = response;
                            RaisePropertyChanged("PhaseCal");
                        }
                        else
                        {
                            Instrument.Log.Debug("Failed to cast response to Get Phase Cal Response", false, null);
                        }
                    }
                    else
                    {
                        Instrument.Log.Debug("Get Phase Cal Command Failed: Result = " + phaseGetResp.Result, false, null);
                    }
                }
            }

            if (status is TMAOscillatoryComplianceCalStatus)
            {
                this.OscillatoryCalStatus = ((TMAOscillatoryComplianceCalStatus)status).CalibrationState;


                // On DONE the stored oscillatory calibration is fetched the same way and placed in
                // AppliedOscillatoryCalibration and the OscillatoryCal entry of Calibrations.
                if (this.OscillatoryCalStatus == TMAOscillatoryComplianceCalStatus.OscillatoryCalStateEnum.DONE)
                {
                    var getOCalCmd = new MercuryGenericGet((uint)MercuryCommandIdsTma.TMACmdGetOscillatoryCal, "GenericGet");
                    var oGetResp = this.Instrument.SendCommand(getOCalCmd);
                    if (oGetResp.Result == InstrumentCommandResult.Success)
                    {
                        var response = oGetResp.Response as TMACmdGetOscillatoryCalResponse;
                        if (response != null)
                        {
                            AppliedOscillatoryCalibration = response;                    
                            Calibrations[CalibrationTypes.OscillatoryCal] = response;
                            RaisePropertyChanged("OscillatoryCal");
                        }
                        else
                        {
                            Instrument.Log.Debug("Failed to cast response to Get Oscillatory Cal Response", false, null);
                        }
                    }
                    else
                    {
                        Instrument.Log.Debug("Get Oscillatory Cal Command Failed: Result = " + oGetResp.Result, false, null);
                    }
                }
            }

            if (status is TMAFepSensorStatus)
            {
                // The current and previous furnace motion states are taken from the same sensor
                // status.
                this.FurnaceState = ((TMAFepSensorStatus)status).CurrentFurnaceState;
                this.PreviousFurnaceState = ((TMAFepSensorStatus)status).PreviousFurnaceState;
            }

            if (status is TmaRHFEPPurgeRingFlowCalStatus)
            {
                // TestMethod is updated from the status before the table is stored, and it picks
                // the destination: Calibration fills PurgeRingFlowCalTable, and any other method
                // fills PurgeRingFlowVerTable.
                this.TestMethod = ((TmaRHFEPPurgeRingFlowCalStatus)status).TestMethod;
                this.PurgeRingMassFlowState = ((TmaRHFEPPurgeRingFlowCalStatus)status).State;
                // StateDone stamps PurgeRingCalTimeApplied with the time OnStartPurgeRingCal
                // recorded, not with the time the status arrived.
                if (this.PurgeRingMassFlowState == PurgeRingMassFlowStateEnum.StateDone)
                {
                    this.PurgeRingCalTimeApplied = this.purgeRingTime;
                }

                if (this.TestMethod == TestMethodEnum.Calibration)
                {
                    this.PurgeRingFlowCalTable = ((TmaRHFEPPurgeRingFlowCalStatus)status).PurgeFlowRingCalTable;
                }
                else
                {
                    this.PurgeRingFlowVerTable = ((TmaRHFEPPurgeRingFlowCalStatus)status).PurgeFlowRingCalTable;
                }
            }

            if (status is MercuryActionStatus)
            {
                // Action statuses are matched by command id, and each one triggers a Get that
                // re-reads the value its command changed. A failed Get returns from the whole
                // method; since this is the last block, that only skips the remaining id checks.
                var response = status as MercuryActionStatus;

                if (response.Command.Id == (uint)MercuryCommandIdsTma.TmaCmdSetProbeType)
                {
                    var sendres = Instrument.SendCommand(new TmaCmdGetProbeType());
                    if (sendres.Result != InstrumentCommandResult.Success)
                    {
                        return;
                    }
                    var result = (TmaCmdGetProbeTypeResponse)sendres.Response;
                    // The field is written directly, so the ProbeType setter does not send the
                    // probe type straight back to the instrument.
                    this._probeType = result.ProbeType;
                    Instrument.Log.Debug("Getting Probe Type Response due to Action Status: " + result, true, null);
                    RaisePropertyChanged(nameof(ProbeType));
                    RaisePropertyChanged("ProbeUpVisibility");
                }

                if (response.Command.Id == (uint)MercuryCommandIdsTma.TmaCmdSetPreloadForce)
                {
                    var sendres = Instrument.SendCommand(new TmaCmdGetPreloadForce());
                    if (sendres.Result != InstrumentCommandResult.Success)
                    {
                        return;
                    }
                    var result = (TmaCmdGetPreloadForceResponse)sendres.Response;
                    // The field is written and then announced, bypassing the PreLoadForceUI
                    // setter.
                    _preloadForce = result.PreLoadForce;
                    RaisePropertyChanged(nameof(PreLoadForceUI));
                }

                if (response.Command.Id == (uint)MercuryCommandIdsTma.TmaCmdSetTemp)
                {
                    var sendres = Instrument.SendCommand(new TmaCmdGetTemp());
                    if (sendres.Result != InstrumentCommandResult.Success)
                    {
                        return;
                    }
                    var result = (TmaCmdGetTempResponse)sendres.Response;
                    // This goes through the StandbyTemperature setter. An equal value does
                    // nothing; a different one is stored and also sent back with TmaCmdSetTemp.
                    // The explicit raise after it fires even when nothing changed.
                    StandbyTemperature = result.StandByTemp;
                    RaisePropertyChanged(nameof(StandbyTemperature));
                }

                if (response.Command.Id == (uint)MercuryCommandIdsTma.TmaCmdsetStandByTemp)
                {
                    var sendres = Instrument.SendCommand(new TmaCmdGetStandByTemp());
                    if (sendres.Result != InstrumentCommandResult.Success)
                    {
                        return;
                    }
                    var result = (TmaCmdGetStandByTempResponse)sendres.Response;
                    // Only a differing flag is stored and announced. Using the field bypasses the
                    // setter's liquid-cooler forcing and its command.
                    if (_gotoStandbyTemperatureWhenIdle != result.GotoStandbyTemperatureWhenIdle)
                    {
                        _gotoStandbyTemperatureWhenIdle = result.GotoStandbyTemperatureWhenIdle;
                        RaisePropertyChanged(nameof(GotoStandbyTemperatureWhenIdle));
                    }

                }

                if (response.Command.Id == (uint)MercuryCommandIdsTma.TmaFEPStartForceCal)
                {
                    var sendres = Instrument.SendCommand(new TMAFEPGetForceCal());
                    if (sendres.Result != InstrumentCommandResult.Success)
                    {
                        return;
                    }
                    var result = (TMAFEPGetForceCalResponse)sendres.Response;
                    // Weight1 and Weight2 are refreshed from the stored force calibration. Each is
                    // announced twice: once by its setter and once by the raise below.
                    this.Weight1 = result.Weight1;
                    this.Weight2 = result.Weight2;
                    RaisePropertyChanged(nameof(Weight1));
                    RaisePropertyChanged(nameof(Weight2));
                }


                if (response.Command.Id == (uint)MercuryCommandIdsTma.TmaCmdMeasureSampleLength)
                {
                    // Measure sample length ends by reading the initial length back and assigning
                    // it through InitialLength_um, which logs the change.
                    var sendres = Instrument.SendCommand(new TMACmdGetInitialLengthCommand());
                    if (sendres.Result != InstrumentCommandResult.Success)
                    {
                        return;
                    }

                    var result = (TMACmdGetInitialLengthResponse)sendres.Response;

                    Instrument.Log.Debug("Updating Initial Length due to MeasureSampleLengthCommand Action Status: " + result.InitalLengthMicroMeter.ToString(), false, null);
                    InitialLength_um = result.InitalLengthMicroMeter;

                }

                if (response.Command.Id == (uint)MercuryCommandIdsTma.TmaCmdZeroProbeLength)
                {
                    // Zero probe length ends the same way as measure sample length: it reads the
                    // initial length back and assigns it through the property.
                    var sendres = Instrument.SendCommand(new TMACmdGetInitialLengthCommand());
                    if (sendres.Result != InstrumentCommandResult.Success)
                    {
                        return;
                    }

                    var result = (TMACmdGetInitialLengthResponse)sendres.Response;

                    Instrument.Log.Debug("Updating Initial Length due to TmaCmdZeroProbeLength Action Status: " + result.InitalLengthMicroMeter.ToString(), false, null);
                    InitialLength_um = result.InitalLengthMicroMeter;

                }

                if (response.Command.Id == (uint)MercuryCommandIdsTma.TmaCmdStartProbeCal)
                {


                    // After a start probe calibration, the start parameters are read back to
                    // update AutoOffset and FFGaugeBlockLength.
                    var sendres = Instrument.SendCommand(new TmaCmdGetStartProbeCal());
                    if (sendres.Result != InstrumentCommandResult.Success)
                    {
                        return;
                    }
                    var result = (TmaCmdGetStartProbeCalResponse)sendres.Response;
                    if (result != null)
                    {

                        this.AutoOffset = result.DoAutoOffsetCalculation;
                        // FFGaugeBlockLength is stored divided by 1000; for example, a reply value
                        // of 12500 becomes 12.5. Its setter also raises AutoOffsetValue.
                        this.FFGaugeBlockLength = result.FFGaugeBlockLength / 1000.0;
                    }

                }
            }

        }
    }
}

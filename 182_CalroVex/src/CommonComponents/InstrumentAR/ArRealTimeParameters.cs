/*
 * Keeps the live scalar values and the per-procedure lists of visible signals for the instrument's
 * real-time panel. The constructor combines a shared set of standard variables with each
 * procedure's own ids to build the visible lists and scalar buckets. Ramp variants such as stress
 * relax, axial, powder flow, auto-trim and orthogonal oscillation get dedicated buckets and lists.
 * Change notifications from the real-time bucket are either handled at once or queued in
 * _changedScalarIds. A periodic idle tick drains that queue, refreshes LastPointBucket from the
 * connected results zone, copies test results into proc scalars and publishes the visible signals.
 * Step, accessory and geometry callbacks reconnect the zone and reconcile extra signals, with
 * shared state guarded by _key.
 */
using RequestCenter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Specialises the base real-time parameters for this instrument. The ProcScalars and
    /// GetProcedureVisibleVariables overrides route certain ramp types to lists owned here. The
    /// AddVisibleVariables override strips normal-force ids whenever _hideNormalForce is set.
    /// </summary>
    internal class ArRealTimeParameters : RealTimeParameters, IArRealTimeParameters
    {
        #region Events

        /// <summary>
        /// Raised by ConnectZone whenever the connected zone is replaced, including when it is
        /// replaced by null. DisconnectZone does not raise it, and neither do the places that clear
        /// _currentZone directly (OnTestEnded, OnStepCompleted).
        /// </summary>
        public event EventHandler CurrentZoneChanged;

        /// <summary>
        /// Raised by SetShowLastPointText, and only when the flag or the text actually changed.
        /// </summary>
        public event EventHandler LastPointTextChanged;
        #endregion Events

        #region Private delegates
        /// <summary>
        /// Signature used to marshal ScalarsChanged onto the UI thread through BeginInvokeForUI,
        /// which takes a delegate plus an object array of arguments.
        /// </summary>
        private delegate void ScalarsChangedDelegate(object sender, MultipleEventArgs e);
        #endregion Private delegates

        #region Private constants
        #region Visible variables
        /// <summary>
        /// Ids appended to StandardVariables to form the Flow and FlowModel lists. This array and
        /// its siblings below are only copied into new lists, never modified.
        /// </summary>
        private static readonly Guid[] FlowScalars = new[]
        {
            ARScalarIds.ARStepTime,
            ARScalarIds.ARStress,
            ARScalarIds.ARShearRate,
            ARScalarIds.ARViscosity
        };
        /// <summary>
        /// Ids appended for the generic Other procedure. The same combined list also feeds the
        /// powder-flow visible list and bucket.
        /// </summary>
        private static readonly Guid[] OtherScalars = new[]
        {
            ARScalarIds.ARStepTime
        };
        /// <summary>
        /// Ids appended to StandardVariables for the Powder procedure bucket and visible list.
        /// </summary>
        private static readonly Guid[] PowderScalars = new[]
        {
            ARScalarIds.ARStepTime,
            ARScalarIds.NormalStress,
            ARScalarIds.ARStress
        };
        /// <summary>
        /// Ids appended to StandardVariables for the Oscillation procedure.
        /// CopyOscillationTestVariables fills these from the last results point on every idle tick.
        /// </summary>
        private static readonly Guid[] OscillationScalars = new[]
        {
            ARScalarIds.ARStepTime,
            ARScalarIds.AROscAngularFrequency,
            ARScalarIds.AROscFrequency,
            ARScalarIds.AROscStrain,
            ARScalarIds.AROscStress,
            ARScalarIds.AROscStorageModulus,
            ARScalarIds.AROscLossModulus,
            ARScalarIds.AROscTanDelta,
            ARScalarIds.AROscComplexViscosity,
            ARScalarIds.AROscPhaseAngle,
            ARScalarIds.AROscTorque
        };
        /// <summary>
        /// Base orthogonal-oscillation ids. They are used for the OrthogonalOsc procedure and again
        /// inside both the 2D and the shear-flow variant lists.
        /// </summary>
        private static readonly Guid[] OspScalars = new[]
        {
            ARScalarIds.ARStepTime,
            ARScalarIds.AROscAngularFrequency,
            ARScalarIds.AROscFrequency,
            ARScalarIds.AROspStrain,
            ARScalarIds.AROspStress,
            ARScalarIds.AROspDisplacement,
            ARScalarIds.AROspComplexModulus,
            ARScalarIds.AROspStorageModulus,
            ARScalarIds.AROspLossModulus,
            ARScalarIds.AROspPhaseAngle,
            ARScalarIds.AROspComplexViscosity,
            ARScalarIds.AROspTanDelta,
            ARScalarIds.AROspForce,
        };
        /// <summary>
        /// Shear-oscillation ids that only the 2D variant list adds, placed after OspScalars and
        /// before Osp2DScalars.
        /// </summary>
        private static readonly Guid[] OspShearOscScalars = new[]
        {
            ARScalarIds.AROscStrain,
            ARScalarIds.AROscStress,
            ARScalarIds.AROscStorageModulus,
            ARScalarIds.AROscLossModulus,
            ARScalarIds.AROscTanDelta,
            ARScalarIds.AROscComplexViscosity,
            ARScalarIds.AROscPhaseAngle,
        };
        /// <summary>
        /// 2D result ids that close the 2D variant list. CopyOspTestVariables copies them for every
        /// orthogonal-oscillation ramp.
        /// </summary>
        private static readonly Guid[] Osp2DScalars = new[]
        {
            ARScalarIds.AROspStrain2D,
            ARScalarIds.AROspStress2D,
            ARScalarIds.AROspStorageModulus2D,
            ARScalarIds.AROspLossModulus2D,
            ARScalarIds.AROspTanDelta2D,
            ARScalarIds.AROspComplexViscosity2D
        };
        /// <summary>
        /// Single torque id that the shear-flow variant list adds after OspScalars.
        /// </summary>
        private static readonly Guid[] OspShearFlowScalars = new[]
        {
            ARScalarIds.AROscTorque
        };
        /// <summary>
        /// Axial extras. CalculateDeltaGap writes the delta-length scalar only while an axial ramp
        /// is active.
        /// </summary>
        private static readonly Guid[] OtherAxialScalars = new[]
        {
            ARScalarIds.ARStepTime,
            ARScalarIds.ARAxialDeltaLength
        };
        /// <summary>
        /// Dielectric extras. They go only into DETATestVisibleList; no dedicated bucket is built
        /// for them.
        /// </summary>
        private static readonly Guid[] OtherDETAScalars = new[]
        {
            ARScalarIds.ARStepTime,
            RheologyScalarIds.Capacitance,
        };
        /// <summary>
        /// Ids for the Step procedure. The recoverable-compliance id is later added to or removed
        /// from the active bucket by CopyCreepRecoveryTestVariable.
        /// </summary>
        private static readonly Guid[] CreepScalars = new[]
        {
            ARScalarIds.ARStepTime,
            ARScalarIds.ARStress,
            ARScalarIds.ARStrain,
            ARScalarIds.ARCompliance,
            ARScalarIds.ARRecoverableCompliance
        };
        /// <summary>
        /// Microscope signals. They are absent from every initial list, and UpdateAdditionalScalars
        /// adds or removes them according to the microscope's DeviceAvailable.
        /// </summary>
        private static readonly Guid[] MicroscopeScalars = new[]
        {
            ARScalarIds.ArMicroscopeIllumination,
            ARScalarIds.ArMicroscopePiezoPosition,
            ARScalarIds.ArMicroscopeCounterRotationRatio,
            ARScalarIds.ArMicroscopeCounterRotateSpeed,
            ARScalarIds.ArMicroscopeDhrSpeed
        };
        /// <summary>
        /// Single ids that UpdateAdditionalScalars toggles: both humidity signals follow the
        /// humidity accessory, and the cell pressure follows the current geometry type.
        /// </summary>
        private static readonly Guid HumidityScalar = RheologyScalarIds.HumidityMeasured;
        private static readonly Guid ChamberHumidityScalar = ARScalarIds.ChamberHumidity;
        private static readonly Guid HspcCellScalar = ARScalarIds.ArHspcCellPressure;

        /// <summary>
        /// Ids appended to StandardVariables for Step procedures whose ramp is StressRelax.
        /// </summary>
        private static readonly Guid[] StressRelaxScalars = new[]
        {
            ARScalarIds.ARStepTime,
            ARScalarIds.ARStress,
            ARScalarIds.ARStrain,
            ARScalarIds.ARModulus
        };
        /// <summary>
        /// Ids appended to StandardVariables for the Conditioning procedure.
        /// </summary>
        private static readonly Guid[] ConditioningScalars = new[]
        {
            ARScalarIds.ARStepTime
        };
        /// <summary>
        /// Used on its own without StandardVariables. Four entries are read as the first scalar id
        /// of refresh definitions, so they match the ids that background refresh writes.
        /// </summary>
        private static readonly Guid[] ConditioningAutoTrimScalars = new[]
        {
            ArTemperatureControl.CurrentTemperatureValueDefinition.ScalarIds[0],
            ArTemperatureControl.CurrentTemperatureSetPointValueDefinition.ScalarIds[0],
            ArGapControl.CurrentNormalForceDefinition.ScalarIds[0],
            ArGapControl.CurrentGapValueDefinition.ScalarIds[0],
            ARScalarIds.NormalStress,
            ARScalarIds.ARStepTime
        };

        /// <summary>
        /// Ids removed from every visible list, every list built in the constructor and
        /// AvailableScalars when _hideNormalForce is true.
        /// </summary>
        private static readonly Guid[] NormalForceVariables = new[]
        {
            VariableConstants.NormalForce,
            ARScalarIds.NormalForce,
            ARScalarIds.NormalStress
        };

        /// <summary>
        /// Common first part of most procedure lists, taken as the first scalar id of each refresh
        /// definition. The order here fixes the order of those signals in each list.
        /// </summary>
        private static readonly Guid[] StandardVariables = new[]
        {
            ArTemperatureControl.CurrentTemperatureValueDefinition.ScalarIds[0],
            ArTemperatureControl.CurrentTemperatureSetPointValueDefinition.ScalarIds[0],
            ArMotorControl.CurrentTorqueValueDefinition.ScalarIds[0],
            ArMotorControl.CurrentVelocityValueDefinition.ScalarIds[0],
            ArMotorControl.CurrentDisplacementValueDefinition.ScalarIds[0],
            ArGapControl.CurrentNormalForceDefinition.ScalarIds[0],
            ArGapControl.CurrentGapValueDefinition.ScalarIds[0]
        };
        #endregion Visible variables

        #region Refresh variables
        /// <summary>
        /// Chosen by RefreshDefinitions when the instrument has a normal force transducer.
        /// </summary>
        private static readonly List<RefreshValueDefinition> RefreshDefinitionsWithNormalForce =
            new List<RefreshValueDefinition>
        {
            ArTemperatureControl.CurrentTemperatureValueDefinition,
            ArTemperatureControl.CurrentTemperatureSetPointValueDefinition,
            ArMotorControl.CurrentTorqueValueDefinition,
            ArMotorControl.CurrentVelocityValueDefinition,
            ArMotorControl.CurrentDisplacementValueDefinition,
            ArGapControl.CurrentNormalForceDefinition,
            ArGapControl.CurrentGapValueDefinition
        };
        /// <summary>
        /// Same definitions in the same order as the list above, minus the normal-force definition.
        /// Chosen when there is no transducer.
        /// </summary>
        private static readonly List<RefreshValueDefinition> RefreshDefinitionsNoNormalForce =
            new List<RefreshValueDefinition>
        {
            ArTemperatureControl.CurrentTemperatureValueDefinition,
            ArTemperatureControl.CurrentTemperatureSetPointValueDefinition,
            ArMotorControl.CurrentTorqueValueDefinition,
            ArMotorControl.CurrentVelocityValueDefinition,
            ArMotorControl.CurrentDisplacementValueDefinition,
            ArGapControl.CurrentGapValueDefinition
        };
        /// <summary>
        /// Velocity-only refresh. It is removed from the real-time bucket's background refresh when
        /// a counter-rotating microscope is added, and re-registered when the microscope is
        /// removed.
        /// </summary>
        private static readonly List<RefreshValueDefinition> RefreshVelocityDefinitions =
            new List<RefreshValueDefinition>
        {
            ArMotorControl.CurrentVelocityValueDefinition,
        };
        #endregion Refresh variables

        #endregion Private constants

        #region Private variables
        /// <summary>
        /// Lock object guarding the zone connection, the changed-id queue and the matrix-dirty
        /// flag. Change callbacks may arrive off the UI thread, and the idle tick runs separately.
        /// </summary>
        private readonly object _key;
        private readonly ArInstrument _instrumentAr;

        /// <summary>
        /// Per accessory type, a scalar that was in the idle visible list when the accessory
        /// disappeared. OnAccessoryAdded uses it to decide whether to restore the signal, and
        /// StoreVisibleVariables writes the dielectric entry into saved settings. An existing key
        /// is never overwritten.
        /// </summary>
        private readonly Dictionary<ArAccessoryType, Guid> _additionalVisibleAccessoryVariables;
        /// <summary>
        /// Changed scalar ids whose processing was deferred because the bucket transaction could
        /// not be obtained. Ids are added without duplicates and drained by OnIdleTick.
        /// </summary>
        private readonly List<Guid> _changedScalarIds;

        /// <summary>
        /// Dedicated buckets that ProcScalars returns for specific procedure and ramp combinations
        /// instead of the base per-procedure bucket. The Guid passed to each is a fixed identifier.
        /// </summary>
        private readonly ScalarBucket StressRelaxProcBucket;
        private readonly ScalarBucket AxialTestProcBucket;
        private readonly ScalarBucket OspFlowProcBucket;
        private readonly ScalarBucket Osp2DProcBucket;
        private readonly ScalarBucket PowderFlowTestProcBucket;
        private readonly ScalarBucket ConditioningAutoTrimProcBucket;

        /// <summary>
        /// Visible lists for the ramp variants, returned by GetProcedureVisibleVariables.
        /// Dielectric ramps have a list here but share the base Other bucket.
        /// </summary>
        private readonly List<Guid> StressRelaxVisibleList;
        private readonly List<Guid> AxialTestVisibleList;
        private readonly List<Guid> DETATestVisibleList;
        private readonly List<Guid> OspFlowVisibleList;
        private readonly List<Guid> Osp2DVisibleList;
        private readonly List<Guid> PowderFlowTestVisibleList;
        private readonly List<Guid> ConditioningAutoTrimVisibleList;
        /// <summary>
        /// Copy of the real-time bucket's ids taken at the end of InitializeRealTimeScalars. It
        /// serves as the idle starting point of AvailableScalars and as the AutoReIdle visible
        /// list.
        /// </summary>
        private readonly List<Guid> IdleAvailableList;
        /// <summary>
        /// Ramp types that select the axial, dielectric and powder-flow variants. RampType is cast
        /// to these enums for the membership checks.
        /// </summary>
        private List<OtherRampType> _axialRamps;
        private List<OtherRampType> _dielectricRamps;
        private List<PowderRampType> _powderFlowRamps;
        private List<OrthogonalOscRampType> _ospFlowTestRamps;
        /// <summary>
        /// Fixed at construction; later accessory or user changes do not recompute it.
        /// </summary>
        private readonly bool _hideNormalForce;
        /// <summary>
        /// Set by the matrix change handler and cleared by the idle tick once LastPointBucket has
        /// been refreshed. Several matrix changes between two ticks therefore cost one update.
        /// </summary>
        private bool _resultsMatrixChanged;
        /// <summary>
        /// Results zone whose matrix change event is subscribed. It can be non-null yet
        /// disconnected after DisconnectZone, until a caller assigns a new value.
        /// </summary>
        private IResultsZone _currentZone;
        /// <summary>
        /// Gap read when a step starts. CalculateDeltaGap subtracts it from the current gap: a
        /// start gap of 1000 and a current gap of 990 give a delta length of -10.
        /// </summary>
        private double _stepStartGap;
        #endregion Private variables

        #region Public properties
        /// <summary>
        /// Fixed key the base class receives for this instrument's real-time settings.
        /// </summary>
        public override string SettingsKey
        {
            get
            {
                return "ARRealTime";
            }
        }

        /// <summary>
        /// Builds a new GapValue from the current gap scalar on every read.
        /// </summary>
        public bool IsGapValid
        {
            get { return Gap.IsGapValid; }
        }

        /// <summary>
        /// Each access creates a new provider under _key, so callers get a fresh instance rather
        /// than a shared one.
        /// </summary>
        public override IScalarViewProvider RealTimeScalarProvider
        {
            get
            {
                lock (_key)
                {
                    return new RealTimeScalarProvider(this);
                }
            }
        }

        /// <summary>
        /// Fresh provider per access under _key, like RealTimeScalarProvider.
        /// </summary>
        public override IScalarViewProvider LastPointScalarProvider
        {
            get
            {
                lock (_key)
                {
                    return new LastPointScalarProvider(this);
                }
            }
        }

        /// <summary>
        /// Fresh provider per access under _key, like RealTimeScalarProvider.
        /// </summary>
        public override IScalarViewProvider CurrentPointScalarProvider
        {
            get
            {
                lock (_key)
                {
                    return new CurrentPointScalarProvider(this);
                }
            }
        }

        /// <summary>
        /// Changed only through SetShowLastPointText, which raises LastPointTextChanged.
        /// </summary>
        public bool DoShowLastPointText { get; private set; }

        /// <summary>
        /// Null until the first change; OnTestEnded resets it to an empty string.
        /// </summary>
        public string LastPointText { get; private set; }

        /// <summary>
        /// This gets a list of available scalar ids in a read only collection.
        /// </summary>
        public ReadOnlyCollection<Guid> AvailableScalars
        {
            get
            {
                ReadOnlyCollection<Guid> availableScalars = null;
                // A running instrument with a real procedure starts from the active procedure
                // bucket's ids. When idle, in AutoReIdle or with no procedure, the idle list is
                // the starting point.
                var scalars = _instrumentAr.IsRunning &&
                    (ProcType != ProcedureType.None && ProcType != ProcedureType.AutoReIdle)
                    ? ProcScalars().Ids : IdleAvailableList;
                // Capacitance is withdrawn here only after the first accessory scan has completed
                // and while the dielectric bridge is unavailable.
                if (_instrumentAr.Accessories != null &&
                    _instrumentAr.Accessories.FirstScanCompleted)
                {
                    if (_instrumentAr.Supports(InstrumentCapability.Dielectric))
                    {
                        if (!IsDielectricBridgeAvailable())
                        {
                            if (RealTimeScalars().Contains(RheologyScalarIds.Capacitance))
                            {
                                scalars.Remove(RheologyScalarIds.Capacitance);
                            }
                        }
                    }
                }

                // Normal-force ids are dropped when hidden, whatever the source list was.
                if (_hideNormalForce)
                {
                    foreach (var scalarId in NormalForceVariables)
                    {
                        scalars.Remove(scalarId);
                    }
                }

                // Reconciles microscope, humidity, capacitance and pressure-cell ids with the
                // devices and geometry present at this moment, so the result reflects the hardware
                // at the time of the call.
                UpdateAdditionalScalars(scalars);
                // The caller receives a read-only wrapper over the list assembled above.
                availableScalars = new ReadOnlyCollection<Guid>(scalars);
                return availableScalars;
            }
        }
        #endregion Public properties

        #region Private properties
        private List<RefreshValueDefinition> RefreshDefinitions
        {
            get
            {
                // Evaluated on each read, so it follows the instrument's current transducer flag.
                return _instrumentAr.HasNormalForceTransducer
                    ? RefreshDefinitionsWithNormalForce
                    : RefreshDefinitionsNoNormalForce;
            }
        }

        private GapValue Gap
        {
            get
            {
                // Fresh GapValue on each access. IsGapValid and the normal-stress conversion both
                // read it.
                return new GapValue(GetDouble(ArGapControl.CurrentGapValueDefinition.ScalarIds[0]));
            }
        }
        #endregion Private properties

        #region internal methods

        /// <summary>
        /// The base receives null as its second argument. The visible lists are registered first,
        /// then InitializeRealTimeScalars fills the real-time bucket and IdleAvailableList, then
        /// the procedure buckets are filled and background refresh is registered. The change
        /// subscription comes last, so no change callback runs before the buckets exist.
        /// </summary>
        public ArRealTimeParameters(ArInstrument instrument)
            : base(instrument, null)
        {
            _key = new object();
            _instrumentAr = instrument;
            _additionalVisibleAccessoryVariables = new Dictionary<ArAccessoryType, Guid>();
            _changedScalarIds = new List<Guid>();
            StressRelaxProcBucket = new ScalarBucket(new Guid("4C4DE635-9749-4F63-BE1F-64AA4CCFD4C4"));
            AxialTestProcBucket = new ScalarBucket(new Guid("839BFFF3-DACF-438A-9824-545A6C057F37"));
            OspFlowProcBucket = new ScalarBucket(new Guid("e6ca6297-b663-4d36-baaf-3c62379fe413"));
            Osp2DProcBucket = new ScalarBucket(new Guid("e5b3f5f0-90e9-4a2c-9365-dd0c4f2c0f95"));
            PowderFlowTestProcBucket = new ScalarBucket(new Guid("a802c48b-1caa-4c35-9dcb-938289a8f07b"));
            ConditioningAutoTrimProcBucket = new ScalarBucket(new Guid("9561193E-281E-4E00-9292-74B42F978A1E"));
            StressRelaxVisibleList = new List<Guid>();
            AxialTestVisibleList = new List<Guid>();
            DETATestVisibleList = new List<Guid>();
            OspFlowVisibleList = new List<Guid>();
            Osp2DVisibleList = new List<Guid>();
            PowderFlowTestVisibleList = new List<Guid>();
            ConditioningAutoTrimVisibleList = new List<Guid>();
            IdleAvailableList = new List<Guid>();
            _axialRamps = new List<OtherRampType>(new[]
                                                     {
                                                         OtherRampType.Axial_CyclicDynamic,
                                                         OtherRampType.Axial_GramForce,
                                                         OtherRampType.Axial_ForceVelocityMode
                                                     });
            _dielectricRamps = new List<OtherRampType>(new[]
            {
                OtherRampType.DetaScan,
                OtherRampType.DetaConfigOnly
            });
            _powderFlowRamps = new List<PowderRampType>(new[]
                                                           {
                                                               PowderRampType.PowderFlow_Pressure,
                                                               PowderRampType.PowderFlow_Time
                                                           });
            _ospFlowTestRamps = new List<OrthogonalOscRampType>(new[]
                                                                  {
                                                                      OrthogonalOscRampType.OscillatorySurface1D,
                                                                      OrthogonalOscRampType.OscillatorySurface2D,
                                                                      OrthogonalOscRampType.DynamicShearFlow_Frequency,
                                                                      OrthogonalOscRampType.DynamicShearFlow_Time,
                                                                      OrthogonalOscRampType.DynamicShearFlow_Velocity
                                                                  });
            _stepStartGap = 0.0;

            bool hasNormalForce = _instrumentAr.HasNormalForceTransducer;
            // True without a normal force transducer, or on an imaging instrument when the user
            // level compares greater than Developer. Because && binds tighter than ||, the
            // user-level test applies only to the imaging case.
            _hideNormalForce = !hasNormalForce || _instrumentAr.InstrumentType == InstrumentType.ARImaging && MainApp.App.UserLevel > UserLevels.Developer;
            // Each combined list is StandardVariables followed by the procedure's own ids. The
            // AddVisibleVariables override strips normal-force ids from this list in place, so the
            // loops below fill the buckets with the already-stripped list.
            var stressProcScalars = new List<Guid>(StandardVariables);
            stressProcScalars.AddRange(OscillationScalars);
            AddVisibleVariables(ProcedureType.Oscillation, stressProcScalars);

            var ospProcScalars = new List<Guid>(StandardVariables);
            ospProcScalars.AddRange(OspScalars);
            AddVisibleVariables(ProcedureType.OrthogonalOsc, ospProcScalars);

            var strainProcScalars = new List<Guid>(StandardVariables);
            strainProcScalars.AddRange(FlowScalars);
            // The same list object is registered for Flow and FlowModel and later fills both
            // buckets.
            AddVisibleVariables(ProcedureType.Flow, strainProcScalars);
            AddVisibleVariables(ProcedureType.FlowModel, strainProcScalars);

            var creepScalars = new List<Guid>(StandardVariables);
            creepScalars.AddRange(CreepScalars);
            AddVisibleVariables(ProcedureType.Step, creepScalars);

            List<Guid> predefinedScalars = new List<Guid>(StandardVariables);
            predefinedScalars.AddRange(StressRelaxScalars);
            // Uses the private overload, which appends to this class's own StressRelaxVisibleList
            // instead of the base storage.
            AddVisibleVariables(StressRelaxVisibleList, predefinedScalars);

            var otherScalars = new List<Guid>(StandardVariables);
            otherScalars.AddRange(OtherScalars);
            // otherScalars serves both the Other procedure and the powder-flow variant list.
            AddVisibleVariables(ProcedureType.Other, otherScalars);
            AddVisibleVariables(PowderFlowTestVisibleList, otherScalars);

            var axialScalars = new List<Guid>(StandardVariables);
            axialScalars.AddRange(OtherAxialScalars);
            AddVisibleVariables(AxialTestVisibleList, axialScalars);

            var detaScalars = new List<Guid>(StandardVariables);
            detaScalars.AddRange(OtherDETAScalars);
            AddVisibleVariables(DETATestVisibleList, detaScalars);

            List<Guid> powerScalars = new List<Guid>(StandardVariables);
            powerScalars.AddRange(PowderScalars);
            AddVisibleVariables(ProcedureType.Powder, powerScalars);

            List<Guid> conditioningScalars = new List<Guid>(StandardVariables);
            conditioningScalars.AddRange(ConditioningScalars);
            AddVisibleVariables(ProcedureType.Conditioning, conditioningScalars);

            // AutoReIdle and None each receive their own copy of StandardVariables only.
            AddVisibleVariables(ProcedureType.AutoReIdle, new List<Guid>(StandardVariables));
            AddVisibleVariables(ProcedureType.None, new List<Guid>(StandardVariables));

            // Starts with no procedure and a RampType of -1.
            ProcType = ProcedureType.None;
            RampType = -1;


            // Registers OnIdleTick with the idle scheduler using a one-second TimeSpan. The
            // deferred queue, the matrix refresh, the test-variable copies and the external
            // display all run from there.
            MainApp.App.IdleScheduler.AddClientForIdleProcessing(1, new TimeSpan(0, 0, 1), OnIdleTick);

            // now setup the stuff for the static variables
            InitializeRealTimeScalars();
            // Each procedure bucket receives the same ids as its visible list, in the same order.
            foreach (var id in stressProcScalars)
            {
                ProcScalars(ProcedureType.Oscillation).Add(id);
            }

            foreach (var id in ospProcScalars)
            {
                ProcScalars(ProcedureType.OrthogonalOsc).Add(id);
            }

            foreach (var id in creepScalars)
            {
                ProcScalars(ProcedureType.Step).Add(id);
            }

            foreach (var id in strainProcScalars)
            {
                ProcScalars(ProcedureType.Flow).Add(id);
                ProcScalars(ProcedureType.FlowModel).Add(id);
            }

            // Added after the loop, so NormalStress is in the Flow bucket even when normal-force
            // ids were stripped from the Flow list. FlowModel does not get it.
            ProcScalars(ProcedureType.Flow).Add(ARScalarIds.NormalStress);

            foreach (var id in otherScalars)
            {
                // Other and the powder-flow variant share the same ids in separate buckets.
                ProcScalars(ProcedureType.Other).Add(id);
                PowderFlowTestProcBucket.Add(id);
            }

            // The axial bucket is StandardVariables plus step time and axial delta length.
            foreach (var id in axialScalars)
            {
                AxialTestProcBucket.Add(id);
            }

            foreach (var id in predefinedScalars)
            {
                StressRelaxProcBucket.Add(id);
            }

            foreach (var id in powerScalars)
            {
                ProcScalars(ProcedureType.Powder).Add(id);
            }

            foreach (var id in conditioningScalars)
            {
                ProcScalars(ProcedureType.Conditioning).Add(id);
            }

            // The 2D variant lists standard, orthogonal-oscillation, shear-oscillation and 2D ids
            // in that order, and the same ids fill Osp2DProcBucket.
            var ospShearOscProcVisibleScalars = new List<Guid>(StandardVariables);
            ospShearOscProcVisibleScalars.AddRange(OspScalars);
            ospShearOscProcVisibleScalars.AddRange(OspShearOscScalars);
            ospShearOscProcVisibleScalars.AddRange(Osp2DScalars);
            AddVisibleVariables(Osp2DVisibleList, ospShearOscProcVisibleScalars);
            foreach (var scalarId in ospShearOscProcVisibleScalars)
            {
                Osp2DProcBucket.Add(scalarId);
            }

            // The shear-flow variant is standard plus orthogonal-oscillation ids plus the torque
            // id, mirrored into OspFlowProcBucket.
            var ospShearFlowProcVisibleScalars = new List<Guid>(StandardVariables);
            ospShearFlowProcVisibleScalars.AddRange(OspScalars);
            ospShearFlowProcVisibleScalars.AddRange(OspShearFlowScalars);
            AddVisibleVariables(OspFlowVisibleList, ospShearFlowProcVisibleScalars);
            foreach (var scalarId in ospShearFlowProcVisibleScalars)
            {
                OspFlowProcBucket.Add(scalarId);
            }

            // The auto-trim variant starts from ConditioningAutoTrimScalars alone, without
            // StandardVariables.
            var conditioningAutoTrimProcVisibleScalars = new List<Guid>(ConditioningAutoTrimScalars);
            AddVisibleVariables(ConditioningAutoTrimVisibleList, conditioningAutoTrimProcVisibleScalars);
            foreach (var scalarId in conditioningAutoTrimProcVisibleScalars)
            {
                ConditioningAutoTrimProcBucket.Add(scalarId);
            }

            // The static list is copied first, because FixRefreshDefinitions removes entries from
            // the list it receives.
            var variables = new List<RefreshValueDefinition>(RefreshDefinitions);
            variables = FixRefreshDefinitions(variables);

            // The adjusted definitions are registered against the real-time bucket that all the
            // Get/SetValue helpers use.
            _instrumentAr.AddBackgroundRefresh(variables, RealTimeScalars());

            //Everything else needs to be driven from the matrix.
            //The bucket used here doesn't need to be outside this class.
            _instrumentAr.AddBackgroundRefresh(variables, this.Scalars.MainBucket);

            // Subscribing only after every bucket is filled means ScalarsChanged never runs
            // against empty buckets.
            RealTimeScalars().Events.OnChanged += ScalarsChanged;
        }

        /// <summary>
        /// Called when step starts executing
        /// </summary>
        /// <param name="step"></param>
        internal void OnNewStep(ProcedureStep step)
        {
            // Runs under _key, and ConnectZone and DisconnectZone take the same lock again; C#
            // locks are reentrant, so this does not deadlock.
            lock (_key)
            {
                // A transaction on LastPointBucket spans the clear and the reconnection.
                using (Transaction.On(LastPointBucket))
                {
                    // The old zone's matrix handler is detached only when the step brings a
                    // different zone. With the same zone the subscription stays, and ConnectZone
                    // then does nothing.
                    if (_currentZone != step.RealTimeResultsZone)
                    {
                        DisconnectZone();
                    }
                    // The step's variable list is copied before anything is cleared.
                    var newVariables = new List<Guid>(step.CurrentPointRealTimeVariables);

                    LastPointBucket.Clear();

                    ConnectZone(step.RealTimeResultsZone);
                    // Captures the reference gap for the axial delta length of this step.
                    _stepStartGap = GetDouble(ArGapControl.CurrentGapValueDefinition.ScalarIds[0]);

                    // The step's current-point variables replace the AutoReIdle visible list held
                    // by the base class.
                    ReplaceVisibleVariables(ProcedureType.AutoReIdle, newVariables);

                    // Powder and orthogonal-oscillation steps choose their variant by
                    // DataRampType, every other procedure by RampType. The value chosen drives
                    // ProcScalars and GetProcedureVisibleVariables.
                    SetProcedureAndRampType(step.ProcedureType,
                                            (step.ProcedureType == ProcedureType.Powder ||
                                             step.ProcedureType == ProcedureType.OrthogonalOsc)
                                                ? step.DataRampType
                                                : step.RampType);
                }
            }
        }

        public void ClearLastPointData()
        {
            // Empties the last-point data without taking _key. OnIdleTick refills it only after
            // the next matrix change sets _resultsMatrixChanged.
            LastPointBucket.Clear();
        }

        public void OnPanelDisplayed()
        {
            lock (_key)
            {
                // Geometry events are wired on display rather than in the constructor.
                var gm = _instrumentAr.GeometryManager;
                if (gm != null)
                {
                    // Unsubscribing before subscribing leaves exactly one handler on each event,
                    // however many times the panel is shown.
                    gm.GeometryChanged -= GeometryManagerGeometryChanged;
                    gm.SelectedGeometryChanged -= GeometryManagerSelectedGeometryChanged;
                    gm.GeometryChanged += GeometryManagerGeometryChanged;
                    gm.SelectedGeometryChanged += GeometryManagerSelectedGeometryChanged;
                }

                // The gap control is notified first, then a background refresh is forced so the
                // panel gets current values at once.
                _instrumentAr.GapControl.OnSelectedGeometryChanged();
                _instrumentAr.ForceBackgroundRefresh();
            }
        }

        /// <summary>
        /// Delegates to FixRefreshDefinitionsMicroscope, which modifies the list it is given and
        /// returns that same list.
        /// </summary>
        private List<RefreshValueDefinition> FixRefreshDefinitions(List<RefreshValueDefinition> definitions)
        {
            // do each refresh definition
            var removeThis = FixRefreshDefinitionsMicroscope(definitions);
            return removeThis;
        }

        public void OnTestEnded()
        {
            lock (_key)
            {
                // Detaches the matrix handler and drops the zone without raising
                // CurrentZoneChanged, then switches to AutoReIdle so visible lists fall back to
                // IdleAvailableList.
                DisconnectZone();
                _currentZone = null;
                ProcType = ProcedureType.AutoReIdle;
                // Hides the last-point text with an empty string; the event fires only if this
                // differs from the current state.
                SetShowLastPointText(false, String.Empty);
            }
        }

        public void OnPanelClosed()
        {

        }

        public void SetShowLastPointText(bool doShowText, string textToShow)
        {
            // A flag change always counts as a change. With the flag unchanged and no stored text,
            // only a non-empty new text counts. Otherwise a case-sensitive, current-culture
            // comparison decides. Example: flag unchanged, stored "Point 3", new "point 3" differ,
            // so the event is raised.
            bool shouldSetLastPointText = false;
            if (doShowText != DoShowLastPointText)
            {
                shouldSetLastPointText = true;
            }
            else
            {
                if (LastPointText == null)
                {
                    if (!String.IsNullOrEmpty(textToShow))
                    {
                        shouldSetLastPointText = true;
                    }
                }
                else
                {
                    shouldSetLastPointText = String.Compare(LastPointText, textToShow, false,
                                                            CultureInfo.CurrentCulture) != 0;
                }
            }

            if (shouldSetLastPointText)
            {
                DoShowLastPointText = doShowText;
                LastPointText = textToShow;
                OnLastPointTextChanged();
            }
        }

        /// <summary>
        /// Adds a specified scalar id to the list of real time scalars that will be shown/plotted in the GUI.
        /// </summary>
        /// <param name="scalarId">The id of the scalar to add to the visible scalar list.</param>
        /// <remarks> Called by PCE to add a controller scalar to visible list in case of load cells </remarks>
        public void AddVisibleRealTimeScalar(Guid scalarId)
        {
            // Works on the idle (None) visible list. The id is appended only if absent, so
            // repeated calls add it once, and the list is then written back through
            // SetVisibleVariables.
            List<Guid> visibleCurrentPointScalars = GetVisibleVariables(ProcedureType.None);

            if (!visibleCurrentPointScalars.Contains(scalarId))
            {
                visibleCurrentPointScalars.Add(scalarId);
            }
            SetVisibleVariables(ProcedureType.None, visibleCurrentPointScalars);
        }

        /// <summary>
        /// This handles the add/remove accessory device
        /// </summary>
        public void AccessoriesDeviceChanged(AccessoriesChangedEventArgs e)
        {
            // dielectric accessory
            if (_instrumentAr.Supports(InstrumentCapability.Dielectric))
            {
                // For each accessory type an add takes precedence over a removal: if one event
                // both adds and removes it, only the add handler runs.
                if (e.AddedAccessories.Contains(ArAccessoryType.Dielectric))
                {
                    DielectricAccessoryAdded();
                }
                else if (e.RemovedAccessories.Contains(ArAccessoryType.Dielectric))
                {
                    DielectricAccessoryRemoved();
                }
            }

            // microscope accessory
            if (_instrumentAr.Supports(InstrumentCapability.Microscope))
            {
                if (e.AddedAccessories.Contains(ArAccessoryType.Microscope))
                {
                    MicroscopeAccessoryAdded();
                }
                else if (e.RemovedAccessories.Contains(ArAccessoryType.Microscope))
                {
                    MicroscopeAccessoryRemoved();
                }
            }

            // humidity accessory
            if (_instrumentAr.Supports(InstrumentCapability.Humidity))
            {
                if (e.AddedAccessories.Contains(ArAccessoryType.Humidity))
                {
                    HumidityAccessoryAdded();
                }
                else if (e.RemovedAccessories.Contains(ArAccessoryType.Humidity))
                {
                    HumidityAccessoryRemoved();
                }
            }

            // After the per-accessory handlers, every procedure visible list and every variant
            // list is reconciled with the current devices.
            UpdateAdditionalVisibleScalars();

            // Force a data update.
            if (_instrumentAr.RealTimeHost != null)
            {
                // Skipped when there is no real-time host.
                _instrumentAr.RealTimeHost.ForceDataUpdate(true);
            }
        }
        #endregion internal methods

        #region protected methods

        /// <summary>
        /// Adds or removes the accessory and geometry specific scalars in the given list,
        /// depending on which devices are currently available.
        /// </summary>
        private void UpdateAdditionalScalars(List<Guid> scalars)
        {
            // Goes through every accessory the instrument reports. Each microscope signal is added
            // when the device is available and absent, and removed when the device is unavailable
            // and present, so each id appears at most once.
            foreach (var accessory in _instrumentAr.GetAccessories())
            {
                switch (accessory.AccessoryType)
                {
                    case ArAccessoryType.Microscope:
                        foreach (var scalarId in MicroscopeScalars)
                        {
                            if (accessory.DeviceAvailable && !scalars.Contains(scalarId))
                            {
                                scalars.Add(scalarId);
                            }
                            else if (!accessory.DeviceAvailable && scalars.Contains(scalarId))
                            {
                                scalars.Remove(scalarId);
                            }
                        }
                        break;
                    case ArAccessoryType.Humidity:
                        if (accessory.DeviceAvailable)
                        {
                            if (!scalars.Contains(HumidityScalar))
                            {
                                scalars.Add(HumidityScalar);
                            }
                            if (!scalars.Contains(ChamberHumidityScalar))
                            {
                                scalars.Add(ChamberHumidityScalar);
                            }
                        }
                        else
                        {
                            // List.Remove on an absent id is a no-op, so no Contains check is
                            // needed here.
                            scalars.Remove(HumidityScalar);
                            scalars.Remove(ChamberHumidityScalar);
                        }
                        break;
                    default:
                        break;
                }
            }

            // add/remove the dielectric bridge signal
            if (_instrumentAr.Supports(InstrumentCapability.Dielectric))
            {
                // Capacitance appears only if the bridge is available and the real-time bucket
                // holds the capacitance scalar, which InitializeRealTimeScalars adds only for
                // dielectric-capable instruments.
                if (IsDielectricBridgeAvailable() &&
                    RealTimeScalars().Contains(RheologyScalarIds.Capacitance))
                {
                    if (!scalars.Contains(RheologyScalarIds.Capacitance))
                    {
                        scalars.Add(RheologyScalarIds.Capacitance);
                    }
                }
                else
                {
                    if (scalars.Contains(RheologyScalarIds.Capacitance))
                    {
                        scalars.Remove(RheologyScalarIds.Capacitance);
                    }
                }
            }

            // The pressure-cell signal follows the current geometry type: present for a high
            // sensitivity pressure cell, absent for anything else.
            var hspcGeometry = _instrumentAr.CurrentGeometry as ArHighSensitivityPressureCell;
            if (hspcGeometry != null)
            {
                if (!scalars.Contains(HspcCellScalar))
                {
                    scalars.Add(HspcCellScalar);
                }
            }
            else
            {
                if (scalars.Contains(HspcCellScalar))
                {
                    scalars.Remove(HspcCellScalar);
                }
            }
        }

        private void UpdateAdditionalVisibleScalars()
        {
            // current visible variables
            foreach (var procType in ProcBuckets.Keys)
            {
                // Visible list from the base for each procedure bucket key; keys without a list
                // are skipped.
                List<Guid> visibles = GetVisibleVariables(procType);
                // The real-time (Undefined) and the dielectric buckets have no visible list.
                if (visibles == null)
                {
                    continue;
                }
                // Reconciled and written back with SetVisibleVariables for each procedure.
                UpdateAdditionalScalars(visibles);
                SetVisibleVariables(procType, visibles);
            }

            // predefined order
            UpdateAdditionalScalars(AxialTestVisibleList);
            UpdateAdditionalScalars(StressRelaxVisibleList);
            UpdateAdditionalScalars(Osp2DVisibleList);
            UpdateAdditionalScalars(OspFlowVisibleList);
            UpdateAdditionalScalars(PowderFlowTestVisibleList);
            UpdateAdditionalScalars(ConditioningAutoTrimVisibleList);
        }

        public void InitializeGeometrySpecificSignals()
        {
            // Geometry specific signal "ARHspcCellPressure" has to be set once when the geometry is a pressure cell
            var geometry = _instrumentAr.CurrentGeometry as ArHighSensitivityPressureCell;
            ScalarBucket realTimeScalars = RealTimeScalars();
            if (geometry != null)
            {
                // The pressure is computed from the current normal force and written once here;
                // OnNormalForceChanged keeps it current afterwards.
                var normalForce = GetDouble(ArGapControl.CurrentNormalForceDefinition.ScalarIds[0]);
                SetValue(ARScalarIds.ArHspcCellPressure, geometry.CalculatePressure(normalForce));

                // Adds the pressure signal to the idle visible list if it is not there already.
                var visVariables = GetVisibleVariables(ProcedureType.None);
                if (!visVariables.Contains(ARScalarIds.ArHspcCellPressure))
                {
                    visVariables.Add(ARScalarIds.ArHspcCellPressure);
                }
            }
            else
            {

                // With any other geometry the pressure scalar is removed from the real-time bucket
                // itself, not only from visible lists.
                if (realTimeScalars.Contains(ARScalarIds.ArHspcCellPressure))
                {
                    realTimeScalars.Remove(ARScalarIds.ArHspcCellPressure);
                }
            }
        }

        #region accessory specific


        /// <summary>
        /// Dielectric and humidity changes go through OnAccessoryAdded/OnAccessoryRemoved, which
        /// stash or restore the signal in the idle visible list.
        /// </summary>
        private void DielectricAccessoryAdded()
        {
            OnAccessoryAdded(ArAccessoryType.Dielectric, RheologyScalarIds.Capacitance);
        }

        private void DielectricAccessoryRemoved()
        {
            OnAccessoryRemoved(ArAccessoryType.Dielectric, RheologyScalarIds.Capacitance);
        }

        private void MicroscopeAccessoryAdded()
        {
            // Only a microscope with counter-rotation takes over velocity refresh.
            if (GetMicroscopeHasCounterRotation())
                // This needs to happen before the gap/motor changes.
                _instrumentAr.RemoveBackgroundRefresh(RefreshVelocityDefinitions, RealTimeScalars());
        }

        private void MicroscopeAccessoryRemoved()
        {
            // Re-registers velocity refresh whether or not the add path removed it.
            _instrumentAr.AddBackgroundRefresh(RefreshVelocityDefinitions, RealTimeScalars());
        }

        private void HumidityAccessoryAdded()
        {
            // Both calls use the Humidity key, which holds one scalar. On removal the first call
            // stores HumidityMeasured and the second keeps that entry. On add the first call
            // consumes the entry and restores HumidityMeasured, so the second finds nothing and
            // only forces an update. UpdateAdditionalVisibleScalars then adds chamber humidity
            // back to the lists when the device is available.
            OnAccessoryAdded(ArAccessoryType.Humidity, RheologyScalarIds.HumidityMeasured); //dialog box
            OnAccessoryAdded(ArAccessoryType.Humidity, ChamberHumidityScalar); // status label
        }

        private void HumidityAccessoryRemoved()
        {
            OnAccessoryRemoved(ArAccessoryType.Humidity, RheologyScalarIds.HumidityMeasured); //dialog box
            OnAccessoryRemoved(ArAccessoryType.Humidity, ChamberHumidityScalar); // status label
        }

        private void OnAccessoryAdded(ArAccessoryType accessoryType, Guid scalarId)
        {
            // Something is restored only when a non-empty scalar was stashed for this accessory.
            // The id re-added is the scalarId argument, not the stored value, and the entry is
            // consumed.
            if (_additionalVisibleAccessoryVariables.ContainsKey(accessoryType) &&
                _additionalVisibleAccessoryVariables[accessoryType] != Guid.Empty)
            {
                _additionalVisibleAccessoryVariables.Remove(accessoryType);
                List<Guid> visMatrixVariables = GetVisibleVariables(ProcedureType.None);
                if (!visMatrixVariables.Contains(scalarId))
                {
                    visMatrixVariables.Add(scalarId);
                    ReplaceVisibleVariables(ProcedureType.None, visMatrixVariables);
                }
                // If the scalar is hidden it is made visible; if it is already visible, a data
                // update is forced instead.
                if (!RealTimeScalars()[scalarId].Visible)
                {
                    RealTimeScalars()[scalarId].Visible = true;
                }
                else
                {
                    _instrumentAr.RealTimeHost.ForceDataUpdate();
                }
            }
            else
            {
                // With nothing stashed, the only effect is a data update when a host exists.
                if (_instrumentAr.RealTimeHost != null)
                {
                    _instrumentAr.RealTimeHost.ForceDataUpdate();
                }
            }
        }

        private void OnAccessoryRemoved(ArAccessoryType accessoryType, Guid scalarId)
        {
            // Only a scalar currently in the idle visible list is stashed and hidden. The first
            // scalar removed for an accessory wins, because an existing key is not overwritten.
            List<Guid> visMatrixVariables = GetVisibleVariables(ProcedureType.None);
            if (visMatrixVariables.Contains(scalarId))
            {
                if (!_additionalVisibleAccessoryVariables.ContainsKey(accessoryType))
                {
                    _additionalVisibleAccessoryVariables.Add(accessoryType, scalarId);
                }

                visMatrixVariables.Remove(scalarId);
                ReplaceVisibleVariables(ProcedureType.None, visMatrixVariables);
                // The scalar is also hidden in the real-time bucket, not only dropped from the
                // list.
                RealTimeScalars()[scalarId].Visible = false;
            }
            else
            {
                // RealTimeHost is null-checked on this path, as on the add path.
                if (_instrumentAr.RealTimeHost != null)
                {
                    _instrumentAr.RealTimeHost.ForceDataUpdate();
                }
            }
        }
        #endregion accessory specific

        private bool GetMicroscopeHasCounterRotation()
        {
            // False unless the selected microscope accessory is a MicroscopeAccessory that reports
            // counter-rotation.
            bool hasCounterRotation = false;
            var accessory = _instrumentAr.Accessories.GetSelectedAccessory(ArAccessoryType.Microscope) as MicroscopeAccessory;
            if (accessory != null)
            {
                hasCounterRotation = accessory.IsCounterRotationAvailable;
            }
            return hasCounterRotation;
        }

        private List<RefreshValueDefinition> FixRefreshDefinitionsMicroscope(List<RefreshValueDefinition> definitions)
        {
            // Checked once when the refresh definitions are prepared. Later microscope changes are
            // handled by MicroscopeAccessoryAdded/Removed.
            if (GetMicroscopeHasCounterRotation())
            {
                // The velocity should not be refreshed.  The motor will refresh the velocity value.
                if (definitions.Contains(ArMotorControl.CurrentVelocityValueDefinition))
                    definitions.Remove(ArMotorControl.CurrentVelocityValueDefinition);
            }
            return definitions;
        }
        #endregion protected methods

        #region Private methods

        internal void OnStepCompleted(ProcedureStep step)
        {
            // Only steps with a temporary zone are detached at completion. Other zones stay
            // connected until a step brings a different zone or the test ends.
            if (step.UsesTemporaryRealTimeResultsZone)
            {
                DisconnectZone();
                _currentZone = null;
            }
        }

        protected override void LoadVisibleVariables(ProcedureType procedureType, List<Guid> defaultVariables)
        {
            // After the base loads the idle list, a stored capacitance entry is taken out while
            // the bridge is missing and remembered under the Dielectric key. OnAccessoryAdded can
            // then restore it, and StoreVisibleVariables writes it back to settings.
            base.LoadVisibleVariables(procedureType, defaultVariables);
            if (procedureType == ProcedureType.None)
            {
                if (_instrumentAr.Accessories.FirstScanCompleted)
                {
                    if (_instrumentAr.Supports(InstrumentCapability.Dielectric))
                    {
                        if (!IsDielectricBridgeAvailable())
                        {
                            var visibleScalars = GetVisibleVariables(procedureType);
                            if (visibleScalars.Contains(RheologyScalarIds.Capacitance))
                            {
                                visibleScalars.Remove(RheologyScalarIds.Capacitance);
                                ReplaceVisibleVariables(procedureType, visibleScalars);
                                // Dictionary.Add throws ArgumentException if a Dielectric entry
                                // already exists.
                                _additionalVisibleAccessoryVariables.Add(ArAccessoryType.Dielectric,
                                                                         RheologyScalarIds.Capacitance);
                            }
                        }
                    }
                }
            }
        }

        protected override void StoreVisibleVariables(ProcedureType procedureType)
        {
            // When capacitance was stashed because the bridge is missing, the saved list includes
            // it, so stored settings keep it. Example: live [A, B] with capacitance stashed is
            // saved as [A, B, Capacitance], then the live list returns to [A, B].
            if (procedureType == ProcedureType.None)
            {
                if (_additionalVisibleAccessoryVariables.ContainsKey(ArAccessoryType.Dielectric))
                {
                    if (_instrumentAr.Supports(InstrumentCapability.Dielectric))
                    {
                        if (!IsDielectricBridgeAvailable())
                        {
                            var visibleScalars = GetVisibleVariables(procedureType);
                            if (!visibleScalars.Contains(_additionalVisibleAccessoryVariables[ArAccessoryType.Dielectric]))
                            {
                                var visToSave = new List<Guid>(visibleScalars)
                                                    {
                                                        _additionalVisibleAccessoryVariables[
                                                            ArAccessoryType.Dielectric]
                                                    };
                                ReplaceVisibleVariables(procedureType, visToSave);
                                base.StoreVisibleVariables(procedureType);
                                ReplaceVisibleVariables(procedureType, visibleScalars);
                                // Returning here skips the plain base call below, which would save
                                // the list without capacitance.
                                return;
                            }
                        }
                    }
                }
            }
            // Every other case saves the list unchanged.
            base.StoreVisibleVariables(procedureType);
        }

        protected double GetDouble(Guid scalarId)
        {
            // Each Get/Set helper opens its own transaction on the real-time bucket for a single
            // read or write. Calculations that make several calls therefore use several separate
            // transactions.
            ScalarBucket realTimeScalars = RealTimeScalars();
            using (Transaction.On(realTimeScalars))
            {
                return realTimeScalars[scalarId].GetDouble();
            }
        }

        protected int GetInt(Guid scalarId)
        {
            ScalarBucket realTimeScalars = RealTimeScalars();
            using (Transaction.On(realTimeScalars))
            {
                return realTimeScalars[scalarId].GetInt();
            }
        }

        protected bool GetBool(Guid scalarId)
        {
            ScalarBucket realTimeScalars = RealTimeScalars();
            using (Transaction.On(realTimeScalars))
            {
                return realTimeScalars[scalarId].GetBool();
            }
        }

        protected string GetString(Guid scalarId)
        {
            ScalarBucket realTimeScalars = RealTimeScalars();
            using (Transaction.On(realTimeScalars))
            {
                return realTimeScalars[scalarId].GetString();
            }
        }

        /// <summary>
        /// Typed setters that write one real-time scalar inside a transaction. Change events they
        /// cause reach ScalarsChanged like any other change.
        /// </summary>
        protected void SetValue(Guid scalarId, double newValue)
        {
            ScalarBucket realTimeScalars = RealTimeScalars();
            using (Transaction.On(realTimeScalars))
            {
                realTimeScalars[scalarId].SetValue(newValue);
            }
        }

        protected void SetValue(Guid scalarId, int newValue)
        {
            ScalarBucket realTimeScalars = RealTimeScalars();
            using (Transaction.On(realTimeScalars))
            {
                realTimeScalars[scalarId].SetValue(newValue);
            }
        }

        protected void SetValue(Guid scalarId, bool newValue)
        {
            ScalarBucket realTimeScalars = RealTimeScalars();
            using (Transaction.On(realTimeScalars))
            {
                realTimeScalars[scalarId].SetValue(newValue);
            }
        }

        protected void SetValue(Guid scalarId, string newValue)
        {
            ScalarBucket realTimeScalars = RealTimeScalars();
            using (Transaction.On(realTimeScalars))
            {
                realTimeScalars[scalarId].SetValue(newValue);
            }
        }

        private bool IsDielectricBridgeAvailable()
        {
            // True only when a dielectric accessory is selected and its device is available.
            var accessory = _instrumentAr.Accessories.GetSelectedAccessory(ArAccessoryType.Dielectric);
            return accessory != null && accessory.DeviceAvailable;
        }

        private void ResultsMatrixMatrixChanged(object sender, MultipleEventArgs e)
        {
            // Mark the visible variables as dirty.
            lock (_key)
            {
                // Only the flag is set here; the LastPointBucket refresh waits for the next idle
                // tick.
                _resultsMatrixChanged = true;
            }
        }

        private void OnIdleTick(object sender, EventArgs e)
        {
            // The zone is read once into a local, so a concurrent OnTestEnded that clears
            // _currentZone cannot cause a null dereference during this tick.
            var currentZone = _currentZone;
            if (currentZone != null)
            {
                bool getLocked = false;
                try
                {
                    // DO NOT WAIT(otherwise this idle scheduler can get locked)
                    getLocked = currentZone.StartTransaction(false, 50) > 0;
                    // Success here means a result above zero, while the bucket transactions below
                    // accept zero. When the zone cannot be locked, _resultsMatrixChanged stays set
                    // and the next tick retries.
                    if (getLocked)
                    {
                        lock (_key)
                        {
                            // If the data has changed, then update the matrix
                            if (_resultsMatrixChanged)
                            {
                                // Refreshes LastPointBucket from the zone's data under both the
                                // zone transaction and _key.
                                updateVariables(currentZone, LastPointBucket);
                                _resultsMatrixChanged = false;
                            }
                        }
                    }
                }
                finally
                {
                    // The zone transaction is ended only if it was acquired, even when the update
                    // throws.
                    if (getLocked)
                    {
                        currentZone.EndTransaction();
                    }
                }
            }

            // The queue size is read under the lock, then the bucket transaction is taken before
            // the ids are copied and cleared. Ids queued in between are still processed, and a
            // failed transaction leaves the whole queue for the next tick.
            int scalarCount;
            lock (_key)
            {
                scalarCount = _changedScalarIds.Count;
            }

            if (scalarCount > 0)
            {
                bool getLocked = false;
                var scalars = RealTimeScalars();
                try
                {
                    getLocked = scalars.StartTransaction() >= 0;
                    if (getLocked)
                    {
                        List<Guid> scalarIds;
                        lock (_key)
                        {
                            scalarIds = new List<Guid>(_changedScalarIds);
                            _changedScalarIds.Clear();
                        }

                        // Processed outside _key but inside the bucket transaction.
                        OnScalarsChanged(scalarIds);
                    }
                }
                finally
                {
                    if (getLocked)
                    {
                        scalars.EndTransaction();
                    }
                }
            }

            // These steps run on every tick whether or not anything changed: step time, copies
            // from the last point, the external display update and NotifyPyThunk, in that order.
            CalculateStepTime();
            CopyOscillationTestVariables();
            CopyCreepRecoveryTestVariable();
            CopyOspTestVariables();
            UpdateExternalDisplay();
            NotifyPyThunk();
        }

        private void ScalarsChanged(object sender, MultipleEventArgs e)
        {
            // Off the UI thread the handler is queued asynchronously with BeginInvokeForUI and
            // this call returns at once; on the UI thread it runs directly.
            if (MainApp.App.InvokeRequiredForUI)
            {
                MainApp.App.BeginInvokeForUI(
                  new ScalarsChangedDelegate(OnScalarsChanged),
                  new object[] { sender, e });
            }
            else
            {
                OnScalarsChanged(sender, e);
            }
        }

        private void OnScalarsChanged(object sender, MultipleEventArgs e)
        {
            // More efficient to update a list of ids that have changed and
            // once a while in the idle execution, update the matrix with the
            // latest values.
            // Since e can only contain ScalarChangedInBucketEventArgs objects
            // in this case, it is safe to use combined casting and null
            // checking when retrieving values.
            lock (_key)
            {
                var bucket = sender as ScalarBucket;
                if (bucket != null)
                {
                    // Collects only ids carried by ScalarChangedInBucketEventArgs entries; any
                    // other entries are ignored.
                    var changedIds = new List<Guid>();
                    for (int i = 0; i < e.Count; i++)
                    {
                        var scalarChangedInBucketEventArgs = e[i] as ScalarChangedInBucketEventArgs;
                        if (scalarChangedInBucketEventArgs != null)
                        {
                            changedIds.Add(scalarChangedInBucketEventArgs.Id);
                        }
                    }

                    bool getLocked = false;
                    try
                    {
                        // With the bucket transaction the derived values are recomputed at once.
                        // Without it, each id is queued once in _changedScalarIds for OnIdleTick.
                        // All of this happens while holding _key.
                        getLocked = bucket.StartTransaction() >= 0;
                        if (getLocked)
                        {
                            OnScalarsChanged(changedIds);
                        }
                        else
                        {
                            for (int i = 0; i < changedIds.Count; ++i)
                            {
                                var id = changedIds[i];
                                if (!_changedScalarIds.Contains(id))
                                {
                                    _changedScalarIds.Add(id);
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (getLocked)
                        {
                            bucket.EndTransaction();
                        }
                    }
                }
            }
        }

        private void OnScalarsChanged(List<Guid> scalarIds)
        {
            // Use a for loop because in certain cases, the GetDouble, etc call
            // causes the collection of scalar ids to change.
            for (int i = 0; i < scalarIds.Count; ++i)
            {
                var scalarId = scalarIds[i];
                // Dispatch uses the first scalar id of each refresh definition. Ids of derived
                // scalars written by the calculations match none of these branches, so writing
                // them starts no further recalculation.
                if (scalarId == ArMotorControl.CurrentTorqueValueDefinition.ScalarIds[0])
                {
                    OnTorqueValueChanged();
                }
                else if (scalarId == ArMotorControl.CurrentDisplacementValueDefinition.ScalarIds[0])
                {
                    OnDisplacementChanged();
                }
                else if (scalarId == ArMotorControl.CurrentVelocityValueDefinition.ScalarIds[0])
                {
                    OnVelocityChanged();
                }
                else if (scalarId == ArGapControl.CurrentGapValueDefinition.ScalarIds[0])
                {
                    // A gap change recomputes every derived value, then the axial delta length.
                    CalculateDerivedParameters();
                    CalculateDeltaGap();
                }
                else if (scalarId == ArGapControl.CurrentNormalForceDefinition.ScalarIds[0])
                {
                    OnNormalForceChanged();
                }
            }
        }

        private void OnTorqueValueChanged()
        {
            // Stress is written first because viscosity, modulus and compliance read the stored
            // stress value.
            CalculateStress();
            CalculateViscosity();
            CalculateModulus();
            CalculateCompliance();
        }

        private void CalculateStress()
        {
            // Raw torque is converted to stress by a wrapper built from the instrument on each
            // call.
            ArGeometryGapWrapper wrapper = new ArGeometryGapWrapper(_instrumentAr);
            double stress = wrapper.TorqueToStress(GetDouble(ARScalarIds.ARTorque));
            SetValue(ARScalarIds.ARStress, stress);
        }

        private void CopyOscillationTestVariables()
        {
            // Copies the last point's oscillation results into the matching scalars; values
            // missing from that point become NaN in CopyTestVariable.
            if (LastPointBucket == null)
            {
                return;
            }
            CopyTestVariable(ARScalarIds.AROscStrain);
            CopyTestVariable(ARScalarIds.AROscStress);
            CopyTestVariable(ARScalarIds.AROscStorageModulus);
            CopyTestVariable(ARScalarIds.AROscLossModulus);
            CopyTestVariable(ARScalarIds.AROscTanDelta);
            CopyTestVariable(ARScalarIds.AROscComplexViscosity);
            CopyTestVariable(ARScalarIds.AROscAngularFrequency);
            CopyTestVariable(ARScalarIds.AROscFrequency);
            CopyTestVariable(ARScalarIds.AROscPhaseAngle);
            CopyTestVariable(ARScalarIds.AROscTorque);
        }

        private void CopyCreepRecoveryTestVariable()
        {
            if (LastPointBucket == null)
            {
                return;
            }

            // need to handle the RecoverableCompliance in this way because it isn't always in the matrix.  In the
            // case of ramp up its there but at step down its not but we want to see it the realtime panel.  So
            // add the scalar when the attribute is there, but remove it when the attribute isn't there
            if (LastPointBucket.Contains(VariableConstants.RecoverableCompliance))
            {
                // The recoverable-compliance id is added to or removed from the bucket for the
                // current procedure only.
                if (!ProcScalars().Contains(ARScalarIds.ARRecoverableCompliance))
                {
                    ProcScalars().Add(ARScalarIds.ARRecoverableCompliance);
                }


                // The value is copied on every tick while the variable exists in the last point.
                SetValue(ARScalarIds.ARRecoverableCompliance, LastPointBucket[VariableConstants.RecoverableCompliance].GetDouble());

            }
            else
            {
                if (ProcScalars().Contains(ARScalarIds.ARRecoverableCompliance))
                {
                    ProcScalars().Remove(ARScalarIds.ARRecoverableCompliance);
                }
            }
        }

        private void CopyOspTestVariables()
        {
            // Copies the 1D and 2D orthogonal-oscillation results whatever the ramp; values
            // missing from the last point become NaN.
            if (LastPointBucket == null)
            {
                return;
            }
            CopyTestVariable(ARScalarIds.AROspStrain);
            CopyTestVariable(ARScalarIds.AROspStress);
            CopyTestVariable(ARScalarIds.AROspDisplacement);
            CopyTestVariable(ARScalarIds.AROspStorageModulus);
            CopyTestVariable(ARScalarIds.AROspLossModulus);
            CopyTestVariable(ARScalarIds.AROspComplexModulus);
            CopyTestVariable(ARScalarIds.AROspPhaseAngle);
            CopyTestVariable(ARScalarIds.AROspComplexViscosity);
            CopyTestVariable(ARScalarIds.AROspTanDelta);
            CopyTestVariable(ARScalarIds.AROspForce);
            CopyTestVariable(ARScalarIds.AROspStrain2D);
            CopyTestVariable(ARScalarIds.AROspStress2D);
            CopyTestVariable(ARScalarIds.AROspStorageModulus2D);
            CopyTestVariable(ARScalarIds.AROspLossModulus2D);
            CopyTestVariable(ARScalarIds.AROspTanDelta2D);
            CopyTestVariable(ARScalarIds.AROspComplexViscosity2D);
        }

        private void CopyTestVariable(Guid scalarId)
        {
            if (LastPointBucket == null) return;

            // Copy the appropriate test variable to the proc scalar...
            var scalarDef = ScalarManager2.Instance.GetScalarDefinition(scalarId);
            Guid variableId = scalarDef.VariableId;
            if (LastPointBucket.Contains(variableId))
            {
                SetValue(scalarId, LastPointBucket[variableId].GetDouble());
            }
            else
            {
                // NaN replaces the value when the last point lacks the variable, so no value from
                // an earlier step stays on display.
                SetValue(scalarId, Double.NaN);
            }
        }

        private void CalculateViscosity()
        {
            // Reads the stored stress and shear rate. Example: stress 10 and shear rate 2 give 5,
            // while a NaN input or a shear rate DoubleRange treats as zero gives NaN.
            double stress = GetDouble(ARScalarIds.ARStress);
            double shearRate = GetDouble(ARScalarIds.ARShearRate);
            double viscosity;
            // Prevent DIV/0 calculation for real-time signals
            if (double.IsNaN(stress) || double.IsNaN(shearRate) || DoubleRange.IsValueZero(shearRate))
            {
                viscosity = double.NaN;
            }
            else
            {
                viscosity = stress / shearRate;
            }

            SetValue(ARScalarIds.ARViscosity, viscosity);
        }

        private void OnDisplacementChanged()
        {
            // Strain is written first because modulus and compliance read the stored strain.
            CalculateStrain();
            CalculateModulus();
            CalculateCompliance();
        }

        private void CalculateStepTime()
        {
            // With no current step the step time keeps its last value.
            if (_instrumentAr.CurrentStep != null)
            {
                DateTime startTime = _instrumentAr.CurrentStep.StepStartTime;
                // Elapsed time since StepStartTime, measured against DateTime.UtcNow. Example: a
                // step started 90.5 s ago gives 90.5.
                double stepTimeSeconds = (DateTime.UtcNow - startTime).TotalSeconds;
                SetValue(ARScalarIds.ARStepTime, stepTimeSeconds);
            }
        }

        private void CalculateDeltaGap()
        {
            // Only axial ramps of the Other procedure get a delta length; otherwise the scalar
            // keeps its previous value.
            if (ProcType == ProcedureType.Other && _axialRamps.Contains((OtherRampType)RampType))
            {
                var gap = GetDouble(ArGapControl.CurrentGapValueDefinition.ScalarIds[0]);
                var dLength = gap - _stepStartGap;
                SetValue(ARScalarIds.ARAxialDeltaLength, dLength);
            }
        }

        private void CalculateCompliance()
        {
            // Compliance = strain / stress
            double strain = GetDouble(ARScalarIds.ARStrain);
            double stress = GetDouble(ARScalarIds.ARStress);


            // Example: strain 0.02 and stress 100 give a compliance of 0.0002.
            SetValue(ARScalarIds.ARCompliance, strain / stress);
        }

        private void CalculateModulus()
        {
            // Modulus = stress / strain
            double stress = GetDouble(ARScalarIds.ARStress);
            double strain = GetDouble(ARScalarIds.ARStrain);


            // Example: stress 100 and strain 0.02 give a modulus of 5000.
            SetValue(ARScalarIds.ARModulus, stress / strain);
        }

        private void CalculateStrain()
        {
            // Displacement is converted to strain, and the same strain is stored both raw and as
            // percent strain.
            ArGeometryGapWrapper wrapper = new ArGeometryGapWrapper(_instrumentAr);
            double strain = wrapper.DisplacementToStrain(GetDouble(ARScalarIds.ARDisplacement));
            SetValue(ARScalarIds.ARStrain, strain);
            SetValue(ARScalarIds.ARStrainPercent, GeometryGapWrapper.StrainToPercentStrain(strain));
        }

        private void OnVelocityChanged()
        {
            // Shear rate is written before viscosity, which reads it.
            CalculateShearRate();
            CalculateViscosity();
        }

        private void CalculateShearRate()
        {
            ArGeometryGapWrapper wrapper = new ArGeometryGapWrapper(_instrumentAr);
            // Velocity is converted to shear rate through a wrapper built from the instrument on
            // each call.
            double shearRate = wrapper.VelocityToShearRate(GetDouble(ARScalarIds.ARVelocity));

            SetValue(ARScalarIds.ARShearRate, shearRate);
        }

        private void CalculateDerivedParameters()
        {
            // Full recompute in dependency order: stress, strain and shear rate from the raw
            // signals first, then the values that read them. Gap and geometry changes use it
            // because those values enter the conversions.
            CalculateStress();
            CalculateStrain();
            CalculateShearRate();
            CalculateViscosity();
            CalculateNormalStress();
            CalculateModulus();
            CalculateCompliance();
        }

        private void OnNormalForceChanged()
        {
            // Normal stress and cell pressure both come from the same normal-force reading.
            CalculateNormalStress();
            CalculateArHspcCellPressure();
        }

        private void CalculateNormalStress()
        {
            // Without a transducer nothing is written, so NormalStress keeps any earlier value.
            if (_instrumentAr.HasNormalForceTransducer)
            {
                // The conversion takes the normal force, the current gap and the instrument.
                double normalStress = ArInstrumentConversion.NormalForceToNormalStress(
                    GetDouble(ArGapControl.CurrentNormalForceDefinition.ScalarIds[0]), Gap, _instrumentAr);

                SetValue(ARScalarIds.NormalStress, normalStress);
            }
        }

        private void CalculateArHspcCellPressure()
        {
            // Pressure is written only with a transducer and a high sensitivity pressure cell
            // geometry.
            if (_instrumentAr.HasNormalForceTransducer)
            {
                var geometry = _instrumentAr.CurrentGeometry as ArHighSensitivityPressureCell;
                if (geometry != null)
                {
                    var normalForce = GetDouble(ArGapControl.CurrentNormalForceDefinition.ScalarIds[0]);
                    SetValue(ARScalarIds.ArHspcCellPressure, geometry.CalculatePressure(normalForce));
                }
            }
        }

        private void GeometryManagerSelectedGeometryChanged(object sender, AppDocEventArgs e)
        {
            // Selecting a different geometry recomputes every derived value, then forces a full
            // data update if a host exists.
            CalculateDerivedParameters();
            if (_instrumentAr.RealTimeHost != null)
            {
                _instrumentAr.RealTimeHost.ForceDataUpdate(true);
            }
        }

        private void GeometryManagerGeometryChanged(object sender, AppDocEventArgs e)
        {
            // Same handling as a selection change: a geometry edit also recomputes every derived
            // value.
            CalculateDerivedParameters();
            if (_instrumentAr.RealTimeHost != null)
            {
                _instrumentAr.RealTimeHost.ForceDataUpdate(true);
            }
        }

        private void OnCurrentZoneChanged()
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            var currentZoneChangedEvent = CurrentZoneChanged;
            if (currentZoneChangedEvent != null)
            {
                currentZoneChangedEvent(this, EventArgs.Empty);
            }
        }

        private void InitializeRealTimeScalars()
        {
            // Each refresh definition's scalar is added, followed by the derived scalar that the
            // calculations write: stress after torque, strain and percent strain after
            // displacement, shear rate after velocity, normal stress after normal force.
            foreach (var refDef in RefreshDefinitions)
            {
                RealTimeScalars().Add(refDef.ScalarId);

                // Create stress variable that goes with torque if necessary.
                if (refDef.ScalarId == ARScalarIds.ARTorque)
                {
                    RealTimeScalars().Add(ARScalarIds.ARStress);
                }
                else if (refDef.ScalarId == ARScalarIds.ARDisplacement)
                {
                    // also add strain %
                    RealTimeScalars().Add(ARScalarIds.ARStrain);
                    RealTimeScalars().Add(ARScalarIds.ARStrainPercent);
                }
                else if (refDef.ScalarId == ARScalarIds.ARVelocity)
                {
                    RealTimeScalars().Add(ARScalarIds.ARShearRate);
                }
                else if (refDef.ScalarId == ARScalarIds.NormalForce)
                {
                    RealTimeScalars().Add(ARScalarIds.NormalStress);
                }
            }

            // Add viscosity to the list
            RealTimeScalars().Add(ARScalarIds.ARViscosity);

            if (_instrumentAr.Supports(InstrumentCapability.Dielectric))
            {
                RealTimeScalars().Add(RheologyScalarIds.Capacitance);
            }

            // Copies the complete id set, capacitance included when supported, into the idle list.
            IdleAvailableList.AddRange(RealTimeScalars().Ids);
        }

        /// <summary>
        /// This is overridden so that the normal force variables are left out of the visible
        /// variables when normal force is hidden.
        /// </summary>
        /// <param name="procedureType"></param>
        /// <param name="variables"></param>
        protected override void AddVisibleVariables(ProcedureType procedureType, List<Guid> variables)
        {
            if (_hideNormalForce)
            {
                foreach (var guid in NormalForceVariables)
                {
                    // IndexOf/RemoveAt removes only the first occurrence of each id and modifies
                    // the caller's list in place.
                    var ndx = variables.IndexOf(guid);
                    if (ndx >= 0)
                        variables.RemoveAt(ndx);
                }
            }
            // The base receives the already-stripped list.
            base.AddVisibleVariables(procedureType, variables);
        }

        /// <summary>
        /// This is used to add variables to the given visible list
        /// </summary>
        /// <param name="visibleList"></param>
        /// <param name="variables"></param>
        private void AddVisibleVariables(List<Guid> visibleList, List<Guid> variables)
        {
            // Same stripping as the override, so the caller's list is changed in place too.
            if (_hideNormalForce)
            {
                foreach (var guid in NormalForceVariables)
                {
                    var ndx = variables.IndexOf(guid);
                    if (ndx >= 0)
                        variables.RemoveAt(ndx);
                }
            }

            // Appends without checking for ids already in visibleList.
            foreach (var guid in variables)
            {
                visibleList.Add(guid);
            }
        }

        private void ConnectZone(IResultsZone zone)
        {
            lock (_key)
            {
                // Does nothing when the zone is unchanged. The previous zone is not detached here;
                // OnNewStep calls DisconnectZone first. Passing null clears the zone and still
                // raises CurrentZoneChanged.
                if (_currentZone != zone)
                {
                    _currentZone = zone;
                    if (_currentZone != null)
                    {
                        _currentZone.Matrix.Events.OnChanged += ResultsMatrixMatrixChanged;
                    }
                    OnCurrentZoneChanged();
                }
            }
        }

        private void DisconnectZone()
        {
            lock (_key)
            {
                // Only unsubscribes. _currentZone stays set, so callers that want the zone gone
                // assign null themselves.
                if (_currentZone != null)
                {
                    _currentZone.Matrix.Events.OnChanged -=
                        ResultsMatrixMatrixChanged;
                }
            }
        }

        private void OnLastPointTextChanged()
        {
            // Copies the delegate before the null check and call, like OnCurrentZoneChanged.
            var lastPointTextChangedEvent = LastPointTextChanged;
            if (lastPointTextChangedEvent != null)
            {
                lastPointTextChangedEvent(this, EventArgs.Empty);
            }
        }
        #endregion Private methods

        #region protected overrides
        protected override void OnProcTypeChanged()
        {
            // Any procedure type change forces a full data update when a host exists.
            if (_instrumentAr.RealTimeHost != null)
            {
                _instrumentAr.RealTimeHost.ForceDataUpdate(true);
            }
        }

        public override ScalarBucket ProcScalars(ProcedureType procType, int rampType)
        {
            ScalarBucket bucket;
            // Dedicated buckets are checked in this order, and anything unmatched falls back to
            // the base bucket for the procedure. Example: OrthogonalOsc with OscillatorySurface2D
            // gives Osp2DProcBucket, DynamicShearFlow_Time gives OspFlowProcBucket,
            // OscillatorySurface1D gives the base bucket.
            if (procType == ProcedureType.Step &&
                rampType == (int)CreepMode.StressRelax)
                bucket = StressRelaxProcBucket;
            else if (procType == ProcedureType.Other &&
                _axialRamps.Contains((OtherRampType)rampType))
                bucket = AxialTestProcBucket;
            else if (procType == ProcedureType.Powder &&
                _powderFlowRamps.Contains((PowderRampType)rampType))
                bucket = PowderFlowTestProcBucket;
            else if (procType == ProcedureType.Conditioning &&
                rampType == (int)ConditioningRealTimeRamp.Conditioning_AutoTrim)
                bucket = ConditioningAutoTrimProcBucket;
            else if (procType == ProcedureType.OrthogonalOsc &&
                rampType == (int)OrthogonalOscRampType.OscillatorySurface2D)
                bucket = Osp2DProcBucket;
            else if (procType == ProcedureType.OrthogonalOsc &&
                IsOspShearFlowRamp(rampType))
                bucket = OspFlowProcBucket;
            else
                bucket = base.ProcScalars(procType);
            return bucket;
        }

        private static bool IsOspShearFlowRamp(int rampType)
        {
            // The three dynamic shear flow ramps share one bucket and one visible list.
            return rampType == (int)OrthogonalOscRampType.DynamicShearFlow_Frequency ||
                   rampType == (int)OrthogonalOscRampType.DynamicShearFlow_Time ||
                   rampType == (int)OrthogonalOscRampType.DynamicShearFlow_Velocity;
        }

        public override List<Guid> GetProcedureVisibleVariables()
        {
            // Matches ProcScalars, except that dielectric Other ramps get DETATestVisibleList
            // while sharing the base Other bucket, and AutoReIdle returns IdleAvailableList. The
            // lists owned here are returned by reference, so changes made by a caller change them.
            switch (ProcType)
            {
                case ProcedureType.Step:
                    if (RampType == (int)CreepMode.StressRelax)
                        return StressRelaxVisibleList;
                    else
                        return base.GetProcedureVisibleVariables();
                case ProcedureType.Other:
                    if (_axialRamps.Contains((OtherRampType)RampType))
                        return AxialTestVisibleList;
                    else if (_dielectricRamps.Contains((OtherRampType)RampType))
                        return DETATestVisibleList;
                    else
                        return base.GetProcedureVisibleVariables();
                case ProcedureType.Powder:
                    return _powderFlowRamps.Contains((PowderRampType)RampType) ? PowderFlowTestVisibleList : base.GetProcedureVisibleVariables();
                case ProcedureType.Conditioning:
                    return RampType == (int)ConditioningRealTimeRamp.Conditioning_AutoTrim ? ConditioningAutoTrimVisibleList : base.GetProcedureVisibleVariables();
                case ProcedureType.OrthogonalOsc:
                    if (RampType == (int)OrthogonalOscRampType.OscillatorySurface2D)
                        return Osp2DVisibleList;
                    else if (IsOspShearFlowRamp(RampType))
                        return OspFlowVisibleList;
                    else
                        return base.GetProcedureVisibleVariables();
                case ProcedureType.AutoReIdle:
                    return IdleAvailableList;
            }
            return base.GetProcedureVisibleVariables();
        }

        public override List<Guid> GetAvailableVariables(ProcedureType procedureType)
        {
            // Ignores the procedure type and returns the real-time bucket's ids for every
            // procedure.
            return RealTimeScalars().Ids;
        }

        private void UpdateExternalDisplay()
        {
            // Collects the scalars for the provider's visible ids that exist in the real-time
            // bucket and skips the others. The getter builds a new provider under _key on each
            // call.
            var scalars = new List<Scalar>();
            foreach (var id in this.RealTimeScalarProvider.VisibleScalars) {
                if (this.RealTimeScalars().Contains(id))
                {
                    scalars.Add(this.RealTimeScalars()[id]);
                }
            }
            // Sends the collected scalars as "signals" in a RealtimeSignalsChanged request to the
            // ExternalDisplay facility on every idle tick.
            RequestCenter.RequestCenter.Manager.HandleRequest(new RequestCenter.Request() {
                Facility = "ExternalDisplay",
                Command = "RealtimeSignalsChanged",
                InfoEx = new Dictionary<string, dynamic>() {
                    { "signals", scalars }
                }
            });
        }
        #endregion protected overrides
    }
}

/*
 * Models one DSC test: the sample, B and C pans, the reference pan, their numbers and names, and a
 * nominal capacity, on top of the shared Test behaviour. Property-change handlers on the Cortex,
 * PCA, FEP and autosampler nodes drive revalidation, signal-list refreshes and syncing of the
 * procedure's UseSampleA/B/C flags with a multi-sample cortex. Setup data moves in both
 * directions: LoadInstrumentProcedureSetupSectionIntoTest fills the test from an instrument
 * procedure, and CreateInstrumentProcedureFromUiProcedure builds one from the test. Other members
 * read and write extra fields after the base serialization, apply REST API overrides to segments,
 * and rebuild KCell coin-cell segment sets when the checkboxes change. Many setters save
 * _updateProcedureGuid, clear it while they work, restore it, and then call
 * RegenerateProcedureGuidIfAllowed once, so nested setters do not each regenerate the procedure
 * guid.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.MvvmApp;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryDsc.Nodes;
using CalroVex.InstrumentMercuryDsc.ProcedureClasses;
using CalroVex.InstrumentMercuryTypesDsc;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.MercuryDSCTestService
{
    /// <summary>
    /// Adds DSC-specific pans, multi-sample handling, API override application and coin-cell
    /// segment rebuilding to the shared Test. IDscMultiSampleSupport is implemented through the B/C
    /// pan members and the UseSample flags kept on the procedure.
    /// </summary>
    public class DscTest : Test, IDscMultiSampleSupport
    {
        /// <summary>
        /// Backing value for NominalCapacityMah. The setter stores it already sanitized, and the
        /// getter sanitizes it again on every read, so callers only ever see 0 or a finite value in
        /// the accepted range.
        /// </summary>
        private double _nominalCapacityMah;

        private static readonly MercuryProcedureType[] _coinCellTemperatureRampTypes =
        {
            MercuryProcedureType.TemperatureRamp,
            MercuryProcedureType.CalibrationStdHeatCapacity,
            MercuryProcedureType.CalibrationRevHeatCapacity,
            MercuryProcedureType.CalHeatCapacity,
            MercuryProcedureType.T4p1Calibration,
            MercuryProcedureType.T4pc0Calibration,
            MercuryProcedureType.TRampHeatCapacity
        };

        /// <summary>
        /// Test types for which a lost FACS cooler forces CheckBox2 off; see the IsFacsCooler case
        /// in _procedure_PropertyChanged.
        /// </summary>
        private static readonly MercuryProcedureType[] _coinCellRoomTempCapableTypes =
        {
            MercuryProcedureType.TemperatureRamp,
            MercuryProcedureType.ModulatedTemperature,
            MercuryProcedureType.StepIncrement
        };

        private static readonly MercuryProcedureType[] _coinCellEventOnCapableTypes =
        {
            MercuryProcedureType.StepIncrement
        };

        private static readonly MercuryProcedureType[] _coinCellTestTypes =
        {
            MercuryProcedureType.TemperatureRamp,
            MercuryProcedureType.StepIncrement,
            MercuryProcedureType.Ramp,
            MercuryProcedureType.StandardIsothermal,
            MercuryProcedureType.RampIso,
            MercuryProcedureType.T4PSensorIdle,
            MercuryProcedureType.T4pc0Calibration,
            MercuryProcedureType.T4p1Calibration,
            MercuryProcedureType.ModulatedTemperature,
            MercuryProcedureType.CalibrationStdHeatCapacity,
            MercuryProcedureType.CalibrationRevHeatCapacity,
            MercuryProcedureType.CalHeatCapacity,
            MercuryProcedureType.TRampHeatCapacity,
            MercuryProcedureType.FixedRateSample
        };

        /// <summary>
        /// Fallback start temperature for the temperature-ramp rebuild when no EquilibrateSegment
        /// can be read. It is also the fallback for unreadable equilibrate values when relabelling
        /// or rebuilding isothermal coin-cell segments.
        /// </summary>
        private const double TemperatureRampDefaultStart = 30.0;

        /// <summary>
        /// Fallback isothermal duration in minutes for RebuildTemperatureRampSegments when no
        /// IsoThermalSegment is present.
        /// </summary>
        private const double TemperatureRampDefaultIsoMinutes = 10.0;

        /// <summary>
        /// Fallback ramp rate for RebuildTemperatureRampSegments when the procedure has no
        /// RampSegment or its rate cannot be parsed.
        /// </summary>
        private const double TemperatureRampDefaultRate = 1.0;

        /// <summary>
        /// High-end default returned by CoinCellFacsAwareHighDefaultC when the procedure reports a
        /// FACS cooler; the next constant is used otherwise.
        /// </summary>
        private const double TemperatureRampDefaultEndFacs = 600.0;

        private const double TemperatureRampDefaultEndNonFacs = 400.0;

        private const double IsothermalCoinCellDefaultStart = 30.0;

        /// <summary>
        /// The three IsothermalToRamp defaults feed RebuildIsothermalToRampSegments in the same way
        /// the TemperatureRamp defaults feed RebuildTemperatureRampSegments. The isothermal default
        /// is much longer: 300 minutes against 10.
        /// </summary>
        private const double IsothermalToRampDefaultStart = 30.0;

        private const double IsothermalToRampDefaultIsoMinutes = 300.0;

        private const double IsothermalToRampDefaultRate = 1.0;

        /// <summary>
        /// Reference pan number as typed by the user. The matching tray entry is read at index
        /// number + 1, so pan 0 maps to Tray[1].
        /// </summary>
        private int _referencePanNumber;

        /// <summary>
        /// This test owns the pan held here. The ReferencePan setter, CopyFrom and Dispose
        /// unsubscribe PanOnPropertyChanged and dispose the old instance before replacing it.
        /// </summary>
        private IThermalPan _referencePan = null;

        /// <summary>
        /// B and C pan numbers are mirrored into SampleBPan.PanNumber and SampleCPan.PanNumber by
        /// their setters whenever those pans exist.
        /// </summary>
        private int _sampleBPanNumber;

        /// <summary>
        /// Created in the constructor at the Left sensor position. The
        /// AdjustSignalsToSensorSelection filter ties Left-associated signals to sample B.
        /// </summary>
        private IThermalPan _sampleBPan;

        private int _sampleCPanNumber;

        /// <summary>
        /// Created in the constructor at the Right sensor position, which
        /// AdjustSignalsToSensorSelection ties to sample C.
        /// </summary>
        private IThermalPan _sampleCPan;

        /// <summary>
        /// Maps NaN, infinities, negatives and anything above ten million to 0 and passes other
        /// values through. For example, -5 gives 0, 2500.5 gives 2500.5 and 2e7 gives 0.
        /// </summary>
        private static double SanitizeNominalCapacityMah(double raw)
        {
            if (double.IsNaN(raw) || double.IsInfinity(raw) || raw < 0.0 || raw > 10000000.0)
                return 0.0;
            return raw;
        }

        /// <summary>
        /// Generic property hook that supports only the "ReferencePanNumber" key. The object must
        /// be a boxed int, or the unboxing cast throws; any other key throws
        /// NotImplementedException.
        /// </summary>
        public override void setTestProperty(string propertyKey, object o)
        {
            if ("ReferencePanNumber".Equals(propertyKey))
            {
                ReferencePanNumber = (int)o;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Version stamp of the DSC-specific block that follows the base data. FastReadData
        /// overwrites it from the file, and a value of 2 or more means a NominalCapacityMah double
        /// follows the two sample names.
        /// </summary>
        private int _dscVersion = 2;


        /// <summary>
        /// Add the Sensor Marker to the test path
        /// </summary>
        public bool AddSensorMarkerToPath { get; set; } = true;

        /// <summary>
        /// Kept non-null by default because GetResolvedSampleNameForToken calls Trim on these names
        /// when sample B or C is in use.
        /// </summary>
        private string _sampleBName = "";

        private string _sampleCName = "";

        /// <summary>
        /// Suppresses guid regeneration for the whole construction, then regenerates once at the
        /// end with the reason "Constructor".
        /// </summary>
        public DscTest(ITestService testService, Dispatcher dispatcher, IUnitsService unitsService, IMercuryInstrument instrumentService, IApplicationService applicationService, MercuryTestStatus status = MercuryTestStatus.Design)
            : base(testService, dispatcher, unitsService, instrumentService, applicationService, status)
        {
            _updateProcedureGuid = false;
            // These setters run with regeneration suppressed. The B and C pans do not exist yet,
            // so their PanNumber mirroring is skipped, and the pans are created below with pan
            // number 0.
            ReferencePanNumber = 0;
            SampleBPanNumber = 0;
            SampleCPanNumber = 0;



            // The pans are made through CreateSamplePanObject, which places them at the Top
            // position; they are then moved to Left and Right to match the B and C sensors.
            SampleBPan = CreateSamplePanObject();
            SampleBPan.SensorPosition = MercurySensorLocation.Left; //set to the Left
            SampleCPan = CreateSamplePanObject();
            SampleCPan.SensorPosition = MercurySensorLocation.Right; //set to the Right

            // With no instrument service the test gets no instrument procedure and attaches no
            // node handlers, and Dispose skips unsubscribing for the same reason.
            if (instrumentService != null)
            {
                // Loads a StandardCustom procedure bounded by the pan-aware UpperLimit and
                // LowerLimit, then copies it into this test through FromInstrument.
                IMercuryProcedure procedureRequest = instrumentService.GetProcedureOfType(MercuryProcedureType.StandardCustom, UpperLimit, LowerLimit);
                FromInstrument(procedureRequest, instrumentService);

                // Dispose detaches the same four handlers, so any handler added here needs a
                // matching removal there. The PCA handler assumes the service is a DSCInstrument.
                InstrumentService.Cortex.PropertyChanged += CortexOnPropertyChanged;

                ((DSCInstrument)InstrumentService).PCA.PropertyChanged += PcaOnPropertyChanged;
                InstrumentService.FEP.PropertyChanged += FepOnPropertyChanged;

                // The AutoSampler getter may throw NotImplementedException, which is swallowed so
                // construction still completes without the autosampler handler.
                try
                {
                    if (InstrumentService.AutoSampler != null)
                        InstrumentService.AutoSampler.PropertyChanged += AutoSamplerOnPropertyChanged;
                }
                catch (NotImplementedException)
                {
                    // Link tests don't support AutoSampler
                }

                // Aligns the procedure's UseSample flags with a multi-sample cortex, but only for
                // editable tests.
                if (!ReadOnly && InstrumentService.Cortex is DSCMultiSampleCortexNode)
                {
                    // While validating, the cortex selection is copied as-is, including samples
                    // turned on.
                    if (Status == MercuryTestStatus.Validating)
                    {
                        ((IDscProcedure)Procedure).UseSampleA = ((DSCMultiSampleCortexNode)InstrumentService.Cortex).UseSampleA;
                        ((IDscProcedure)Procedure).UseSampleB = ((DSCMultiSampleCortexNode)InstrumentService.Cortex).UseSampleB;
                        ((IDscProcedure)Procedure).UseSampleC = ((DSCMultiSampleCortexNode)InstrumentService.Cortex).UseSampleC;
                    }
                    else
                    {
                        // Outside validation a sample is only ever switched off, and only if the
                        // cortex has at least one other sample on. For example, procedure A and B
                        // on with cortex A off and B on turns A off. If the cortex has all three
                        // off, the procedure flags are left unchanged.
                        if (((IDscProcedure) Procedure).UseSampleA)
                        {
                            if (!((DSCMultiSampleCortexNode) InstrumentService.Cortex).UseSampleA) {
                                if (((DSCMultiSampleCortexNode) InstrumentService.Cortex).UseSampleB ||
                                    ((DSCMultiSampleCortexNode) InstrumentService.Cortex).UseSampleC) {
                                        ((IDscProcedure) Procedure).UseSampleA =
                                            ((DSCMultiSampleCortexNode) InstrumentService.Cortex).UseSampleA;
                                }
                            }
                        }
                        if (((IDscProcedure) Procedure).UseSampleB){
                            if(!((DSCMultiSampleCortexNode) InstrumentService.Cortex).UseSampleB) {
                                if (((DSCMultiSampleCortexNode) InstrumentService.Cortex).UseSampleA ||
                                    ((DSCMultiSampleCortexNode) InstrumentService.Cortex).UseSampleC) {
                                        ((IDscProcedure) Procedure).UseSampleB =
                                            ((DSCMultiSampleCortexNode) InstrumentService.Cortex).UseSampleB;
                                }
                            }
                        }
                        if (((IDscProcedure) Procedure).UseSampleC){
                            if(!((DSCMultiSampleCortexNode) InstrumentService.Cortex).UseSampleC) {
                                if (((DSCMultiSampleCortexNode) InstrumentService.Cortex).UseSampleB ||
                                    ((DSCMultiSampleCortexNode) InstrumentService.Cortex).UseSampleA) {
                                        ((IDscProcedure) Procedure).UseSampleC =
                                            ((DSCMultiSampleCortexNode) InstrumentService.Cortex).UseSampleC;
                                }
                            }
                        }
                    }

                }
            }

            // The flag is restored before the single regeneration call, so the constructor
            // produces one guid change at most.
            _updateProcedureGuid = true;

            RegenerateProcedureGuidIfAllowed("Constructor");
        }

        /// <summary>
        /// Autosampler availability feeds ShowSamplePanNumberUi and ShowAutosamplerAdvancedOptions
        /// through IsAutosamplerProcedureUiApplicable, so both are re-raised after revalidating.
        /// </summary>
        private void AutoSamplerOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsAvailable")
            {
                ValidateTest();
                RaisePropertyChanged("ShowSamplePanNumberUi");
                RaisePropertyChanged("ShowAutosamplerAdvancedOptions");
            }
        }

        /// <summary>
        /// A cooler type change alters which signals apply. A standby temperature change alters
        /// what CreateInstrumentProcedureFromUiProcedure writes for load and unload windows that
        /// use standby, so the guid is regenerated.
        /// </summary>
        private void FepOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "CoolerType")
            {
                RefreshSignalList();
            }
            if (propertyChangedEventArgs.PropertyName == "StandbyTemperature")
            {
                RegenerateProcedureGuidIfAllowed("StandbyTemperature");
            }
        }

        /// <summary>
        /// PCA enablement changes the signal list, and PCA readiness is checked by ValidateTest
        /// when the procedure contains sensitivity segments.
        /// </summary>
        private void PcaOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "IsEnabled")
            {
                RefreshSignalList();
            }
            if (propertyChangedEventArgs.PropertyName == "IsReadyForExperiment")
            {
                ValidateTest();
            }
        }

        private void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // The order is fixed: strip modulate segments, repair the pan type, refilter the
            // standard list, and only then validate the cleaned-up state.
            void StripAndValidate()
            {
                StripModulateTemperatureSegmentsForCoinCellIfNeeded();
                EnsureReferencePanTypeValid();
                EnsureCoinCellReferenceStandardValid();
                ValidateTest();
            }

            if (InstrumentService == null)
                return;
            // Notifications raised before the cortex node has initialized are ignored entirely.
            if (!InstrumentService.Cortex.NodeInitialized)
                return;

            // The four Show* properties are computed from the model, so the UI re-reads them
            // whenever the model changes.
            if (propertyChangedEventArgs.PropertyName == "Model")
            {
                RaisePropertyChanged("ShowNominalCapacityMah");
                RaisePropertyChanged("ShowReferencePanMassFields");
                RaisePropertyChanged("ShowSamplePanNumberUi");
                RaisePropertyChanged("ShowAutosamplerAdvancedOptions");

                // Switching to KCell removes ModulateTemperature segments from Procedure.Segments,
                // which has to happen on the dispatcher thread. From another thread the work is
                // queued with BeginInvoke, so it finishes after this handler returns.
                if (!ReadOnly && InstrumentService.Cortex.Model == MercuryInstrumentModels.KCell)
                {
                    if (_dispatcher.CheckAccess())
                    {
                        StripAndValidate();
                    }
                    else
                    {
                        _dispatcher.BeginInvoke(new Action(StripAndValidate));
                    }
                }
                else if (!ReadOnly)
                {
                    // Other models still get the pan type checked against the new model's pan type
                    // list.
                    EnsureReferencePanTypeValid();
                    EnsureCoinCellReferenceStandardValid();
                }
            }

            if (propertyChangedEventArgs.PropertyName == "HeatFlowType")
            {
                // The refresh runs on a thread-pool task that is not awaited, so the handler
                // returns before the signal list changes.
                Task.Factory.StartNew(RefreshSignalList);
            }
            // Each of the three UseSample handlers runs on a thread-pool task. While validating,
            // the task copies the cortex flag. Otherwise it only reacts when the cortex turned the
            // sample off: it first lets AdjustProcedureUseSamplesToInstrument enable other samples
            // so the procedure keeps at least one, then clears the flag.
            if (propertyChangedEventArgs.PropertyName == "UseSampleA" && !ReadOnly && InstrumentService != null && InstrumentService.Cortex is DSCMultiSampleCortexNode)
            {
                Task.Factory
                    .StartNew(() =>
                    {
                        if (Procedure != null)
                        {
                            if (Status == MercuryTestStatus.Validating)
                            {
                                 ((IDscProcedure) Procedure).UseSampleA = ((DSCMultiSampleCortexNode) InstrumentService.Cortex).UseSampleA;
                            }
                            else 
                            {
                                if (!((DSCMultiSampleCortexNode) InstrumentService.Cortex).UseSampleA) {
                                    AdjustProcedureUseSamplesToInstrument();
                                    ((IDscProcedure) Procedure).UseSampleA = false;
                                }
                            }
                        }
                    });
            }
            if (propertyChangedEventArgs.PropertyName == "UseSampleB" && !ReadOnly && InstrumentService != null && InstrumentService.Cortex is DSCMultiSampleCortexNode)
            {
                Task.Factory
                    .StartNew(() =>
                    {
                        if (Procedure != null)
                        {
                            if (Status == MercuryTestStatus.Validating)
                            {
                                ((IDscProcedure) Procedure).UseSampleB = ((DSCMultiSampleCortexNode) InstrumentService.Cortex).UseSampleB;
                            }
                            else 
                            {
                                if (!((DSCMultiSampleCortexNode) InstrumentService.Cortex).UseSampleB) {
                                    AdjustProcedureUseSamplesToInstrument();
                                    ((IDscProcedure) Procedure).UseSampleB = false;
                                }
                            }
                        }
                    });
            }
            if (propertyChangedEventArgs.PropertyName == "UseSampleC" && !ReadOnly && InstrumentService != null && InstrumentService.Cortex is DSCMultiSampleCortexNode)
            {
                Task.Factory
                    .StartNew(() =>
                    {
                        if (Procedure != null)
                        {
                            if (Status == MercuryTestStatus.Validating)
                            {
                                ((IDscProcedure) Procedure).UseSampleC = ((DSCMultiSampleCortexNode) InstrumentService.Cortex).UseSampleC;
                            }
                            else {
                                if (!((DSCMultiSampleCortexNode) InstrumentService.Cortex).UseSampleC) {
                                    AdjustProcedureUseSamplesToInstrument();
                                    ((IDscProcedure) Procedure).UseSampleC = false;
                                }
                            }
                        }
                    });
            }

            // ValidateTest runs on a background task here, not on the caller's thread.
            if (propertyChangedEventArgs.PropertyName == "CameraEnabled")
            {
                Task.Factory.StartNew(ValidateTest);
            }
            // ValidateTest checks for TZero and T1 calibrations on some test types, so a change to
            // either calibration revalidates when the test type is TRampHeatCapacity or
            // ModulatedTemperature.
            if (propertyChangedEventArgs.PropertyName == CalibrationTypes.TZero.ToString() || propertyChangedEventArgs.PropertyName == CalibrationTypes.T1.ToString())
            {
                if (TestType == MercuryProcedureType.TRampHeatCapacity || TestType == MercuryProcedureType.ModulatedTemperature)
                {
                    Task.Factory.StartNew(ValidateTest);
                }
            }
        }

        #region Method Overrides & ITestService Methods

        /// <summary>
        /// A null obj or path throws. Only the "Sample Information" path is handled here; every
        /// other path goes to the base.
        /// </summary>
        public override void SetObject(object obj, string path, object value)
        {
            if (obj == null) { throw new ArgumentNullException("obj"); }
            if (path == null) { throw new ArgumentNullException("path"); }

            // Both value and obj must be DscTest instances with DscProcedure procedures, or the
            // casts throw.
            if (path == "Sample Information")
            {
                DscTest fromTest = (DscTest)value;
                DscTest toTest = (DscTest)obj;
                // A matching ProcedureId means both sides share the procedure, so nothing is
                // copied. Clone assigns a fresh ProcedureId, so clones are not skipped here.
                if (fromTest.ProcedureId == toTest.ProcedureId)
                {
                    return;
                }
                // Copies names, the three pan numbers, pan and sample masses for A, B and C, the
                // nominal capacity and the three UseSample flags. The reference pan is not copied.
                toTest.SampleName = fromTest.SampleName;
                toTest.SampleBName = fromTest.SampleBName;
                toTest.SampleCName = fromTest.SampleCName;
                toTest.SamplePanNumber = fromTest.SamplePanNumber;
                toTest.SampleBPanNumber = fromTest.SampleBPanNumber;
                toTest.SampleCPanNumber = fromTest.SampleCPanNumber;
                toTest.SamplePan.PanMass = fromTest.SamplePan.PanMass;
                toTest.SamplePan.SampleMass = fromTest.SamplePan.SampleMass;
                toTest.SampleBPan.PanMass = fromTest.SampleBPan.PanMass;
                toTest.SampleBPan.SampleMass = fromTest.SampleBPan.SampleMass;
                toTest.SampleCPan.PanMass = fromTest.SampleCPan.PanMass;
                toTest.SampleCPan.SampleMass = fromTest.SampleCPan.SampleMass;
                toTest.NominalCapacityMah = fromTest.NominalCapacityMah;
                ((DscProcedure)toTest.Procedure).UseSampleA = ((DscProcedure)fromTest.Procedure).UseSampleA;
                ((DscProcedure)toTest.Procedure).UseSampleB = ((DscProcedure)fromTest.Procedure).UseSampleB;
                ((DscProcedure)toTest.Procedure).UseSampleC = ((DscProcedure)fromTest.Procedure).UseSampleC;
            }
            else
            {
                base.SetObject(obj, path, value);
            }


        }

        /// <summary>
        /// Sets the lower bound of every ramp rate after the base adjustments run. For example, a
        /// procedure that also has a ModulateTemperature segment gets a minimum of 0.1 on each
        /// ramp, and one without gets 0.01.
        /// </summary>
        protected override void AdjustSegmentRanges(ObservableCollection<ISegment> segments)
        {
            base.AdjustSegmentRanges(segments);

            foreach (var segment in segments.Where(x => x.Type == SegmentType.Ramp))
            {
                ((RampSegment)segment).MinValue =
                    segments.Any(x => x.Type == SegmentType.ModulateTemperature) ? .1 : .01;
            }
        }

        /// <summary>
        /// Returns without changes for read-only or disposing tests, without a procedure or cortex,
        /// for non-KCell models, or when no ModulateTemperatureSegment is present.
        /// </summary>
        private void StripModulateTemperatureSegmentsForCoinCellIfNeeded()
        {
            if (ReadOnly || isDisposing || Procedure == null || InstrumentService?.Cortex == null)
                return;
            if (InstrumentService.Cortex.Model != MercuryInstrumentModels.KCell)
                return;
            if (!Procedure.Segments.Any(x => x is ModulateTemperatureSegment))
                return;
            void DoStrip()
            {
                // Walks backwards so that RemoveAt never shifts an index that has not been visited
                // yet.
                for (int i = Procedure.Segments.Count - 1; i >= 0; i--)
                {
                    if (Procedure.Segments[i] is ModulateTemperatureSegment)
                        Procedure.Segments.RemoveAt(i);
                }
            }
            if (_dispatcher.CheckAccess())
            {
                DoStrip();
            }
            else
            {
                // Invoke blocks until the strip finishes, so callers such as ValidateTest see the
                // stripped list when this returns; the Cortex handler queues its work instead.
                _dispatcher.Invoke(new Action(DoStrip));
            }
        }

        /// <summary>
        /// On multi-sample instruments builds one entry per sample, using "#" for unused samples,
        /// and then trims the trailing ", ". For example, A on pan 3, B off and C on pan 5 give "3,
        /// #, 5". The pan list is shown only when the autosampler can edit pan locations; otherwise
        /// the procedure name is used, or the test type name when the procedure name is empty.
        /// </summary>
        public override string ShortDescription
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                if (((DSCInstrument)InstrumentService).IsMultiSample)
                {
                    if (((DscProcedure)Procedure).UseSampleA)
                        builder.Append(SamplePanNumber + ", ");
                    else
                        builder.Append("#, ");
                    if (((DscProcedure)Procedure).UseSampleB)
                        builder.Append(SampleBPanNumber + ", ");
                    else
                        builder.Append("#, ");
                    if (((DscProcedure)Procedure).UseSampleC)
                        builder.Append(SampleCPanNumber + ", ");
                    else
                        builder.Append("#, ");
                }
                else
                    builder.Append(SamplePanNumber + ", ");

                // At least one "x, " entry is always appended above, so removing the last two
                // characters is always in range.
                builder.Remove(builder.Length - 2, 2);
                if (InstrumentService.AutoSampler != null && InstrumentService.AutoSampler.CanEditPanLocations)
                {
                    return string.Format(ThermalResources.Properties.Resources.Pan1 + " {0} - {1}", builder.ToString(), string.IsNullOrEmpty(ProcedureName) ? TestTypeName : ProcedureName);
                }
                return !string.IsNullOrEmpty(ProcedureName) ? ProcedureName : TestTypeName;
            }
        }

        /// <summary>
        /// Returns null when there is no reference pan, no instrument service, or no list entry
        /// matches the reference pan's type.
        /// </summary>
        public override MercuryPanType SelectedPanType
        {
            get
            {
                return ReferencePan == null
                    ? null
                    : InstrumentService == null
                        ? null
                        : InstrumentService.PanTypesList.FirstOrDefault(x => x.PanType == ReferencePan.PanType);
            }
            set
            {
                // A null value leaves the pan type unchanged but still raises, validates and
                // regenerates. Regeneration is deferred so the nested ValidateTest does not
                // trigger its own.
                var temp = _updateProcedureGuid;
                _updateProcedureGuid = false;
                if (value != null)
                {
                    ReferencePan.PanType = value.PanType;
                }
                RaisePropertyChanged("SelectedPanType");
                ValidateTest();
                _updateProcedureGuid = temp;
                RegenerateProcedureGuidIfAllowed("SelectedPanType");
            }
        }

        /// <summary>
        /// A Settings change reapplies the current instrument parameters, including the pan number
        /// refresh and auto-discard handling in UpdateTestToCurrentParameters.
        /// </summary>
        protected override void InstrumentServiceOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            base.InstrumentServiceOnPropertyChanged(sender, args);
            if (args.PropertyName == "Settings")
            {
                UpdateTestToCurrentParameters();
            }

            if (args.PropertyName == "HeatFlowType" || args.PropertyName == "CoolerType")
            {
                ValidateTest();
            }
        }

        /// <summary>
        /// When set to true, both unload limits collapse to the FEP standby temperature, or to 30
        /// when no online FEP is found, converted to display units. Setting it to false leaves the
        /// temperatures as they were.
        /// </summary>
        public override bool EndOfTestuseStandby
        {
            get { return _endOfTestuseStandby; }
            set
            {
                RaisePropertyChanged(value, ref _endOfTestuseStandby, () => EndOfTestuseStandby);
                if (value)
                {
                    float temperature = 30f;
                    var fep = InstrumentService.Nodes.ToList().Find(n => n.Role == MercuryNodeRole.FrontEndProcessor);
                    if ((fep is IMercuryFEP) && (fep.IsOnline))
                    {
                        var tempFep = (IMercuryFEP)fep;
                        temperature = tempFep.StandbyTemperature;
                    }

                    ((IDscProcedure)Procedure).MinUnloadTemperature.Value = UnitsService.ConvertToDisplay(
                            TemperatureVariable, temperature, false);
                    ((IDscProcedure)Procedure).MaxUnloadTemperature.Value = UnitsService.ConvertToDisplay(
                            TemperatureVariable, temperature, false);
                }
                // This path can only mark the test invalid; a successful ValidateProcedure does
                // not set IsValid back to true here.
                if (!ValidateProcedure())
                {
                    IsValid = false;
                    IsValidInfo = Procedure.InvalidText;
                }
                RegenerateProcedureGuidIfAllowed("EndOfTestUseStandby");
            }
        }

        /// <summary>
        /// Mirror of EndOfTestuseStandby for the load window: true sets both load limits to the
        /// standby temperature, or to 30 when no online FEP is found.
        /// </summary>
        public override bool LoadWindowUseStandby
        {
            get { return _loadWindowUseStandby; }
            set
            {
                RaisePropertyChanged(value, ref _loadWindowUseStandby, () => LoadWindowUseStandby);
                if (value)
                {
                    float temperature = 30f;
                    var fep = InstrumentService.Nodes.ToList().Find(n => n.Role == MercuryNodeRole.FrontEndProcessor);
                    if ((fep is IMercuryFEP) && (fep.IsOnline))
                    {
                        var tempFep = (IMercuryFEP)fep;
                        temperature = tempFep.StandbyTemperature;
                    }

                    ((IDscProcedure)Procedure).MinLoadTemperature.Value = UnitsService.ConvertToDisplay(
                        TemperatureVariable, temperature, false);
                    ((IDscProcedure)Procedure).MaxLoadTemperature.Value = UnitsService.ConvertToDisplay(
                        TemperatureVariable, temperature, false);
                }
                if (!ValidateProcedure())
                {
                    IsValid = false;
                    IsValidInfo = Procedure.InvalidText;
                }
                RegenerateProcedureGuidIfAllowed("LoadWindowUseStandby");
            }
        }

        /// <summary>
        /// Writes the backing fields directly so the setters do not overwrite the loaded
        /// temperatures with the standby value or regenerate the guid, then raises both
        /// notifications.
        /// </summary>
        public override void FromLoadProcedure(ITest test)
        {
            base.FromLoadProcedure(test);
            _loadWindowUseStandby = test.LoadWindowUseStandby;
            RaisePropertyChanged("LoadWindowUseStandby");

            _endOfTestuseStandby = test.EndOfTestuseStandby;
            RaisePropertyChanged("EndOfTestuseStandby");
        }

        /// <summary>
        /// If the base read fails, nothing else is read and the DSC-specific block stays at its
        /// defaults.
        /// </summary>
        public override bool FastReadData(BinaryReader reader)
        {
            bool retVal = base.FastReadData(reader);
            if (!retVal)
            {
                return retVal;
            }

            // Only format versions above 11 carry the DSC block. Its order is the int version, the
            // B name, the C name, and then the capacity double when the version is 2 or more.
            // FastWriteData writes the same order with FileV12Plus flags.
            if (readVersion > 11)
            {
                _dscVersion = reader.ReadInt32();
                SampleBName = reader.ReadString();
                SampleCName = reader.ReadString();
                if (_dscVersion >= 2)
                {
                    NominalCapacityMah = reader.ReadDouble();
                }
            }

            // Runs after every successful read so that isothermal coin-cell tests from files get
            // their relabelled equilibrate segments.
            RelabelIsothermalCoinCellOnLoadIfNeeded();

            return retVal;
        }

        private void RelabelIsothermalCoinCellOnLoadIfNeeded()
        {
            if (TestType == MercuryProcedureType.IsothermalCoinCell)
            {
                RelabelIsothermalCoinCellEquilibratesInPlace();
            }
        }

        public double NominalCapacityMah
        {
            // Setting NaN stores 0. Setting 0 again when the stored value is already 0 falls
            // inside the 1e-12 tolerance and returns without a notification or guid regeneration.
            get => SanitizeNominalCapacityMah(_nominalCapacityMah);
            set
            {
                double next = SanitizeNominalCapacityMah(value);
                if (Math.Abs(_nominalCapacityMah - next) < 1e-12)
                    return;
                _nominalCapacityMah = next;
                RaisePropertyChanged("NominalCapacityMah");
                RegenerateProcedureGuidIfAllowed("NominalCapacityMah");
            }
        }

        /// <summary>
        /// True when the instrument node reports a KCell.
        /// </summary>
        public bool ShowNominalCapacityMah => InstrumentService != null && InstrumentService.Cortex != null && InstrumentService.Cortex.Model == MercuryInstrumentModels.KCell;

        /// <summary>
        /// Pan number controls apply only when the autosampler is available and the model is not a KCell.
        /// </summary>
        public bool ShowSamplePanNumberUi => IsAutosamplerProcedureUiApplicable();

        /// <summary>
        /// Autosampler-driven pan options, hidden on KCell and whenever the autosampler is unavailable.
        /// </summary>
        public bool ShowAutosamplerAdvancedOptions => IsAutosamplerProcedureUiApplicable();

        /// <summary>
        /// False on a KCell, or when the autosampler is missing, reports itself unavailable or
        /// throws NotImplementedException. ReferencePanNumber also uses this result to decide
        /// between cloning a tray pan and building a fresh one.
        /// </summary>
        private bool IsAutosamplerProcedureUiApplicable()
        {
            if (ShowNominalCapacityMah)
                return false;
            try
            {
                return InstrumentService?.AutoSampler?.IsAvailable ?? false;
            }
            catch (NotImplementedException)
            {
                return false;
            }
        }

        /// <summary>
        /// Reference pan mass fields are hidden exactly when the nominal capacity field is shown,
        /// which is on a KCell.
        /// </summary>
        public bool ShowReferencePanMassFields => !ShowNominalCapacityMah;

        /// <summary>
        /// Re-picks the default pan type when the reference pan type is not in the instrument's pan type list.
        /// </summary>
        internal void EnsureReferencePanTypeValid()
        {
            // Returns without changes when there is no reference pan or no pan type list.
            if (ReferencePan == null || InstrumentService?.PanTypesList == null)
                return;
            var validTypes = InstrumentService.PanTypesList.Select(x => x.PanType).ToList();
            // The _0 pan type counts as invalid even when it is in the list. Read-only tests
            // create their reference pan with _0, so calling this on them always picks the
            // default.
            if (validTypes.Contains(ReferencePan.PanType) && ReferencePan.PanType != MercuryPanTypesEnum._0)
                return;
            ReferencePan.PanType = InstrumentService.GetDefaultPanType().PanType;
            RaisePropertyChanged("SelectedPanType");
        }

        /// <summary>
        /// Refilters the standard list without recalculating the template. It acts only on editable
        /// KCell tests whose type uses the temperature standard list.
        /// </summary>
        internal void EnsureCoinCellReferenceStandardValid()
        {
            if (ReadOnly || InstrumentService?.Cortex?.Model != MercuryInstrumentModels.KCell)
                return;
            if (!UsesTemperatureReferenceStandardList())
                return;
            SetStandardList(refreshTemplate: false);
        }

        /// <summary>
        /// Non-KCell models, and test types that do not use the temperature standard list, get the
        /// base behaviour unchanged.
        /// </summary>
        protected override void SetStandardList(bool refreshTemplate = true)
        {
            if (InstrumentService?.Cortex?.Model != MercuryInstrumentModels.KCell || !UsesTemperatureReferenceStandardList())
            {
                base.SetStandardList(refreshTemplate);
                return;
            }

            // The current standard is kept when it is not excluded and a standard with the same
            // UserName survives the filter. Otherwise the fallback from the filtered list is
            // chosen. If the filter returns null, _standard keeps its value.
            _standardList = CoinCellReferenceStandards.FilterStandards(TestService.TemperatureStandardList);
            if (_standard != null && _standardList != null)
            {
                if (CoinCellReferenceStandards.IsExcluded(_standard))
                {
                    _standard = CoinCellReferenceStandards.ResolveFallback(_standardList);
                }
                else
                {
                    int currentInStandardListIndex = _standardList.FindIndex(item => item.UserName == Standard.UserName);
                    _standard = currentInStandardListIndex >= 0 ? _standardList[currentInStandardListIndex] : CoinCellReferenceStandards.ResolveFallback(_standardList);
                }
            }
            else if (_standardList != null)
            {
                _standard = CoinCellReferenceStandards.ResolveFallback(_standardList);
            }

            RaisePropertyChanged("StandardList");
            RaisePropertyChanged("Standard");
            if (refreshTemplate)
                RecalculateTemplate();
        }

        /// <summary>
        /// Lists the seven test types whose KCell standard list goes through
        /// CoinCellReferenceStandards.
        /// </summary>
        private bool UsesTemperatureReferenceStandardList()
        {
            return TestType == MercuryProcedureType.TRampHeatCapacity
                || TestType == MercuryProcedureType.ModulatedTemperature
                || TestType == MercuryProcedureType.Ramp
                || TestType == MercuryProcedureType.CalibrationTemperature
                || TestType == MercuryProcedureType.T4pc0Calibration
                || TestType == MercuryProcedureType.T4p1Calibration
                || TestType == MercuryProcedureType.SampleCal;
        }

        /// <summary>
        /// Any exception logs only the inner exception text, or an empty string when there is none,
        /// and reports failure with false.
        /// </summary>
        public override bool FastWriteData(IWriter writer, EntityId entityId, object context)
        {
            try
            {
                base.FastWriteData(writer, entityId, context);

                // Field order must match FastReadData: version, B name, C name, capacity. The
                // capacity is always written, so the reader's version 2 or higher branch finds it.
                writer.WriteLegacyFormatOnly(_dscVersion);

                writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.SampleBName,
                    SampleBName, TargetFormatFlags.FileV12Plus);
                writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.SampleCName,
                    SampleCName, TargetFormatFlags.FileV12Plus);

                writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.DscNominalCapacityMah,
                    NominalCapacityMah, TargetFormatFlags.FileV12Plus);
            }
            catch (Exception e)
            {
                TestService.NotificationService.LogDebugMessage("Failed to write test: " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Suppresses guid regeneration while filling the test from the instrument setup section;
        /// the procedure id is then taken from the request rather than regenerated.
        /// </summary>
        public override void LoadInstrumentProcedureSetupSectionIntoTest(IMercuryProcedure fromProcedureRequest, IProcedure toUiProcedure, IMercuryInstrument instrument)
        {
            var temp = _updateProcedureGuid;
            _updateProcedureGuid = false;

            var thisProcedure = (IDscProcedure)toUiProcedure;

            // A setup section that is not DSCSetupSectionData skips all field copying; only the
            // procedure id and validation below still run.
            var dscSetupSectionData = fromProcedureRequest.SetupSection as DSCSetupSectionData;
            if (dscSetupSectionData != null)
            {
                var mercuryPantype = dscSetupSectionData.MercuryPanType;
                // Instrument temperatures are stored in instrument units and converted to display
                // units before they are placed in the UI procedure.
                thisProcedure.MinLoadTemperature.Value = UnitsService.ConvertToDisplay(TemperatureVariable, dscSetupSectionData.MinLoadTemperature, false);
                thisProcedure.MaxLoadTemperature.Value = UnitsService.ConvertToDisplay(TemperatureVariable, dscSetupSectionData.MaxLoadTemperature, false);

                thisProcedure.MinUnloadTemperature.Value = UnitsService.ConvertToDisplay(TemperatureVariable, dscSetupSectionData.MinUnloadTemperature, false);
                thisProcedure.MaxUnloadTemperature.Value = UnitsService.ConvertToDisplay(TemperatureVariable, dscSetupSectionData.MaxUnloadTemperature, false);

                // This setter replaces ReferencePan, cloning it from the tray or building a fresh
                // one, so the masses and pan type are applied after it.
                ReferencePanNumber = (int)dscSetupSectionData.ReferencePanNumberToLoad;

                #region Masses
                // With an available autosampler on an editable test, the reference masses stay as
                // the ReferencePanNumber setter produced them, and the values in the request are
                // not used.
                if (ReadOnly || !instrument.AutoSampler.IsAvailable)
                {
                    ReferencePan.PanMass.DoubleValue = dscSetupSectionData.ReferencePanMass;
                    ReferencePan.SampleMass.DoubleValue = dscSetupSectionData.ReferenceSize;
                }

                SamplePan.SampleMass.DoubleValue = dscSetupSectionData.SampleSize;
                SamplePan.PanMass.DoubleValue = dscSetupSectionData.SamplePanMass;
                SamplePanNumber = (int)dscSetupSectionData.SamplePanNumberToLoad;
                #endregion
                if (ReferencePan != null)
                {
                    MercuryPanTypesEnum panTypeValue = mercuryPantype;

                    // A pan type missing from this instrument's list is replaced by the instrument
                    // default.
                    var panType = instrument.PanTypesList?.FirstOrDefault(x => x.PanType == mercuryPantype);
                    if (panType != null)
                    {
                        panTypeValue = panType.PanType;
                    }
                    else
                    {
                        //set to default
                        panTypeValue = instrument.GetDefaultPanType().PanType;
                    }

                    ReferencePan.PanType = panTypeValue;
                    RaisePropertyChanged("SelectedPanType");
                }
                thisProcedure.EndOfTestDiscardPan = dscSetupSectionData.DiscardPanEndOfTest;
                // Multi-sample sections supply B and C pans and the three use flags. Other
                // sections force a single sample A.
                if (fromProcedureRequest.SetupSection is DSCMultiSampleSetupSectionData)
                {
                    SampleBPanNumber = (int)((DSCMultiSampleSetupSectionData)dscSetupSectionData).SampleBPanNumberToLoad;
                    SampleBPan.SampleMass.DoubleValue = (double)((DSCMultiSampleSetupSectionData)dscSetupSectionData).SampleBSize;
                    SampleBPan.PanMass.DoubleValue = (double)((DSCMultiSampleSetupSectionData)dscSetupSectionData).SampleBPanMass;

                    SampleCPanNumber = (int)((DSCMultiSampleSetupSectionData)dscSetupSectionData).SampleCPanNumberToLoad;
                    SampleCPan.SampleMass.DoubleValue = (double)((DSCMultiSampleSetupSectionData)dscSetupSectionData).SampleCSize;
                    SampleCPan.PanMass.DoubleValue = (double)((DSCMultiSampleSetupSectionData)dscSetupSectionData).SampleCPanMass;

                    thisProcedure.UseSampleA = ((DSCMultiSampleSetupSectionData)dscSetupSectionData).UseSampleA;
                    thisProcedure.UseSampleB = ((DSCMultiSampleSetupSectionData)dscSetupSectionData).UseSampleB;
                    thisProcedure.UseSampleC = ((DSCMultiSampleSetupSectionData)dscSetupSectionData).UseSampleC;
                }
                else
                {
                    thisProcedure.UseSampleA = true;
                    thisProcedure.UseSampleB = false;
                    thisProcedure.UseSampleC = false;
                }

            }

            // When regeneration was allowed on entry, the id goes through the ProcedureId
            // property; otherwise only the backing field is set. The flag is restored after
            // validation, and this method makes no regeneration call.
            if (temp)
            {
                ProcedureId = fromProcedureRequest.ProcedureGuid;
            }
            else
            {
                _procedureId = fromProcedureRequest.ProcedureGuid;
            }
            ValidateTest();
            _updateProcedureGuid = temp;
        }

        /// <summary>
        /// Hands the whole procedure replacement to RestApiThermalProcedureSegments, using this
        /// test's units and instrument services.
        /// </summary>
        public void ApplyProcedureSegmentsFromApi(IList<Dictionary<string, object>> segmentDefinitions)
        {
            RestApiThermalProcedureSegments.ApplyFromSegmentDefinitions(
                Procedure,
                UnitsService,
                InstrumentService,
                segmentDefinitions);
        }

        /// <summary>
        /// Validates API <c>procedureOverrides</c> before apply.
        /// Reports one error per invalid segment override, including the failing <c>segmentIndex</c>.
        /// </summary>
        public static List<string> ValidateProcedureOverridesForPatch(DscTest dscTest, Dictionary<string, object> procedureOverrides)
        {
            // Collects one message per bad override entry and applies nothing. A null test, null
            // overrides, a missing "segments" key or an empty list all give an empty result.
            var errors = new List<string>();
            if (dscTest == null || procedureOverrides == null)
            {
                return errors;
            }

            if (!TryGetOverrideDictValue(procedureOverrides, "segments", out var segObj))
            {
                return errors;
            }

            var segmentList = CoerceToSegmentOverrideList(segObj);
            if (segmentList == null || segmentList.Count == 0)
            {
                return errors;
            }

            var procedure = dscTest.Procedure;
            // A procedure with no segment list counts as zero segments, so every index is then
            // reported as out of range.
            int segmentCount = procedure?.Segments?.Count ?? 0;

            for (int i = 0; i < segmentList.Count; i++)
            {
                var sd = segmentList[i];
                // Messages are prefixed with the entry's position in the override list, not with
                // its segmentIndex.
                string prefix = $"procedureOverrides.segments[{i}]";

                if (!TryGetOverrideDictValue(sd, "segmentIndex", out var segIndexObj) || segIndexObj == null)
                {
                    errors.Add($"{prefix}: missing required segmentIndex");
                    continue;
                }

                int segmentIndex;
                try
                {
                    // Convert.ToInt32 rounds fractional numbers rather than rejecting them, so 2.6
                    // is checked as 3. Non-numeric strings throw and are reported as not an
                    // integer.
                    segmentIndex = Convert.ToInt32(segIndexObj, CultureInfo.InvariantCulture);
                }
                catch
                {
                    errors.Add($"{prefix}: segmentIndex must be an integer");
                    continue;
                }

                // For example, a procedure with 4 segments and segmentIndex 5 gives "segmentIndex
                // 5 is out of range (valid 0..3 for the current procedure)".
                if (segmentIndex < 0 || segmentIndex >= segmentCount)
                {
                    string reason = segmentCount == 0
                        ? "the procedure has no segments"
                        : $"valid 0..{segmentCount - 1} for the current procedure";
                    errors.Add($"{prefix}: segmentIndex {segmentIndex} is out of range ({reason})");
                    continue;
                }

                // An entry holding only segmentIndex changes nothing, so it passes even when the
                // segment type accepts no overrides.
                if (SegmentOverrideHasNonIndexKeys(sd))
                {
                    var uiSeg = procedure.Segments[segmentIndex];
                    if (!SegmentPatchTargetIsSupported(uiSeg, out var typeLabel))
                    {
                        errors.Add($"{prefix} (segmentIndex {segmentIndex}): segment type '{typeLabel}' does not support API field overrides");
                    }
                }
            }

            return errors;
        }

        /// <summary>
        /// Key comparison ignores case, so "SegmentIndex" also counts as the index key.
        /// </summary>
        private static bool SegmentOverrideHasNonIndexKeys(Dictionary<string, object> sd)
        {
            foreach (var kv in sd)
            {
                if (!string.Equals(kv.Key, "segmentIndex", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// typeLabel is "?" for a null segment, the UI segment type for an AbortSegmentHeatFlow,
        /// and the instrument segment's class name otherwise, so error messages name what was
        /// actually checked.
        /// </summary>
        private static bool SegmentPatchTargetIsSupported(ISegment uiSeg, out string typeLabel)
        {
            typeLabel = "?";
            if (uiSeg == null)
            {
                return false;
            }

            typeLabel = uiSeg.Type.ToString();

            // A heat-flow abort UI segment is accepted before its instrument segment is examined.
            if (uiSeg is AbortSegmentHeatFlow)
            {
                return true;
            }

            var inst = uiSeg.InstrumentItemSegment;
            if (inst == null)
            {
                return false;
            }

            typeLabel = inst.GetType().Name;

            return inst is MercuryEquilibrateSegment
                || inst is MercuryRampSegment
                || inst is MercuryIsothermalSegment
                || inst is MercuryJumpSegment
                || inst is MercuryInitialSegment
                || inst is MercuryStepSegment
                || inst is MercuryIncrementSegment
                || inst is MercuryHeaterPidSegment
                || inst is MercuryModulateTemperatureSegment
                || inst is MercuryGasFlowRateSegment
                || inst is MercuryBalanceFlowRateSegment
                || inst is MercuryAirCoolSegment
                || inst is MercuryEvent1Segment
                || inst is MercuryEvent2Segment
                || inst is MercuryRepeatSegment
                || inst is MercuryRepeatUntilSegment
                || inst is MercuryAbortSegment
                || inst is MercurySampleIntervalSegment
                || inst is MercuryDataOnOffSegment
                || inst is MercuryAutoSamplerMoveLidSegment
                || inst is MercuryGasSelectSegment
                || inst is MercuryDataMarkSegment;
        }

        /// <summary>
        /// Applies the overrides in a fixed order: procedure name, test type, advanced options,
        /// then segments. Segment indices therefore address the procedure as it stands after the
        /// test type change.
        /// </summary>
        public void ApplyProcedureOverridesFromApi(Dictionary<string, object> procedureOverrides)
        {
            if (procedureOverrides == null)
                return;

            if (TryGetOverrideDictValue(procedureOverrides, "procedureName", out var named) && named != null)
                ProcedureName = named.ToString();

            // Only "Custom", in any case, is recognized and maps to StandardCustom; any other
            // testType value is ignored.
            if (TryGetOverrideDictValue(procedureOverrides, "testType", out var testTypeObj) && testTypeObj != null
                && string.Equals(testTypeObj.ToString(), "Custom", StringComparison.OrdinalIgnoreCase))
                TestType = MercuryProcedureType.StandardCustom;

            if (TryGetOverrideDictValue(procedureOverrides, "advancedOptions", out var advObj))
            {
                // Advanced options are applied only when the value is a string-keyed dictionary;
                // any other shape is ignored.
                if (advObj is Dictionary<string, object> advOpts)
                    ApplyAdvancedOptionsFromApi(advOpts);
            }

            if (TryGetOverrideDictValue(procedureOverrides, "segments", out var segOverridesObj))
            {
                ApplyProcedureSegmentOverridesList(segOverridesObj);
            }
        }

        private void ApplyProcedureSegmentOverridesList(object segObj)
        {
            var list = CoerceToSegmentOverrideList(segObj);
            if (list == null || list.Count == 0)
                return;
            ApplyProcedureSegmentOverridesFromApi(list);
        }

        /// <summary>
        /// Accepts a typed list, or any enumerable whose elements are segment dictionaries.
        /// </summary>
        private static List<Dictionary<string, object>> CoerceToSegmentOverrideList(object segObj)
        {
            // A string is enumerable but has no dictionary elements, so it yields null, just like
            // a list of non-dictionaries. Dictionary elements are kept in their original order.
            if (segObj is List<Dictionary<string, object>> typed)
                return typed;

            if (segObj is System.Collections.IEnumerable enumerable)
            {
                var list = new List<Dictionary<string, object>>();
                foreach (var x in enumerable)
                {
                    if (x is Dictionary<string, object> dict)
                        list.Add(dict);
                }

                return list.Count > 0 ? list : null;
            }

            return null;
        }

        private void ApplyAdvancedOptionsFromApi(Dictionary<string, object> opts)
        {
            // Nothing happens for null or empty options, or when the procedure is not an
            // IDscProcedure.
            if (opts == null || opts.Count == 0)
                return;
            var p = Procedure as IDscProcedure;
            if (p == null)
                return;

            // Missing or unconvertible keys leave their fields untouched, so partial option sets
            // are allowed.
            if (TryGetDoubleFromOverrideDict(opts, "minLoadTemperatureC", out var minLoadC))
                p.MinLoadTemperature.DoubleValue = minLoadC;
            if (TryGetDoubleFromOverrideDict(opts, "maxLoadTemperatureC", out var maxLoadC))
                p.MaxLoadTemperature.DoubleValue = maxLoadC;
            if (TryGetDoubleFromOverrideDict(opts, "minUnloadTemperatureC", out var minUnloadC))
                p.MinUnloadTemperature.DoubleValue = minUnloadC;
            if (TryGetDoubleFromOverrideDict(opts, "maxUnloadTemperatureC", out var maxUnloadC))
                p.MaxUnloadTemperature.DoubleValue = maxUnloadC;

            if (TryGetBoolFromOverrideDict(opts, "endOfTestDiscardPan", out var eod))
                p.EndOfTestDiscardPan = eod;
            // The standby flags are applied after the four temperatures. A true value therefore
            // overwrites the load or unload temperatures just set with the standby temperature.
            if (TryGetBoolFromOverrideDict(opts, "loadWindowUseStandby", out var lwUs))
                LoadWindowUseStandby = lwUs;
            if (TryGetBoolFromOverrideDict(opts, "endOfTestUseStandby", out var eotUs))
                EndOfTestuseStandby = eotUs;
        }

        /// <summary>
        /// Patches the instrument segments of the procedure from API dictionaries with validation suspended,
        /// then validates the procedure once.
        /// </summary>
        public void ApplyProcedureSegmentOverridesFromApi(IList<Dictionary<string, object>> overrides)
        {
            if (overrides == null || overrides.Count == 0)
                return;

            // Validation stays off across the whole loop so each edit does not revalidate. It runs
            // once at the end, after which the remaining time is refreshed.
            Procedure.ValidateEnabled = false;
            foreach (var sd in overrides)
            {
                // Unlike ValidateProcedureOverridesForPatch, a missing or out-of-range index is
                // skipped silently here.
                if (!TryGetOverrideDictValue(sd, "segmentIndex", out var idxObj) || idxObj == null)
                    continue;
                var idx = Convert.ToInt32(idxObj);
                if (idx < 0 || idx >= Procedure.Segments.Count)
                    continue;

                ApplySingleSegmentOverride(sd, Procedure.Segments[idx]);
            }

            Procedure.ValidateEnabled = true;
            Procedure.Validate(false);
            Procedure.ForceRemainingTimeRefresh();
        }

        private static void ApplySingleSegmentOverride(Dictionary<string, object> sd, ISegment uiSeg)
        {
            // Segments without an instrument segment are left unchanged.
            var inst = uiSeg?.InstrumentItemSegment;
            if (inst == null)
                return;

            // The first matching case wins, and each value is narrowed from double to float. Keys
            // not listed for a segment type are ignored.
            switch (inst)
            {
                case MercuryEquilibrateSegment eq:
                    // The specific key takes precedence; temperatureC is read only when
                    // equilibrateTemperatureC is absent or unconvertible.
                    if (TryGetDoubleFromOverrideDict(sd, "equilibrateTemperatureC", out var eqT))
                        eq.EquilibrateTemperature = (float)eqT;
                    else if (TryGetDoubleFromOverrideDict(sd, "temperatureC", out var eqT2))
                        eq.EquilibrateTemperature = (float)eqT2;
                    break;
                case MercuryRampSegment ramp:
                    if (TryGetDoubleFromOverrideDict(sd, "rampRateDegCPerMin", out var rr))
                        ramp.DegreesPerMinute = (float)rr;
                    if (TryGetDoubleFromOverrideDict(sd, "finalTemperatureC", out var ft))
                        ramp.FinalTemperature = (float)ft;
                    break;
                case MercuryIsothermalSegment iso:
                    if (TryGetDoubleFromOverrideDict(sd, "isothermTimeMin", out var it))
                        iso.IsothermTime = (float)it;
                    // The isothermal temperature is written to the UI segment's StartTemperature,
                    // not to the instrument segment.
                    if (TryGetDoubleFromOverrideDict(sd, "temperatureC", out var isoT))
                        uiSeg.StartTemperature = (float)isoT;
                    break;
                case MercuryJumpSegment jump:
                    if (TryGetDoubleFromOverrideDict(sd, "jumpTemperatureC", out var jTemp))
                        jump.JumpTemperature = (float)jTemp;
                    else if (TryGetDoubleFromOverrideDict(sd, "temperatureC", out var jTemp2))
                        jump.JumpTemperature = (float)jTemp2;
                    break;
                case MercuryInitialSegment initial:
                    if (TryGetDoubleFromOverrideDict(sd, "temperatureC", out var iTemp))
                        initial.InitialTemperature = (float)iTemp;
                    break;
                case MercuryStepSegment step:
                    if (TryGetDoubleFromOverrideDict(sd, "incrementC", out var stepInc))
                        step.StepSize = (float)stepInc;
                    if (TryGetDoubleFromOverrideDict(sd, "holdTimeMin", out var holdMin))
                        step.DwellTime = (float)holdMin;
                    if (TryGetDoubleFromOverrideDict(sd, "finalTemperatureC", out var ftC))
                        step.FinalTemperature = (float)ftC;
                    break;
                case MercuryIncrementSegment inc:
                    if (TryGetDoubleFromOverrideDict(sd, "incrementC", out var incAmt))
                        inc.IncrementAmount = (float)incAmt;
                    break;
                case MercuryHeaterPidSegment hp:
                    if (TryGetDoubleFromOverrideDict(sd, "temperatureC", out var hpT))
                        uiSeg.StartTemperature = (float)hpT;
                    break;
                case MercuryModulateTemperatureSegment mod:
                    if (TryGetDoubleFromOverrideDict(sd, "amplitudeC", out var amp))
                        mod.ModulationAmplitude = (float)amp;
                    if (TryGetDoubleFromOverrideDict(sd, "periodMin", out var perMin))
                        mod.ModulationPeriod = (float)(perMin * 60.0);
                    if (TryGetDoubleFromOverrideDict(sd, "baseTemperatureC", out var baseC))
                        uiSeg.StartTemperature = (float)baseC;
                    break;
                case MercuryGasFlowRateSegment gas:
                    if (TryGetDoubleFromOverrideDict(sd, "flowRateMlPerMin", out var fr))
                        gas.FlowRate = (float)fr;
                    break;
                case MercuryBalanceFlowRateSegment bal:
                    if (TryGetDoubleFromOverrideDict(sd, "flowRateMlPerMin", out var fr2))
                        bal.FlowRate = (float)fr2;
                    break;
                case MercuryAirCoolSegment air:
                    if (TryGetBoolFromOverrideDict(sd, "airCoolOn", out var ac))
                        air.OnOff = ac ? OnOffEnum.On : OnOffEnum.Off;
                    break;
                case MercuryEvent1Segment e1:
                    if (TryGetBoolFromOverrideDict(sd, "eventOn", out var e1b))
                        e1.OnOff = e1b ? OnOffEnum.On : OnOffEnum.Off;
                    break;
                case MercuryEvent2Segment e2:
                    if (TryGetBoolFromOverrideDict(sd, "eventOn", out var e2b))
                        e2.OnOff = e2b ? OnOffEnum.On : OnOffEnum.Off;
                    break;
                case MercuryRepeatSegment rep:
                    // Counts and indices go through Convert.ToInt64, which rounds, before the cast
                    // to uint; for example, a repeatCount of 3.0 stores 3.
                    if (TryGetDoubleFromOverrideDict(sd, "repeatToSegmentIndex", out var repTo))
                        rep.RepeatIndex = (uint)Convert.ToInt64(repTo);
                    if (TryGetDoubleFromOverrideDict(sd, "repeatCount", out var repCt))
                        rep.Count = (uint)Convert.ToInt64(repCt);
                    break;
                case MercuryRepeatUntilSegment ru:
                    if (TryGetDoubleFromOverrideDict(sd, "repeatToSegmentIndex", out var ruTo))
                        ru.RepeatIndex = (uint)Convert.ToInt64(ruTo);
                    if (TryGetDoubleFromOverrideDict(sd, "repeatUntilFinalTemperatureC", out var ruT))
                        ru.ThresholdTemperature = (float)ruT;
                    break;
                case MercuryAbortSegment ab:
                    if (TryGetDoubleFromOverrideDict(sd, "abortHeatFlowMw", out var thr))
                        ab.Threshold = (float)thr;
                    if (TryGetOverrideDictValue(sd, "abortHeatFlowSensor", out var sensObj) && sensObj != null)
                        ab.SignalToMonitor = RestApiThermalProcedureSegments.ParseAbortHeatFlowSensorToSignal(sensObj.ToString());
                    break;
                // Reached only when no earlier case matched the instrument segment's type and the
                // UI segment is a heat-flow abort. The threshold and the numeric signal value are
                // stored as invariant-culture strings in Value3 and Value.
                case IMercurySegment _ when uiSeg is AbortSegmentHeatFlow abortUi:
                    if (TryGetDoubleFromOverrideDict(sd, "abortHeatFlowMw", out var thrUi))
                        abortUi.Value3 = thrUi.ToString(CultureInfo.InvariantCulture);
                    if (TryGetOverrideDictValue(sd, "abortHeatFlowSensor", out var sensUiObj) && sensUiObj != null)
                    {
                        var sig = RestApiThermalProcedureSegments.ParseAbortHeatFlowSensorToSignal(sensUiObj.ToString());
                        abortUi.Value = ((double)sig).ToString(CultureInfo.InvariantCulture);
                    }
                    break;
                case MercurySampleIntervalSegment sample:
                    if (TryGetDoubleFromOverrideDict(sd, "sampleIntervalSec", out var si))
                        sample.Interval = (float)si;
                    break;
                case MercuryDataOnOffSegment dataOnOff:
                    if (TryGetBoolFromOverrideDict(sd, "dataOn", out var dOn))
                        dataOnOff.OnOff = dOn ? OnOffEnum.On : OnOffEnum.Off;
                    break;
                case MercuryAutoSamplerMoveLidSegment lid:
                    // true maps to Open and false to Close.
                    if (TryGetBoolFromOverrideDict(sd, "openLid", out var openLid))
                        lid.CloseOpen = openLid ? MoveLidEnum.Open : MoveLidEnum.Close;
                    break;
            }
        }

        /// <summary>
        /// A linear scan that ignores case. A key that is present but null returns true with a null
        /// value, so callers test for null themselves.
        /// </summary>
        private static bool TryGetOverrideDictValue(Dictionary<string, object> d, string key, out object value)
        {
            value = null;
            if (d == null)
                return false;
            foreach (var pair in d)
            {
                if (string.Equals(pair.Key, key, StringComparison.OrdinalIgnoreCase))
                {
                    value = pair.Value;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Invariant culture means "1.5" parses as one and a half whatever the UI culture is. A
        /// boolean true converts to 1.0. Unconvertible values return false with v set to 0.
        /// </summary>
        private static bool TryGetDoubleFromOverrideDict(Dictionary<string, object> d, string key, out double v)
        {
            v = 0;
            if (!TryGetOverrideDictValue(d, key, out var o) || o == null)
                return false;
            try
            {
                v = Convert.ToDouble(o, CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Convert.ToBoolean accepts "true" and "False" in any case, and treats nonzero numbers as
        /// true. Other strings such as "yes" throw, which is reported as false.
        /// </summary>
        private static bool TryGetBoolFromOverrideDict(Dictionary<string, object> d, string key, out bool v)
        {
            v = false;
            if (!TryGetOverrideDictValue(d, key, out var o) || o == null)
                return false;
            try
            {
                v = Convert.ToBoolean(o);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public override IMercuryProcedure CreateInstrumentProcedureFromUiProcedure(IMercuryInstrument instrument, IProcedure fromUiProcedure, bool allowInstrumentValuesToOverrideProvidedValues)
        {
            var uiProcedure = (IDscProcedure)fromUiProcedure;
            if (uiProcedure == null)
            {
                string reason = fromUiProcedure == null ? "fromUIProcedure is null" : "fromUIProcedure is not of type IDscProcedure";
                TestService.NotificationService.LogDebugMessage(reason);
                throw new Exception("fromUIProcedure is null!");
            }
            // Starts from a fresh DSC_SetProcedure and fills its setup section. If there is no
            // setup section, the procedure is returned without pan or temperature data.
            var procedure = InstrumentService.GetProcedureOfType(MercuryProcedureType.DSC_SetProcedure, 0f, 0f);
            var procRequest = procedure.SetupSection;
            // 30 is used when no online FEP is found among the instrument nodes.
            float temperature = 30f;
            var fep = instrument.Nodes.FirstOrDefault(n => n.Role == MercuryNodeRole.FrontEndProcessor);

            if ((fep is IMercuryFEP) && (fep.IsOnline))
            {
                var tempFep = (IMercuryFEP)fep;
                temperature = tempFep.StandbyTemperature;
            }

            // The UI load temperatures are used when instrument overrides are not allowed, or when
            // standby is off and an autosampler is available. For example, with overrides allowed
            // and LoadWindowUseStandby on, both load limits become the standby temperature.
            if (!allowInstrumentValuesToOverrideProvidedValues || (!LoadWindowUseStandby && instrument.AutoSampler.IsAvailable))
            {
                if (procRequest != null)
                {
                    ((DSCSetupSectionData)procRequest).MinLoadTemperature = (float)((IDscProcedure)Procedure).MinLoadTemperature.DoubleValue;
                    ((DSCSetupSectionData)procRequest).MaxLoadTemperature = (float)((IDscProcedure)Procedure).MaxLoadTemperature.DoubleValue;
                }
            }
            else
            {

                if (procRequest != null)
                {
                    ((DSCSetupSectionData)procRequest).MinLoadTemperature = temperature;
                    ((DSCSetupSectionData)procRequest).MaxLoadTemperature = temperature;
                }
            }

            // The unload window follows the same rule, using EndOfTestuseStandby.
            if (!allowInstrumentValuesToOverrideProvidedValues || (!EndOfTestuseStandby && instrument.AutoSampler.IsAvailable))
            {

                if (procRequest != null)
                {
                    ((DSCSetupSectionData)procRequest).MinUnloadTemperature = (float)((IDscProcedure)Procedure).MinUnloadTemperature.DoubleValue;
                    ((DSCSetupSectionData)procRequest).MaxUnloadTemperature = (float)((IDscProcedure)Procedure).MaxUnloadTemperature.DoubleValue;
                }
            }
            else
            {
                // End at the standby temperature.
                if (procRequest != null)
                {
                    ((DSCSetupSectionData)procRequest).MinUnloadTemperature = temperature;
                    ((DSCSetupSectionData)procRequest).MaxUnloadTemperature = temperature;
                }
            }

            if (procRequest != null)
            {
                ((DSCSetupSectionData)procRequest).DiscardPanEndOfTest =
                    uiProcedure.EndOfTestDiscardPan;

                // A missing reference or sample pan is logged and then thrown, so no partly filled
                // setup section is returned.
                if (ReferencePan == null)
                {
                    TestService.NotificationService.LogDebugMessage(
                        "Reference Pan is null in CreateInstrumentProcedureFromUiProcedure!");
                    throw new Exception("Reference Pan is null in CreateInstrumentProcedureFromUiProcedure!");
                }
                if (SamplePan == null)
                {
                    TestService.NotificationService.LogDebugMessage("Sample Pan is null in CreateInstrumentProcedureFromUiProcedure!");
                    throw new Exception("Sample Pan is null in CreateInstrumentProcedureFromUiProcedure!");
                }

                ((DSCSetupSectionData)procRequest).ReferencePanMass = Convert.ToSingle(ReferencePan.PanMass.DoubleValue);
                ((DSCSetupSectionData)procRequest).ReferenceSize = Convert.ToSingle(ReferencePan.SampleMass.DoubleValue);

                ((DSCSetupSectionData)procRequest).ReferencePanNumberToLoad = (uint)ReferencePanNumber;

                ((DSCSetupSectionData)procRequest).SampleSize = Convert.ToSingle(SamplePan.SampleMass.DoubleValue);
                ((DSCSetupSectionData)procRequest).SamplePanMass = Convert.ToSingle(SamplePan.PanMass.DoubleValue);

                ((DSCSetupSectionData)procRequest).SamplePanNumberToLoad = (uint)SamplePanNumber;
                ((DSCSetupSectionData)procRequest).MercuryPanType = ReferencePan.PanType;

                //DSC T1 Calibration is the only test type that overrides the cooler readiness
                ((DSCSetupSectionData)procRequest).OverrideCoolerReadiness =
                    TestType == MercuryProcedureType.CalibrationT1
                        ? OverrideCoolerReadinessEnum.YES
                        : OverrideCoolerReadinessEnum.NO;

                // On multi-sample sections every unused sample gets zero mass, size and pan
                // number. For example, UseSampleB false sends 0, 0 and 0 for B whatever SampleBPan
                // holds.
                if (procedure.SetupSection is DSCMultiSampleSetupSectionData)
                {
                    if (!uiProcedure.UseSampleA)
                    {
                        ((DSCSetupSectionData)procRequest).SampleSize = 0f;
                        ((DSCSetupSectionData)procRequest).SamplePanMass = 0f;
                        ((DSCSetupSectionData)procRequest).SamplePanNumberToLoad = 0u;
                    }

                    ((DSCMultiSampleSetupSectionData)procRequest).SampleBPanMass = uiProcedure.UseSampleB ? (float)SampleBPan.PanMass.DoubleValue : 0f;
                    ((DSCMultiSampleSetupSectionData)procRequest).SampleBSize = uiProcedure.UseSampleB ? (float)SampleBPan.SampleMass.DoubleValue : 0f;
                    ((DSCMultiSampleSetupSectionData)procRequest).SampleBPanNumberToLoad = (uint)(uiProcedure.UseSampleB ? SampleBPanNumber : 0);

                    ((DSCMultiSampleSetupSectionData)procRequest).SampleCPanMass = uiProcedure.UseSampleC ? (float)SampleCPan.PanMass.DoubleValue : 0f;
                    ((DSCMultiSampleSetupSectionData)procRequest).SampleCSize = uiProcedure.UseSampleC ? (float)SampleCPan.SampleMass.DoubleValue : 0f;
                    ((DSCMultiSampleSetupSectionData)procRequest).SampleCPanNumberToLoad = (uint)(uiProcedure.UseSampleC ? SampleCPanNumber : 0);


                    ((DSCMultiSampleSetupSectionData)procRequest).UseSampleA = uiProcedure.UseSampleA;
                    ((DSCMultiSampleSetupSectionData)procRequest).UseSampleB = uiProcedure.UseSampleB;
                    ((DSCMultiSampleSetupSectionData)procRequest).UseSampleC = uiProcedure.UseSampleC;
                }
            }

            return procedure;
        }

        /// <summary>
        /// The token argument is not read. Non-multi-sample models return the plain sample name.
        /// </summary>
        protected override string GetResolvedSampleNameForToken(string token)
        {
            if (InstrumentService.Cortex.Model != MercuryInstrumentModels.DSCMultiSampleOne && InstrumentService.Cortex.Model != MercuryInstrumentModels.DSCMultiSampleTwo && InstrumentService.Cortex.Model != MercuryInstrumentModels.DSCMultiSampleThree)
            {
                return base.SampleName;
            }
            if (Procedure != null)
            {
                // Each used sample adds "-name", with the default file name for blank names, and
                // the leading dash is removed at the end. For example, A "Foo", B blank, C off
                // with the marker on gives "Foo-" + DefaultFileName + " (A,B)".
                var sampleBuilder = new StringBuilder();
                if (((IDscProcedure)Procedure).UseSampleA)
                {
                    if (String.IsNullOrEmpty(SampleName.Trim()))
                    {
                        sampleBuilder.Append(string.Format("-{0}", ThermalResources.Properties.Resources.DefaultFileName));
                    }
                    else
                    {
                        sampleBuilder.Append(string.Format("-{0}", SampleName));
                    }
                }
                if (((IDscProcedure)Procedure).UseSampleB)
                {
                    if (String.IsNullOrEmpty(SampleBName.Trim()))
                    {
                        sampleBuilder.Append(string.Format("-{0}", ThermalResources.Properties.Resources.DefaultFileName));
                    }
                    else
                    {
                        sampleBuilder.Append(string.Format("-{0}", SampleBName));
                    }
                }
                if (((IDscProcedure)Procedure).UseSampleC)
                {
                    if (String.IsNullOrEmpty(SampleCName.Trim()))
                    {
                        sampleBuilder.Append(string.Format("-{0}", ThermalResources.Properties.Resources.DefaultFileName));
                    }
                    else
                    {
                        sampleBuilder.Append(string.Format("-{0}", SampleCName));
                    }
                }
                if (AddSensorMarkerToPath)
                {
                    sampleBuilder.Append(" " + GetMarkerString());
                }
                if (sampleBuilder.Length > 0)
                {
                    if (sampleBuilder[0] == '-')
                        sampleBuilder.Remove(0, 1);
                }

                return sampleBuilder.ToString();
            }

            return base.SampleName;
        }

        /// <summary>
        /// Appends "X," for each used sample, closes the bracket and removes the comma before it.
        /// For example, A and C give "(A,C,)", which becomes "(A,C)".
        /// </summary>
        private string GetMarkerString()
        {
            if (Procedure != null)
            {
                var builder = new StringBuilder("(");
                if (((IDscProcedure)Procedure).UseSampleA)
                    builder.Append("A,");
                if (((IDscProcedure)Procedure).UseSampleB)
                    builder.Append("B,");
                if (((IDscProcedure)Procedure).UseSampleC)
                    builder.Append("C,");
                builder.Append(")");
                builder = builder.Remove(builder.Length - 2, 1);
                return builder.ToString();
            }
            return "";
        }

        /// <summary>
        /// Returns only the first error for the property, and only when it is a string; otherwise
        /// returns an empty string.
        /// </summary>
        private string GetErrorString(string property)
        {
            var errors = GetErrors(property)?.GetEnumerator();
            if (errors == null)
            {
                return "";
            }
            errors.MoveNext();
            if (errors.Current is string str)
            {
                return str;
            }
            return "";
        }

        /// <summary>
        /// Without an available autosampler every pan number counts as valid.
        /// </summary>
        protected override bool PanNumbersValid()
        {
            if (InstrumentService.AutoSampler.IsAvailable is false)
            {
                return true;
            }

            var panNumbersValid = true;

            // All four numbers are always checked. IsValidInfo ends up holding the message of the
            // last one that failed, in the order reference, A, B, C.
            if (!this.ValidateProperty("ReferencePanNumber"))
            {
                panNumbersValid = false;
                IsValidInfo = GetErrorString("ReferencePanNumber");
            }

            if (!this.ValidateProperty("SamplePanNumber"))
            {
                panNumbersValid = false;
                IsValidInfo = GetErrorString("SamplePanNumber");
            }

            if (!this.ValidateProperty("SampleBPanNumber"))
            {
                panNumbersValid = false;
                IsValidInfo = GetErrorString("SampleBPanNumber");
            }

            if (!this.ValidateProperty("SampleCPanNumber"))
            {
                panNumbersValid = false;
                IsValidInfo = GetErrorString("SampleCPanNumber");
            }

            return panNumbersValid;
        }

        protected override void _procedure_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Each procedure property maps to a specific reaction; ShortDescription is raised
                // after every case.
                case "EstimatedSegmentTimes":
                    RaisePropertyChanged("ProcedureEstimatedSegmentTimes");
                    break;

                case nameof(Procedure.Segments):
                    // While editing, segment edits only refresh the Procedure binding; validation
                    // and regeneration wait until editing has ended.
                    if (IsEditing)
                    {
                        RaisePropertyChanged(nameof(Procedure));
                    }
                    else
                    {
                        ValidateTest();

                        RegenerateProcedureGuidIfAllowed($"ProcedureProperty: {e.PropertyName}");
                    }

                    break;

                case nameof(DscProcedure.IsFacsCooler):
                    // For room-temperature-capable types, losing the FACS cooler turns CheckBox2
                    // off, because CheckBox2 is refused for these tests without a FACS cooler.
                    if (_coinCellRoomTempCapableTypes.Contains(TestType) && _checkBox2 && !((DscProcedure)Procedure).IsFacsCooler)
                        CheckBox2 = false;
                    break;

                case nameof(IDscProcedure.UseSampleA):
                case nameof(IDscProcedure.UseSampleB):
                case nameof(IDscProcedure.UseSampleC):
                    // MultFreqDSC tests always use all three samples, whatever flag was just
                    // changed.
                    if (TestType == MercuryProcedureType.MultFreqDSC)
                    {
                        ((IDscProcedure)Procedure).UseSampleA = true;
                        ((IDscProcedure)Procedure).UseSampleB = true;
                        ((IDscProcedure)Procedure).UseSampleC = true;
                    }

                    // The sample selection affects the signal list, the resolved path and
                    // validation, so all three are refreshed.
                    RefreshSignalList();
                    SetResolvedPath();
                    ValidateTest();
                    break;

                // These names produce no reaction beyond the ShortDescription notification.
                case nameof(Procedure.IsValid):
                case nameof(Procedure.InvalidText):
                case nameof(Procedure.SegmentsAreValid):
                case nameof(Procedure.TemperatureUnits):
                case "BuoyancySegmentsAreSelected":
                    break;

                default:
                    ValidateTest();
                    RaisePropertyChanged(nameof(Procedure));

                    if (!IsEditing)
                    {
                        RegenerateProcedureGuidIfAllowed($"ProcedureProperty: {e.PropertyName}");
                    }
                    break;
            }

            RaisePropertyChanged(nameof(ShortDescription));
        }

        public override void ValidateTest()
        {
            // Read-only or disposing tests, and tests without a procedure, are not validated.
            if (ReadOnly || isDisposing || Procedure == null)
                return;

            StripModulateTemperatureSegmentsForCoinCellIfNeeded();

            // Heat-flow abort segments may only monitor sensors that are in use, so their enables
            // follow the UseSample flags before the base validation runs.
            foreach (var segment in Procedure.Segments.Where(x => x is AbortSegmentHeatFlow))
            {
                AbortSegmentHeatFlow abortSegment = segment as AbortSegmentHeatFlow;
                if (abortSegment != null)
                {
                    abortSegment.EnableSensorA = ((IDscProcedure)Procedure).UseSampleA;
                    abortSegment.EnableSensorB = ((IDscProcedure)Procedure).UseSampleB;
                    abortSegment.EnableSensorC = ((IDscProcedure)Procedure).UseSampleC;
                }
            }

            base.ValidateTest();
            // The DSC checks below run only while the test is still valid, so IsValidInfo keeps
            // the first of these failures. MassesValid can replace it with a later mass error.
            if (IsValid)
            {
                MassesValid();
                if (Procedure == null)
                    return;
                // Sensitivity segments need the PCA to be online, enabled and ready for an
                // experiment.
                if (Procedure.Segments.Any((ISegment x) => x.Type == SegmentType.ReversingHeatFlowSensitivity) || Procedure.Segments.Any((ISegment x) => x.Type == SegmentType.DirectHeatFlowSensitivity))
                {
                    if (!((IMercuryNodeBase)((DSCInstrument)InstrumentService).PCA).IsOnline || !((DSCInstrument)InstrumentService).PCA.IsEnabled || !((IMercuryNode)((DSCInstrument)InstrumentService).PCA).IsReadyForExperiment)
                    {
                        IsValid = false;
                        IsValidInfo = $"{((IMercuryNode)((DSCInstrument)InstrumentService).PCA).LocalizedName} {ThermalResources.Properties.Resources.NotReady}";
                    }
                }
                if(IsValid) {
                    // KCell instruments reject reversing and direct heat capacity calibrations.
                    if ((TestType.Equals(MercuryProcedureType.CalibrationRevHeatCapacity) && InstrumentService.Cortex.Model == MercuryInstrumentModels.KCell)) {
                        IsValid = false;
                        IsValidInfo = ThermalResources.Properties.Resources.ReversingHeatCapacityNotSupportedOnCoinCellDsc;
                    }
                }
                if(IsValid) {
                    if ((TestType.Equals(MercuryProcedureType.CalibrationStdHeatCapacity) && InstrumentService.Cortex.Model == MercuryInstrumentModels.KCell)) {
                        IsValid = false;
                        IsValidInfo = ThermalResources.Properties.Resources.DirectHeatCapacityNotSupportedOnCoinCellDsc;
                    }
                }
                if (IsValid)
                {
                    if (TestType.Equals(MercuryProcedureType.TRampHeatCapacity) || 
                        TestType.Equals(MercuryProcedureType.ModulatedTemperature) ||  
                        TestType.Equals(MercuryProcedureType.CalibrationRevHeatCapacity) ||  
                        TestType.Equals(MercuryProcedureType.CalibrationStdHeatCapacity) ||  
                        TestType.Equals(MercuryProcedureType.Ramp))
                    {
                        // Heat1Prime requires a T1 calibration. Heat1Prime4Prime, Heat1To4Prime
                        // and Heat4Prime require a TZero calibration. A missing key and a null
                        // entry both fail.
                        var checkT1 =
                            ((DSCCortexNode) InstrumentService.Cortex).HeatFlowType
                            .Equals(MercuryHeatFlowType.Heat1Prime);
                        var checkT4p = ((DSCCortexNode) InstrumentService.Cortex).HeatFlowType
                                           .Equals(MercuryHeatFlowType.Heat1Prime4Prime) ||
                                       ((DSCCortexNode) InstrumentService.Cortex).HeatFlowType
                                           .Equals(MercuryHeatFlowType.Heat1To4Prime) ||
                                       ((DSCCortexNode) InstrumentService.Cortex).HeatFlowType
                                           .Equals(MercuryHeatFlowType.Heat4Prime);
                        if (checkT1)
                        {
                           
                            if (!((IMercuryNode) InstrumentService.Cortex).Calibrations.ContainsKey(CalibrationTypes.T1) ||
                                ((IMercuryNode) InstrumentService.Cortex).Calibrations[CalibrationTypes.T1] == null)
                            {
                                IsValid = false;
                                IsValidInfo = ThermalResources.Properties.Resources.NoT1CalibrationOnInstrument;
                            }
                        }

                        if (checkT4p)
                        {
                            if (!((IMercuryNode)InstrumentService.Cortex).Calibrations.ContainsKey(CalibrationTypes.TZero) ||
                                ((IMercuryNode)InstrumentService.Cortex).Calibrations[CalibrationTypes.TZero] == null)
                            {
                                IsValid = false;
                                IsValidInfo = ThermalResources.Properties.Resources.NoTZeroCalibration;
                            }
                        }
                    }
                }
            }
            // Runs even when the test is already invalid and overrides the message. On
            // multi-sample instruments with an Intracooler it rejects users at Service level or
            // higher.
            if (((IDSCInstrument) InstrumentService).IsMultiSample && ((DSCFEPNode)InstrumentService.FEP).CoolerType ==
                MercuryCoolerTypeEnum.Intracooler && ApplicationService.UserLevel >= ApplicationUserLevel.Service)
            {
                IsValid = false;
                IsValidInfo = ThermalResources.Properties.Resources.IncompatibleCoolerType;
            }
        }

        /// <summary>
        /// No DSC test type is blocked: the reason is always empty and the result always true.
        /// </summary>
        protected override bool CanRunTestType(out string reason)
        {
            reason = "";
            return true;
        }

        public override void RefreshValidationFlags()
        {
            base.RefreshValidationFlags();
            // Re-runs the pan-number validators that the base does not cover, then refreshes the
            // reference pan's own flags.
            ValidateProperty("ReferencePanNumber");
            ValidateProperty("SampleBPanNumber");
            ValidateProperty("SampleCPanNumber");
            ReferencePan.RefreshValidationFlags();
        }

        /// <summary>
        /// Copy all data from the source o to the current object instance
        /// </summary>
        /// <param name="o"></param>
        public override void CopyFrom(object o)
        {
            // Regeneration is suppressed for the whole copy. The base copy runs first so the DSC
            // fields below overwrite whatever it set.
            var temp = _updateProcedureGuid;
            _updateProcedureGuid = false;
            base.CopyFrom(o);

            DscTest from = o as DscTest;

            CheckParameter.ForAsFailure(from, null);

            if (from != null)
            {
                // Backing fields are assigned directly, so the setters' tray lookups, validation
                // and regeneration are skipped. Each old pan is unsubscribed and disposed before
                // its clone from the source is attached.
                _referencePanNumber = from.ReferencePanNumber;
                _referencePan.PropertyChanged -= PanOnPropertyChanged;
                _referencePan.Dispose();
                _referencePan = null;
                _referencePan = (IThermalPan)from.ReferencePan.Clone();
                _referencePan.PropertyChanged += PanOnPropertyChanged;

                _sampleBPanNumber = from._sampleBPanNumber;
                _sampleBPan.PropertyChanged -= PanOnPropertyChanged;
                _sampleBPan.Dispose();
                _sampleBPan = null;
                _sampleBPan = (IThermalPan)from.SampleBPan.Clone();
                _sampleBPan.PropertyChanged += PanOnPropertyChanged;

                _sampleCPanNumber = from.SampleCPanNumber;
                _sampleCPan.PropertyChanged -= PanOnPropertyChanged;
                _sampleCPan.Dispose();
                _sampleCPan = null;
                _sampleCPan = (IThermalPan)from.SampleCPan.Clone();
                _sampleCPan.PropertyChanged += PanOnPropertyChanged;

                // The current procedure is disposed before it is replaced by a clone of the
                // source's DscProcedure.
                if (Procedure != null)
                {
                    Procedure.Dispose();
                }

                Procedure = (IProcedure)((DscProcedure)from.Procedure).Clone();

                TestTypeField(from.TestType);

                _sampleBName = from.SampleBName;
                _sampleCName = from.SampleCName;
                _nominalCapacityMah = from.NominalCapacityMah;
            }

            // After copying, the same coin-cell fix-ups that loading applies are run. The flag is
            // then restored without a regeneration call.
            StripModulateTemperatureSegmentsForCoinCellIfNeeded();
            RelabelIsothermalCoinCellOnLoadIfNeeded();
            EnsureCoinCellReferenceStandardValid();
            _updateProcedureGuid = temp;
        }

        /// <summary>
        /// Return a new instance of the procedure object
        /// </summary>
        /// <returns></returns>
        protected virtual DscTest CreateCloneInstance()
        {
            // Derived test types can override this so that Clone produces their own type before
            // CopyFrom fills it.
            return new DscTest(TestService, _dispatcher, UnitsService, InstrumentService, ApplicationService);
        }

        /// <summary>
        /// Clone this object
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            //clone object to avoid binding
            var returnValue = CreateCloneInstance();
            // The clone gets a new ProcedureId after copying, so SetObject and guid-based
            // comparisons treat it as a separate procedure.
            returnValue.CopyFrom(this);
            returnValue.ProcedureId = Guid.NewGuid();
            return returnValue;
        }

        public override float UpperLimit
        {
            get {
                // ApplicationUserLevel.Service and below get MaxServiceTemperature. The result is then capped
                // by the pan type's maximum.
                var rawUpperLimit = ApplicationService.UserLevel <= ApplicationUserLevel.Service ? InstrumentService.Limits.MaxServiceTemperature : InstrumentService.Limits.MaxTemperature;
                if(SelectedPanType == null) {
                    return rawUpperLimit;
                }
                // For example, a raw limit of 725 with a pan maximum of 600 gives 600.
                return Math.Min(rawUpperLimit, PanTypeLimitsNames.GetMaxLimit(SelectedPanType.PanType));
            }
        }

        public override float LowerLimit
        {
            get {
                var minTemp = InstrumentService.Limits.MinTemperature;
                // With the LNCS cooler, ApplicationUserLevel.Service and below get a floor of -200. The result
                // is then raised to at least the pan type's minimum.
                if (((DSCFEPNode)InstrumentService.FEP).CoolerType == MercuryCoolerTypeEnum.LNCS && ApplicationService.UserLevel <= ApplicationUserLevel.Service)
                {
                    minTemp = -200.0f;
                }
                if(SelectedPanType == null) {
                    return minTemp;
                }
                // For example, a floor of -200 with a pan minimum of -150 gives -150.
                return Math.Max(minTemp, PanTypeLimitsNames.GetMinLimit(SelectedPanType.PanType));
            }
        }

        #endregion

        protected override List<KeyValuePair<int, string>> AdjustSignalsForNormalUser(List<KeyValuePair<int, string>> signalsToSet)
        {
            // Sensor-selection filtering applies only to DSCMultiSampleOne models, and never to
            // MultFreqDSC tests.
            List<KeyValuePair<int, string>> returnList = base.AdjustSignalsForNormalUser(signalsToSet);

            if (InstrumentService.Cortex.Model == MercuryInstrumentModels.DSCMultiSampleOne && TestType != MercuryProcedureType.MultFreqDSC)
            {
                returnList = AdjustSignalsToSensorSelection(returnList);
            }

            var removeEndOfTestReplaceSignals = new List<KeyValuePair<int, string>>();
            var addEndOfTestReplaceSignals = new List<KeyValuePair<int, string>>();
            if (TestType == MercuryProcedureType.TRampHeatCapacity ||
                TestType == MercuryProcedureType.ModulatedTemperature)
            {
                var heatFlowType = ((DSCCortexNode)InstrumentService.Cortex).HeatFlowType;
                switch (heatFlowType)
                {
                    case MercuryHeatFlowType.Heat1To4Prime:
                        foreach (var signal in returnList)
                        {
                            if (SignalLists.ExtendedT1Signals.Contains(signal.Key))
                            {
                                removeEndOfTestReplaceSignals.Remove(signal);
                            }

                            if (SignalLists.ExtendedT4Signals.Contains(signal.Key))
                            {
                                removeEndOfTestReplaceSignals.Remove(signal);
                            }
                        }

                        foreach (var signal in SignalLists.T4PFundamental)
                        {
                            if (returnList.All(x => x.Key != signal))
                            {
                                returnList.Add(new KeyValuePair<int, string>(signal, InstrumentService.GetSignalEnumToString(signal)));
                            }
                        }

                        break;
                    case MercuryHeatFlowType.Heat1Prime4Prime:
                        foreach (var signal in returnList)
                        {
                            if (SignalLists.ExtendedT4PSignals.Contains(signal.Key))
                            {
                                removeEndOfTestReplaceSignals.Remove(signal);
                            }

                            if (SignalLists.ExtendedT1Signals.Contains(signal.Key))
                            {
                                removeEndOfTestReplaceSignals.Remove(signal);
                            }
                        }

                        foreach (var signal in SignalLists.T4PFundamental)
                        {
                            if (Procedure.Signals.All(x => x.Key != signal))
                            {
                                removeEndOfTestReplaceSignals.Remove(Procedure.Signals.FirstOrDefault(x => x.Key == signal));
                            }
                        }

                        break;
                    case MercuryHeatFlowType.Heat1Prime:
                        foreach (var signal in returnList)
                        {
                            if (SignalLists.ExtendedT4PSignals.Contains(signal.Key))
                            {
                                removeEndOfTestReplaceSignals.Remove(signal);
                            }

                            if (SignalLists.ExtendedT4Signals.Contains(signal.Key))
                            {
                                removeEndOfTestReplaceSignals.Remove(signal);
                            }
                        }

                        foreach (var signal in SignalLists.T4PFundamental)
                        {
                            if (returnList.All(x => x.Key != signal))
                            {
                                removeEndOfTestReplaceSignals.Remove(Procedure.Signals.FirstOrDefault(x => x.Key == signal));
                            }
                        }

                        break;
                }
            }

            // Multi-pan cells queue the signals with ids 222 and 223 for removal.
            if ((((DSCFEPNode) InstrumentService.FEP).CellType == InstrumentMercuryTypesDsc.Actions.Commands.FEP.CellTypes.MultiPan))
            {
                removeEndOfTestReplaceSignals.Add(new KeyValuePair<int, string>(222, InstrumentService.GetSignalEnumToString(222)));
                removeEndOfTestReplaceSignals.Add(
                    new KeyValuePair<int, string>(223, InstrumentService.GetSignalEnumToString(223)));
            }

            // A queued signal is removed only when the key and name pair is present; the removal
            // then matches by key alone.
            foreach (var signal in removeEndOfTestReplaceSignals)
            {
                if (returnList.Contains(signal))
                {
                    returnList.Remove(returnList.FirstOrDefault(x => x.Key == signal.Key));
                    TestService.NotificationService.LogDebugMessage("Removing signal from procedure: " + signal.Value);
                }
            }

            foreach (var signal in addEndOfTestReplaceSignals)
            {
                if (!returnList.Contains(signal))
                {
                    returnList.Add(signal);
                    TestService.NotificationService.LogDebugMessage("Adding signal from procedure: " + signal.Value);
                }
            }

            return returnList;
        }

       
        /// <summary>
        /// Works on a copy, adds every cortex basic signal missing by key, and adds the modulated
        /// basic signals when a ModulateTemperature segment exists.
        /// </summary>
        private List<KeyValuePair<int, string>> AdjustSignalsToSensorSelection(List<KeyValuePair<int, string>> inputSignals)
        {
            var outputSignals = new List<KeyValuePair<int, string>>(inputSignals);
            foreach (var signal in ((ICortexSignalSelection)InstrumentService.Cortex).GetBasicSignals())
            {
                if (!outputSignals.Any(x => x.Key == signal))
                {
                    outputSignals.Add(new KeyValuePair<int, string>(signal, InstrumentService.SignalIdToName(signal)));
                }
            }
            if (Procedure.Segments.Any(x => x is ModulateTemperatureSegment))
            {
                foreach (var signal in ((ICortexSignalSelection)InstrumentService.Cortex).GetModulatedBasicSignals())
                {
                    var item = new KeyValuePair<int, string>(signal, InstrumentService.SignalIdToName(signal));
                    if (!outputSignals.Contains(item))
                    {
                        outputSignals.Add(item);
                    }
                }
            }
            // With all three samples in use, no location-based filtering is needed.
            if (((IDscProcedure)Procedure).UseSampleA && ((IDscProcedure)Procedure).UseSampleB && ((IDscProcedure)Procedure).UseSampleC)
            {
                return outputSignals;
            }
            var signalsByName = TestService.SignalService.GetEnumerator(MercuryInstrumentTypes.None);
            // Iterates a snapshot so removals from outputSignals are safe. Signals associated with
            // Top are removed when A is off, Left when B is off and Right when C is off, matching
            // the A, B and C pan positions. A signal with several locations is removed if any of
            // them belongs to an unused sample.
            foreach (var signal in new List<KeyValuePair<int, string>>(outputSignals))
            {
                var variable =
                    signalsByName.FirstOrDefault(x => x.Key == signal.Key);
                if (variable.Value != null && variable.Value.MetaData != null)
                {
                    if (variable.Value.MetaData is IMercuryDSCMultiSampleVariableAssociations associations)
                    {
                        if (associations.SampleLocation.Any(x => x == SampleLocationEnum.Top))
                        {
                            if (!((IDscProcedure)Procedure).UseSampleA &&
                                outputSignals.Any(x => x.Value == signal.Value))
                            {
                                outputSignals.Remove(outputSignals.FirstOrDefault(x => x.Value == signal.Value));
                            }
                        }

                        if (associations.SampleLocation.Any(x => x == SampleLocationEnum.Left))
                        {
                            if (!((IDscProcedure)Procedure).UseSampleB &&
                                outputSignals.Any(x => x.Value == signal.Value))
                            {
                                outputSignals.Remove(outputSignals.FirstOrDefault(x => x.Value == signal.Value));
                            }
                        }

                        if (associations.SampleLocation.Any(x => x == SampleLocationEnum.Right))
                        {
                            if (!((IDscProcedure)Procedure).UseSampleC &&
                                outputSignals.Any(x => x.Value == signal.Value))
                            {
                                outputSignals.Remove(outputSignals.FirstOrDefault(x => x.Value == signal.Value));
                            }
                        }
                    }
                }
            }
            return outputSignals;
        }

        /// <summary>
        /// For each sample the cortex has turned off, if the procedure has neither of the other two
        /// samples on, it first enables whichever of them the cortex has on, and then copies the
        /// cortex's off state. For example, cortex A off, B on and C off with only A selected ends
        /// with only B selected.
        /// </summary>
        private void AdjustProcedureUseSamplesToInstrument()
        {
            if (!((DSCMultiSampleCortexNode)InstrumentService.Cortex).UseSampleA)
            {
                if (!((IDscProcedure)Procedure).UseSampleB && !((IDscProcedure)Procedure).UseSampleC)
                {
                    if (((DSCMultiSampleCortexNode)InstrumentService.Cortex).UseSampleB)
                    {
                        ((IDscProcedure)Procedure).UseSampleB = true;
                    }
                    if (((DSCMultiSampleCortexNode)InstrumentService.Cortex).UseSampleC)
                    {
                        ((IDscProcedure)Procedure).UseSampleC = true;
                    }
                }
                ((IDscProcedure)Procedure).UseSampleA = ((DSCMultiSampleCortexNode)InstrumentService.Cortex).UseSampleA;
            }
            if (!((DSCMultiSampleCortexNode)InstrumentService.Cortex).UseSampleB)
            {
                if (!((IDscProcedure)Procedure).UseSampleA && !((IDscProcedure)Procedure).UseSampleC)
                {
                    if (((DSCMultiSampleCortexNode)InstrumentService.Cortex).UseSampleA)
                    {
                        ((IDscProcedure)Procedure).UseSampleA = true;
                    }
                    if (((DSCMultiSampleCortexNode)InstrumentService.Cortex).UseSampleC)
                    {
                        ((IDscProcedure)Procedure).UseSampleC = true;
                    }
                }
                ((IDscProcedure)Procedure).UseSampleB = ((DSCMultiSampleCortexNode)InstrumentService.Cortex).UseSampleB;
            }

            if (!((DSCMultiSampleCortexNode)InstrumentService.Cortex).UseSampleC)
            {
                if (!((IDscProcedure)Procedure).UseSampleA && !((IDscProcedure)Procedure).UseSampleB)
                {
                    if (((DSCMultiSampleCortexNode)InstrumentService.Cortex).UseSampleA)
                    {
                        ((IDscProcedure)Procedure).UseSampleA = true;
                    }
                    if (((DSCMultiSampleCortexNode)InstrumentService.Cortex).UseSampleB)
                    {
                        ((IDscProcedure)Procedure).UseSampleB = true;
                    }
                }
                ((IDscProcedure)Procedure).UseSampleC = ((DSCMultiSampleCortexNode)InstrumentService.Cortex).UseSampleC;
            }
        }

        public override void UpdateTestToCurrentParameters()
        {
            // The self-assignment re-runs the ReferencePanNumber setter, re-cloning the reference
            // pan from the tray when applicable and revalidating.
            base.UpdateTestToCurrentParameters();
            if (!ReadOnly)
            {
                if (InstrumentService.AutoSampler.IsAvailable)
                {
                    ReferencePanNumber = ReferencePanNumber;
                }
                if (InstrumentService.Cortex is DSCMultiSampleCortexNode)
                {
                    AdjustProcedureUseSamplesToInstrument();
                }

                UpdateDiscardPanFlagBasedOnSettings();
            }
        }

        /// <summary>
        /// For batch runs created at the same time: copies settings from the live screen to the test
        /// without adjusting the procedure's sample selection to the cortex.
        /// </summary>
        public void UpdateTestToCurrentParametersWithoutAdjustingSensorsFromCortex() {
            // Same as UpdateTestToCurrentParameters but without
            // AdjustProcedureUseSamplesToInstrument, so each batch test keeps its own sample
            // selection.
            base.UpdateTestToCurrentParameters();
            if (!ReadOnly)
            {
                if (InstrumentService.AutoSampler.IsAvailable)
                {
                    ReferencePanNumber = ReferencePanNumber;
                }

                UpdateDiscardPanFlagBasedOnSettings();
            }
        }

        /// <summary>
        /// Update discard pan setting to end of test
        /// </summary>
        private void UpdateDiscardPanFlagBasedOnSettings()
        {
            // Auto-discard can only turn EndOfTestDiscardPan on; it never clears it. The seven
            // listed test types are excluded from it.
            if (TestType != MercuryProcedureType.ModulatedTemperature &&
                TestType != MercuryProcedureType.CalibrationRevHeatCapacity &&
                TestType != MercuryProcedureType.FixedRateSample &&
                TestType != MercuryProcedureType.TRampHeatCapacity &&
                TestType != MercuryProcedureType.MultFreqDSC &&
                TestType != MercuryProcedureType.CalibrationStdHeatCapacity &&
                TestType != MercuryProcedureType.Ramp &&
                ((DSCInstrumentSettings)InstrumentService.Settings).AutoDiscardPan)
            {
                ((IDscProcedure)Procedure).EndOfTestDiscardPan = true;
            }
        }

        /// <summary>
        /// Handle procedure and signal checkbox as a result of this Test's procedure being changed
        /// </summary>
        /// <param name="checkBox1Value">new check box value</param>
        protected override void Checkbox1ProcedureHandling(bool checkBox1Value)
        {
            // In TemperatureRamp, CheckBox1 and CheckBox2 exclude each other. The backing fields
            // are written and notified directly, and the segments are then rebuilt from the new
            // states.
            if (TestType == MercuryProcedureType.TemperatureRamp)
            {
                if (checkBox1Value && _checkBox2)
                {
                    _checkBox2 = false;
                    RaisePropertyChanged(nameof(CheckBox2));
                }
                _checkBox1 = checkBox1Value;
                RaisePropertyChanged(nameof(CheckBox1));
                RebuildTemperatureRampSegments();
            }
            else if (TestType == MercuryProcedureType.IsothermalCoinCell)
            {
                // Room Temp and Facs Cooler are mutually exclusive: turning Room Temp on
                // turns Facs Cooler off.
                if (checkBox1Value && _checkBox2)
                {
                    _checkBox2 = false;
                    RaisePropertyChanged(nameof(CheckBox2));
                }
                _checkBox1 = checkBox1Value;
                RaisePropertyChanged(nameof(CheckBox1));
                RebuildIsothermalCoinCellSegments();
            }
            else if (TestType == MercuryProcedureType.IsothermalToRamp)
            {
                // IsothermalToRamp has no exclusivity; the new CheckBox1 state feeds straight into
                // the rebuild.
                _checkBox1 = checkBox1Value;
                RaisePropertyChanged(nameof(CheckBox1));
                RebuildIsothermalToRampSegments();
            }
            else
            {
                base.Checkbox1ProcedureHandling(checkBox1Value);
            }
        }

        protected override void Checkbox2ProcedureHandling(bool checkBox2Value)
        {
            if (TestType == MercuryProcedureType.TemperatureRamp)
            {
                // Turning CheckBox2 on is ignored without a FACS cooler: no field changes and no
                // rebuild.
                if (checkBox2Value && !IsFacsCoolerActive())
                {
                    return;
                }
                if (checkBox2Value && _checkBox1)
                {
                    _checkBox1 = false;
                    RaisePropertyChanged(nameof(CheckBox1));
                }
                _checkBox2 = checkBox2Value;
                RaisePropertyChanged(nameof(CheckBox2));
                RebuildTemperatureRampSegments();
            }
            else if (TestType == MercuryProcedureType.IsothermalCoinCell)
            {
                // Facs Cooler is ignored when the FACS cooler is not active. Room Temp is
                // mutually exclusive: turning Facs Cooler on turns Room Temp off.
                if (checkBox2Value && !IsFacsCoolerActive())
                {
                    return;
                }
                if (checkBox2Value && _checkBox1)
                {
                    _checkBox1 = false;
                    RaisePropertyChanged(nameof(CheckBox1));
                }
                _checkBox2 = checkBox2Value;
                RaisePropertyChanged(nameof(CheckBox2));
                RebuildIsothermalCoinCellSegments();
            }
            else
            {
                // For CalHeatCapacity, turning CheckBox2 on inserts a heat-flow abort with the ">
                // 0.5" mW condition before the last segment, so the procedure must already have at
                // least one segment. Turning it off removes the first segment of that type, if
                // any.
                if (TestType == MercuryProcedureType.CalHeatCapacity)
                {
                    Segment abort = new AbortSegmentHeatFlow(UnitsService, InstrumentService)
                    {
                        Value = ThermalResources.Properties.Resources.mW,
                        Value2 = ">",
                        Value3 = "0.5"
                    };
                    if (checkBox2Value)
                    {
                        Procedure.Segments.Insert(Procedure.Segments.Count - 1, abort);
                    }
                    else if (Procedure.Segments.Any(x => x.Type == abort.Type))
                    {
                        Procedure.Segments.Remove(Procedure.Segments.FirstOrDefault(x => x.Type == abort.Type));
                    }
                }

                base.Checkbox2ProcedureHandling(checkBox2Value);
            }
        }

        protected override void Checkbox3ProcedureHandling(bool checkBox3Value)
        {
            // Only TemperatureRamp rebuilds its segments from CheckBox3; other types defer to the
            // base.
            if (TestType == MercuryProcedureType.TemperatureRamp)
            {
                _checkBox3 = checkBox3Value;
                RaisePropertyChanged(nameof(CheckBox3));
                RebuildTemperatureRampSegments();
            }
            else
            {
                base.Checkbox3ProcedureHandling(checkBox3Value);
            }
        }

        /// <summary>True when the procedure reports a FACS cooler.</summary>
        private bool IsFacsCoolerActive()
        {
            return Procedure is DscProcedure proc && proc.IsFacsCooler;
        }

        /// <summary>
        /// The high-end temperature for a temperature-ramp-style coin cell test: 600 °C with the FACS cooler, otherwise 400 °C.
        /// </summary>
        private double CoinCellFacsAwareHighDefaultC()
        {
            return IsFacsCoolerActive() ? TemperatureRampDefaultEndFacs : TemperatureRampDefaultEndNonFacs;
        }

        /// <summary>
        /// Rebuild temperature-ramp style segments from the current checkbox states, keeping the
        /// existing equilibrate, isothermal and ramp values where present.
        /// Caller is responsible for validation / signal refresh.
        /// </summary>
        protected void RebuildTemperatureRampSegments()
        {
            // Keeps the user's existing equilibrate start, isothermal minutes, ramp rate and final
            // temperature, falling back to the defaults. The final temperature falls back to 600
            // or 400 depending on the FACS cooler.
            if (Procedure == null || Procedure.Segments == null)
                return;

            ObservableCollection<ISegment> list = Procedure.Segments;

            double equilibrateStart = ReadFirstSegmentValue<EquilibrateSegment>(list, TemperatureRampDefaultStart);
            double isoMin = ReadFirstSegmentValue<IsoThermalSegment>(list, TemperatureRampDefaultIsoMinutes);
            double endC = CoinCellFacsAwareHighDefaultC();

            var ramp = list.OfType<RampSegment>().FirstOrDefault();
            double rate = ramp != null ? ParseSegmentValue1(ramp, TemperatureRampDefaultRate) : TemperatureRampDefaultRate;
            double finalC = ramp != null ? ParseSegmentValue2(ramp, endC) : endC;

            var built = CoinCellTemperatureRampSegmentBuilder.Build(
                UnitsService,
                InstrumentService,
                _checkBox1,
                _checkBox2,
                _checkBox3,
                _checkBox4,
                equilibrateStart,
                isoMin,
                rate,
                finalC);
            var builtList = new List<ISegment>(built);
            // Updates Procedure.Segments in place, keeping the same collection instance:
            // overlapping indices are replaced, extra built segments appended and the tail
            // trimmed. For example, 5 existing and 3 built segments replace indices 0 to 2 and
            // remove 3 and 4.
            for (int i = 0; i < builtList.Count; i++)
            {
                if (i < list.Count)
                    list[i] = builtList[i];
                else
                    list.Add(builtList[i]);
            }
            while (list.Count > builtList.Count)
                list.RemoveAt(list.Count - 1);
        }

        /// <summary>
        /// Replace every <see cref="EquilibrateSegment"/> with an
        /// <see cref="IsothermalCoinCellEquilibrateSegment"/>; the last one is labelled as the
        /// isothermal temperature. Already-replaced segments are left alone.
        /// </summary>
        private void RelabelIsothermalCoinCellEquilibratesInPlace()
        {
            if (Procedure == null || Procedure.Segments == null)
                return;

            ObservableCollection<ISegment> list = Procedure.Segments;
            // The last equilibrate not yet replaced is labelled as the isothermal temperature. For
            // example, Eq, Iso, Eq labels index 0 "Equilibrate" and index 2
            // "IsothermalTemperature". A second call finds nothing left to replace.
            int lastOriginalIndex = -1;
            for (int i = list.Count - 1; i >= 0; --i)
            {
                if (list[i] is EquilibrateSegment && !(list[i] is IsothermalCoinCellEquilibrateSegment))
                {
                    lastOriginalIndex = i;
                    break;
                }
            }
            for (int i = 0; i < list.Count; ++i)
            {
                if (!(list[i] is EquilibrateSegment eq) || eq is IsothermalCoinCellEquilibrateSegment)
                    continue;

                // The temperature is parsed from the display value, with 30 as the fallback.
                double start = ParseSegmentValue1(eq, TemperatureRampDefaultStart);
                string label = i == lastOriginalIndex
                    ? ThermalResources.Properties.Resources.IsothermalTemperature
                    : ThermalResources.Properties.Resources.Equilibrate;
                list[i] = new IsothermalCoinCellEquilibrateSegment(UnitsService, InstrumentService, start, label);
            }
        }

        /// <summary>
        /// Rebuild Isothermal coin cell segments from the Room Temperature and Facs Cooler checkboxes.
        /// Caller is responsible for validation and signal refresh.
        /// </summary>
        private void RebuildIsothermalCoinCellSegments()
        {
            if (Procedure == null || Procedure.Segments == null)
                return;

            ObservableCollection<ISegment> list = Procedure.Segments;
            var prior = list.OfType<EquilibrateSegment>().ToList();
            double nominalC = CoinCellFacsAwareHighDefaultC();
            // The last equilibrate gives the end temperature. The first gives the start only when
            // there are two or more; for example, a single equilibrate at 50 gives start 30 and
            // end 50.
            double endC = prior.Count == 0 ? nominalC : ParseSegmentValue1(prior[prior.Count - 1], nominalC);
            double startC = prior.Count >= 2
                ? ParseSegmentValue1(prior[0], TemperatureRampDefaultStart)
                : TemperatureRampDefaultStart;
            var built = CoinCellIsothermalSegmentBuilder.Build(
                UnitsService,
                InstrumentService,
                _checkBox1,
                _checkBox2,
                startC,
                endC);

            // Segments are copied in place with the same replace, append and trim steps as
            // RebuildTemperatureRampSegments.
            var builtList = new List<ISegment>(built);
            for (int i = 0; i < builtList.Count; ++i)
            {
                if (i < list.Count)
                    list[i] = builtList[i];
                else
                    list.Add(builtList[i]);
            }
            while (list.Count > builtList.Count)
                list.RemoveAt(list.Count - 1);
        }

        /// <summary>
        /// Rebuild Isothermal-To-Ramp coin cell segments from the Room Temperature and Ramp checkboxes.
        /// Caller is responsible for validation and signal refresh.
        /// </summary>
        protected void RebuildIsothermalToRampSegments()
        {
            if (Procedure == null || Procedure.Segments == null)
                return;

            ObservableCollection<ISegment> list = Procedure.Segments;

            // Uses the IsothermalToRamp defaults, 30 and 300 minutes and a rate of 1, and passes
            // CheckBox1 and CheckBox4 to the builder.
            double equilibrateStart = ReadFirstSegmentValue<EquilibrateSegment>(list, IsothermalToRampDefaultStart);
            double isoMin = ReadFirstSegmentValue<IsoThermalSegment>(list, IsothermalToRampDefaultIsoMinutes);
            double endC = CoinCellFacsAwareHighDefaultC();

            var ramp = list.OfType<RampSegment>().FirstOrDefault();
            double rate = ramp != null ? ParseSegmentValue1(ramp, IsothermalToRampDefaultRate) : IsothermalToRampDefaultRate;
            double finalC = ramp != null ? ParseSegmentValue2(ramp, endC) : endC;

            var built = CoinCellIsothermalToRampSegmentBuilder.Build(
                UnitsService,
                InstrumentService,
                _checkBox1,
                _checkBox4,
                equilibrateStart,
                isoMin,
                rate,
                finalC);
            var builtList = new List<ISegment>(built);
            for (int i = 0; i < builtList.Count; i++)
            {
                if (i < list.Count)
                    list[i] = builtList[i];
                else
                    list.Add(builtList[i]);
            }
            while (list.Count > builtList.Count)
                list.RemoveAt(list.Count - 1);
        }

        /// <summary>
        /// Return the value of the first segment of type <c>T</c> in <paramref name="segments"/>,
        /// converted from display units. Falls back to <paramref name="fallback"/> if no such
        /// segment exists or its value can't be parsed.
        /// </summary>
        private double ReadFirstSegmentValue<T>(ObservableCollection<ISegment> segments, double fallback) where T : SegmentType1
        {
            // Only the first match counts, even when several segments of type T exist.
            var match = segments.OfType<T>().FirstOrDefault();
            return match != null ? ParseSegmentValue1(match, fallback) : fallback;
        }

        /// <summary>
        /// Convert the Value display string of a segment using its UnitsGuid. Returns
        /// <paramref name="fallback"/> when the string is empty or can't be converted.
        /// </summary>
        private double ParseSegmentValue1(SegmentType1 s, double fallback)
        {
            return ParseDisplayValue(s.UnitsGuid, s.Value, fallback);
        }

        /// <summary>
        /// Same as ParseSegmentValue1 but reads the segment's second value with its second units
        /// guid.
        /// </summary>
        private double ParseSegmentValue2(SegmentType2 s, double fallback)
        {
            return ParseDisplayValue(s.UnitsGuid2, s.Value2, fallback);
        }

        /// <summary>
        /// Blank text returns the fallback. Unit conversion is tried first; if it reports an error
        /// or throws, an invariant-culture parse is tried, and its result is used as-is without
        /// unit conversion. For example, "abc" gives the fallback.
        /// </summary>
        private double ParseDisplayValue(Guid unitsGuid, string display, double fallback)
        {
            if (string.IsNullOrWhiteSpace(display))
                return fallback;
            NumberParseErrorCode errorCode = default(NumberParseErrorCode);
            try
            {
                var doubleValue = UnitsService.ConvertFromDisplay(unitsGuid, display, out errorCode);
                if (errorCode == NumberParseErrorCode.None)
                    return doubleValue;
            }
            catch
            {
                // fall through to the invariant parse below
            }
            if (!double.TryParse(display, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double parsed))
                return fallback;
            return parsed;
        }

        #region Properties

        /// <summary>
        /// Reference pan number
        /// </summary>
        [AllSamplesPanValidator("MinPanNumber", "MaxPanNumber", "ReferencePanNumber")]
        public int ReferencePanNumber
        {
            get { return _referencePanNumber; }
            // The number is stored first. The pan built below depends on whether the test is
            // read-only and whether the autosampler UI applies.
            set
            {
                var temp = _updateProcedureGuid;
                _referencePanNumber = value;
                _updateProcedureGuid = false;

                if (!ReadOnly)
                {
                    if (IsAutosamplerProcedureUiApplicable())
                    {
                        // Uses Tray[value + 1]. For example, pan 0 reads Tray[1]. A number outside
                        // the tray leaves ReferencePan unchanged.
                        if (value >= 0 && value + 1 < TestService.Tray.Count)
                        {
                            ReferencePan = (IThermalPan)((ICloneable)TestService.Tray[(int)value + 1]).Clone();
                        }
                    }
                    else
                    {
                        // Without the autosampler UI, for example on a KCell, a fresh
                        // bottom-position pan is built with the default type and zero masses.
                        ReferencePan = new ThermalPan(
                            value,
                            InstrumentService.GetDefaultPanType().PanType,
                            MercurySensorLocation.Bottom,
                            0.0,
                            0.0);
                    }
                }
                else
                {
                    // Read-only tests get pan type _0, which EnsureReferencePanTypeValid treats as
                    // invalid.
                    ReferencePan = new ThermalPan(
                        value,
                        MercuryPanTypesEnum._0,
                        MercurySensorLocation.Bottom,
                        0.0,
                        0.0);
                }

                RaisePropertyChanged("ReferencePanNumber");
                RaisePropertyChanged("ShortDescription");
                // The pan-number validators depend on each other, so all four are re-run, and the
                // guid is regenerated once after the flag is restored.
                ValidateProperty("ReferencePanNumber");
                ValidateProperty("SamplePanNumber");
                ValidateProperty("SampleBPanNumber");
                ValidateProperty("SampleCPanNumber");
                _updateProcedureGuid = temp;
                RegenerateProcedureGuidIfAllowed("ReferencePanNumber");
            }
        }

        /// <summary>
        /// Reference pan
        /// </summary>

        public IThermalPan ReferencePan
        {
            get
            {
                return _referencePan;
            }
            // The test owns the pan: the previous one is unsubscribed and disposed before the new
            // one is attached. Assigning null, as Dispose does, only releases the old pan.
            private set
            {
                if (_referencePan != null)
                {
                    _referencePan.PropertyChanged -= PanOnPropertyChanged;
                    ((IDisposable)_referencePan).Dispose();
                    _referencePan = null;
                }
                _referencePan = value;
                if (_referencePan != null)
                {
                    _referencePan.PropertyChanged += PanOnPropertyChanged;
                    ValidateTest();
                }
                RaisePropertyChanged("ReferencePan");
                RegenerateProcedureGuidIfAllowed("Reference Pan");
                RaisePropertyChanged("SelectedPanType");
            }
        }

        /// <summary>
        /// Sample pan number
        /// </summary>
        [AllSamplesPanValidator("MinPanNumber", "MaxPanNumber", "SamplePanNumber")]
        public override int SamplePanNumber
        {
            // Returns early when the number is unchanged. Otherwise it keeps SamplePan.PanNumber
            // in sync, updates the resolved path and cross-validates all four pan numbers.
            set
            {
                if (_samplePanNumber == value)
                    return;

                SetProperty(ref _samplePanNumber, value, "SamplePanNumber");

                var temp = _updateProcedureGuid;
                _updateProcedureGuid = false;
                if (SamplePan != null)
                {
                    SamplePan.PanNumber = value;
                }
                ValidateTest();
                RaisePropertyChanged("SamplePanNumber");
                RaisePropertyChanged("ShortDescription");
                SetResolvedPath();
                ValidateProperty("ReferencePanNumber");
                ValidateProperty("SamplePanNumber");
                ValidateProperty("SampleBPanNumber");
                ValidateProperty("SampleCPanNumber");
                _updateProcedureGuid = temp;
                RegenerateProcedureGuidIfAllowed("SamplePanNumber");
            }
            get
            {
                return _samplePanNumber;
            }
        }

        /// <summary>
        /// Sample B pan number
        /// </summary>
        [AllSamplesPanValidator("MinPanNumber", "MaxPanNumber", "SampleBPanNumber")]
        public int SampleBPanNumber
        {
            get
            {
                return _sampleBPanNumber;
            }
            // Unlike SamplePanNumber, there is no early return on an unchanged value, so
            // validation, path and regeneration always run.
            set
            {
                SetProperty(ref _sampleBPanNumber, value, "SampleBPanNumber");
                var temp = _updateProcedureGuid;
                _updateProcedureGuid = false;
                if (SampleBPan != null)
                {
                    SampleBPan.PanNumber = value;
                }
                ValidateTest();
                RaisePropertyChanged("SampleBPanNumber");
                RaisePropertyChanged("ShortDescription");
                SetResolvedPath();
                ValidateProperty("ReferencePanNumber");
                ValidateProperty("SamplePanNumber");
                ValidateProperty("SampleBPanNumber");
                ValidateProperty("SampleCPanNumber");
                _updateProcedureGuid = temp;
                RegenerateProcedureGuidIfAllowed("SampleBPanNumber");
            }
        }

        /// <summary>
        /// Sample B pan
        /// </summary>
        public IThermalPan SampleBPan
        {
            get
            {
                return _sampleBPan;
            }
            // Same ownership rule as ReferencePan. SelectedPanType is not raised, because it
            // depends only on the reference pan.
            private set
            {
                if (_sampleBPan != null)
                {
                    _sampleBPan.PropertyChanged -= PanOnPropertyChanged;
                    _sampleBPan.Dispose();
                    _sampleBPan = null;
                }
                _sampleBPan = value;
                if (_sampleBPan != null)
                {
                    _sampleBPan.PropertyChanged += PanOnPropertyChanged;
                    ValidateTest();
                }
                RaisePropertyChanged("SampleBPan");
                RegenerateProcedureGuidIfAllowed("Sample B Pan");
            }
        }

        /// <summary>
        /// Sample C pan number
        /// </summary>
        [AllSamplesPanValidator("MinPanNumber", "MaxPanNumber", "SampleCPanNumber")]
        public int SampleCPanNumber
        {
            get
            {
                return _sampleCPanNumber;
            }
            set
            {
                SetProperty(ref _sampleCPanNumber, value, "SampleCPanNumber");
                var temp = _updateProcedureGuid;
                _updateProcedureGuid = false;
                if (SampleCPan != null)
                {
                    SampleCPan.PanNumber = value;
                }
                ValidateTest();
                RaisePropertyChanged("SampleCPanNumber");
                RaisePropertyChanged("ShortDescription");
                SetResolvedPath();
                ValidateProperty("ReferencePanNumber");
                ValidateProperty("SamplePanNumber");
                ValidateProperty("SampleBPanNumber");
                ValidateProperty("SampleCPanNumber");
                _updateProcedureGuid = temp;
                RegenerateProcedureGuidIfAllowed("SampleCPanNumber");
            }
        }

        /// <summary>
        /// Sample C pan
        /// </summary>
        public IThermalPan SampleCPan
        {
            get
            {
                return _sampleCPan;
            }
            private set
            {
                if (_sampleCPan != null)
                {
                    _sampleCPan.PropertyChanged -= PanOnPropertyChanged;
                    _sampleCPan.Dispose();
                    _sampleCPan = null;
                }
                _sampleCPan = value;
                if (_sampleCPan != null)
                {
                    _sampleCPan.PropertyChanged += PanOnPropertyChanged;
                    ValidateTest();
                }
                RaisePropertyChanged("SampleCPan");
                RegenerateProcedureGuidIfAllowed("Sample C Pan");
            }
        }



        /// <summary>
        /// Sample B name
        /// </summary>
        public string SampleBName
        {
            get
            {
                return _sampleBName;
            }
            // Sample names go into the resolved path, so it is rebuilt before the change
            // notification is raised.
            set
            {
                _sampleBName = value;
                var temp = _updateProcedureGuid;
                _updateProcedureGuid = false;
                SetResolvedPath();
                RaisePropertyChanged("SampleBName");
                _updateProcedureGuid = temp;
                RegenerateProcedureGuidIfAllowed("SampleBName");
            }
        }

        /// <summary>
        /// Sample C name
        /// </summary>
        public string SampleCName
        {
            get
            {
                return _sampleCName;
            }
            set
            {
                _sampleCName = value;
                var temp = _updateProcedureGuid;
                _updateProcedureGuid = false;
                SetResolvedPath();
                RaisePropertyChanged("SampleCName");
                _updateProcedureGuid = temp;
                RegenerateProcedureGuidIfAllowed("SampleCName");
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Ignores UserStringPanType changes; any other change raises the owning pan property,
        /// regenerates the guid and revalidates.
        /// </summary>
        private void PanOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName != "UserStringPanType")
            {
                if (sender == SampleBPan)
                {
                    RaisePropertyChanged("SampleBPan");
                    RegenerateProcedureGuidIfAllowed("SampleBPan Pan Property: " + propertyChangedEventArgs.PropertyName);
                }
                if (sender == SampleCPan)
                {
                    RaisePropertyChanged("SampleCPan");
                    RegenerateProcedureGuidIfAllowed("SampleCPan Property: " + propertyChangedEventArgs.PropertyName);
                }
                if (sender == ReferencePan)
                {
                    RaisePropertyChanged("ReferencePan");
                    RegenerateProcedureGuidIfAllowed("Reference Pan Property: " + propertyChangedEventArgs.PropertyName);
                    // For MultFreqDSC with Heat1Prime4Prime, a nonzero reference sample mass is
                    // copied to the tray's bottom pan that has the same number.
                    if (TestType == MercuryProcedureType.MultFreqDSC && ((DSCCortexNode)InstrumentService.Cortex).HeatFlowType == MercuryHeatFlowType.Heat1Prime4Prime)
                    {
                        var foundT1Pan = TestService.Tray.FirstOrDefault(x => x.PanNumber == ReferencePanNumber && x.SensorPosition == MercurySensorLocation.Bottom);
                        if (foundT1Pan != null && ReferencePan.SampleMass.DoubleValue != 0)
                        {
                            foundT1Pan.SampleMass.Value = ReferencePan.SampleMass.Value;
                        }
                    }
                }
                ValidateTest();
            }
        }

        #endregion
        #region Validation Methods

        /// <summary>
        /// Each failed check sets IsValid to false, and the message of the last failing mass wins.
        /// It never sets IsValid to true.
        /// </summary>
        private void MassesValid()
        {
            if (SamplePan == null)
            {
                IsValid = false;
                IsValidInfo = string.Format("{0}: {1}", ThermalResources.Properties.Resources.SamplePan, ThermalResources.Properties.Resources.ErrorTitle);
                return;
            }
            if (ReferencePan == null)
            {
                IsValid = false;
                IsValidInfo = string.Format("{0}: {1}", ThermalResources.Properties.Resources.ReferencePan, ThermalResources.Properties.Resources.ErrorTitle);
                return;
            }
            SamplePan.RefreshValidationFlags();
            ReferencePan.RefreshValidationFlags();
            if (SamplePan.PanMass.HasErrors)
            {
                IsValid = false;
                IsValidInfo = string.Format("{0}: {1}", ThermalResources.Properties.Resources.MassesInvalid, ThermalResources.Properties.Resources.SamplePanMass);
            }
            if (SamplePan.SampleMass.HasErrors)
            {
                IsValid = false;
                IsValidInfo = string.Format("{0}: {1}", ThermalResources.Properties.Resources.MassesInvalid, ThermalResources.Properties.Resources.SampleMass);
            }
            if (ReferencePan.PanMass.HasErrors)
            {
                IsValid = false;
                IsValidInfo = string.Format("{0}: {1}", ThermalResources.Properties.Resources.MassesInvalid, ThermalResources.Properties.Resources.ReferencePanMass);
            }
            if (ReferencePan.SampleMass.HasErrors)
            {
                IsValid = false;
                IsValidInfo = string.Format("{0}: {1}", ThermalResources.Properties.Resources.MassesInvalid, ThermalResources.Properties.Resources.ReferenceMass);
            }
        }

        protected override void UpdateProcedureFromTestType()
        {
            base.UpdateProcedureFromTestType();

            // Isothermal coin-cell procedures get their equilibrate segments relabelled after the
            // base rebuilds the procedure.
            if (TestType == MercuryProcedureType.IsothermalCoinCell)
            {
                RelabelIsothermalCoinCellEquilibratesInPlace();
            }

            // T4pc0Calibration keeps a nonzero user temperature criterion and defaults it to 0.1
            // only when it is 0. T4p1Calibration always uses 0.1 and 2.0, and other types clear
            // both criteria.
            if (TestType == MercuryProcedureType.T4pc0Calibration)
            {
                if (VerificationCriteriaTemperature == 0)
                    VerificationCriteriaTemperature = 0.1f;
                VerificationCriteriaEnthalpy = 0f;
            }
            else if (TestType == MercuryProcedureType.T4p1Calibration)
            {
                VerificationCriteriaTemperature = 0.1f;
                VerificationCriteriaEnthalpy = 2.0f;
            }
            else
            {
                VerificationCriteriaTemperature = 0f;
                VerificationCriteriaEnthalpy = 0f;
            }
        }


        public override IProcedure CreateDerivedProcedure()
        {
            // The procedure type created for DSC tests; CopyFrom and SetObject cast procedures to
            // DscProcedure.
            return new DscProcedure(UnitsService, InstrumentService, TestService.NotificationService, TestService.SignalService);
        }

        #endregion

        protected override void pan_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.pan_PropertyChanged(sender, e);

            if (isDisposing)
                return;
            // Bottom-position tray pans match the reference pan, and Top-position ones the sample
            // pan.
            var thermalPan = (IThermalPan)sender;
            if (thermalPan.SensorPosition == MercurySensorLocation.Bottom)
            {
                if (ReferencePan.PanNumber == thermalPan.PanNumber)
                {
                    if (!ReadOnly)
                    {
                        // Re-clones the reference pan from Tray[ReferencePanNumber + 1] so that
                        // tray edits reach this test. For read-only tests that are ready or
                        // scheduled, the missed sync is only logged.
                        ReferencePan = (IThermalPan)((ICloneable)TestService.Tray[ReferencePanNumber + 1]).Clone();
                        ValidateTest();
                        ValidateProperty("SamplePanNumber");
                        ValidateProperty("ReferencePanNumber");
                    }
                    else if (Status == MercuryTestStatus.ReadyToStart || Status == MercuryTestStatus.Scheduled)
                    {
                        TestService.NotificationService.LogDebugMessage("Failed to sync Reference Pan changes from tray due to read only flag set.  Test: " + ShortDescription);
                    }
                }
                if (SamplePan.PanNumber == thermalPan.PanNumber)
                {
                    if (!ReadOnly)
                    {
                        ValidateTest();
                        ValidateProperty("SamplePanNumber");
                        ValidateProperty("ReferencePanNumber");
                    }
                }
            }
            if (thermalPan.SensorPosition == MercurySensorLocation.Top && ReferencePan.PanNumber == thermalPan.PanNumber)
            {
                if (!ReadOnly)
                {
                    ValidateTest();
                    ValidateProperty("SamplePanNumber");
                    ValidateProperty("ReferencePanNumber");
                }
            }
        }

        protected override IThermalPan CreateSamplePanObject()
        {
            // Sample pans start at the Top position with pan number 0, zero masses and the
            // instrument's default pan type. The constructor moves the B and C copies to Left and
            // Right.
            return new ThermalPan(0, InstrumentService.GetDefaultPanType().PanType, MercurySensorLocation.Top, 0.0, 0.0);
        }

        protected override void UpdateTestBasedOnTemperatureStandard()
        {
            // On a KCell, nothing changes unless the standard is a KCell standard and the
            // procedure has a ramp. A reference pan type of _0, or no reference pan, falls back to
            // the base behaviour.
            if (InstrumentService?.Cortex?.Model == MercuryInstrumentModels.KCell)
            {
                if (!(Standard is MercuryTemperatureKCellStandard kStd) || Procedure?.Segments == null ||
                    !Procedure.Segments.Any(x => x is RampSegment))
                    return;
                var panT = ReferencePan?.PanType ?? MercuryPanTypesEnum._0;
                if (panT == MercuryPanTypesEnum._0)
                {
                    base.UpdateTestBasedOnTemperatureStandard();
                    return;
                }

                float low = 0f;
                float high = 0f;
                // The coin-cell limits come from the user temperature, the pan type and the
                // standard, and are passed to the template as high, then low.
                CoinCellTemperatureCalLimits.GetProcedureLimits(kStd.UserTemperature, panT, kStd.Standard, out low, out high);
                SetRecalculatedUpperLowerTemplateValues(high, low);
            }
            else
            {
                base.UpdateTestBasedOnTemperatureStandard();
            }
        }

        public override void Dispose()
        {
            // Detaches the same handlers the constructor attached. It then disposes the base and
            // releases all three owned pans through their setters, which dispose each pan.
            if (InstrumentService != null)
            {
                InstrumentService.Cortex.PropertyChanged -= CortexOnPropertyChanged;
                ((DSCInstrument)InstrumentService).PCA.PropertyChanged -= PcaOnPropertyChanged;
                InstrumentService.FEP.PropertyChanged -= FepOnPropertyChanged;
                if (InstrumentService.AutoSampler != null)
                    InstrumentService.AutoSampler.PropertyChanged -= AutoSamplerOnPropertyChanged;
            }
            base.Dispose();
            ReferencePan = null;
            SampleBPan = null;
            SampleCPan = null;
        }
    }
}

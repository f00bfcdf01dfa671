/*
 * Fills the DMA real-time scalar bucket on each Refresh. It reads controller state from the
 * transducer, the motor, the DMA control bucket and the instrument dictionary, and writes derived
 * display values. NaN marks a value as not applicable, which removes it from the valid list so it
 * is hidden. Negative infinity marks a value as blank but keeps it listed. The test id read from
 * the dictionary picks the work: DMA leveling computes only the phase residual, and other tests
 * compute the common group plus the oscillation and transient groups, each filled, blanked or
 * nulled by procedure type and run state. Visible-variable lists are kept per slot, where the slot
 * comes from the last test id and procedure type, persisted under SettingsKey and pushed to the
 * touchscreen signals. The calculation paths read geomMgr.SelectedGeometry, and geomMgr is
 * assigned only in InitForTest, so InitForTest has to run before the first Refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.AresLink;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.SimpleStep;
using CalroVex.Utils;
using System.Globalization;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using SimpleStepGeometry = CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;

namespace CalroVex.CommonComponents.InstrumentAresG2.Realtime
{
    /// <summary>
    /// Specialises the base real-time parameters by overriding the visible-variable load, store,
    /// get and set hooks so that the RealTime procedure type uses per-slot lists.
    /// </summary>
    public class DMARealTimeParameters : TartRealTimeParameters
    {
        /// <summary>
        /// Created in the constructor; setting its SignalChangeFlag forces the touchscreen to be
        /// rebuilt on its next Update.
        /// </summary>
        private DMATouchScreenSignals dmaSignals;
        /// <summary>
        /// Stays null until InitForTest; the null check there also makes the
        /// SelectedGeometryChanged subscription happen once.
        /// </summary>
        private IGeometryManager geomMgr;
        /// <summary>
        /// Values written by calcDmaCommon on every non-leveling Refresh; this array is also the
        /// "Common" entry of GetParameterDictionary.
        /// </summary>
        private readonly Guid[] dmaCommonVariables = {
            RheologyScalarIds.HumidityMeasured,
            TartScalarIds.RTSGCALn2FillLevel,
            TartScalarIds.RTSRunTime,
            TartScalarIds.RTSStepTime,
            TartScalarIds.RTSRemainingTime,
            TartScalarIds.TempCntrlSetPtTempG,
            TartScalarIds.TempCntrlSampleTempG,
            TartScalarIds.RTSStiffness,
            TartScalarIds.RTSDrivePosition,
            RheologyScalarIds.ControlGap,
            TartScalarIds.RTSHeaterPower,
            TartScalarIds.RTSGCALn2Pressure,
            TartScalarIds.CntrlDMAForceDisplay,
        };
        /// <summary>
        /// Values written by calcDmaDynamic and set together to NaN or blank by calcDmaDynamicNull
        /// and calcDmaDynamicBlank.
        /// </summary>
        private readonly Guid[] dmaOscVariables = {
            TartScalarIds.DynModulus,
            TartScalarIds.DynCalcGp,
            TartScalarIds.DynCalcGpp,
            TartScalarIds.DynCalcStress,
            TartScalarIds.DynCalcStrn,
            TartScalarIds.DynCalcPhase,
            TartScalarIds.DynCalcTandelta,
            TartScalarIds.DynFreqDataHz,
            TartScalarIds.DynForceMagData,
            TartScalarIds.DynDispMagData,
            TartScalarIds.DynCalcDamping,
            TartScalarIds.CntrlDMAAxialForceDisplay,
         };
        /// <summary>
        /// Values written by calcDmaTransient and set together to NaN or blank by
        /// calcDmaTransientNull and calcDmaTransientBlank.
        /// </summary>
        private readonly Guid[] dmaTransVariables = {
            TartScalarIds.StdyStressCalc,
            TartScalarIds.StdyStrainCalc,
            TartScalarIds.StdyStepDispl,
            TartScalarIds.StdyCreepComplCalc,
            TartScalarIds.StdyRecvComplCalc,
            TartScalarIds.StdyRecvStrainCalc,
            TartScalarIds.StdyModulusCalc,
         };
        /// <summary>
        /// Recomputed from the clamp preload in calcDmaCommon on each non-leveling Refresh, then
        /// reused by calcDmaDynamic later in the same Refresh for the axial force sign; -1
        /// corresponds to Preload.Down.
        /// </summary>
        private int directionSign = -1;
        /// <summary>
        /// One list per slot index; GetRealTimeVisibleIndex returns only 0 to 3. A null entry means
        /// the slot has not been loaded yet.
        /// </summary>
        private readonly List<Guid>[] _realTimeVisible = new List<Guid>[8];
        /// <summary>
        /// Snapshot used by showHideNaNScalars to detect a change in which scalars are non-NaN; the
        /// comparison is order-sensitive.
        /// </summary>
        private List<Guid> _lastValidVariables = new List<Guid>();
        /// <summary>
        /// Starts at -1 so the first showHideNaNScalars call always sees an index change.
        /// </summary>
        private int _lastRealTimeIndex = -1;
        /// <summary>
        /// Updated only on the non-leveling path of Refresh; during leveling it keeps the previous
        /// value, but GetRealTimeVisibleIndex checks leveling first.
        /// </summary>
        private ProcedureType lastProcType = ProcedureType.Invalid;

        /// <summary>
        /// Builds the full variable list before wiring and touchscreen setup, because both read
        /// RealTimeVariables.
        /// </summary>
        public DMARealTimeParameters(AresG2Instrument instr) : base(instr)
        {
            // Starting at Invalid means the first Refresh with any other test id raises the
            // touchscreen change flag.
            lastTestId = AresTestID.Invalid;
            var allVariables = new List<Guid>();
            allVariables.AddRange((dmaCommonVariables).ToList());
            allVariables.AddRange((dmaOscVariables).ToList());
            allVariables.AddRange((dmaTransVariables).ToList());
            // The phase residual belongs to no group, so it is exposed as a real-time variable but
            // is absent from GetParameterDictionary.
            allVariables.Add(TartScalarIds.DynCalcPhaseResidual);
            RealTimeVariables = allVariables.ToArray();
            // Both properties share the same array instance.
            RealTimeVisVariables = RealTimeVariables;

            // The TartRealTimeParameters constructor handles the DirectTart signals, so
            //  that every application using TartRealTimeParameters doesn't have to.
            WireRealTime();

            // Initialize our touchscreen controls
            ScalarBucket rtBucket = ProcScalars(ProcedureType.RealTime);

            dmaSignals = new DMATouchScreenSignals(instr, geomWrapper);
            // At this point both lastTestId and lastProcType are Invalid, so the index is 0 and
            // the slot is still null; the list comes from the current non-NaN values.
            dmaSignals.InitTouchScreen(GetVisibleVariables(ProcedureType.RealTime), rtBucket);

            // Prime the touchscreen list of variables
            viewProvider.SetAvailableScalars(allVariables.ToList());

            // Initialize our member to keep track of matrix size changes
            oscMeasureMatrix = new OscMeasureMatrix(instr);

            // subscribe to be notified of changes in the stat mode variable
            ((SuperValue)ares.GeneralScalars.Bucket[TartScalarIds.StatusStatMode]).SuperValueChanged += new EventHandler<SuperValueChangedEventArgs>(DMAStatModeChanged);
        }
        /// <summary>
        /// Assigned in the constructor before the stat-mode subscription, so DMAStatModeChanged
        /// always finds it set.
        /// </summary>
        private OscMeasureMatrix oscMeasureMatrix;
        private AresTestID lastTestId;
        /// <summary>
        /// Sample temperatures outside the range -200.0 to 799.0 are blanked in Refresh, for
        /// example -250 is blanked and 25 is shown.
        /// </summary>
        private const double tempMinValue = -200.0;
        private const double tempMaxValue = 799.0;
        private const double blankValue = Double.NegativeInfinity;

        /// <summary>
        /// Returns true whatever the base call does; the geometry manager is fetched only on the
        /// first call.
        /// </summary>
        public override bool InitForTest()
        {
            base.InitForTest();

            // subscribe to geometry change notification...!
            if(geomMgr == null)
            {
                // The instrument is cast to IInstrumentGeometry to reach its geometry manager.
                geomMgr = (instr as IInstrumentGeometry).GeometryManager;
                geomMgr.SelectedGeometryChanged += geomMgr_SelectedGeometryChanged;
            }

            return true;
        }

        #region Realtime...
        /// <summary>
        /// Computes every value inside a transaction scope on the real-time bucket, then updates
        /// visibility and the touchscreen, and finally notifies the Python thunk after the scope is
        /// disposed.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            using (Transaction.On(RealTimeBucket))
            {
                // if the sample temp has gone crazy then blank it out
                double stempDeg = ((SuperValue)RealTimeBucket[TartScalarIds.TempCntrlSampleTempG]).GetNumericValue();
                // Blanking with negative infinity keeps the scalar listed but shows no number.
                if (stempDeg < tempMinValue || stempDeg > tempMaxValue) blankRealtime(TartScalarIds.TempCntrlSampleTempG);

                // Read fresh on each Refresh, so a test change is seen on the next tick.
                AresTestID testId = (AresTestID)getTartDicInt(TocDef.TestConfig);
                bool isRunning = ares.IsRunning;

                // force an update of the touchscreen when switching in and out of DMA Leveling
                if (lastTestId != testId)
                {
                    // Any test id change forces a touchscreen rebuild, since leveling uses a
                    // different visible slot.
                    dmaSignals.SignalChangeFlag = true;
                    lastTestId = testId;
                    if (testId==AresTestID.DMALeveling)
                    {
                        string str=("Set testId == AresTestID.DMALeveling");
                        ares.Notify( NotificationLevel.Notification, TartInstrError.InfoMsg, str);
                    }
                }

                // Leveling skips the common and group calculations; calcDmaDynamicPhaseOnly nulls
                // every group and fills only the residual.
                if (testId == AresTestID.DMALeveling)
                {
                    calcDmaDynamicPhaseOnly();
                }
                else
                {
                    // Runs before the oscillation and transient steps, which read directionSign
                    // and may overwrite the force display and stiffness it sets.
                    calcDmaCommon();

                    // ignore focus... use test script procedure type...
                    // (focus not set before this)
                    lastProcType = AresTartTest.GetAresProcType(testId);

                    if (lastProcType == ProcedureType.Oscillation)
                    {
                        // The script's current procedure defaults to -1 when unset. A running test
                        // at step 0 gets blank oscillation values, while -1 or any non-zero step
                        // computes them.
                        int step = ares.SuperTart.TartScalars.GetInt(ScriptScalar.CurrentProc, -1);

                        // isRunning was captured once above, so both branch decisions in this
                        // Refresh use the same run state.
                        if (isRunning && step != 0) calcDmaDynamic();
                        else calcDmaDynamicBlank();	// blank will blank (nullify shows last value)
                    }
                    else calcDmaDynamicNull();

                    // transient is based on the tst file not the screen
                    if (lastProcType == ProcedureType.Transient || lastProcType == ProcedureType.RealTimeSweep || lastProcType == ProcedureType.Generic)
                    {
                        // Stopped transient-type tests keep the group listed but blank; other
                        // procedure types null it so it is hidden.
                        if (isRunning) calcDmaTransient();
                        else calcDmaTransientBlank();
                    }
                    else calcDmaTransientNull();

                    // Outside leveling the residual is always NaN and therefore hidden.
                    nullRealtime(TartScalarIds.DynCalcPhaseResidual);
                }

                // Must follow the calculations, because visibility is derived from which bucket
                // values are NaN.
                showHideNaNScalars();

                // Sends the freshly computed bucket to the touchscreen after any reinitialisation
                // done in showHideNaNScalars.
                dmaSignals.Update(ProcScalars(ProcedureType.RealTime));

                testVisibleCount();
            }

            // IronPython support
            NotifyPyThunk();
        }

        /// <summary>
        /// An unloaded slot falls back to the currently non-NaN variables; that fallback is
        /// returned but not stored in the slot.
        /// </summary>
        public override List<Guid> GetVisibleVariables(ProcedureType procedureType)
        {
            if (procedureType == ProcedureType.RealTime)
            {
                var index = GetRealTimeVisibleIndex();
                var visibleVariables = _realTimeVisible[index];
                if (visibleVariables == null)
                {
                    visibleVariables = GetValidRealTimeVariables();
                }
                return visibleVariables;
            }
            return base.GetVisibleVariables(procedureType);
        }

        /// <summary>
        /// Keeps the caller's list instance in the slot, then StoreVisibleVariables reinitialises
        /// the touchscreen and persists it.
        /// </summary>
        public override void SetVisibleVariables(ProcedureType procedureType, List<Guid> variables)
        {
            if (procedureType == ProcedureType.RealTime)
            {
                var index = GetRealTimeVisibleIndex();
                _realTimeVisible[index] = variables;
                StoreVisibleVariables(procedureType);
            }
            else
            {
                base.SetVisibleVariables(procedureType, variables);
            }
        }

        /// <summary>
        /// Reads the persisted list for the current slot, using the given defaults when nothing is
        /// stored under that key.
        /// </summary>
        protected override void LoadVisibleVariables(ProcedureType procedureType, List<Guid> defaultVariables)
        {
            if (procedureType == ProcedureType.RealTime)
            {
                var index = GetRealTimeVisibleIndex();

                _realTimeVisible[index] = RealTimeParameters.LoadGuidList(SettingsKey, GetRealTimeKey(index), defaultVariables);
            }
            else
            {
                base.LoadVisibleVariables(procedureType, defaultVariables);
            }
        }

        /// <summary>
        /// Index 2 gives "RealTime 2"; the invariant culture keeps the key text identical on every
        /// locale.
        /// </summary>
        private string GetRealTimeKey(int index)
        {
            return "RealTime " + index.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reinitialises the touchscreen from the slot before persisting it, so the display matches
        /// what is saved.
        /// </summary>
        protected override void StoreVisibleVariables(ProcedureType procedureType)
        {
            if (procedureType == ProcedureType.RealTime)
            {
                var index = GetRealTimeVisibleIndex();

                dmaSignals.InitTouchScreen(_realTimeVisible[index], ProcScalars(ProcedureType.RealTime));
                RealTimeParameters.StoreGuidList(SettingsKey, GetRealTimeKey(index), _realTimeVisible[index]);
            }
            else
            {
                base.StoreVisibleVariables(procedureType);
            }
        }

        /// <summary>
        /// Builds new lists on each call; the phase residual is not in any of the three entries.
        /// </summary>
        public override Dictionary<string, List<Guid>> GetParameterDictionary()
        {
            var parameterDictionary = new Dictionary<string, List<Guid>>();
            parameterDictionary.Add("Common", dmaCommonVariables.ToList());
            parameterDictionary.Add("Oscillation", dmaOscVariables.ToList());
            parameterDictionary.Add("Transient", dmaTransVariables.ToList());
            return parameterDictionary;
        }
        #endregion

        #region Utilities...
        /// <summary>
        /// Settings key under which every per-slot list is persisted.
        /// </summary>
        public override String SettingsKey { get { return "DDMARealTime"; } }

        /// <summary>
        /// A geometry change can alter sign and scaling, so the touchscreen is forced to rebuild.
        /// </summary>
        private void geomMgr_SelectedGeometryChanged(object sender, AppDocEventArgs e)
        {
            dmaSignals.SignalChangeFlag = true;
        }

        /// <summary>
        /// Looked up through ProcScalars on every access rather than cached.
        /// </summary>
        private ScalarBucket RealTimeBucket
        {
            get
            {
                return ProcScalars(ProcedureType.RealTime);
            }
        }
        private void setRealtime(Guid id, double value)
        {
            ((SuperValue)RealTimeBucket[id]).SetNumericValue(value);
        }

        /// <summary>
        /// NaN drops the scalar from GetValidRealTimeVariables, which hides it.
        /// </summary>
        private void nullRealtime(Guid id)
        {
            setRealtime(id, double.NaN);
        }

        /// <summary>
        /// Negative infinity is not NaN, so the scalar stays in the valid list and shows blank.
        /// </summary>
        private void blankRealtime(Guid id)
        {
            setRealtime(id, Double.NegativeInfinity);
        }

        /// <summary>
        /// Acts only when the slot index or the set of non-NaN scalars changed and a real-time host
        /// exists. Without a host the snapshot is left unchanged, so the check repeats on the next
        /// Refresh. An unloaded slot is loaded with the valid set as its default.
        /// </summary>
        private void showHideNaNScalars()
        {
            var validVariables = GetValidRealTimeVariables();

            var index = GetRealTimeVisibleIndex();

            // For example, switching from a transient test to an oscillation test changes the
            // index from 2 to 1 and triggers a reload and a forced data update.
            if ((index != _lastRealTimeIndex || !validVariables.SequenceEqual(_lastValidVariables)) && ares.RealTimeHost != null)
            {
                if (_realTimeVisible[index] == null)
                {
                    LoadVisibleVariables(ProcedureType.RealTime, validVariables);
                    dmaSignals.InitTouchScreen(_realTimeVisible[index], ProcScalars(ProcedureType.RealTime));
                }

                _lastRealTimeIndex = index;
                _lastValidVariables = validVariables;

                // Makes the host redraw with the new set.
                ares.RealTimeHost.ForceDataUpdate();
            }
        }

        /// <summary>
        /// Keeps the order of RealTimeVariables, which the order-sensitive SequenceEqual check
        /// depends on.
        /// </summary>
        private List<Guid> GetValidRealTimeVariables()
        {
            var validVariables = new List<Guid>();

            foreach (var id in RealTimeVariables)
            {
                double value = ((SuperValue)RealTimeBucket[id]).GetNumericValue();
                if (!double.IsNaN(value)) validVariables.Add(id);
            }
            return validVariables;
        }

        /// <summary>
        /// Reads a dictionary entry as a double through its SuperValue.
        /// </summary>
        private double getTartDicDbl(TocDef td)
        {
            ITartDictionary tartDic = ares.SuperTart.TartDic;
            return ((SuperValue)tartDic.GetTV(td)).GetDouble();
        }

        /// <summary>
        /// Reads a dictionary entry as an int; Refresh uses this for the test configuration id.
        /// </summary>
        private int getTartDicInt(TocDef td)
        {
            ITartDictionary tartDic = ares.SuperTart.TartDic;
            return ((SuperValue)tartDic.GetTV(td)).GetInt();
        }

        /// <summary>
        /// Leveling maps to 3, Oscillation to 1, Transient and RealTimeSweep share 2, and
        /// everything else, including Generic, maps to 0.
        /// </summary>
        private int GetRealTimeVisibleIndex()
        {
            int index = 0;
            if (lastTestId == AresTestID.DMALeveling) index = 3;
            else if (lastProcType == ProcedureType.Oscillation) index = 1;
            else if (lastProcType == ProcedureType.Transient) index = 2;
            else if (lastProcType == ProcedureType.RealTimeSweep) index = 2;
            return index;
        }

        #endregion

        #region Today's DMA

        /// <summary>
        /// Fills the common group from live controller state; the force display and stiffness
        /// written here can be overwritten later by the dynamic or transient step.
        /// </summary>
        private void calcDmaCommon()
        {
            // Lollipop is negative or positive, Single-cantilever 3-point bend has positive bias
            var dmaClampGeometry = geomMgr.SelectedGeometry as DMAClampGeometry;
            // Geometries that are not DMA clamps are treated as preload Down, giving a sign of -1.
            var preload = dmaClampGeometry != null ? dmaClampGeometry.PreloadDir : SimpleStepGeometry.Preload.Down;
            directionSign = preload == SimpleStepGeometry.Preload.Down ? -1 : 1;

            // With a CurrentNorm of 2.0 and preload Down the displayed force is -2.0; with preload
            // Up it is 2.0.
            double currentForce = ares.TransducerControl.CurrentNorm;
            currentForce *= directionSign;	// positive if expanding sample (e.g.  single cantilever)
            setRealtime(TartScalarIds.CntrlDMAForceDisplay, currentForce);

            DMAStatusScalars scalars = (ares.GeneralScalars as AresTartScalars).DMAStatus;

            // When temperature control is on, the set-point is left as it is; this method does not
            // write it.
            if (!ares.DMAControl.IsTempOn) blankRealtime(TartScalarIds.TempCntrlSetPtTempG);
            // Blanked on every call; calcDmaDynamic replaces it when an oscillation is running on
            // a clamp geometry.
            blankRealtime(TartScalarIds.RTSStiffness);
            nullRealtime(TartScalarIds.DynCalcPhaseResidual);

            // While running, a zero step or remaining time is shown blank, while a zero run time
            // is still written as 0.
            if (ares.RunState == RunState.Running)
            {
                int runTime = scalars.RunTime;
                setRealtime(TartScalarIds.RTSRunTime, (int)runTime);
                int stepTime = scalars.StepTime;
                if (stepTime != 0) setRealtime(TartScalarIds.RTSStepTime, (int)stepTime);
                else blankRealtime(TartScalarIds.RTSStepTime);
                int remainingTime = scalars.StatusTimeLeft;
                if (remainingTime != 0) setRealtime(TartScalarIds.RTSRemainingTime, (int)remainingTime);
                else blankRealtime(TartScalarIds.RTSRemainingTime);
            }
            else
            {
                // When not running, all three times are blanked.
                blankRealtime(TartScalarIds.RTSRunTime);
                blankRealtime(TartScalarIds.RTSStepTime);
                blankRealtime(TartScalarIds.RTSRemainingTime);
            }

            // Reads the gap already in the bucket and writes it back times the direction, so with
            // a direction of -1 a gap of 1.5 becomes -1.5.
            int gapDir = dmaClampGeometry != null ? DMAClampHelpers.GapDirection(dmaClampGeometry) : 1;
            double currentPos = gapDir * ((SuperValue)RealTimeBucket[RheologyScalarIds.ControlGap]).GetNumericValue();
            setRealtime(RheologyScalarIds.ControlGap, currentPos);

            // A motor position of 2500 becomes 2.5.
            double currDrivePos = ares.MotorControl.CurrPos * 1e-3;	// um
            setRealtime(TartScalarIds.RTSDrivePosition, currDrivePos);

            double htrPower = ((SuperValue)ares.DMAControl.Bucket[TartScalarIds.RTSHeaterPower]).GetDouble();
            setRealtime(TartScalarIds.RTSHeaterPower, htrPower);

            // All three accessory values are written on every call, so the ones for an absent
            // accessory stay NaN and hidden; GCA provides pressure and fill level, and RH provides
            // humidity.
            var chillerDevice = ares.DMAControl.ChillerDevice;
            double gcaPress = Double.NaN;
            double gcaFillLvl = Double.NaN;
            double rhMeasured = Double.NaN;

            if (chillerDevice == DMAChillerAccessory.GCA)
            {
                gcaPress = ((SuperValue)ares.DMAControl.Bucket[TartScalarIds.RTSGCALn2Pressure]).GetDouble();
                gcaFillLvl = ((SuperValue)ares.DMAControl.Bucket[TartScalarIds.RTSGCALn2FillLevel]).GetDouble();
            }
            else
                if (chillerDevice == DMAChillerAccessory.RH)
                rhMeasured = ((SuperValue)ares.DMAControl.Bucket[RheologyScalarIds.HumidityMeasured]).GetDouble();

            setRealtime(TartScalarIds.RTSGCALn2Pressure, gcaPress);
            setRealtime(TartScalarIds.RTSGCALn2FillLevel, gcaFillLvl);
            setRealtime(RheologyScalarIds.HumidityMeasured, rhMeasured);
        }
        /// <summary>
        /// Sets every common value to NaN.
        /// </summary>
        private void calcDmaCommonNull()
        {
            foreach (Guid id in dmaCommonVariables) nullRealtime(id);
        }
        /// <summary>
        /// Hides all three groups; leveling relies on this so that only the residual stays visible.
        /// </summary>
        private void calcDmaNullAll()
        {
            calcDmaCommonNull();
            calcDmaDynamicNull();
            calcDmaTransientNull();
        }
        #region Dynamic...
        // greatly simplified with direct interface to display hardware
        private void calcDmaDynamic()
        {
            // adding this for use in hydration study
            double dynamicFreqHz = getTartDicDbl(TocDef.CpCntrlDynamicFreq) / (2 * Math.PI);
            // fix 9060 there is a test configuration that computes radian frequency = 0
            //  and then calculates reciprocal of zero. 
            if (dynamicFreqHz == 0.0)
                return;

            // force magnitude is tSampleForce using "sum of squares..."
            double forceMag = ((double)getTartDicDbl(TocDef.SampleForce) * 0.00980665);
            // The zero-frequency check above returns before this, leaving the oscillation values
            // from the previous Refresh in place.
            double phaseDeg = ((double)getTartDicDbl(TocDef.SamplePhase));
            // The dictionary displacement is scaled by 1.0E-3 and labelled mm.
            double dispMag = (getTartDicDbl(TocDef.SampleDispl) * 1.0E-3);
            double offsetPhaseDeg = (getTartDicDbl(TocDef.LastDrivePhase));
            // Uses the directionSign that calcDmaCommon set earlier in the same Refresh.
            double axialForce = getTartDicDbl(TocDef.SampleNormForce) * directionSign * 0.00980665;
            setRealtime(TartScalarIds.CntrlDMAAxialForceDisplay, axialForce);

            // What we want to show:
            setRealtime(TartScalarIds.DynForceMagData, forceMag);    // N peak
            setRealtime(TartScalarIds.DynDispMagData, dispMag);      // mm peak
            setRealtime(TartScalarIds.DynFreqDataHz, dynamicFreqHz);
            // Replaces the static force shown by calcDmaCommon with the dynamic force plus the
            // axial magnitude, so 1.2 and -0.5 give 1.7.
            setRealtime(TartScalarIds.CntrlDMAForceDisplay, forceMag + Math.Abs(axialForce));

            // This implementation will always use single strain constant for all three models, so all three 
            // Strain & Stress kernel scalars are always calculated here.
            var dmaClampGeometry = geomMgr.SelectedGeometry as DMAClampGeometry;
            // Without a clamp geometry, stiffness keeps the blank from calcDmaCommon and the other
            // derived values are not written.
            if (dmaClampGeometry != null)
            {
                // Both constants come from the motor control bucket and are applied linearly to
                // force and displacement.
                double linearStrainConst = ((SuperValue)ares.MotorControl.Bucket[RheologyScalarIds.LinearStrainConstant]).GetDouble();
                double linearStressConst = ((SuperValue)ares.MotorControl.Bucket[RheologyScalarIds.LinearStressConstant]).GetDouble();

                double stress = linearStressConst * forceMag;
                double strain = linearStrainConst * dispMag;

                setRealtime(TartScalarIds.DynCalcStress, stress);
                setRealtime(TartScalarIds.DynCalcStrn, strain);

                // Stiffness is always in N/mm regardless of geometry
                double stiffness = dispMag != 0.0 ? forceMag / dispMag : double.NegativeInfinity;

                // blank out if strain==0.0 (w/ infinity)
                double modulus = strain != 0.0 ? stress / strain : double.NegativeInfinity;

                // For example, a force of 2 and a displacement of 0.01 give 200.
                setRealtime(TartScalarIds.RTSStiffness, stiffness);  //  stiffness in N/mm
                setRealtime(TartScalarIds.DynModulus, modulus);  //  modulus in Pa - blanked out if not applicable to geometry

                // SamplePhase is phase response of the sample
                // OscPhaseAngle is reference phase
                // calculated phase is delta-phi
                double calcPhaseRad = phaseDeg - offsetPhaseDeg;
                // Shifts the difference once by 2π into the range from -π/2 up to 3π/2, so -2.0
                // becomes about 4.283 and 5.0 becomes about -1.283.
                if (calcPhaseRad < -Math.PI / 2) calcPhaseRad += 2 * Math.PI;
                else if (calcPhaseRad >= 3 * Math.PI / 2) calcPhaseRad -= 2 * Math.PI;

                setRealtime(TartScalarIds.DynCalcPhase, calcPhaseRad);

                // Basic calculations based on phase angle and modulus
                setRealtime(TartScalarIds.DynCalcTandelta, Math.Tan(calcPhaseRad));
                // When the modulus is negative infinity, gp and gpp come out infinite, with their
                // signs following the cosine and sine of the phase.
                double gp = (double)(modulus * Math.Cos(calcPhaseRad));
                double gpp = (double)(modulus * Math.Sin(calcPhaseRad));
                // Damping is the stress times the sine of the phase, so it is zero when the phase
                // is zero.
                double damping = stress * Math.Sin(calcPhaseRad);
                setRealtime(TartScalarIds.DynCalcGp, gp);
                setRealtime(TartScalarIds.DynCalcGpp, gpp);
                setRealtime(TartScalarIds.DynCalcDamping, damping);
            }

            // This is actually used in DMAAnalysis.cs RunAresTest.. to write and display the file.
            if (IsOscEquil)
                UpdateManualOscWaveform();
        }
        /// <summary>
        /// Sets every oscillation value to NaN.
        /// </summary>
        private void calcDmaDynamicNull()
        {
            foreach (Guid id in dmaOscVariables) nullRealtime(id);
        }
        /// <summary>
        /// Sets every oscillation value to negative infinity.
        /// </summary>
        private void calcDmaDynamicBlank()
        {
            foreach (Guid id in dmaOscVariables) blankRealtime(id);
        }

        /// <summary>
        /// Used only while leveling: everything else is hidden and the residual is the wrapped
        /// phase difference minus π.
        /// </summary>
        private void calcDmaDynamicPhaseOnly()
        {
            calcDmaNullAll();

            var samplePhase = getTartDicDbl(TocDef.SamplePhase);
            var lastPhase = getTartDicDbl(TocDef.LastDrivePhase);
            // A value of exactly zero on either phase triggers a direct pull from the controller,
            // and both the event and the pulled values are logged.
            if (samplePhase == 0.0 || lastPhase == 0.0)
            {
                string str=String.Format("calcDmaDynamicPhaseOnly() zero phase");
                ares.Notify( NotificationLevel.Notification, TartInstrError.InfoMsg, str);
                // if we miss the callback restore value (offline will trigger though)
                samplePhase = ((ITartWrap)ares.SuperTart).PullFloatObject(TocDef.SamplePhase);
                lastPhase = ((ITartWrap)ares.SuperTart).PullFloatObject(TocDef.LastDrivePhase);
                str=String.Format("pulled: {0} {1}", samplePhase, lastPhase);
                ares.Notify( NotificationLevel.Notification, TartInstrError.InfoMsg, str);

            }
            // Sample phase 3.3 and last phase 0.1 give 3.2; that is inside the wrap range, so
            // subtracting π leaves about 0.058.
            var calcPhaseDeg = samplePhase - lastPhase;
            if (calcPhaseDeg < -Math.PI / 2) calcPhaseDeg += 2 * Math.PI;
            else if (calcPhaseDeg >= 3 * Math.PI / 2) calcPhaseDeg -= 2 * Math.PI;
            // After the wrap, subtracting π puts the result between -3π/2 and π/2.
            calcPhaseDeg -= Math.PI;
            setRealtime(TartScalarIds.DynCalcPhaseResidual, calcPhaseDeg);
        }
        #endregion
        #region Transient...
        /// <summary>
        /// Computes transient values only for clamp geometries; otherwise the transient group keeps
        /// its previous values.
        /// </summary>
        private void calcDmaTransient()
        {
            // The dictionary step displacement is scaled by .001 and labelled mm.
            double stepDisp = .001 * getTartDicDbl(TocDef.TtsStepLinearDispl);        // mm
            double steadyForceNorm = ares.TransducerControl.CurrentNorm;	// N

            DMAClampGeometry dmaClampGeometry = geomMgr.SelectedGeometry as DMAClampGeometry;
            // This local directionSign shadows the field and is recomputed from the same preload
            // rule.
            if (dmaClampGeometry != null)
            {
                // Lollipop is negative or positive, Single-cantilever 3-point bend has positive bias
                var preload = dmaClampGeometry != null ? dmaClampGeometry.PreloadDir : SimpleStepGeometry.Preload.Down;
                int directionSign = preload == SimpleStepGeometry.Preload.Down ? -1 : 1;

                stepDisp *= directionSign;	// negate if contracting sample (e.g. lollipop)
                steadyForceNorm *= directionSign; // restore direction display
                // Overwrites the force display from calcDmaCommon with the same signed force.
                setRealtime(TartScalarIds.CntrlDMAForceDisplay, steadyForceNorm);   // Clamp force display.

                setRealtime(TartScalarIds.StdyStepDispl, stepDisp);

                double linearStrainConst = ((SuperValue)ares.MotorControl.Bucket[RheologyScalarIds.LinearStrainConstant]).GetDouble();
                double linearStressConst = ((SuperValue)ares.MotorControl.Bucket[RheologyScalarIds.LinearStressConstant]).GetDouble();

                double stress = linearStressConst * steadyForceNorm;
                double strain = linearStrainConst * stepDisp;
                setRealtime(TartScalarIds.StdyStressCalc, stress);
                setRealtime(TartScalarIds.StdyStrainCalc, strain);

                // Transient section... One more volatile bucket value to test whether the test is currently in TtsStep (not relaxation)
                MotorControlCmd motorCmd = (ares.MotorControl as AresG2MotorControl).MotorCmdStatus;
                // The modulus is shown only while the motor runs the TransStrain command with
                // non-zero strain; otherwise it is blank.
                double modulus = (motorCmd == MotorControlCmd.TransStrain && strain != 0.0) ? stress / strain : double.NegativeInfinity;
                setRealtime(TartScalarIds.StdyModulusCalc, modulus);

                // Calculate only in TTStep, TTSRecvStep; and Creep or Creep/Recovery
                // compliance and recoilable strain are used only in Burhman model (isTwoCoefficent)
                double computedCreepCompl = double.NaN;   // always null unless true creep and both steps have moved.
                double computedRecvCompl = double.NaN; // always null unless true creep and both steps have moved.        
                double computedRecvStrain = double.NaN; // always null unless true creep and both steps have moved.  
                // Creep compliance is computed only for the creep-type tests listed in
                // IsCreepRecovery, while the motor is in StdyTq and ExecTtsStep is non-zero;
                // recovery compliance and strain stay NaN and hidden here.
                var isCreepRecov = IsCreepRecovery;

                if (isCreepRecov)
                {
                    // binary 0/1 to determine if this is Creep and whether to compute the values
                    double stepToExecute = getTartDicDbl(TocDef.ExecTtsStep);	// binary 0/1 to determine whether to compute the values
                    if (motorCmd == MotorControlCmd.StdyTq && stepToExecute != 0.0) // Either test can have HSS
                        computedCreepCompl = strain / stress;
                }
                setRealtime(TartScalarIds.StdyCreepComplCalc, computedCreepCompl);
                setRealtime(TartScalarIds.StdyRecvComplCalc, computedRecvCompl);
                setRealtime(TartScalarIds.StdyRecvStrainCalc, computedRecvStrain);
            }
        }
        /// <summary>
        /// Reads the test configuration from the dictionary on each access.
        /// </summary>
        private bool IsCreepRecovery
        {
            get
            {
                var testType = (AresTestID)getTartDicInt(TocDef.TestConfig);
                switch (testType)
                {
                    case AresTestID.DMACreep:
                    case AresTestID.DMACreepRecov:
                    case AresTestID.DMACreepTTS:
                    case AresTestID.DMARecovery:
                    case AresTestID.DMSCreep:
                    case AresTestID.DMSCreepRecov:
                    case AresTestID.DMSCreepTTS:
                        return true;
                    default:
                        return false;
                }
            }
        }
        /// <summary>
        /// Sets every transient value to NaN.
        /// </summary>
        private void calcDmaTransientNull()
        {
            foreach (Guid id in dmaTransVariables) nullRealtime(id);
        }
        /// <summary>
        /// Sets every transient value to negative infinity.
        /// </summary>
        private void calcDmaTransientBlank()
        {
            foreach (Guid id in dmaTransVariables) blankRealtime(id);
        }
        #endregion

        private void testVisibleCount()
        {
            int count = 0, countInf = 0, countNaN = 0;
            foreach (Scalar s in RealTimeBucket)
            {
                double dv = ((SuperValue)s).GetDouble();
                if (double.IsInfinity(dv)) ++countInf;
                else if (double.IsNaN(dv)) ++countNaN;
                else ++count;
            }
        }
        #endregion

        #region ManualOsc_Waveform
        /// <summary>
        /// True in the DMA wait-equilibrium, DMA manual oscillation and TriosStat modes; it gates
        /// both the waveform update and the logging.
        /// </summary>
        private bool IsOscEquil
        {
            get
            {
                StatVectorMode mode = (ares.GeneralScalars as AresTartScalars).DMAStatus.StatMode;
                bool isOscEquil = mode == StatVectorMode.DMAWaitEquil ||
                                  mode == StatVectorMode.DMAManualOsc ||
                                  mode == StatVectorMode.TriosStat;
                return isOscEquil;
            }
        }
        /// <summary>
        /// Forwards to the matrix; calcDmaDynamic calls it only while IsOscEquil holds.
        /// </summary>
        private bool UpdateManualOscWaveform()
        {
            return oscMeasureMatrix.UpdateWaveFormMatrix();
        }
        // This one is called whenever the Main Status Vector Mode changes value
        private void DMAStatModeChanged(object sender, SuperValueChangedEventArgs e)
        {
            var status = (ares.GeneralScalars as AresTartScalars).DMAStatus;
            StatVectorMode mode = status.StatMode;
            // Starts logging on entering an equilibrium or oscillation mode and stops it on
            // leaving; the LogEnabled checks prevent a repeated start or stop.
            if (IsOscEquil && !oscMeasureMatrix.LogEnabled) oscMeasureMatrix.StartLog();
            else if (!IsOscEquil && oscMeasureMatrix.LogEnabled) oscMeasureMatrix.StopLog();
        }
        #endregion

    }
}

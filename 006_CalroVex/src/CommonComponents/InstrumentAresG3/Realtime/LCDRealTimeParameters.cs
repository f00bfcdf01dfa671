/*
 * Decides which real-time scalars the instrument's touch-screen display shows and remembers the
 * chosen list for each of eight slots, with the slot picked by GetRealTimeVisibleIndex. For
 * ProcedureType.None, GetVisibleVariables and SetVisibleVariables read and write the current slot
 * and pass other procedure types to the base class. LoadVisibleVariables fills a slot from stored
 * settings and builds its defaults from RealTimeCalcSet. GetValidRealTimeVariables drops scalars
 * that are absent, NaN or do not apply to the current control mode. showHideNaNScalars compares
 * that filtered list and the slot with the last ones seen, and on a change loads an empty slot,
 * reinitialises the touch screen and forces a data refresh. The geometry and preference handlers
 * hooked in InitForTest set the display's SignalChangeFlag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;


namespace CalroVex.CommonComponents.InstrumentAresG3.Realtime
{
    /// <summary>
    /// Encapsulate the control interface 
    /// Allows constants to be determined by the current test
    /// </summary>
    public class LCDRealTimeParameters : TartRealTimeParameters
    {
        /// <summary>
        /// Touch-screen signal object: the event handlers set its SignalChangeFlag, and
        /// showHideNaNScalars calls InitTouchScreen on it the first time a slot is loaded.
        /// </summary>
        protected DMATouchScreenSignals dmaSignals;
        protected OscMeasureMatrix oscMeasureMatrix;
        /// <summary>
        /// Set the first time InitForTest runs; the null check there keeps the geometry-changed
        /// handler from being added more than once.
        /// </summary>
        protected IGeometryManager geomMgr;
        protected AresTestID lastTestId;
        protected const double tempMinValue = -200.0;
        protected const double tempMaxValue = 799.0;
        protected ProcedureType lastProcType = ProcedureType.Idle;
        /// <summary>
        /// Filtered list seen on the last change; compared with SequenceEqual, so a change in order
        /// alone also counts as a change.
        /// </summary>
        protected List<Guid> _lastValidVariables = new List<Guid>();
        /// <summary>
        /// Starts at -1, which no slot index equals, so the first showHideNaNScalars call always
        /// treats the variables as changed.
        /// </summary>
        protected int _lastRealTimeIndex = -1;
        /// <summary>
        /// One visible list per slot, indexed by GetRealTimeVisibleIndex; null means the slot has
        /// not been loaded yet. Any index outside 0 to 7 throws.
        /// </summary>
        protected List<Guid>[] _realTimeVisible = new List<Guid>[8];

        public LCDRealTimeParameters(AresG3Instrument instr, IMainApp theMainApp)
            : base(instr, theMainApp)
        {
            lastTestId = AresTestID.Invalid;
        }

        /// <summary>
        /// Always 0 here, so every caller uses slot 0 unless a derived class overrides this.
        /// </summary>
        protected virtual int GetRealTimeVisibleIndex()
        {
            return 0;
        }

        /// <summary>
        /// For None, returns the current slot's list, or the freshly filtered list if the slot is
        /// unloaded; that fallback is not stored in the slot.
        /// </summary>
        public override List<Guid> GetVisibleVariables(ProcedureType procedureType)
        {
            if (procedureType == ProcedureType.None)
            {
                int curRealTimeType = GetRealTimeVisibleIndex();
                List<Guid> visible = _realTimeVisible[curRealTimeType];
                if (visible == null)
                    visible = GetValidRealTimeVariables();
                return visible;
            }
            else
                return base.GetVisibleVariables(procedureType);
        }
        /// <summary>
        /// The list is written into the current slot whatever procedureType is, so a non-None call
        /// also replaces the slot's real-time list.
        /// </summary>
        public override void SetVisibleVariables(ProcedureType procedureType, List<Guid> variables)
        {
            int curRealTimeType = GetRealTimeVisibleIndex();
            _realTimeVisible[curRealTimeType] = variables;

            if (procedureType == ProcedureType.None)
            {
                this.StoreVisibleVariables(procedureType);
            }
            else
                base.SetVisibleVariables(procedureType, variables);
        }
        /// <summary>
        /// The slot is read from settings under GetRealTimeKey, falling back to defaultVariables.
        /// If no user setting exists under the procedure key, the defaults passed to the base are
        /// rebuilt: common defaults plus the procedure's own. Example: Oscillation gives the 7
        /// common defaults plus 11 oscillation defaults, 18 IDs; Step gives 7 plus 2.
        /// </summary>
        protected override void LoadVisibleVariables(ProcedureType procedureType, List<Guid> defaultVariables)
        {
            int curRealTimeType = GetRealTimeVisibleIndex();
            _realTimeVisible[curRealTimeType] = RealTimeParameters.LoadGuidList(SettingsKey, GetRealTimeKey(curRealTimeType), defaultVariables, this.mainApp);

            var variables = defaultVariables;
            if (this.mainApp.Prefs.GetUserSetting(SettingsKey, GetProcedureKey(curRealTimeType)) == null)
            {
                variables = RealTimeCalcSet.GetDefaultVariableList(RealTimeCalcSet.CalcSetFromProcType(ProcedureType.Experiment));
                if (procedureType != ProcedureType.None && procedureType != ProcedureType.Idle)
                {
                    variables.AddRange(RealTimeCalcSet.GetDefaultVariableList(RealTimeCalcSet.CalcSetFromProcType(procedureType)));
                }
            }

            base.LoadVisibleVariables(procedureType, variables);
        }
        /// <summary>
        /// Invariant culture keeps the key the same in every locale; index 2 gives "Procedure 2".
        /// </summary>
        protected string GetProcedureKey(int index)
        {
            return "Procedure " + index.ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Builds the same text as GetProcedureKey here, so both lookups use one key unless a
        /// derived class overrides this.
        /// </summary>
        protected virtual string GetRealTimeKey(int index)
        {
            return "Procedure " + index.ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// The base call runs first, and its result is ignored: this always returns true. The
        /// preference handler is removed and then added again, so repeated calls leave a single
        /// subscription.
        /// </summary>
        public override bool InitForTest()
        {
            base.InitForTest();
            
            if (geomMgr == null)
            {
                // Assumes the instrument implements IInstrumentGeometry; otherwise instrGeo is
                // null and the next line throws.
                IInstrumentGeometry instrGeo = this.instr as IInstrumentGeometry;
                geomMgr = instrGeo.GeometryManager;
                geomMgr.SelectedGeometryChanged += new EventHandler<CalroVex.Utils.AppDocEventArgs>(geomMgr_SelectedGeometryChanged);
            }

            AppVariablesHelper.VariablesHandler.VariablePreferences.PreferenceChanged -= new EventHandler<VariablePreferenceEventArgs>(VariablePreferences_PreferenceChanged);
            AppVariablesHelper.VariablesHandler.VariablePreferences.PreferenceChanged += new EventHandler<VariablePreferenceEventArgs>(VariablePreferences_PreferenceChanged);
            return true;
        }

        /// <summary>
        /// Gets a list of the guids we wish to display based on the current control settings as determined by ControlChanged.
        /// </summary>
        /// <returns></returns>
        protected List<Guid> GetValidRealTimeVariables()
        {
            List<Guid> variables = new List<Guid>();

            // Flags are read once, before the loop, so every key is judged against the same
            // control state; flow needs both OSP enabled and shear.
            bool isOsc = this.IsOSPEnabled;
            bool isFlow = this.IsOSPEnabled && this.IsShear;
            bool isAxial = this.IsOtherAxial;
            bool isCreep = this.IsCreep;
            bool isCrrx = this.IsCreepRecoveryOnly;

            foreach (Guid key in this.RealTimeVariables)
            {
                // A key is skipped if the bucket lacks it or its value is NaN, whatever its mode
                // rule says.
                if (!this.RealTimeBucket.Contains(key))
                    continue;
                double val = ((SuperValue)this.RealTimeBucket[key]).GetNumericValue();
                if (Double.IsNaN(val))
                    continue;

                bool displayThis = false;

                // Keys listed below are shown only in the matching mode; any other key is always
                // shown. Example: StressConstant is kept only when OSP is enabled and the mode is
                // shear.
                if (key == RheologyScalarIds.LinearStressConstant)
                {
                    if (isOsc)
                        displayThis = true;
                }
                else if (key == RheologyScalarIds.LinearStrainConstant)
                {
                    if (isOsc)
                        displayThis = true;
                }
                else if (key == RheologyScalarIds.StressConstant)
                {
                    if (isFlow)
                        displayThis = true;
                }
                else if (key == RheologyScalarIds.StrainConstant)
                {
                    if (isFlow)
                        displayThis = true;
                }
                else if (key == TartScalarIds.RTSGapRate)
                {
                    if (isAxial)
                        displayThis = true;
                }
                else if (key == TartScalarIds.DynForceMagData)
                {
                    if (isOsc)
                        displayThis = true;
                }
                else if (key == TartScalarIds.DynDispShearMagData)
                {
                    if (isOsc)
                        displayThis = true;
                }
                else if (key == TartScalarIds.RTSStiffness)
                {
                    if (isOsc)
                        displayThis = true;
                }
                else if (key == TartScalarIds.DynTorqueMagData146)
                {
                    if (isFlow)
                        displayThis = true;
                }
                else if (key == TartScalarIds.DynDispMagData)
                {
                    if (isFlow)
                        displayThis = true;
                }
                else if (key == TartScalarIds.RTSAngStiffness)
                {
                    if (isFlow)
                        displayThis = true;
                }
                else if (key == TartScalarIds.StdyCreepComplCalc)
                {
                    if (isCreep)
                        displayThis = true;
                }
                else if (key == TartScalarIds.StdyRecvComplCalc)
                {
                    if (isCrrx)
                        displayThis = true;
                }
                else
                {
                    displayThis = true;
                }
                
                if (!displayThis)
                    continue;

                variables.Add(key);
            }

            return variables;
        }

        /// <summary>
        /// Retrieves a double value from the tart dictionary
        /// </summary>
        /// <param name="td"></param>
        /// <returns></returns>
        protected double getTartDicDbl(TocDef td)
        {
            // Reads the raw value for a table-of-contents entry through the tart wrapper's
            // dictionary; the casts throw if SuperTart or the stored value has another type.
            ITartDictionary dict = ((ITartWrap)ares.SuperTart).TartDic;
            double retVal = ((SuperValue)dict.GetTV(td)).GetDouble();
            return retVal;
        }

        /// <summary>
        /// Retrieves an int value from the tart dictionary
        /// </summary>
        /// <param name="td"></param>
        /// <returns></returns>
        protected int getTartDicInt(TocDef td)
        {
            ITartDictionary dict = ((ITartWrap)ares.SuperTart).TartDic;
            int retVal = ((SuperValue)dict.GetTV(td)).GetInt();
            return retVal;
        }


        protected void showHideNaNScalars()
        {
            List<Guid> validScalars = GetValidRealTimeVariables();
            int curRealTimeIndex = GetRealTimeVisibleIndex();
            // Changed means either a different slot or a filtered list that differs in content or
            // order from the last one.
            bool variablesChanged = (curRealTimeIndex != _lastRealTimeIndex) || (!validScalars.SequenceEqual(this._lastValidVariables));
            if (variablesChanged)
            {
                // With no real-time host nothing is recorded, so the change is detected again on
                // the next call.
                if (ares.RealTimeHost != null)
                {
                    // Settings are loaded and the touch screen reinitialised only the first time a
                    // slot is used; later changes just update the cached state and force a
                    // refresh.
                    if (_realTimeVisible[curRealTimeIndex] == null)
                    {
                        // The slot index is cast to ProcedureType, so which procedure is loaded
                        // depends on that enum's numeric values; validScalars serves as the
                        // settings fallback.
                        LoadVisibleVariables((ProcedureType)curRealTimeIndex, validScalars);
                        dmaSignals.InitTouchScreen(GetVisibleVariables((ProcedureType)curRealTimeIndex), ProcScalars(ProcedureType.Experiment), mainApp);

                    }
                    _lastRealTimeIndex = curRealTimeIndex;

                    _lastValidVariables = validScalars;
                    ares.RealTimeHost.ForceDataUpdate();
                }
            }
        }

        /// <summary>
        /// Marks the display signals as changed; the flag is left for its reader to act on.
        /// </summary>
        protected void geomMgr_SelectedGeometryChanged(object sender, CalroVex.Utils.AppDocEventArgs e)
        {
            dmaSignals.SignalChangeFlag = true;
        }

        /// <summary>
        /// Units are updated before the change flag is set, so whatever reacts to the flag sees the
        /// new units.
        /// </summary>
        private void VariablePreferences_PreferenceChanged(object sender, VariablePreferenceEventArgs e)
        {
            dmaSignals.UpdateVariableUnits();
            dmaSignals.SignalChangeFlag = true;
        }

    }
}

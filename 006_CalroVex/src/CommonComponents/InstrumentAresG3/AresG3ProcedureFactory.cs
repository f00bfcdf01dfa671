/*
 * Builds, filters and converts rheometer test procedures for one instrument. The constructor has a
 * script linker list the VMT files, and turns each one into a template procedure held in the base
 * lists and an express copy held in expressProcs. It then restores the last used procedure and
 * ramp type from user preferences, and saveDef writes them back. Loading a procedure sends each
 * step through keyed-option checks that collect reasons in a bit set. If any reason is found, the
 * user is prompted unless the load is forced, and steps using simultaneous acquisition are
 * downgraded to correlated. LoadExpressFromResource uses the express list to reset a procedure's
 * main bucket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using TartDBWrapper = CalroVex.Rheology.ARES.TartDBWrapperG3;

using ProcFacExceptionType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcFacExceptionType;
using IInstrument = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument;
using IProcedure = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure;
using InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType;
using Procedure = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Procedure;
using ProcedureType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType;
using IProcedureFactory = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedureFactory;
using IProcedureFactoryEx = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedureFactoryEx;
using ProcRecord = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcRecord;
using ProcedureFactoryGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureFactoryGeneral;

using AresG3Instrument = CalroVex.CommonComponents.InstrumentAresG3.AresG3Instrument;
using OscillationRampType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.OscillationRampType;
using StepRampType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.StepRampType;
using OtherRampType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.OtherRampType;
using ConditioningCntrlType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ConditioningCntrlType;
using Resources = CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources;
using IMainApp = CalroVex.Utils.IMainApp;
using IPreferences = CalroVex.Utils.IPreferences;
using IKeyedOptionsApp = CalroVex.Utils.IKeyedOptionsApp;

using RheologyScalarIds = CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds;
using MainApp = CalroVex.Utils.MainApp;
using Transaction = CalroVex.CommonComponents.General.Transaction;
using IVMTFile = CalroVex.Vmb.ToolFactory.IVMTFile;
using Scalar = CalroVex.CommonComponents.General.Scalar;
using SuperValue = CalroVex.CommonComponents.General.SuperValue;
using TAMessageBox = CalroVex.Utils.TAMessageBox;
using ModalDialogSentinelLocatorSingleton = CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton;
namespace CalroVex.CommonComponents.InstrumentAresG3
{
    public sealed class AresG3ProcedureFactory : ProcedureFactoryGeneral, IProcedureFactoryEx, IProcedureFactory
    {
        /// <summary>
        /// Each reason is its own bit, so reasons combine with | and are tested with &amp;; for
        /// example Owch | SimultaneousDataAcq is 2 | 4 = 6, and both messages and downgrades are
        /// then chosen from that one value.
        /// </summary>
        enum ProcedureIncompatibleReason
        {
            None = 0,
            Arbitrarywave = 1 << 0,
            Owch = 1 << 1,
            SimultaneousDataAcq = 1 << 2,
            DmaOsp = 1 << 3
        }
        /// <summary>
        /// Express versions of the VMT procedures, filled one per VMT by loadVMTFile alongside the
        /// template added to procs. GetExpressProcedureRef searches it in order and returns the
        /// first match.
        /// </summary>
        private List<IProcedure> expressProcs;

        private readonly CalroVex.Utils.IPreferences prefs;
        private readonly IScriptLinker aresLinker;
        private readonly AresG3Instrument ares;
        /// <summary>
        /// The class's own type name is the preference section for both stored keys, so renaming
        /// the class changes where init and saveDef read and write the last procedure and ramp
        /// type.
        /// </summary>
        readonly string classPrefStr = typeof(AresG3ProcedureFactory).Name;
        readonly ProcFractoryLists procFactoryLists;
        const string procPrefStr = "ProcType";
        const string rampPrefStr = "RampType";

        /// <summary>
        /// The order matters. The VMT files are loaded before CheckLinker, procFactoryLists must
        /// exist before init, and init reads the permitted lists to validate the stored preference.
        /// </summary>
        public AresG3ProcedureFactory(AresG3Instrument instrument, IPreferences prefs, bool updateFlag, IMainApp mainApp) : base(instrument)
        {
            this.ares = instrument;
            this.prefs = prefs;

            this.expressProcs = new List<CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure>();

            // The backslash is inside the string, so Path.Combine treats "<type name>\Script" as
            // one segment appended to the user path.
            string s_script = System.IO.Path.Combine(prefs.UserPath, instrument.InstrumentTypeName + "\\Script");
            string s_isecode = System.IO.Path.Combine(prefs.ExePath, "G3", "ISECode.res");

            // The linker gets the instrument type, the user script folder, the ISECode resource
            // path under the G3 folder of the executable path, the update flag and the main app;
            // its VMTFiles drive the loop below.
            aresLinker = new AresG3ScriptLinker2(instrument.InstrumentType, s_script, s_isecode, updateFlag, mainApp);

            foreach (IVMTFile vmt in aresLinker.VMTFiles)
                loadVMTFile(vmt);

            this.aresLinker.CheckLinker();

            // Built from the instrument and used by every permitted-type and permitted-ramp query,
            // including the one init makes, so it has to be assigned before init runs.
            procFactoryLists = new ProcFractoryLists(ares);

            init();
        }

        public override CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure CreateProcedure(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType iType, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType pType, object rampType, bool saveAsLast = true)
        {
            return base.CreateProcedure(iType, pType, rampType, saveAsLast);
        }

        public override CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure CreateDefaultStep()
        {
            // Starts from the last remembered type. If that ramp is no longer permitted, it falls
            // back to the first permitted ramp of the same type. If the type has no permitted
            // ramps at all, it falls back to the time sweep's time ramp, the first type and ramp
            // the lists permit.
            ProcedureType pType = this.lastProcType;
            int rampType = this.lastRampType;

            List<int> list = this.GetPermittedSubTypes(pType);
            if (!list.Contains(rampType))
            {
                if (list.Count > 0)
                {
                    rampType = list[0];
                }
                else
                {
                    pType = ProcedureType.Oscillation;
                    rampType = (int)TimeSweepRampType.TimeRamp;
                }
            }

            // The default of true for saveAsLast is passed on, together with the instrument
            // context's type.
            IProcedure p = CreateProcedure(instrumentContext.InstrumentType, pType, rampType);

            return p;
        }

        public override CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure CloneProcedure(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure p)
        {
            // Both the scalar form tweak and the acquisition-mode pass act on the clone returned
            // by the base, not on p.
            IProcedure clone = base.CloneProcedure(p);
            ScalarFormTweaker.TweakProc(clone, this.ares);

            EnsureOtherDetaDmaCorrelationAcqModeRecursive(clone);
            return clone;
        }

        public static void EnsureOtherDetaDmaCorrelationAcqMode(CalroVex.CommonComponents.General.ScalarBucket bucket)
        {
            AresG3ProcedureScalarHandler.EnsureOtherDetaDmaCorrelationAcqMode(bucket);
        }

        ///<summary>
        /// This is called via the CloneProcedure call
        /// </summary>
        public static void EnsureOtherDetaDmaCorrelationAcqModeRecursive(IProcedure procedure)
        {
            AresG3ProcedureScalarHandler.EnsureOtherDetaDmaCorrelationAcqModeRecursive(procedure);
        }

        public override string GetFormName(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure procedure)
        {
            ProcedureType pType = procedure.ProcedureType;
            int ramp = procedure.RampType;

            StringBuilder sBuilder = new StringBuilder();
            // The file name is made by indexing the type names by the enum's integer value and the
            // ramp names by the ramp value. A ramp outside that type's name table throws instead
            // of producing a name.
            sBuilder.Append(Procedure.TypeNames()[(int)pType]);
            sBuilder.Append("-");
            sBuilder.Append(Procedure.RampTypeNames((int)pType)[ramp]);
            sBuilder.Append(".taf");

            return sBuilder.ToString();
        }

        #region

        /// <summary>
        /// Only the test ID is read from the TART database. It is mapped to a procedure type and a
        /// ramp type, and the result has its version set but no scalars and no instrument type.
        /// </summary>
        public static IProcedure Create(TartDBWrapper.ISuperTartDB tart)
        {
            int testId = tart.TartDic.GetTV(TartDBWrapper.TocDef.TOC_VAR_AresTestID).GetInt();
            IProcedure p = new Procedure();
            p.ProcedureType = AresTartTest.GetAresProcType((AresTestID)testId);
            p.RampType = AresTartTest.GetAresRampType((AresTestID)testId);

            ProcedureMigration.InitCurrVersion(p);

            return p;
        }


        /// <summary>
        /// Filtering applies only in express mode, where the listed ramps of each type are rejected
        /// and every orthogonal oscillation step is rejected whatever its ramp. Ramps not listed,
        /// and types with no case, fall through to true; for example a Step with any ramp other
        /// than the four listed is allowed.
        /// </summary>
        public override bool IsAllowed(IProcedure p)
        {
            if (this.ExpressMode)
            {
                switch (p.ProcedureType)
                {
                    case ProcedureType.Oscillation:
                        switch ((OscillationRampType)p.RampType)
                        {
                            case OscillationRampType.Multiwave:
                            case OscillationRampType.Multiwave_Time:
                            case OscillationRampType.Fourier_Transform:
                            case OscillationRampType.Stress_Growth:
                                return false;
                        }
                        break;
                    case ProcedureType.Step:
                        switch ((StepRampType)p.RampType)
                        {
                            case StepRampType.Stress_Relaxation:
                            case StepRampType.Creep:
                            case StepRampType.Recovery:
                            case StepRampType.Creep_Recovery:
                                return false;
                        }
                        break;
                    case ProcedureType.Other:
                        switch ((OtherRampType)p.RampType)
                        {
                            case OtherRampType.Peak_Hold:
                            case OtherRampType.ArbitraryWave:
                            case OtherRampType.Delay:
                            case OtherRampType.Custom_Wave:
                            case OtherRampType.Multiwave:
                                return false;
                        }
                        break;
                    case ProcedureType.Conditioning:
                        switch ((ConditioningCntrlType)p.RampType)
                        {
                            case ConditioningCntrlType.Preshear:
                            case ConditioningCntrlType.Equilibrate:
                            case ConditioningCntrlType.Axial_Force:
                            case ConditioningCntrlType.Gap_Control:
                            case ConditioningCntrlType.Sample_Trim:
                            case ConditioningCntrlType.Temperature_Ramp:
                            case ConditioningCntrlType.Auto_Tension:
                                return false;
                        }
                        break;
                    case ProcedureType.OrthogonalOsc:
                        return false;
                }
                return true;
            }
            else
                return true;
        }

        /// <summary>
        /// Exposes the script linker created in the constructor.
        /// </summary>
        public IScriptLinker Linker
        {
            get
            {
                return this.aresLinker;
            }
        }

        /// <summary>
        /// The linker's procedure scalars are updated only when the base accepts p as the default,
        /// so a rejected default leaves the linker unchanged.
        /// </summary>
        public override bool SetAsDefault(IProcedure p)
        {
            bool returnVal = base.SetAsDefault(p);
            if (returnVal)
                this.aresLinker.UpdateProcScalars(p);

            return returnVal;
        }

        public override List<ProcedureType> GetPermittedProcedureTypes()
        {
            return procFactoryLists.GetPermittedProcedureTypesAresRSA();
        }

        /// <summary>
        /// Both permitted queries delegate to the lists built from the instrument at construction.
        /// </summary>
        public override List<int> GetPermittedSubTypes(ProcedureType type, bool includeAll = false)
        {
            return procFactoryLists.GetPermittedSubTypesAresRSA(type);
        }

        /// <summary>
        /// Only a conditioning step of the Environment_Sync kind is invalid; every other type and
        /// ramp pair passes.
        /// </summary>
        public static bool isValidProc(IProcedure p)
        {
            if (p.ProcedureType == ProcedureType.Conditioning &&
                p.RampType == (int)ConditioningCntrlType.Environment_Sync)
                return false;
            else
                return true;
        }


        /// <summary>
        /// Any value without a case of its own, like Unknown itself, gets the unknown text.
        /// </summary>
        public static string GetProcFacExceptionString(ProcFacExceptionType pfeType)
        {
            switch (pfeType)
            {
                case ProcFacExceptionType.Unknown:
                    return Resources.ProcFacExceptionType_Unknown;
                case ProcFacExceptionType.Script:
                    return Resources.ProcFacExceptionType_Script;
                case ProcFacExceptionType.Noprog:
                    return Resources.ProcFacExceptionType_NoProg;
                case ProcFacExceptionType.Unsupported:
                    return Resources.ProcFacExceptionType_UnSupported;
                case ProcFacExceptionType.File:
                    return Resources.ProcFacExceptionType_File;
                default:
                    return Resources.ProcFacExceptionType_Unknown;
            }
        }

        #endregion

        #region private functions
        /// <summary>
        /// A hardcoded Oscillation Freq_Amp pair is set first, so it stays in place whenever the
        /// stored preference is missing, unparsable or no longer permitted.
        /// </summary>
        protected override void init()
        {
            base.init();

            this.lastProcType = ProcedureType.Oscillation;
            this.lastRampType = (int)OscillationRampType.Freq_Amp;

            // The type is stored as the enum name written by saveDef, and Enum.TryParse also
            // accepts numeric strings. The permitted-type check below still filters out any value
            // this produces that is not permitted.
            string s_dt = (string)prefs.GetUserSetting(classPrefStr, procPrefStr, ProcedureType.Oscillation.ToString());

            ProcedureType pType;
            if (Enum.TryParse(s_dt, out pType))
            {
                int def_rampType = (int)prefs.GetUserSetting(classPrefStr, rampPrefStr, 0);

                // The stored pair is taken only when both parts are permitted. For example, a
                // stored Oscillation with a ramp missing from the oscillation list leaves the
                // Freq_Amp default in place, rather than keeping the type and picking another
                // ramp.
                if (GetPermittedProcedureTypes().Contains(pType))
                {
                    if (GetPermittedSubTypes(pType).Contains(def_rampType))
                    {
                        this.lastProcType = pType;
                        this.lastRampType = def_rampType;
                    }
                }

            }
        }

        /// <summary>
        /// A bare procedure carrying this instrument's type and the current version, with no steps.
        /// </summary>
        protected override IProcedure CreateContainer()
        {
            IProcedure p = new Procedure();
            p.InstrumentType = this.ares.InstrumentType;

            ProcedureMigration.InitCurrVersion(p);

            return p;
        }

        protected override System.Collections.Generic.List<CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure> CreateDefaultSteps()
        {
            List<IProcedure> result = new List<IProcedure>();

            IProcedure p = CreateDefaultStep();

            result.Add(p);

            return result;
        }

        /// <summary>
        /// Updates the in-memory pair and persists it in the same format init reads back: the type
        /// as its enum name and the ramp as an integer.
        /// </summary>
        protected override void saveDef(ProcedureType procType, int rampType)
        {
            lastProcType = procType;
            lastRampType = rampType;
            prefs.SetUserSetting(classPrefStr, procPrefStr, lastProcType.ToString());
            prefs.SetUserSetting(classPrefStr, rampPrefStr, lastRampType);
        }

        /// <summary>
        /// With no incompatibility the converted procedure is returned with an empty reason; this
        /// is null when procedure is null. If reasons were found, the user must confirm, or
        /// forceLoad must be set, before the converted copy is downgraded and returned with a
        /// message listing the changes. A cancelled prompt returns null with the
        /// options-not-available reason.
        /// </summary>
        public override IProcedure TryGetLoadableProcedure(IProcedure procedure, out string reason, bool forceLoad = false)
        {
            IProcedure result = null;
            reason = string.Empty;

            // check current instrument
            var instrumentType = this.ares.InstrumentType;

            var incompatibleReason = ProcedureIncompatibleReason.None;

            // The step converters skip their keyed-option checks when forceLoad is set. The
            // simultaneous-acquisition check runs either way, so under forceLoad only that reason
            // can be raised.
            var loadableProcedure = CreateCompatibleProcedureForLowerTierInstrument(procedure, instrumentType, ref incompatibleReason, forceLoad);

            if (incompatibleReason != ProcedureIncompatibleReason.None)
            {
                var textReply = CreateIncompatibleProcedureModificationText(incompatibleReason);

                if (forceLoad || TAMessageBox.Show(string.Format(Resources.LoadIncompatibleProcedure_PromptModifyMessageTemplate, textReply), "", MessageBoxButtons.OKCancel, () => ModalDialogSentinelLocatorSingleton.Instance.Get().Get<CalroVex.Common.General.ModalDialogSentinel.Common.IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_AresCalFactory_PromptDoMagTempCal(), MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    // Downgrading runs before the null check. This works because a null result
                    // only comes with step-removal reasons, and the downgrade loop runs only for
                    // the simultaneous reason, which is raised on non-null results alone.
                    DowngradeFunctionality(loadableProcedure, incompatibleReason);

                    // A single top-level step that was rejected comes back null. It is replaced by
                    // an empty container carrying a copy of the original main bucket.
                    if (loadableProcedure == null)
                    {
                        loadableProcedure = CreateEmptyProcedureContainer(procedure);
                    }

                    // create procedure with steps if procedure is empty
                    if (loadableProcedure.StepCount == 0)
                    {
                        foreach (var step in this.CreateDefaultSteps())
                        {
                            loadableProcedure.AddStep(step);
                        }
                    }

                    reason = string.Format(Resources.LoadIncompatibleProcedure_ProcedureModifiedMessageTemplate, procedure.Name, textReply);
                    result = loadableProcedure;
                }
                else
                {
                    // Declining the prompt discards the converted copy entirely, so no modified
                    // procedure leaks out.
                    reason = Resources.ProcedureLoadFailedOptionsNotAvailable;
                    result = null;
                }
            }
            else
            {
                reason = string.Empty;
                result = loadableProcedure;
            }

            return result;
        }

        /// <summary>
        /// Creates a version of the supplied procedure that is compatible with a lower tier instrument.
        /// 
        /// Steps whose functionality depends on a keyed option that is not available are removed.
        /// Simultaneous oscillation acquisition without its keyed option is flagged for downgrade.
        /// </summary>
        /// <param name="procedure">the procedure to be converted</param>
        /// <param name="instrumentType">the instrument type</param>
        /// <param name="incompatibleReason">accumulates the reasons the procedure is incompatible</param>
        /// <param name="forceLoad">Force load procedure (will not issue warnings or prompt for user input)</param>
        /// <returns>the compatible procedure, or null</returns>
        private IProcedure CreateCompatibleProcedureForLowerTierInstrument(IProcedure procedure, InstrumentType instrumentType, ref ProcedureIncompatibleReason incompatibleReason, bool forceLoad = false)
        {
            // A null input returns null and adds no reason.
            if (procedure == null)
                return null;

            var currentProcedureType = procedure.ProcedureType;
            var currentProcedureRampType = procedure.RampType;

            IProcedure resultProcedure;
            // A whole test procedure is rebuilt in a new container with a copy of its main bucket.
            // Each step is converted through this same method, steps that come back null are
            // dropped, and reasons from all steps accumulate through the ref argument. The
            // container returns early, so the acquisition check below applies to steps, not to the
            // container.
            if (currentProcedureType == ProcedureType.TEST_PROCEDURE)
            {
                var container = new Procedure();
                container.ScalarPool.MainBucket.CopyFrom(procedure.ScalarPool.MainBucket);

                for (int i = 0; i < procedure.StepCount; i++)
                {
                    var compatibleStep = CreateCompatibleProcedureForLowerTierInstrument(procedure.GetStep(i), instrumentType, ref incompatibleReason, forceLoad);
                    if (compatibleStep != null)
                    {
                        container.AddStep(compatibleStep);
                    }
                }

                return container;
            }

            // Only Other, Oscillation and orthogonal steps have keyed-option checks; every other
            // type is cloned unchanged.
            switch (currentProcedureType)
            {
                case ProcedureType.Other:
                    resultProcedure = CreateCompatibleOtherStepForLowerTierInstrument(procedure, instrumentType, ref incompatibleReason, forceLoad);
                    break;
                case ProcedureType.Oscillation:
                    resultProcedure = CreateCompatibleOscillationStepForLowerTierInstrument(procedure, instrumentType, ref incompatibleReason, forceLoad);
                    break;
                case ProcedureType.OrthogonalOsc:
                    resultProcedure = CreateCompatibleOrthogonalStepForLowerTierInstrument(procedure, instrumentType, ref incompatibleReason, forceLoad);
                    break;
                default:
                    resultProcedure = (IProcedure)procedure.Clone();
                    break;
            }

            // The check runs even under forceLoad and only flags the procedure; the actual change
            // to correlated mode is made later by DowngradeFunctionality, and only after the user
            // has agreed.
            if (resultProcedure != null)
            {
                var bucket = resultProcedure.ScalarPool;
                if (bucket.ContainsScalar(RheologyScalarIds.ProcedureOscAcqMode))
                {
                    var acqModeScalar = bucket[RheologyScalarIds.ProcedureOscAcqMode];
                    if (acqModeScalar.GetInt() == ((int)OscillationAcquisitionMode.Simultaneous))
                    {
                        var options = MainApp.App as IKeyedOptionsApp;
                        if (!options.CanRunKeyedOptions(KeyedOptions.OscAcqMode_Simultaneous))
                        {
                            incompatibleReason = incompatibleReason | ProcedureIncompatibleReason.SimultaneousDataAcq;
                        }
                    }
                }
            }

            return resultProcedure;
        }

        /// <summary>
        /// Only the arbitrary wave ramp needs a key. Without the key the step is dropped and
        /// flagged, and with forceLoad it is kept as a clone without checking.
        /// </summary>
        private IProcedure CreateCompatibleOtherStepForLowerTierInstrument(IProcedure step, InstrumentType instrumentType, ref ProcedureIncompatibleReason modification, bool forceLoad = false)
        {
            if (step.RampType == (int)OtherRampType.ArbitraryWave)
            {
                if (!forceLoad)
                {
                    // check the KEY
                    IKeyedOptionsApp options = (MainApp.App as IKeyedOptionsApp);
                    if (!options.CanRunKeyedOptions(KeyedOptions.ArbitraryWave))
                    {
                        modification = modification | ProcedureIncompatibleReason.Arbitrarywave;
                        return null;
                    }
                }
            }
            return (IProcedure)step.Clone();
        }

        private IProcedure CreateCompatibleOscillationStepForLowerTierInstrument(IProcedure step, InstrumentType instrumentType, ref ProcedureIncompatibleReason modification, bool forceLoad = false)
        {
            if (step.RampType == (int)OscillationRampType.OWCH)
            {
                if (!forceLoad)
                {
                    // check the KEY
                    IKeyedOptionsApp options = (MainApp.App as IKeyedOptionsApp);
                    if (!options.CanRunKeyedOptions(KeyedOptions.OscillationFrequencyChirp))
                    {
                        modification = modification | ProcedureIncompatibleReason.Owch;
                        return null;
                    }
                }
            }
            return (IProcedure)step.Clone();
        }

        /// <summary>
        /// Every orthogonal step needs the DmaOsp key, whatever its ramp.
        /// </summary>
        private IProcedure CreateCompatibleOrthogonalStepForLowerTierInstrument(IProcedure step, InstrumentType instrumentType, ref ProcedureIncompatibleReason modification, bool forceLoad = false)
        {
            if (!forceLoad)
            {
                // check the KEY
                IKeyedOptionsApp options = (MainApp.App as IKeyedOptionsApp);
                if (!options.CanRunKeyedOptions(KeyedOptions.DmaOsp))
                {
                    modification = modification | ProcedureIncompatibleReason.DmaOsp;
                    return null;
                }
            }
            return (IProcedure)step.Clone();
        }

        /// <summary>
        /// One line is appended per set bit in a fixed order; for example reasons 6 (Owch and
        /// SimultaneousDataAcq) give the chirp removal line followed by the acquisition downgrade
        /// line.
        /// </summary>
        private string CreateIncompatibleProcedureModificationText(ProcedureIncompatibleReason incompatibleReason)
        {
            StringBuilder sb = new StringBuilder();

            if ((incompatibleReason & ProcedureIncompatibleReason.Arbitrarywave) != 0)
            {
                // arbitrary wave present, need to replace/remove
                sb.AppendLine(string.Format(Resources.LoadIncompatibleProcedure_RemoveOtherArbitraryWave));
            }

            if ((incompatibleReason & ProcedureIncompatibleReason.Owch) != 0)
            {
                // oscillation frequency chirp present, need to replace/remove
                sb.AppendLine(Resources.LoadIncompatibleProcedure_RemoveOscillationFrequencyChirpStep);
            }

            if ((incompatibleReason & ProcedureIncompatibleReason.SimultaneousDataAcq) != 0)
            {
                // Simultaneous data acq, Nyquist Rate or Broadband
                sb.AppendLine(Resources.LoadIncompatibleProcedure_DowngradeSimultaneouesToCorrelated);
            }

            if ((incompatibleReason & ProcedureIncompatibleReason.DmaOsp) != 0)
            {
                // orthogonal step present, need to replace/remove
                sb.AppendLine(Resources.LoadIncompatibleProcedure_RemoveOrthogonal);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Only the main bucket is copied; the container starts with no steps and no instrument
        /// type.
        /// </summary>
        private static IProcedure CreateEmptyProcedureContainer(IProcedure source)
        {
            var container = new Procedure();

            container.ScalarPool.MainBucket.CopyFrom(source.ScalarPool.MainBucket);

            return container;
        }

        /// <summary>
        /// Only the simultaneous reason leads to a change here, since removed steps were already
        /// dropped during conversion. Only the direct steps of the procedure are scanned, and each
        /// step set to Simultaneous is switched to Correlated while other modes stay as they are.
        /// </summary>
        private void DowngradeFunctionality(IProcedure loadableProcedure, ProcedureIncompatibleReason incompatibleReason)
        {
            if ((incompatibleReason & ProcedureIncompatibleReason.SimultaneousDataAcq) != 0)
            {
                for (int i = 0; i < loadableProcedure.StepCount; i++)
                {
                    var p = loadableProcedure.GetStep(i);

                    var bucket = p.ScalarPool;
                    if (bucket.ContainsScalar(RheologyScalarIds.ProcedureOscAcqMode))
                    {
                        if (bucket[RheologyScalarIds.ProcedureOscAcqMode].GetInt() == ((int)OscillationAcquisitionMode.Simultaneous))
                        {
                            // downgrade to correlated data acquisition, as simultaneous cannot be run
                            bucket[RheologyScalarIds.ProcedureOscAcqMode].SetValue(((int)OscillationAcquisitionMode.Correlated));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The express reference is matched on the procedure's instrument type, procedure type and
        /// ramp. The lookup and the bucket access run before the try, so a procedure with no
        /// matching express entry throws to the caller instead of being caught.
        /// </summary>
        public override void LoadExpressFromResource(IProcedure procedure)
        {
            var ref_proc = GetExpressProcedureRef(procedure.InstrumentType, procedure.ProcedureType, procedure.RampType);
            var ref_bucket = ref_proc.ScalarPool.MainBucket;
            var dest_bucket = procedure.ScalarPool.MainBucket;
            try
            {
                // The target bucket is cleared and refilled inside one transaction on the
                // procedure. Because of the clear, the Contains test only skips a scalar ID that
                // repeats within the reference bucket, and the first copy of it is kept.
                using (Transaction.On(procedure))
                {
                    dest_bucket.Clear();

                    foreach (Scalar s in ref_bucket)
                    {
                        if (!dest_bucket.Contains(s.Id))
                        {
                            dest_bucket.Add(s);
                        }
                    }
                }

                // Any exception from the copy or from setting the mode is caught and dropped, so
                // the caller gets no signal that the reset did not complete.
                procedure.SetProcedureMode(true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each VMT file gives two procedures with the same type, ramp, name and notes: a template
        /// holding the VMT's procedure scalars and an express copy holding its express scalars.
        /// </summary>
        private void loadVMTFile(IVMTFile vmt)
        {
            // template and express version of each vmt needed
            // template procedure files
            CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure p = new Procedure();
            p.InstrumentType = vmt.InstrType;
            p.ProcedureType = vmt.ProcType;
            p.RampType = vmt.TestSubMode;
            p.Name = vmt.Description;
            p.Notes = vmt.Summary;

            ProcedureMigration.InitCurrVersion(p);

            // The clone is taken before the procedure scalars are merged, so the express copy
            // never carries template scalars; cloning after the merge would mix the two sets.
            CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure p1 = p.Clone() as CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure;

            p.ScalarPool.MainBucket.Merge(vmt.ProcScalars);
            
            // The template goes into the base lists and gets a procedure record, while the express
            // copy goes only into expressProcs.
            this.procs.Add(p);
            this.procRecs.Add(new CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcRecord(p));

            // express procedure files
            p1.ScalarPool.MainBucket.Merge(vmt.ExpressScalars);
            
            this.expressProcs.Add(p1);
        }

        /// <summary>
        /// Linear search that returns the first express procedure whose three keys match, or null
        /// when none does; rampType is unboxed to an integer for the comparison.
        /// </summary>
        public IProcedure GetExpressProcedureRef(InstrumentType iType, ProcedureType pType, object rampType)
        {
            foreach (IProcedure proc in this.expressProcs)
            {
                if (proc.InstrumentType == iType && proc.ProcedureType == pType && proc.RampType == (int)rampType)
                    return proc;
            }

            return null;
        }

        /// <summary>
        /// No procedure or file name is ever treated as a simple step here, and the single-step
        /// type and ramp lists below are always empty.
        /// </summary>
        public bool IsSimpleStepProcedure(IProcedure p)
        {
            return false;
        }

        public bool IsSimpleStepProcedure(string procedureFileName)
        {
            return false;
        }

        public List<int> GetPermittedSubTypesSingleStep(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType type)
        {
            return new List<int>();
        }

        public List<CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType> GetPermittedProcedureTypesSingleStep()
        {
            return new List<ProcedureType>();
        }

        /// <summary>
        /// Removes every step whose type is not permitted, or whose ramp is not permitted for its
        /// type. If anything was removed and no steps are left, the default steps are added. A
        /// procedure that was already empty stays empty, and the instrument's variable list is
        /// refreshed in every case.
        /// </summary>
        public void InsureValidProcedureSteps(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure p)
        {
            bool replaced = false;

            List<ProcedureType> permitedProcedure = GetPermittedProcedureTypes();
            // Walking from the last index down means removing step i never shifts a step that has
            // not been checked yet.
            for (int i = p.StepCount - 1; i >= 0; i--)
            {
                IProcedure step = p.GetStep(i);

                if (permitedProcedure.Contains(step.ProcedureType))
                {
                    List<int> permitedSubType = GetPermittedSubTypes(step.ProcedureType);

                    if (!permitedSubType.Contains(step.RampType))
                    {
                        p.RemoveStep(i);
                        replaced = true;
                    }
                }
                else
                {
                    p.RemoveStep(i);
                    replaced = true;
                }
            }

            if (p.StepCount == 0 && replaced)
            {
                List<IProcedure> list = CreateDefaultSteps();
                foreach (IProcedure step in list)
                    p.AddStep(step);
            }

            this.ares.UpdateVariableListSet();
        }
        #endregion
    }
}

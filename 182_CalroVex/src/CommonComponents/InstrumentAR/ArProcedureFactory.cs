/*
 * Builds the catalogue of default AR procedures for one instrument, maps a stored procedure's
 * family and ramp code to the step class that runs it, and adapts procedures read from file to
 * what that instrument can do. The constructor calls Initialize. For each supported ramp type,
 * Initialize creates a Procedure, lets an unbound step seed its scalars, appends it to the
 * inherited procs list, and then overlays values parsed from embedded XML resources: the generic
 * AR file first, the instrument-specific file second. CreateStepToRun dispatches on ProcedureType
 * to per-family builders that either bind the step to the instrument or build it offline.
 * TryGetLoadableProcedure copies a procedure tree, dropping or rewriting steps the instrument
 * lacks, gathers the reasons as bit flags and asks the user to accept the result. The
 * permitted-type methods filter editor choices by express mode, capabilities and attached
 * accessories.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Conditioning;
using CalroVex.CommonComponents.InstrumentAR.Powder;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.Rheology.AR.InstrumentAR;
using CalroVex.Rheology.AR.InstrumentAR.OWCh;
using CalroVex.Rheology.AR.InstrumentAR.Powder;
using CalroVex.Rheology.AR.InstrumentAR.Dielectric;
using CalroVex.Utils;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Procedure factory for AR instruments. It fills the inherited procs list at construction,
    /// builds runnable steps from stored procedures, and answers which procedure families and ramp
    /// types an editor may offer or a loaded file may keep. State shared across calls is the
    /// instrument reference plus the inherited lastProcType, lastRampType and ExpressMode values.
    /// </summary>
    internal class ArProcedureFactory : ProcedureFactoryGeneral, IProcedureFactoryExtended
    {
        /// <summary>
        /// Setting key, paired with the class name held in _classPrefStr, under which
        /// CreateDefaultSteps reads the fallback oscillation ramp type from user preferences.
        /// </summary>
        private const string RampPrefStr = "RampType";
        /// <summary>
        /// Instrument whose type, capabilities, geometry and accessories drive every filter in this
        /// class; the online step builders also hand it to each step they construct.
        /// </summary>
        private readonly ArInstrument _instrument;
        /// <summary>
        /// Preference store, read only in CreateDefaultSteps when the last used procedure can no
        /// longer be created.
        /// </summary>
        private readonly IPreferences _prefs;
        /// <summary>
        /// Section name for the preference lookup. It evaluates to "ArProcedureFactory", so
        /// renaming the class changes where the fallback ramp type is stored and read.
        /// </summary>
        private readonly string _classPrefStr = typeof(ArProcedureFactory).Name;

        /// <summary>
        /// The instrument is checked and stored before Initialize runs, because every Add* method
        /// reads its type and asks it which test types are supported. prefs is stored without a
        /// check and only matters to CreateDefaultSteps.
        /// </summary>
        public ArProcedureFactory(ArInstrument instrumentToUse, IPreferences prefs) : base(instrumentToUse)
        {
            CheckParameter.ForNull(instrumentToUse, "instrumentToUse(ArprocedureFactory");

            _instrument = instrumentToUse;
            _prefs = prefs;

            // Must stay last: Initialize dereferences _instrument and appends to procs, so calling
            // it before the assignments would build the catalogue against a null instrument.
            Initialize();
        }

        /// <summary>
        /// Type used by the compatibility pass and by new containers; when no instrument is stored
        /// it falls back to Sys_AR rather than throwing.
        /// </summary>
        protected InstrumentType InstrumentType
        {
            get { return _instrument != null ? _instrument.InstrumentType : InstrumentType.Sys_AR; }
        }


        /// <summary>
        /// Derives a form file name from three parts joined by hyphens, plus ".taf": the instrument
        /// name, then the type name from Procedure.TypeNames indexed by the numeric ProcedureType,
        /// then the ramp name from the table that Procedure.RampTypeNames returns for that type,
        /// indexed by the ramp code. If those tables held "Flow" and "Ramp", the name "AR" would
        /// give "AR-Flow-Ramp.taf". Any exception from the lookups, such as a ramp code past the
        /// end of its table, is swallowed and yields an empty string.
        /// </summary>
        public static string GetFormName(IProcedure procedure, [System.ComponentModel.Localizable(false)]string instrumentTypeName)
        {
            // These argument checks sit outside the try, so whatever they raise is not turned into
            // an empty result.
            CheckParameter.ForNull(procedure);
            CheckParameter.ForNullOrEmpty(instrumentTypeName);
            ProcedureType procedureType = procedure.ProcedureType;
            int rampType = procedure.RampType;
            try
            {
                StringBuilder completePath = new StringBuilder();
                completePath.Append(instrumentTypeName);
                completePath.Append("-");
                completePath.Append(Procedure.TypeNames()[(int)procedureType]);
                completePath.Append("-");

                // Ramp codes are only meaningful within one family, so the ramp name table is
                // chosen by procedure type before the code indexes into it.
                completePath.Append(Procedure.RampTypeNames((int)procedureType)[rampType]);
                completePath.Append(".taf");
                return completePath.ToString();
            }
            catch
            {
                // An empty result makes File.Exists return false in the instance overloads, so
                // they fall back to the generic "AR" name, which this same method builds.
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns a bare step of the oscillation class matching the ramp code, with no procedure
        /// or instrument attached. Initialize uses it to seed a new procedure's parameters, and
        /// CheckStepContents uses it to validate one. Ramp codes with no case, including the Plus
        /// variants listed below, return null, and both callers then skip initialisation or
        /// checking.
        /// </summary>
        public static CommonStep.ProcedureStep CreateOscillationStepToRun(int oscillationRampType)
        {
            CommonStep.ProcedureStep step = null;
            OscillationRampType type = (OscillationRampType)oscillationRampType;
            switch (type)
            {
                case OscillationRampType.Frequency:
                    step = new Oscillation.OscillationFrequencySweepStep();
                    break;
                case OscillationRampType.Time:
                    step = new Oscillation.OscillationTimeSweepStep();
                    break;
                case OscillationRampType.Amplitude:
                    step = new Oscillation.OscillationAmplitudeSweepStep();
                    break;
                case OscillationRampType.TemperatureRamp:
                    step = new Oscillation.OscillationTemperatureRampStep();
                    break;
                case OscillationRampType.TemperatureSweep:
                    step = new Oscillation.OscillationTemperatureSweepStep();
                    break;
                case OscillationRampType.FastSamplingStep:
                    step = new Oscillation.OscillationFastSamplingStep();
                    break;
                case OscillationRampType.Manual:
                    step = new Oscillation.OscillationManualStep();
                    break;
                case OscillationRampType.FrequencyChirp:
                    step = new OwchStep();
                    break;
                case OscillationRampType.PlusTemperatureRamp:
                case OscillationRampType.PlusTemperatureSweep:
                case OscillationRampType.PlusFrequencySweep:
                case OscillationRampType.PlusAmplitudeSweep:
                case OscillationRampType.PlusTimeSweep:
                    break;
            }
            return step;
        }

        /// <summary>
        /// Flow counterpart of the oscillation template builder: a bare step for Ramp,
        /// TemperatureRamp, Sweep, PeakHold or RampLoop, and null for every other code.
        /// </summary>
        public static CommonStep.ProcedureStep CreateFlowStepToRun(int flowRampType)
        {
            CommonStep.ProcedureStep step = null;
            FlowRampType type = (FlowRampType)flowRampType;
            switch (type)
            {
                case FlowRampType.Ramp:
                    step = new Flow.FlowRampStep();
                    break;
                case FlowRampType.TemperatureRamp:
                    step = new Flow.FlowTemperatureRampStep();
                    break;
                case FlowRampType.Sweep:
                    step = new Flow.FlowSweepStep();
                    break;
                case FlowRampType.PeakHold:
                    step = new Flow.FlowPeakHoldStep();
                    break;
                case FlowRampType.RampLoop:
                    step = new Flow.FlowRampLoopStep();
                    break;
            }
            return step;
        }

        /// <summary>
        /// Bare step for the Other family: axial force ramp, extensional sampling, event, the two
        /// dielectric variants, the iso-force and iso-strain temperature ramps, and arbitrary wave.
        /// Any other code gives null.
        /// </summary>
        public static CommonStep.ProcedureStep CreateOtherStepToRun(int otherRampType)
        {
            CommonStep.ProcedureStep step = null;
            OtherRampType type = (OtherRampType)otherRampType;
            switch (type)
            {
                case OtherRampType.AxialForceRamp:
                    step = new OtherSteps.AxialStep();
                    break;
                case OtherRampType.ExtensionalSampling:
                    step = new OtherSteps.ExtensionalStep();
                    break;
                case OtherRampType.Event:
                    step = new OtherSteps.EventStep();
                    break;
                case OtherRampType.DETA:
                    step = new OtherSteps.DielectricStep();
                    break;
                case OtherRampType.DetaDma:
                    step = new OtherSteps.DielectricDmaStep();
                    break;
                case OtherRampType.TemperatureRampIsoForce:
                    step = new OtherSteps.TemperatureRampIsoForceStep();
                    break;
                case OtherRampType.TemperatureRampIsoStrain:
                    step = new OtherSteps.TemperatureRampIsoStrainStep();
                    break;
                case OtherRampType.ArbitraryWave:
                    step = new OtherSteps.ArbitraryWaveStep();
                    break;
            }
            return step;
        }

        /// <summary>
        /// Bare orthogonal-oscillation step for the five OSP ramp codes. The strain sweep code maps
        /// to the amplitude sweep class, and unlisted codes give null.
        /// </summary>
        public static CommonStep.ProcedureStep CreateOrthogonalStepToRun(int orthoRampType)
        {
            CommonStep.ProcedureStep step = null;
            OrthogonalOscRampType type = (OrthogonalOscRampType)orthoRampType;
            switch (type)
            {
                case OrthogonalOscRampType.OSPTempRamp:
                    step = new Orthogonal.OrthogonalTemperatureRampStep();
                    break;
                case OrthogonalOscRampType.OSPTempSwp:
                    step = new Orthogonal.OrthogonalTemperatureSweepStep();
                    break;
                case OrthogonalOscRampType.OSPTimeSwp:
                    step = new Orthogonal.OrthogonalTimeSweepStep();
                    break;
                case OrthogonalOscRampType.OSPFreqSwp:
                    step = new Orthogonal.OrthogonalFrequencySweepStep();
                    break;
                case OrthogonalOscRampType.OSPStrnSwp:
                    step = new Orthogonal.OrthogonalAmplitudeSweepStep();
                    break;
            }
            return step;
        }

        /// <summary>
        /// Bare step for the creep and stress-relaxation family. PlusCreep and PlusCreepRecovery
        /// share the null result of unknown codes.
        /// </summary>
        public static CommonStep.ProcedureStep CreateStepStepToRun(int stepRampType)
        {
            CommonStep.ProcedureStep step = null;
            StepRampType type = (StepRampType)stepRampType;
            switch (type)
            {
                case StepRampType.Creep:
                    step = new Creep.CreepStep();
                    break;
                case StepRampType.StressRelaxation:
                    step = new Creep.StressRelaxationStep();
                    break;
                case StepRampType.StressGrowth:
                    step = new Creep.StressGrowthStep();
                    break;
                case StepRampType.RepeatedCreep:
                    step = new Creep.RepeatedCreepStep();
                    break;
                case StepRampType.CreepRecovery:
                    step = new Creep.CreepRecoveryStep();
                    break;
                case StepRampType.PlusCreep:
                case StepRampType.PlusCreepRecovery:
                    break;
            }
            return step;
        }

        /// <summary>
        /// Bare conditioning step chosen by the conditioning control code; thirteen codes map to a
        /// class. None, TemperatureSettle, Deprecated, Nitrogen, Wet, MicroscopeWet and
        /// TouchSensitiveOverride, like any unlisted value, return null, so no step-based defaults
        /// or content checks exist for them.
        /// </summary>
        public static CommonStep.ProcedureStep CreateConditioningStepToRun(int conditioningRampType)
        {
            CommonStep.ProcedureStep step = null;
            ConditioningCntrlType type = (ConditioningCntrlType)conditioningRampType;
            switch (type)
            {
                case ConditioningCntrlType.EndOfTest:
                    step = new EndOfTestStep();
                    break;
                case ConditioningCntrlType.Sample:
                    step = new ConditioningSampleStep();
                    break;
                case ConditioningCntrlType.Options:
                    step = new ConditioningOptionsStep();
                    break;
                case ConditioningCntrlType.Dielectric:
                    step = new ConditioningDielectricStep();
                    break;
                case ConditioningCntrlType.HighVoltage:
                    step = new ConditioningElectroRheologyStep();
                    break;
                case ConditioningCntrlType.Magneto:
                    step = new ConditioningMagnetoRheologyStep();
                    break;
                case ConditioningCntrlType.Microscope:
                    step = new ConditioningMicroscopeStep();
                    break;
                case ConditioningCntrlType.Humidity:
                    step = new ConditioningHumidityStep();
                    break;
                case ConditioningCntrlType.InterfacialPump:
                    step = new ConditioningInterfacialPumpStep();
                    break;
                case ConditioningCntrlType.Loading:
                    step = new ConditioningSampleLoadStep();
                    break;
                case ConditioningCntrlType.Raman:
                    step = new ConditioningRamanStep();
                    break;
                case ConditioningCntrlType.Repeat:
                    step = new ConditioningRepeatStep();
                    break;
                case ConditioningCntrlType.AutoTrim:
                    step = new ConditioningAutoTrimStep();
                    break;
                case ConditioningCntrlType.ConditioningNone:
                case ConditioningCntrlType.ConditioningTemperatureSettle:
                case ConditioningCntrlType.ConditioningDeprecated:
                case ConditioningCntrlType.ConditioningNitrogen:
                case ConditioningCntrlType.ConditioningWet:
                case ConditioningCntrlType.ConditioningMicroscopeWet:
                case ConditioningCntrlType.ConditioningTouchSensitiveOverride:
                    break;
            }
            return step;
        }

        /// <summary>
        /// Used when loading old file formats then the procedures are not created - default conversion
        /// </summary>
        /// <param name="step"></param>
        /// <param name="instrument"></param>
        /// <param name="geometry"></param>
        public static void CheckStepContents(IProcedure step, ArInstrument instrument, IGeometry geometry = null)
        {
            CheckParameter.ForNull(step);
            CommonStep.ProcedureStep realStep = null;
            switch (step.ProcedureType)
            {
                case ProcedureType.Oscillation:
                    realStep = CreateOscillationStepToRun(step.RampType);
                    break;
                case ProcedureType.Step:
                    realStep = CreateStepStepToRun(step.RampType);
                    break;
                case ProcedureType.Flow:
                    realStep = CreateFlowStepToRun(step.RampType);
                    break;
                case ProcedureType.Other:
                    realStep = CreateOtherStepToRun(step.RampType);
                    break;
                case ProcedureType.Conditioning:
                    realStep = CreateConditioningStepToRun(step.RampType);
                    break;
                case ProcedureType.OrthogonalOsc:
                    realStep = CreateOrthogonalStepToRun(step.RampType);
                    break;
                // Only ramp code 0 has an end-of-test step, the same rule CreateStepToRun applies.
                case ProcedureType.EndOfTest:
                    if (step.RampType == 0)
                        realStep = new EndOfTestStep();
                    break;
            }
            if (realStep != null)
            {
                realStep.CheckContents(step, instrument, geometry);
            }
        }

        /// <summary>
        /// Applies parameter values from an XML document to the procedure. Only a document whose
        /// root element is named exactly "Parameters" (compared case-sensitively) and that has
        /// child nodes is read. A null document, a missing root or any other root name is ignored
        /// without error. Scalars not named in the file keep their current values, which is what
        /// lets resource files be layered one over another.
        /// </summary>
        public static void Load(IProcedure procedure, XmlDocument doc)
        {
            if (doc != null)
            {
                if (doc.DocumentElement != null)
                {
                    if (doc.DocumentElement.Name == "Parameters")
                    {
                        if (doc.DocumentElement.HasChildNodes)
                        {
                            LoadParameters(procedure, doc.DocumentElement);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a default step, which could or might not be allowed
        /// </summary>
        /// <returns></returns>
        public override IProcedure CreateDefaultStep()
        {
            // Builds a fresh procedure from the inherited lastProcType and lastRampType, so the
            // default follows whatever selection was last recorded. Unlike CreateDefaultSteps it
            // does not retry with a preference-based fallback.
            return CreateProcedure(_instrument.InstrumentType, lastProcType, lastRampType, true);
        }

        /// <summary>
        /// Outside express mode every procedure is allowed. In express mode it rejects
        /// fast-sampling and manual oscillation, repeated creep, extensional, arbitrary wave and
        /// event steps, the accessory and repeat conditioning steps, and every orthogonal
        /// oscillation step. Flow, and any family without a case such as Powder, Dielectric or
        /// EndOfTest, stays allowed. For example, an Oscillation Manual step is refused in express
        /// mode while an Oscillation Frequency step is accepted. GetPermittedSubTypes withholds
        /// these same codes when ExpressMode is set.
        /// </summary>
        public override bool IsAllowed(IProcedure p)
        {
            if (!ExpressMode)
                return true;
            switch (p.ProcedureType)
            {
                case ProcedureType.Oscillation:
                    switch ((OscillationRampType)p.RampType)
                    {
                        case OscillationRampType.FastSamplingStep:
                        case OscillationRampType.Manual:
                            return false;
                    }
                    break;
                case ProcedureType.Step:
                    switch ((StepRampType)p.RampType) //-V1016
                    {
                        case StepRampType.RepeatedCreep:
                            return false;
                    }
                    break;
                case ProcedureType.Other:
                    switch ((OtherRampType)p.RampType)
                    {
                        case OtherRampType.ExtensionalSampling:
                        case OtherRampType.ArbitraryWave:
                        case OtherRampType.Event:
                            return false;
                    }
                    break;
                case ProcedureType.Conditioning:
                    switch ((ConditioningCntrlType)p.RampType)
                    {
                        case ConditioningCntrlType.Dielectric:
                        case ConditioningCntrlType.HighVoltage:
                        case ConditioningCntrlType.Magneto:
                        case ConditioningCntrlType.Microscope:
                        case ConditioningCntrlType.Humidity:
                        case ConditioningCntrlType.InterfacialPump:
                        case ConditioningCntrlType.Raman:
                        case ConditioningCntrlType.Repeat:
                            return false;
                    }
                    break;
                case ProcedureType.OrthogonalOsc:
                    return false;
                case ProcedureType.Flow:
                    break;
            }

            return true;
        }

        /// <summary>
        /// Check the procedure against the instrument - and modify the procedure if it is not possible to load on the instrument
        /// </summary>
        /// <param name="procedure"></param>
        /// <param name="reason">If null return a message why it failed</param>
        /// <param name="forceLoad">Force the file to be loaded anyway</param>
        /// <returns>
        /// Procedure loadable, and if the procedure has to be additionally modified, the modified final procedure used for load
        /// null - it is not compatible
        /// </returns>
        public override IProcedure TryGetLoadableProcedure(IProcedure procedure, out string reason, bool forceLoad = false)
        {
            // Every path through the compatibility pass returns a copy rather than the caller's
            // object, so the result is a clone even when nothing changed. A null procedure gives a
            // null result with an empty reason. The InstrumentType property is used here, so
            // Sys_AR applies if no instrument is stored.
            InstrumentType type = InstrumentType;

            //The method CreateCompatibleProcedureForLowerTierInstrument will check options and modifies step / procedures accordingly
            ProcedureIncompatibleReason modification = ProcedureIncompatibleReason.None;
            // modification is passed by ref through the whole recursive pass, and each helper ORs
            // in its flag. Afterwards it holds the union of reasons for every step that was
            // dropped or altered, for example AxialTest | Osp when one axial and one OSP step were
            // removed.
            IProcedure modifiedProcedure = CreateCompatibleProcedureForLowerTierInstrument(procedure, type, ref modification);

            // if there is any modifications then ask user to accept or reject this procedure
            if (modification != ProcedureIncompatibleReason.None)
            {
                // returns the incompatible steps/options in reasonable format for use on procedure load, so the user has choice to accept modification or reject the file
                string incompatibleSteps = CreateIncompatibleProcedureModificationText(modification);

                // The || short-circuits, so forceLoad accepts the copy without showing the prompt.
                // Otherwise the localized prompt lists the changes and only an OK result accepts
                // the copy. The lambda gives the message box a source for a default result,
                // fetched from the registered modal-dialog result provider.
                if (forceLoad || TAMessageBox.Show(string.Format(Properties.Resources.LoadIncompatibleProcedure_PromptModifyMessageTemplate, incompatibleSteps), "", MessageBoxButtons.OKCancel,
                    () => Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance
                        .Get().Get<Rheology.AR.InstrumentAR.IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider>()
                        .CommonComponents_InstrumentAR_ARProcedureFactory_PromptIncompatibleProcedureModificationMessage(),
                    MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    // reason is still filled in on acceptance, naming the procedure and the
                    // changes, so callers can report what was altered.
                    reason = string.Format(Properties.Resources.LoadIncompatibleProcedure_ProcedureModifiedMessageTemplate, procedure.Name, incompatibleSteps);
                    return modifiedProcedure;
                }
                
                // Declining discards the copy; the caller gets null and a fixed reason saying the
                // options are not available.
                reason = Properties.Resources.ProcedureLoadFailedOptionsNotAvailable;
                return null;
            }

            // When no flag was raised, the copy is returned and reason is an empty string, not
            // null.
            reason = string.Empty;
            return modifiedProcedure;
        }

        /// <summary>
        /// Recursively copies a procedure tree for this instrument. A NoType procedure is a
        /// container: a new Procedure receives a copy of its main scalar bucket, and each child
        /// passes through this method in order, with null results dropped. Example: on
        /// InstrumentType.ARG2, a container holding Oscillation Frequency, Other AxialForceRamp and
        /// Flow Ramp comes back with only the oscillation and flow children, and the Other flag is
        /// set. Leaves go to the family helpers, where null means the step was removed and a clone
        /// means it is kept, possibly modified.
        /// </summary>
        private IProcedure CreateCompatibleProcedureForLowerTierInstrument(IProcedure procedure, InstrumentType instrumentType, ref ProcedureIncompatibleReason incompatibleReason)
        {
            // A null procedure or null child yields null, which the container loop below simply
            // skips.
            if (procedure == null)
                return null;
            var type = procedure.ProcedureType;
            var rampType = procedure.RampType;

            if (type == ProcedureType.NoType)
            {
                var newContainingStep = new Procedure();
                // Only the main bucket's scalars are copied onto the new container; its children
                // are rebuilt one by one below rather than cloned with it.
                newContainingStep.ScalarPool.MainBucket.CopyFrom(procedure.ScalarPool.MainBucket);
                for (var i = 0; i < procedure.StepCount; i++)
                {
                    var newStep = CreateCompatibleProcedureForLowerTierInstrument(procedure.GetStep(i), instrumentType, ref incompatibleReason);
                    if (newStep != null)
                    {
                        newContainingStep.AddStep(newStep);
                    }
                }
                return newContainingStep;
            }

            // Oscillation, Step, Other and Conditioning have dedicated helpers. Orthogonal
            // oscillation needs the Osp capability, and powder needs powder rheology support;
            // otherwise the step is dropped and its flag is set.
            switch (type)
            {
                case ProcedureType.Oscillation:
                    return CreateCompatibleOscillationStepForLowerTierInstrument(procedure, instrumentType, ref incompatibleReason);
                case ProcedureType.Step:
                    return CreateCompatibleStepStepForLowerTierInstrumet(procedure, instrumentType, ref incompatibleReason);
                case ProcedureType.Other:
                    return CreateCompatibleOtherStepForLowerTierInstrument(procedure, instrumentType, ref incompatibleReason);
                case ProcedureType.Conditioning:
                    return CreateCompatibleConditioningStepForLowerTierInstrument(procedure, instrumentType, ref incompatibleReason);
                case ProcedureType.OrthogonalOsc:
                    if (!_instrument.Supports(InstrumentCapability.Osp))
                    {
                        incompatibleReason |= ProcedureIncompatibleReason.Osp;
                        return null;
                    }
                    return (IProcedure)procedure.Clone();
                case ProcedureType.Powder:
                    if (!_instrument.SupportPowderRheology)
                    {
                        incompatibleReason |= ProcedureIncompatibleReason.Powder;
                        return null;
                    }
                    return (IProcedure)procedure.Clone();
            }

            // Flow, EndOfTest, Dielectric and any other family are kept as unchanged clones.
            return (IProcedure)procedure.Clone();
        }

        /// <summary>
        /// Removes oscillation steps the instrument cannot run and rewrites the settings of the
        /// rest. Fast sampling needs SupportsFastOscillation, manual oscillation is dropped only on
        /// InstrumentType.ARG2, and frequency chirp needs the Owch capability. Surviving steps are
        /// cloned, and then their continuous-oscillation and transient-acquisition settings are
        /// adjusted on the clone.
        /// </summary>
        private IProcedure CreateCompatibleOscillationStepForLowerTierInstrument(IProcedure step, InstrumentType instrumentType, ref ProcedureIncompatibleReason modification)
        {
            switch ((OscillationRampType)step.RampType)
            {
                case OscillationRampType.FastSamplingStep:
                    if (!_instrument.SupportsFastOscillation)
                    {
                        modification |= ProcedureIncompatibleReason.FastSampling;
                        return null;
                    }
                    break;
                case OscillationRampType.Manual:
                    if (instrumentType == InstrumentType.ARG2)
                    {
                        modification |= ProcedureIncompatibleReason.ManualOcsillation;
                        return null;
                    }
                    break;
                case OscillationRampType.FrequencyChirp:
                    if (!_instrument.Supports(InstrumentCapability.Owch))
                    {
                        modification |= ProcedureIncompatibleReason.Owch;
                        return null;
                    }
                    break;
            }
            // All edits below go to this clone's scalar pool, so the caller's procedure is never
            // altered, even when the user later rejects the changes.
            var newStep = (IProcedure)step.Clone();
            var pool = newStep.ScalarPool;

            // Without continuous oscillation support, every non-chirp step is brought back to
            // discrete settings. An offline step built from the original, not the clone, reports
            // the control and sampling modes, and it is disposed when the using block ends. Strain
            // control is tested first, so a step with both strain and stress sampling continuous
            // raises only the strain flag.
            if (!_instrument.ContinuousOscillationEnabled && ((OscillationRampType)step.RampType != OscillationRampType.FrequencyChirp))
            {
                using (var oscillationStepLoaded = (Oscillation.OscillationStep)CreateOscillationStepToRun(step, true))
                {
                    if (oscillationStepLoaded.ControllingStrain && oscillationStepLoaded.StrainSamplingType == Oscillation.OscillationStep.StrainSampling.Continuous)
                    {
                        modification |= ProcedureIncompatibleReason.ContinuousOscillationStrain;
                    }
                    else if (oscillationStepLoaded.ControllingStress && oscillationStepLoaded.StressSamplingType == Oscillation.OscillationStep.StressSampling.Continuous)
                    {
                        modification |= ProcedureIncompatibleReason.ContinuousOscillationStress;
                    }
                }
                // Cole control types for strain and stress are replaced by Amplitude. These
                // rewrites, and the cleared continuous flag below, add no reason of their own;
                // only the sampling check above reports a change.
                var strainCntrlScalar = pool[ARScalarIds.ARProcedureControlledStrainType];
                if (strainCntrlScalar.GetInt() == (int)Oscillation.OscillationStep.ControlledStrainType.Cole)
                {
                    //overridind control strain
                    strainCntrlScalar.SetValue((int)Oscillation.OscillationStep.ControlledStrainType.Amplitude);
                }
                var stressCtrlScalar = pool[ARScalarIds.ARProcedureControlledStressType];
                if (stressCtrlScalar.GetInt() == (int)Oscillation.OscillationStep.ControlledStressType.Cole)
                {
                    stressCtrlScalar.SetValue((int)Oscillation.OscillationStep.ControlledStressType.Amplitude);
                }
                // The continuous flag is cleared on every step reaching this block, whatever its
                // previous value.
                pool[ARScalarIds.ARProcedureIsContinuous].SetValue(false);
            }

            // Without transient data acquisition, any acquisition mode other than NoTransientData
            // is reset to it and flagged. A step already in NoTransientData passes without a flag.
            if (!_instrument.Supports(InstrumentCapability.TransientDataAcquisition))
            {
                var acqModeScalar = pool[RheologyScalarIds.ProcedureOscAcqMode];
                if (acqModeScalar.GetInt() != (int)GeneralDataAcquireMode.NoTransientData)
                {
                    modification |= ProcedureIncompatibleReason.TransientDataCollection;
                    acqModeScalar.SetValue((int)GeneralDataAcquireMode.NoTransientData);
                }
            }
            return newStep;
        }
        /// <summary>
        /// Handles conditioning steps. The seven accessory codes are dropped on
        /// InstrumentType.Sys_MCR_CAP2 and InstrumentType.ARG2, and Options is dropped on ARG2. On
        /// ARG2 the Sample and Loading steps are kept but adjusted. Every other case, including
        /// Sample and Loading on other instrument types, falls through to an unchanged clone.
        /// </summary>
        private IProcedure CreateCompatibleConditioningStepForLowerTierInstrument(IProcedure step, InstrumentType instrumentType, ref ProcedureIncompatibleReason modification)
        {
            switch ((ConditioningCntrlType)step.RampType) //-V1016
            {
                case ConditioningCntrlType.Dielectric:
                case ConditioningCntrlType.HighVoltage:
                case ConditioningCntrlType.Magneto:
                case ConditioningCntrlType.Microscope:
                case ConditioningCntrlType.Humidity:
                case ConditioningCntrlType.InterfacialPump:
                case ConditioningCntrlType.Raman:
                    if (instrumentType == InstrumentType.Sys_MCR_CAP2 || instrumentType == InstrumentType.ARG2)
                    {
                        modification |= ProcedureIncompatibleReason.Accessory;
                        return null;
                    }
                    break;
                case ConditioningCntrlType.Options:
                    if (instrumentType == InstrumentType.ARG2)
                    {
                        modification |= ProcedureIncompatibleReason.ConditioningOptions;
                        return null;
                    }
                    break;
                case ConditioningCntrlType.Sample:
                    if (instrumentType == InstrumentType.ARG2)
                    {
                        var newStep = (IProcedure)step.Clone();
                        var pool = newStep.ScalarPool;
                        // The wait-for-normal-force option is switched off. The ConditioningSample
                        // flag is raised only when it had been on, so a step where it was already
                        // off returns without a flag.
                        if (instrumentType == InstrumentType.ARG2 && pool[ARScalarIds.ARProcedureWaitForNormalForceEnabled].GetBool())
                        {
                            pool[ARScalarIds.ARProcedureWaitForNormalForceEnabled].SetValue(false);
                            modification |= ProcedureIncompatibleReason.ConditioningSample;
                        }
                        return newStep;
                    }
                    break;
                case ConditioningCntrlType.Loading:
                    if (InstrumentType == InstrumentType.ARG2)
                    {
                        var newStep = (IProcedure)step.Clone();
                        var pool = newStep.ScalarPool;
                        newStep = (IProcedure)step.Clone();
                        pool = newStep.ScalarPool;
                        // An ExtensionOnly compression mode becomes CompressionAndExtension and
                        // raises the ConditioningLoading flag; any other mode is kept without a
                        // flag.
                        if (instrumentType == InstrumentType.ARG2 && pool[ARScalarIds.ArProcedureSampleCompressionMode].GetInt() == (int)ConditioningSampleLoadStep.CompressionType.ExtensionOnly)
                        {
                            pool[ARScalarIds.ArProcedureSampleCompressionMode].SetValue((int)ConditioningSampleLoadStep.CompressionType.CompressionAndExtension);
                            modification |= ProcedureIncompatibleReason.ConditioningLoading;
                        }
                        return newStep;
                    }
                    break;
            }
            return (IProcedure)step.Clone();
        }
        /// <summary>
        /// On InstrumentType.ARG2, stress growth and repeated creep steps are removed with their
        /// own flags. Every other step, and every step on other instrument types, is cloned
        /// unchanged.
        /// </summary>
        private IProcedure CreateCompatibleStepStepForLowerTierInstrumet(IProcedure step, InstrumentType instrumentType, ref ProcedureIncompatibleReason modification)
        {
            if ((instrumentType == InstrumentType.ARG2))
            {
                switch ((StepRampType)step.RampType)
                {
                    case StepRampType.StressGrowth:
                        modification |= ProcedureIncompatibleReason.StressGrowth;
                        return null;
                    case StepRampType.RepeatedCreep:
                        modification |= ProcedureIncompatibleReason.RepeatedCreep;
                        return null;
                }
            }
            return (IProcedure)step.Clone();
        }
        /// <summary>
        /// On InstrumentType.ARG2 every Other step is removed whatever its ramp code. On other
        /// types only the axial force ramp is removed, and only when axial testing is disabled.
        /// </summary>
        private IProcedure CreateCompatibleOtherStepForLowerTierInstrument(IProcedure step, InstrumentType instrumentType, ref ProcedureIncompatibleReason modification)
        {
            if (instrumentType == InstrumentType.ARG2)
            {
                modification |= ProcedureIncompatibleReason.Other;
                return null;
            }
            if (step.RampType == (int)OtherRampType.AxialForceRamp && !_instrument.AxialTestEnabled)
            {
                modification |= ProcedureIncompatibleReason.AxialTest;
                return null;
            }
            return (IProcedure)step.Clone();
        }

        /// <summary>
        /// Turns the flag union into a localized list with one line per set flag. The lines come in
        /// a fixed order that does not depend on the order in which steps were processed. A reason
        /// shared by several steps appears once; for AxialTest | Osp the axial line comes first,
        /// then the OSP line. With no flags the string is empty, though TryGetLoadableProcedure
        /// only calls this when at least one flag is set.
        /// </summary>
        private string CreateIncompatibleProcedureModificationText(ProcedureIncompatibleReason incompatibleReason)
        {
            StringBuilder builder = new StringBuilder();
            if ((incompatibleReason & ProcedureIncompatibleReason.ConditioningSample) != 0)
            {
                builder.AppendLine(Properties.Resources.LoadIncompatibleProcedure_ModifyConditioningSampleStep);
            }
            if ((incompatibleReason & ProcedureIncompatibleReason.ConditioningLoading) != 0)
            {
                builder.AppendLine(Properties.Resources.LoadIncompatibleProcedure_ModifyConditioningLoadingStep);
            }
            if ((incompatibleReason & ProcedureIncompatibleReason.ContinuousOscillationStrain) != 0)
            {
                builder.AppendLine(Properties.Resources.LoadIncompatibleProcedure_ModifyStrainControlType);
            }
            if ((incompatibleReason & ProcedureIncompatibleReason.ContinuousOscillationStress) != 0)
            {
                builder.AppendLine(Properties.Resources.LoadIncompatibleProcedure_ModifyStressControlType);
            }
            if ((incompatibleReason & ProcedureIncompatibleReason.TransientDataCollection) != 0)
            {
                builder.AppendLine(Properties.Resources.LoadIncompatibleProcedure_ModifyDataAcqMode);
            }
            if ((incompatibleReason & ProcedureIncompatibleReason.AxialTest) != 0)
            {
                builder.AppendLine(Properties.Resources.LoadIncompatibleProcedure_RemoveAxialStep);
            }
            if ((incompatibleReason & ProcedureIncompatibleReason.FastSampling) != 0)
            {
                builder.AppendLine(Properties.Resources.LoadIncompatibleProcedure_RemoveFastSamplingStep);
            }
            if ((incompatibleReason & ProcedureIncompatibleReason.ManualOcsillation) != 0)
            {
                builder.AppendLine(Properties.Resources.LoadIncompatibleProcedure_RemoveManualOscStep);
            }
            if ((incompatibleReason & ProcedureIncompatibleReason.StressGrowth) != 0)
            {
                builder.AppendLine(Properties.Resources.LoadIncompatibleProcedure_RemoveStressGrowthStep);
            }
            if ((incompatibleReason & ProcedureIncompatibleReason.RepeatedCreep) != 0)
            {
                builder.AppendLine(Properties.Resources.LoadIncompatibleProcedure_RemoveRepeatedCreepStep);
            }
            if ((incompatibleReason & ProcedureIncompatibleReason.Other) != 0)
            {
                builder.AppendLine(Properties.Resources.LoadIncompatibleProcedure_RemoveOtherStep);
            }
            if ((incompatibleReason & ProcedureIncompatibleReason.Accessory) != 0)
            {
                builder.AppendLine(Properties.Resources.LoadIncompatibleProcedure_RemoveAccessoryStep);
            }
            if ((incompatibleReason & ProcedureIncompatibleReason.Osp) != 0)
            {
                builder.AppendLine(Properties.Resources.LoadIncompatibleProcedure_RemoveOspStep);
            }
            if ((incompatibleReason & ProcedureIncompatibleReason.Powder) != 0)
            {
                builder.AppendLine(Properties.Resources.LoadIncompatibleProcedure_RemovePowderStep);
            }
            if ((incompatibleReason & ProcedureIncompatibleReason.ConditioningOptions) != 0)
            {
                builder.AppendLine(Properties.Resources.LoadIncompatibleProcedure_RemoveConditioningOptionsStep);
            }
            if ((incompatibleReason & ProcedureIncompatibleReason.Owch) != 0)
            {
                builder.AppendLine(Properties.Resources.LoadIncompatibleProcedure_RemoveOscillationFrequencyChirpStep);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Starts from a copy of FullProcedureList, so removals never touch the shared static list,
        /// and families come back in that list's order. Oscillation, Flow, Step, Conditioning and
        /// EndOfTest always remain. OrthogonalOsc is removed when the Osp capability is missing,
        /// express mode is on, or the OSP accessory reports NotConnected. Powder is removed unless
        /// a geometry is mounted whose type value lies between ShearCellPowder and
        /// CompressibilityPowder inclusive, which relies on those enum values bounding the powder
        /// geometries.
        /// </summary>
        public override List<ProcedureType> GetPermittedProcedureTypes()
        {
            //copy the reference list, do not modify it.
            var list = new List<ProcedureType>(FullProcedureList);
            
            //if there is no osp then dont show it on the list!
            if ((_instrument.Supports(InstrumentCapability.Osp) && ExpressMode == false) == false ||
                 _instrument.RequiredControl.OspAccessoryStatus == OspAccessoryStatus.NotConnected)
                list.Remove(ProcedureType.OrthogonalOsc);

            //if the type is not support - remove it
            if (_instrument.CurrentGeometry == null || ((int)_instrument.CurrentGeometry.Type > (int)GeometryType.CompressibilityPowder ||
                (int)_instrument.CurrentGeometry.Type < (int)GeometryType.ShearCellPowder))
                list.Remove(ProcedureType.Powder);

            if (_instrument.InstrumentType == InstrumentType.ARG2)  // On G2 Axial is at the low-end tier
                list.Remove(ProcedureType.Other);

            // Dielectric needs both the capability and a selected dielectric accessory whose
            // device is available; there is no includeAll override at this level.
            if (!_instrument.Supports(InstrumentCapability.Dielectric) || !IsDeviceAvailable(Accessories.ArAccessoryType.Dielectric))
                list.Remove(ProcedureType.Dielectric);

            return list;
        }

        /// <summary>
        /// Lists the ramp codes an editor may offer for one family, in the order they are added.
        /// Every candidate also goes through AddSubType, so a code appears only if the instrument
        /// reports it as supported. includeAll relaxes only the attached-hardware checks (accessory
        /// device available, OSP accessory connected, powder geometry mounted); capability and
        /// express-mode checks still apply. Example: with ExpressMode on, Oscillation yields at
        /// most Frequency, TemperatureRamp, TemperatureSweep, Time and Amplitude, plus
        /// FrequencyChirp with the Owch capability. A family with no case returns an empty list.
        /// </summary>
        public override List<int> GetPermittedSubTypes(ProcedureType type, bool includeAll = false)
        {
            //procedure can be removed based on device available as well as instrument contraints
            var list = new List<int>();
            switch (type)
            {
                case ProcedureType.Oscillation:
                    AddSubType(list, type, (int)OscillationRampType.Frequency);
                    AddSubType(list, type, (int)OscillationRampType.TemperatureRamp);
                    AddSubType(list, type, (int)OscillationRampType.TemperatureSweep);
                    AddSubType(list, type, (int)OscillationRampType.Time);
                    AddSubType(list, type, (int)OscillationRampType.Amplitude);
                    // Express mode withholds the two oscillation codes that IsAllowed rejects.
                    if (!ExpressMode)
                    {
                        AddSubType(list, type, (int)OscillationRampType.FastSamplingStep);
                        AddSubType(list, type, (int)OscillationRampType.Manual);
                    }
                    if (_instrument.Supports(InstrumentCapability.Owch))
                    {
                        AddSubType(list, type, (int)OscillationRampType.FrequencyChirp);
                    }
                    break;
                case ProcedureType.Flow:
                    AddSubType(list, type, (int)FlowRampType.Sweep);
                    AddSubType(list, type, (int)FlowRampType.PeakHold);
                    AddSubType(list, type, (int)FlowRampType.Ramp);
                    AddSubType(list, type, (int)FlowRampType.RampLoop);
                    AddSubType(list, type, (int)FlowRampType.TemperatureRamp);
                    break;
                case ProcedureType.Step:
                    AddSubType(list, type, (int)StepRampType.Creep);
                    AddSubType(list, type, (int)StepRampType.StressRelaxation);
                    AddSubType(list, type, (int)StepRampType.StressGrowth);
                    // Repeated creep is hidden in express mode, in line with IsAllowed.
                    if (!ExpressMode)
                        AddSubType(list, type, (int)StepRampType.RepeatedCreep);
                    AddSubType(list, type, (int)StepRampType.CreepRecovery);
                    break;
                case ProcedureType.Other:
                    // Axial and the TMA temperature ramps depend only on instrument settings and
                    // capabilities, so they are offered in express mode too. Extensional, event,
                    // dielectric and arbitrary wave steps are not.
                    if (_instrument.AxialTestEnabled)
                        AddSubType(list, type, (int)OtherRampType.AxialForceRamp);
                    if (!ExpressMode)
                    {
                        if (_instrument.SupportExtensional)
                            AddSubType(list, type, (int)OtherRampType.ExtensionalSampling);
                        AddSubType(list, type, (int)OtherRampType.Event);
                        // The two dielectric codes need the capability, plus either includeAll or
                        // an available dielectric device.
                        if (_instrument.Supports(InstrumentCapability.Dielectric) && (includeAll || IsDeviceAvailable(Accessories.ArAccessoryType.Dielectric)))
                        {
                            AddSubType(list, type, (int)OtherRampType.DETA);
                            AddSubType(list, type, (int)OtherRampType.DetaDma);
                        }
                        if (_instrument.Supports(InstrumentCapability.ArbitraryWave))
                        {
                            AddSubType(list, type, (int)OtherRampType.ArbitraryWave);
                        }
                    }
                    if (_instrument.Supports(InstrumentCapability.TmaSteps))
                    {
                        AddSubType(list, type, (int)OtherRampType.TemperatureRampIsoForce);
                        AddSubType(list, type, (int)OtherRampType.TemperatureRampIsoStrain);
                    }
                    break;
                case ProcedureType.Conditioning:
                    // Sample, Options and Loading are candidates in every mode. The repeat and
                    // accessory codes below are candidates only outside express mode, and each
                    // accessory code needs its capability and, unless includeAll is set, an
                    // available device.
                    AddSubType(list, type, (int)ConditioningCntrlType.Sample);
                    AddSubType(list, type, (int)ConditioningCntrlType.Options);
                    AddSubType(list, type, (int)ConditioningCntrlType.Loading);
                    if (!ExpressMode)
                    {
                        AddSubType(list, type, (int)ConditioningCntrlType.Repeat);
                        if (_instrument.Supports(InstrumentCapability.Dielectric) && (includeAll || IsDeviceAvailable(Accessories.ArAccessoryType.Dielectric)))
                        {
                            AddSubType(list, ProcedureType.Other, (int)ConditioningCntrlType.Dielectric);
                        }
                        if (_instrument.Supports(InstrumentCapability.ElectroRheology) && (includeAll || IsDeviceAvailable(Accessories.ArAccessoryType.ElectroRheology)))
                        {
                            AddSubType(list, ProcedureType.Other, (int)ConditioningCntrlType.HighVoltage);
                        }
                        if (_instrument.Supports(InstrumentCapability.MagnetoRheology) && (includeAll || IsDeviceAvailable(Accessories.ArAccessoryType.MagnetoRheology)))
                        {
                            AddSubType(list, ProcedureType.Other, (int)ConditioningCntrlType.Magneto);
                        }
                        if (_instrument.Supports(InstrumentCapability.Microscope) && (includeAll || IsDeviceAvailable(Accessories.ArAccessoryType.Microscope)))
                        {
                            AddSubType(list, ProcedureType.Other, (int)ConditioningCntrlType.Microscope);
                        }
                        if (_instrument.Supports(InstrumentCapability.Humidity) && (includeAll || IsDeviceAvailable(Accessories.ArAccessoryType.Humidity)))
                        {
                            AddSubType(list, ProcedureType.Other, (int)ConditioningCntrlType.Humidity);
                        }
                        if (_instrument.Supports(InstrumentCapability.InterfacialPump) && (includeAll || IsDeviceAvailable(Accessories.ArAccessoryType.InterfacialPump)))
                        {
                            AddSubType(list, ProcedureType.Other, (int)ConditioningCntrlType.InterfacialPump);
                        }
                        if (_instrument.Supports(InstrumentCapability.Raman) && (includeAll || IsDeviceAvailable(Accessories.ArAccessoryType.Raman)))
                        {
                            AddSubType(list, ProcedureType.Other, (int)ConditioningCntrlType.Raman);
                        }
                    }
                    // AutoTrim is offered only when all of these hold: the geometry is a
                    // cone-and-plate or parallel plate whose diameter equals exactly 0.025 (the 25
                    // mm size), the auto-trimmer is in the Up, Down or Off command state, and an
                    // oven is fitted. includeAll relaxes none of these.
                    RheologyGeometry currentGeometry = _instrument.CurrentGeometry;
                    var trimmerCommandState = _instrument.RequiredControl.AutoTrimmerCommandState;
                    if (((currentGeometry is ArConeAndPlate && ((ArConeAndPlate)currentGeometry).Diameter == 0.025) ||   //25mm auto trim
                        (currentGeometry is ArParallelPlate && ((ArParallelPlate)currentGeometry).Diameter == 0.025)) &&
                        (trimmerCommandState == AutoTrimmer.AutoTrimmer.CommandState.Up || trimmerCommandState == AutoTrimmer.AutoTrimmer.CommandState.Down || trimmerCommandState == AutoTrimmer.AutoTrimmer.CommandState.Off) &&
                        _instrument.OvenState != OvenState.NotFitted)
                    {
                        AddSubType(list, ProcedureType.Other, (int)ConditioningCntrlType.AutoTrim);
                    }
                    break;
                case ProcedureType.EndOfTest:
                    // Two end-of-test codes are candidates here, though Initialize registers a
                    // default procedure only for LastInstrument.
                    AddSubType(list, type, (int)EndOfTestType.LastInstrument);
                    AddSubType(list, type, (int)EndOfTestType.SampleEject);
                    break;
                case ProcedureType.OrthogonalOsc:
                    // OSP codes need the capability, a connected OSP accessory unless includeAll
                    // is set, and express mode off; otherwise this family's list is empty.
                    if (_instrument.Supports(InstrumentCapability.Osp) && (includeAll || _instrument.RequiredControl.OspAccessoryStatus != OspAccessoryStatus.NotConnected) && !ExpressMode)
                    {
                        AddSubType(list, type, (int)OrthogonalOscRampType.OSPFreqSwp);
                        AddSubType(list, type, (int)OrthogonalOscRampType.OSPTempRamp);
                        AddSubType(list, type, (int)OrthogonalOscRampType.OSPTempSwp);
                        AddSubType(list, type, (int)OrthogonalOscRampType.OSPStrnSwp);
                        AddSubType(list, type, (int)OrthogonalOscRampType.OSPTimeSwp);
                    }
                    break;
                case ProcedureType.Powder:
                    var geometry = _instrument.CurrentGeometry;
                    // Powder codes are offered when includeAll is set or GeometryArHelper classes
                    // the mounted geometry as a powder type; with no geometry the list is empty.
                    if (includeAll || (geometry != null && GeometryArHelper.IsPowderGeometry(geometry.Type)))
                    {
                        AddSubType(list, type, (int)PowderRampType.Flowability);
                        AddSubType(list, type, (int)PowderRampType.FlowConditioning);
                        AddSubType(list, type, (int)PowderRampType.Shear);
                        AddSubType(list, type, (int)PowderRampType.Consolidation);
                        AddSubType(list, type, (int)PowderRampType.WallFriction);
                        AddSubType(list, type, (int)PowderRampType.Compressibility);
                    }
                    break;
                case ProcedureType.Dielectric:
                    // The four dielectric codes have no accessory check here;
                    // GetPermittedProcedureTypes already hides the whole family when the
                    // dielectric device is unavailable.
                    AddSubType(list, type, (int)DielectricRampType.PeakHold);
                    AddSubType(list, type, (int)DielectricRampType.FrequencySweep);
                    AddSubType(list, type, (int)DielectricRampType.TimeSweep);
                    AddSubType(list, type, (int)DielectricRampType.Ramp);
                    break;
            }
            return list;
        }

        /// <summary>
        /// Tries the instrument-specific form name first and falls back to the generic "AR" name
        /// when that file is absent. For example, with instrument type ARG2 and table names Flow
        /// and Ramp, a missing "ARG2-Flow-Ramp.taf" gives "AR-Flow-Ramp.taf". The name has no
        /// folder, so File.Exists resolves it against the process's current directory. The fallback
        /// name is returned without an existence check of its own.
        /// </summary>
        public override string GetFormName(IProcedure procedure)
        {
            string path = GetFormName(procedure, _instrument.InstrumentType.ToString());
            if (!File.Exists(path))
            {
                path = GetFormName(procedure, "AR");
            }
            return path;
        }

        /// <summary>
        /// Builds the runnable step for a stored procedure. The procedure type is read inside a
        /// Transaction opened on the step, which is disposed before dispatch; the ramp code is read
        /// later by the family builders. offline is passed on to each builder, most of which then
        /// use constructors that do not take the instrument. A family without a case, such as
        /// NoType, or a ramp code a builder does not know yields null.
        /// </summary>
        public CommonStep.ProcedureStep CreateStepToRun(IProcedure step, bool offline = false)
        {
            CommonStep.ProcedureStep realStep = null;
            ProcedureType type;
            using (var trans = Transaction.On(step))
            {
                type = step.ProcedureType;
            }
            switch (type)
            {
                case ProcedureType.Oscillation:
                    realStep = CreateOscillationStepToRun(step, offline);
                    break;
                case ProcedureType.Step:
                    realStep = CreateStepStepToRun(step, offline);
                    break;
                case ProcedureType.Flow:
                    realStep = CreateFlowStepToRun(step, offline);
                    break;
                case ProcedureType.Other:
                    realStep = CreateOtherStepToRun(step, offline);
                    break;
                case ProcedureType.Conditioning:
                    realStep = CreateConditioningStepToRun(step, offline);
                    break;
                case ProcedureType.OrthogonalOsc:
                    realStep = CreateOrthogonalStepToRun(step, offline);
                    break;
                case ProcedureType.EndOfTest:
                    // End-of-test needs ramp code 0; the offline form omits the instrument.
                    if (step.RampType == 0)
                        realStep = offline ? new EndOfTestStep(step) : new EndOfTestStep(step, _instrument);
                    break;
                case ProcedureType.Powder:
                    realStep = CreatePowderStepToRun(step, offline);
                    break;
                case ProcedureType.Dielectric:
                    realStep = CreateDielectricStepToRun(step, offline);
                    break;
            }
            return realStep;
        }

        /// <summary>
        /// Each listed ramp code maps to the same class as in the static template version, but the
        /// step is built around the given procedure, and also around the instrument when online.
        /// The compatibility pass calls this with offline true only to read control and sampling
        /// settings. Plus codes and unknown codes return null.
        /// </summary>
        public CommonStep.ProcedureStep CreateOscillationStepToRun(IProcedure step, bool offline = false)
        {
            CommonStep.ProcedureStep realStep = null;
            OscillationRampType type = (OscillationRampType)step.RampType;
            if (offline)
            {
                switch (type)
                {
                    case OscillationRampType.Frequency:
                        realStep = new Oscillation.OscillationFrequencySweepStep(step);
                        break;
                    case OscillationRampType.Time:
                        realStep = new Oscillation.OscillationTimeSweepStep(step);
                        break;
                    case OscillationRampType.Amplitude:
                        realStep = new Oscillation.OscillationAmplitudeSweepStep(step);
                        break;
                    case OscillationRampType.TemperatureRamp:
                        realStep = new Oscillation.OscillationTemperatureRampStep(step);
                        break;
                    case OscillationRampType.TemperatureSweep:
                        realStep = new Oscillation.OscillationTemperatureSweepStep(step);
                        break;
                    case OscillationRampType.FastSamplingStep:
                        realStep = new Oscillation.OscillationFastSamplingStep(step);
                        break;
                    case OscillationRampType.Manual:
                        realStep = new Oscillation.OscillationManualStep(step);
                        break;
                    case OscillationRampType.FrequencyChirp:
                        realStep = new OwchStep(step);
                        break;
                }
            }
            else
            {
                switch (type)
                {
                    case OscillationRampType.Frequency:
                        realStep = new Oscillation.OscillationFrequencySweepStep(step, _instrument);
                        break;
                    case OscillationRampType.Time:
                        realStep = new Oscillation.OscillationTimeSweepStep(step, _instrument);
                        break;
                    case OscillationRampType.Amplitude:
                        realStep = new Oscillation.OscillationAmplitudeSweepStep(step, _instrument);
                        break;
                    case OscillationRampType.TemperatureRamp:
                        realStep = new Oscillation.OscillationTemperatureRampStep(step, _instrument);
                        break;
                    case OscillationRampType.TemperatureSweep:
                        realStep = new Oscillation.OscillationTemperatureSweepStep(step, _instrument);
                        break;
                    case OscillationRampType.FastSamplingStep:
                        realStep = new Oscillation.OscillationFastSamplingStep(step, _instrument);
                        break;
                    case OscillationRampType.Manual:
                        realStep = new Oscillation.OscillationManualStep(step, _instrument);
                        break;
                    case OscillationRampType.FrequencyChirp:
                        realStep = new OwchStep(step, _instrument);
                        break;
                }
            }
            return realStep;
        }
        /// <summary>
        /// Orthogonal counterpart with the same five OSP classes; offline and online differ only in
        /// whether the instrument is passed.
        /// </summary>
        public CommonStep.ProcedureStep CreateOrthogonalStepToRun(IProcedure step, bool offline = false)
        {
            CommonStep.ProcedureStep realStep = null;
            OrthogonalOscRampType type = (OrthogonalOscRampType)step.RampType;
            if (offline)
            {
                switch (type)
                {
                    case OrthogonalOscRampType.OSPFreqSwp:
                        realStep = new Orthogonal.OrthogonalFrequencySweepStep(step);
                        break;
                    case OrthogonalOscRampType.OSPStrnSwp:
                        realStep = new Orthogonal.OrthogonalAmplitudeSweepStep(step);
                        break;
                    case OrthogonalOscRampType.OSPTimeSwp:
                        realStep = new Orthogonal.OrthogonalTimeSweepStep(step);
                        break;
                    case OrthogonalOscRampType.OSPTempSwp:
                        realStep = new Orthogonal.OrthogonalTemperatureSweepStep(step);
                        break;
                    case OrthogonalOscRampType.OSPTempRamp:
                        realStep = new Orthogonal.OrthogonalTemperatureRampStep(step);
                        break;
                }
            }
            else
            {
                switch (type)
                {
                    case OrthogonalOscRampType.OSPFreqSwp:
                        realStep = new Orthogonal.OrthogonalFrequencySweepStep(step, _instrument);
                        break;
                    case OrthogonalOscRampType.OSPStrnSwp:
                        realStep = new Orthogonal.OrthogonalAmplitudeSweepStep(step, _instrument);
                        break;
                    case OrthogonalOscRampType.OSPTimeSwp:
                        realStep = new Orthogonal.OrthogonalTimeSweepStep(step, _instrument);
                        break;
                    case OrthogonalOscRampType.OSPTempSwp:
                        realStep = new Orthogonal.OrthogonalTemperatureSweepStep(step, _instrument);
                        break;
                    case OrthogonalOscRampType.OSPTempRamp:
                        realStep = new Orthogonal.OrthogonalTemperatureRampStep(step, _instrument);
                        break;
                }
            }
            return realStep;
        }

        /// <summary>
        /// Only the Ramp type has an offline constructor here. TemperatureRamp, Sweep, PeakHold and
        /// RampLoop are built with the instrument whatever offline says.
        /// </summary>
        public CommonStep.ProcedureStep CreateFlowStepToRun(IProcedure step, bool offline = false)
        {
            CommonStep.ProcedureStep realStep = null;
            FlowRampType type = (FlowRampType)step.RampType;
            switch (type)
            {
                case FlowRampType.Ramp:
                    if (offline)
                    {
                        realStep = new Flow.FlowRampStep(step);
                    }
                    else
                    {
                        realStep = new Flow.FlowRampStep(step, _instrument);
                    }
                    break;
                case FlowRampType.TemperatureRamp:
                    realStep = new Flow.FlowTemperatureRampStep(step, _instrument);
                    break;
                case FlowRampType.Sweep:
                    realStep = new Flow.FlowSweepStep(step, _instrument);
                    break;
                case FlowRampType.PeakHold:
                    realStep = new Flow.FlowPeakHoldStep(step, _instrument);
                    break;
                case FlowRampType.RampLoop:
                    realStep = new Flow.FlowRampLoopStep(step, _instrument);
                    break;
            }
            return realStep;
        }

        /// <summary>
        /// Both branches pass the instrument to every constructor, so for this family the offline
        /// flag does not change the result.
        /// </summary>
        public CommonStep.ProcedureStep CreateOtherStepToRun(IProcedure step, bool offline = false)
        {
            CommonStep.ProcedureStep realStep = null;
            OtherRampType type = (OtherRampType)step.RampType;
            if (offline)
            {
                switch (type)
                {
                    case OtherRampType.AxialForceRamp:
                        realStep = new OtherSteps.AxialStep(step, _instrument);
                        break;
                    case OtherRampType.ExtensionalSampling:
                        realStep = new OtherSteps.ExtensionalStep(step, _instrument);
                        break;
                    case OtherRampType.Event:
                        realStep = new OtherSteps.EventStep(step, _instrument);
                        break;
                    case OtherRampType.DETA:
                        realStep = new OtherSteps.DielectricStep(step, _instrument);
                        break;
                    case OtherRampType.DetaDma:
                        realStep = new OtherSteps.DielectricDmaStep(step, _instrument);
                        break;
                    case OtherRampType.TemperatureRampIsoForce:
                        realStep = new OtherSteps.TemperatureRampIsoForceStep(step, _instrument);
                        break;
                    case OtherRampType.TemperatureRampIsoStrain:
                        realStep = new OtherSteps.TemperatureRampIsoStrainStep(step, _instrument);
                        break;
                    case OtherRampType.ArbitraryWave:
                        realStep = new OtherSteps.ArbitraryWaveStep(step, _instrument);
                        break;
                }
            }
            else
            {
                switch (type)
                {
                    case OtherRampType.AxialForceRamp:
                        realStep = new OtherSteps.AxialStep(step, _instrument);
                        break;
                    case OtherRampType.ExtensionalSampling:
                        realStep = new OtherSteps.ExtensionalStep(step, _instrument);
                        break;
                    case OtherRampType.Event:
                        realStep = new OtherSteps.EventStep(step, _instrument);
                        break;
                    case OtherRampType.DETA:
                        realStep = new OtherSteps.DielectricStep(step, _instrument);
                        break;
                    case OtherRampType.DetaDma:
                        realStep = new OtherSteps.DielectricDmaStep(step, _instrument);
                        break;
                    case OtherRampType.TemperatureRampIsoForce:
                        realStep = new OtherSteps.TemperatureRampIsoForceStep(step, _instrument);
                        break;
                    case OtherRampType.TemperatureRampIsoStrain:
                        realStep = new OtherSteps.TemperatureRampIsoStrainStep(step, _instrument);
                        break;
                    case OtherRampType.ArbitraryWave:
                        realStep = new OtherSteps.ArbitraryWaveStep(step, _instrument);
                        break;
                }
            }
            return realStep;
        }
        /// <summary>
        /// Creep-family builder; PlusCreep, PlusCreepRecovery and unknown codes give null in both
        /// modes.
        /// </summary>
        public CommonStep.ProcedureStep CreateStepStepToRun(IProcedure step, bool offline = false)
        {
            CommonStep.ProcedureStep realStep = null;
            StepRampType type = (StepRampType)step.RampType;
            if (offline)
            {
                switch (type)
                {
                    case StepRampType.Creep:
                        realStep = new Creep.CreepStep(step);
                        break;
                    case StepRampType.StressRelaxation:
                        realStep = new Creep.StressRelaxationStep(step);
                        break;
                    case StepRampType.StressGrowth:
                        realStep = new Creep.StressGrowthStep(step);
                        break;
                    case StepRampType.RepeatedCreep:
                        realStep = new Creep.RepeatedCreepStep(step);
                        break;
                    case StepRampType.CreepRecovery:
                        realStep = new Creep.CreepRecoveryStep(step);
                        break;
                }
            }
            else
            {
                switch (type)
                {
                    case StepRampType.Creep:
                        realStep = new Creep.CreepStep(step, _instrument);
                        break;
                    case StepRampType.StressRelaxation:
                        realStep = new Creep.StressRelaxationStep(step, _instrument);
                        break;
                    case StepRampType.StressGrowth:
                        realStep = new Creep.StressGrowthStep(step, _instrument);
                        break;
                    case StepRampType.RepeatedCreep:
                        realStep = new Creep.RepeatedCreepStep(step, _instrument);
                        break;
                    case StepRampType.CreepRecovery:
                        realStep = new Creep.CreepRecoveryStep(step, _instrument);
                        break;
                }
            }
            return realStep;
        }
        /// <summary>
        /// Builds the conditioning step for the thirteen codes the static version knows. AutoTrim
        /// returns at once instead of leaving the switch, which has the same effect. The retired
        /// codes listed in the offline branch, and all unlisted codes, give null.
        /// </summary>
        public CommonStep.ProcedureStep CreateConditioningStepToRun(IProcedure step, bool offline = false)
        {
            CommonStep.ProcedureStep realStep = null;

            ConditioningCntrlType type = (ConditioningCntrlType)step.RampType;
            if (offline)
            {
                switch (type)
                {
                    case ConditioningCntrlType.EndOfTest:
                        realStep = new EndOfTestStep(step);
                        break;
                    case ConditioningCntrlType.Sample:
                        realStep = new ConditioningSampleStep(step);
                        break;
                    case ConditioningCntrlType.Options:
                        realStep = new ConditioningOptionsStep(step);
                        break;
                    case ConditioningCntrlType.Dielectric:
                        realStep = new ConditioningDielectricStep(step);
                        break;
                    case ConditioningCntrlType.HighVoltage:
                        realStep = new ConditioningElectroRheologyStep(step);
                        break;
                    case ConditioningCntrlType.Magneto:
                        realStep = new ConditioningMagnetoRheologyStep(step);
                        break;
                    case ConditioningCntrlType.Microscope:
                        realStep = new ConditioningMicroscopeStep(step);
                        break;
                    case ConditioningCntrlType.Humidity:
                        realStep = new ConditioningHumidityStep(step);
                        break;
                    case ConditioningCntrlType.InterfacialPump:
                        realStep = new ConditioningInterfacialPumpStep(step);
                        break;
                    case ConditioningCntrlType.Loading:
                        realStep = new ConditioningSampleLoadStep(step);
                        break;
                    case ConditioningCntrlType.Raman:
                        realStep = new ConditioningRamanStep(step);
                        break;
                    case ConditioningCntrlType.Repeat:
                        realStep = new ConditioningRepeatStep(step);
                        break;
                    case ConditioningCntrlType.AutoTrim:
                        return new ConditioningAutoTrimStep(step);
                    case ConditioningCntrlType.ConditioningNone:
                    case ConditioningCntrlType.ConditioningTemperatureSettle:
                    case ConditioningCntrlType.ConditioningDeprecated:
                    case ConditioningCntrlType.ConditioningNitrogen:
                    case ConditioningCntrlType.ConditioningWet:
                    case ConditioningCntrlType.ConditioningMicroscopeWet:
                    case ConditioningCntrlType.ConditioningTouchSensitiveOverride:
                        break;
                }
            }
            else
            {
                switch (type)
                {
                    case ConditioningCntrlType.EndOfTest:
                        realStep = new EndOfTestStep(step, _instrument);
                        break;
                    case ConditioningCntrlType.Sample:
                        realStep = new ConditioningSampleStep(step, _instrument);
                        break;
                    case ConditioningCntrlType.Options:
                        realStep = new ConditioningOptionsStep(step, _instrument);
                        break;
                    case ConditioningCntrlType.Dielectric:
                        realStep = new ConditioningDielectricStep(step, _instrument);
                        break;
                    case ConditioningCntrlType.HighVoltage:
                        realStep = new ConditioningElectroRheologyStep(step, _instrument);
                        break;
                    case ConditioningCntrlType.Magneto:
                        realStep = new ConditioningMagnetoRheologyStep(step, _instrument);
                        break;
                    case ConditioningCntrlType.Microscope:
                        realStep = new ConditioningMicroscopeStep(step, _instrument);
                        break;
                    case ConditioningCntrlType.Humidity:
                        realStep = new ConditioningHumidityStep(step, _instrument);
                        break;
                    case ConditioningCntrlType.InterfacialPump:
                        realStep = new ConditioningInterfacialPumpStep(step, _instrument);
                        break;
                    case ConditioningCntrlType.Loading:
                        realStep = new ConditioningSampleLoadStep(step, _instrument);
                        break;
                    case ConditioningCntrlType.Raman:
                        realStep = new ConditioningRamanStep(step, _instrument);
                        break;
                    case ConditioningCntrlType.Repeat:
                        realStep = new ConditioningRepeatStep(step, _instrument);
                        break;
                    case ConditioningCntrlType.AutoTrim:
                        return new ConditioningAutoTrimStep(step, _instrument);
                }
            }
            return realStep;
        }

        /// <summary>
        /// Powder steps are built only for FlowStep, ConditioningSampleLoad and ShearStep offline,
        /// plus Consolidation and Compressibility online; every other code gives null. That
        /// includes the four compound codes reported by IsCompondStep, which DecomposeStep instead
        /// turns into lists of generated procedures.
        /// </summary>
        public CommonStep.ProcedureStep CreatePowderStepToRun(IProcedure step, bool offline = false)
        {
            var ramp = (PowderRampType)step.RampType;
            if (offline)
            {
                switch (ramp)
                {
                    case PowderRampType.FlowStep:
                        return new PowderFlowStep(step);
                    case PowderRampType.ConditioningSampleLoad:
                        return new PowderConditioningSampleLoadStep(step);
                    case PowderRampType.ShearStep:
                        return new PowderShearStep(step);
                }
            }
            else
            {
                switch (ramp)
                {
                    case PowderRampType.FlowStep:
                        return new PowderFlowStep(step, _instrument);
                    case PowderRampType.ConditioningSampleLoad:
                        return new PowderConditioningSampleLoadStep(step, _instrument);
                    case PowderRampType.ShearStep:
                        return new PowderShearStep(step, _instrument);
                    case PowderRampType.Consolidation:
                        return new PowderConsolidationStep(step, _instrument);
                    case PowderRampType.Compressibility:
                        return new PowderCompressibilityStep(step, _instrument);
                }
            }

            return null;
        }

        /// <summary>
        /// PeakHold, FrequencySweep, TimeSweep and Ramp each map to a dielectric flow step class,
        /// with the instrument attached only when online; other codes give null.
        /// </summary>
        private CommonStep.ProcedureStep CreateDielectricStepToRun(IProcedure step, bool offline)
        {
            var ramp = (DielectricRampType)step.RampType;
            if (offline)
            {
                switch (ramp)
                {
                    case DielectricRampType.PeakHold:
                        return new DielectricFlowPeakHoldStep(step);
                    case DielectricRampType.FrequencySweep:
                        return new DielectricFlowSweepStep(step);
                    case DielectricRampType.TimeSweep:
                        return new DielectricFlowTransientStep(step);
                    case DielectricRampType.Ramp:
                        return new DielectricFlowRampStep(step);
                }
            }
            else
            {
                switch (ramp)
                {
                    case DielectricRampType.PeakHold:
                        return new DielectricFlowPeakHoldStep(step, _instrument);
                    case DielectricRampType.FrequencySweep:
                        return new DielectricFlowSweepStep(step, _instrument);
                    case DielectricRampType.TimeSweep:
                        return new DielectricFlowTransientStep(step, _instrument);
                    case DielectricRampType.Ramp:
                        return new DielectricFlowRampStep(step, _instrument);
                }
            }

            return null;
        }

        /// <summary>
        /// Bare dielectric template used by AddDielectricProcedure. It has the same mapping as the
        /// instance builder and returns null for unknown codes.
        /// </summary>
        public static CommonStep.ProcedureStep CreateDielectricStepToRun(int dielectricRampType)
        {
            var ramp = (DielectricRampType) dielectricRampType;
            switch (ramp)
            {
                case DielectricRampType.PeakHold:
                    return new DielectricFlowPeakHoldStep();
                case DielectricRampType.FrequencySweep:
                    return new DielectricFlowSweepStep();
                case DielectricRampType.TimeSweep:
                    return new DielectricFlowTransientStep();
                case DielectricRampType.Ramp:
                    return new DielectricFlowRampStep();
            }
            return null;
        }

        /// <summary>
        /// Checks for the instrument-specific form under filePath and then language, joined with
        /// Path.Combine; for example, folder "Forms" and language "en" lead to Forms\en\ plus the
        /// name. The combined path is used only for that check. The returned value is the bare file
        /// name: the instrument-specific one when found there, otherwise the generic "AR" one.
        /// </summary>
        public string GetFormName(IProcedure procedure, string filePath, string language)
        {
            string path = GetFormName(procedure, _instrument.InstrumentType.ToString());
            string completePath = Path.Combine(Path.Combine(filePath, language), path);
            if (!File.Exists(completePath))
            {
                path = GetFormName(procedure, "AR");
            }
            return path;
        }

        /// <summary>
        /// Registers the default procedures family by family in a fixed order, which is also their
        /// order in procs. Every Add* call except the dielectric ones first asks the instrument
        /// whether the ramp type is supported and skips it otherwise. Display names come from
        /// localized resources. The flow temperature ramp reuses the oscillation temperature ramp
        /// name, and only the LastInstrument end-of-test is registered.
        /// </summary>
        protected void Initialize()
        {
            //Oscillation
            AddOscillationProcedure(OscillationRampType.Frequency, Properties.Resources.DefaultFrequencySweepName);
            AddOscillationProcedure(OscillationRampType.Time, Properties.Resources.DefaultTimeSweepName);
            AddOscillationProcedure(OscillationRampType.Amplitude, Properties.Resources.DefaultAmplitudeSweepName);
            AddOscillationProcedure(OscillationRampType.TemperatureRamp, Properties.Resources.DefaultTemperatureRampName);
            AddOscillationProcedure(OscillationRampType.TemperatureSweep, Properties.Resources.DefaultTemperatureSweepName);
            AddOscillationProcedure(OscillationRampType.FastSamplingStep, Properties.Resources.DefaultFastOscillationStepName);
            AddOscillationProcedure(OscillationRampType.Manual, Properties.Resources.DefaultManualOscillationStepName);
            AddOscillationProcedure(OscillationRampType.FrequencyChirp, Properties.Resources.DefaultOwchStepName);

            //Step
            AddStepProcedure(StepRampType.Creep, Properties.Resources.DefaultCreepStepName);
            AddStepProcedure(StepRampType.StressRelaxation, Properties.Resources.DefaultStressRelaxationStepName);
            AddStepProcedure(StepRampType.StressGrowth, Properties.Resources.DefaultStressGrowthStepName);
            AddStepProcedure(StepRampType.RepeatedCreep, Properties.Resources.DefaultRepeatedCreepStepName);
            AddStepProcedure(StepRampType.CreepRecovery, Properties.Resources.DefaultCreepRecoveryStepName);

            //Conditioning
            AddConditioningProcedure(ConditioningCntrlType.Sample, Properties.Resources.DefaultConditioningSampleStepName);
            AddConditioningProcedure(ConditioningCntrlType.Loading, Properties.Resources.DefaultConditioningSampleLoadStepName);
            AddConditioningProcedure(ConditioningCntrlType.Options, Properties.Resources.DefaultConditioningOptionsStepName);
            AddConditioningProcedure(ConditioningCntrlType.Dielectric, Properties.Resources.DefaultConditioningDielectricStepName);
            AddConditioningProcedure(ConditioningCntrlType.HighVoltage, Properties.Resources.DefaultConditioningElectroRheologyStepName);
            AddConditioningProcedure(ConditioningCntrlType.Magneto, Properties.Resources.DefaultConditioningMagnetoRheologyStepName);
            AddConditioningProcedure(ConditioningCntrlType.Microscope, Properties.Resources.DefaultConditioningMicroscopeStepName);
            AddConditioningProcedure(ConditioningCntrlType.Humidity, Properties.Resources.DefaultConditioningHumidityStepName);
            AddConditioningProcedure(ConditioningCntrlType.InterfacialPump, Properties.Resources.DefaultConditioningInterfacialPumpStepName);
            AddConditioningProcedure(ConditioningCntrlType.Raman, Properties.Resources.DefaultRamanStepName);
            AddConditioningProcedure(ConditioningCntrlType.Repeat, Properties.Resources.DefaultRepeatStepName);
            AddConditioningProcedure(ConditioningCntrlType.AutoTrim, Properties.Resources.DefaultAutoTrimStepName);

            //Flow
            AddFlowProcedure(FlowRampType.Ramp, Properties.Resources.DefaultFlowRampName);
            AddFlowProcedure(FlowRampType.TemperatureRamp, Properties.Resources.DefaultTemperatureRampName);
            AddFlowProcedure(FlowRampType.Sweep, Properties.Resources.DefaultFlowSweepName);
            AddFlowProcedure(FlowRampType.PeakHold, Properties.Resources.DefaultFlowPeakHoldName);
            AddFlowProcedure(FlowRampType.RampLoop, Properties.Resources.DefaultFlowRampLoopName);

            //Other
            AddOtherProcedure(OtherRampType.AxialForceRamp, Properties.Resources.DefaultAxialStepName);
            AddOtherProcedure(OtherRampType.ExtensionalSampling, Properties.Resources.DefaultExtensionalStepName);
            AddOtherProcedure(OtherRampType.Event, Properties.Resources.DefaultEventStepName);
            AddOtherProcedure(OtherRampType.DETA, Properties.Resources.DefaultDielectricStepName);
            AddOtherProcedure(OtherRampType.DetaDma, Properties.Resources.DefaultDielectricDmaStepName);
            AddOtherProcedure(OtherRampType.TemperatureRampIsoForce, Properties.Resources.DefaultTemperatureRampIsoForceStepName);
            AddOtherProcedure(OtherRampType.TemperatureRampIsoStrain, Properties.Resources.DefaultTemperatureRampIsoStrainStepName);
            AddOtherProcedure(OtherRampType.ArbitraryWave, Properties.Resources.DefaultArbitraryWaveStepName);

            //EndOfTest
            AddEndOfTestProcedure(EndOfTestType.LastInstrument, Properties.Resources.Instrument);

            //Orthogonal
            AddOrthogonalProcedure(OrthogonalOscRampType.OSPTempRamp, Properties.Resources.DefaultOrthoTempRampName);
            AddOrthogonalProcedure(OrthogonalOscRampType.OSPFreqSwp, Properties.Resources.DefaultOrthoFreqSweepName);
            AddOrthogonalProcedure(OrthogonalOscRampType.OSPStrnSwp, Properties.Resources.DefaultOrthoStrainSweepName);
            AddOrthogonalProcedure(OrthogonalOscRampType.OSPTimeSwp, Properties.Resources.DefaultOrthoTimeSweepName);
            AddOrthogonalProcedure(OrthogonalOscRampType.OSPTempSwp, Properties.Resources.DefaultOrthoTempSweepName);

            //Powder
            AddPowderProcedure(PowderRampType.Flowability, Properties.Resources.DefaultPowderFlowabilityName);
            AddPowderProcedure(PowderRampType.FlowConditioning, Properties.Resources.DefaultPowderFlowConditioningName);
            AddPowderProcedure(PowderRampType.Shear, Properties.Resources.DefaultPowderShearName);
            AddPowderProcedure(PowderRampType.Consolidation, Properties.Resources.DefaultPowderConsolidationName);
            AddPowderProcedure(PowderRampType.WallFriction, Properties.Resources.DefaultPowderWallFrictionName);
            AddPowderProcedure(PowderRampType.Compressibility, Properties.Resources.DefaultPowderCompressibilityName);

            //Dielectric - DEN-8099
            AddDielectricProcedure(DielectricRampType.PeakHold, Properties.Resources.DefaultFlowPeakHoldName);
            AddDielectricProcedure(DielectricRampType.FrequencySweep, Properties.Resources.DefaultSweepName);
            AddDielectricProcedure(DielectricRampType.TimeSweep, Properties.Resources.DefaultTransientStepName);
            AddDielectricProcedure(DielectricRampType.Ramp, Properties.Resources.DefaultFlowRampName);
        }

        /// <summary>
        /// Appends the fast-sampling oscillation default through the same path Initialize uses,
        /// including the support check; it removes nothing already in procs.
        /// </summary>
        public override void LoadInstKeyProcedureReference()
        {
            AddOscillationProcedure(OscillationRampType.FastSamplingStep, Properties.Resources.DefaultFastOscillationStepName);
        }

        /// <summary>
        /// Registers one dielectric default. Unlike the other Add* methods it has no support check,
        /// so all four dielectric ramp types are always registered. The bare step seeds the
        /// scalars, and the procedure is appended. Then the generic and instrument-specific
        /// standard resources are overlaid, followed by the express ones.
        /// </summary>
        private void AddDielectricProcedure(DielectricRampType rampType, string name)
        {
            var proc = new Procedure
            {
                Name = name,
                InstrumentType = _instrument.InstrumentType,
                ProcedureType = ProcedureType.Dielectric,
                RampType = (int) rampType
            };

            var step = CreateDielectricStepToRun((int) rampType);
            CheckParameter.ForNull(step, "Failed to create other step to initialize procedure");
            if (step != null)
            {
                step.InitializeParameters(proc, _instrument);
            }
            procs.Add(proc);
            // Resource order matters, because each load overwrites only the scalars it names.
            // Express values therefore win over standard values, and within each pair the
            // instrument-specific file wins over the generic AR file.
            LoadFromResources(proc, GetProcedureXmlFileName(ProcedureType.Dielectric, rampType.ToString()));
            LoadFromResources(proc, GetExpressProcedureXmlFileName(ProcedureType.Dielectric, rampType.ToString()));
        }

        /// <summary>
        /// Powder defaults are seeded not from a bare step but per type. Flowability,
        /// FlowConditioning, Shear and WallFriction use a generator's InitializeProcedure, while
        /// Consolidation and Compressibility use their step's InitializeProcedureParameters with
        /// the instrument. Only types the instrument supports are registered, and then standard and
        /// express resources are overlaid.
        /// </summary>
        private void AddPowderProcedure(PowderRampType testType, string name)
        {
            if (_instrument.CheckIfSupportsTestType(ProcedureType.Powder, (int)testType))
            {
                var proc = new Procedure
                {
                    Name = name,
                    InstrumentType = _instrument.InstrumentType,
                    ProcedureType = ProcedureType.Powder,
                    RampType = (int)testType
                };

                switch (testType)
                {
                    case PowderRampType.Flowability:
                        PowderFlowabilityStepGenerator.InitializeProcedure(proc);
                        break;
                    case PowderRampType.FlowConditioning:
                        PowderFlowConditioningStepGenerator.InitializeProcedure(proc);
                        break;
                    case PowderRampType.Shear:
                        PowderShearStepGenerator.InitializeProcedure(proc);
                        break;
                    case PowderRampType.Consolidation:
                        PowderConsolidationStep.InitializeProcedureParameters(proc, _instrument);
                        break;
                    case PowderRampType.WallFriction:
                        PowderWallFrictionStepGenerator.InitializeProcedure(proc);
                        break;
                    case PowderRampType.Compressibility:
                        PowderCompressibilityStep.InitializeProcedureParameters(proc, _instrument);
                        break;
                }
                
                procs.Add(proc);
                LoadFromResources(proc, GetProcedureXmlFileName(ProcedureType.Powder, testType.ToString()));
                LoadFromResources(proc, GetExpressProcedureXmlFileName(ProcedureType.Powder, testType.ToString()));
            }
        }

        /// <summary>
        /// The end-of-test default is seeded from an InstrumentEndOfTestStep, and only the standard
        /// resource pair is loaded, with no express overlay.
        /// </summary>
        private void AddEndOfTestProcedure(EndOfTestType testType, string name)
        {
            if (_instrument.CheckIfSupportsTestType(ProcedureType.EndOfTest, (int)testType))
            {
                var proc = new Procedure
                {
                    Name = name,
                    InstrumentType = _instrument.InstrumentType,
                    ProcedureType = ProcedureType.EndOfTest,
                    RampType = (int)testType
                };

                var step = new InstrumentEndOfTestStep();
                CheckParameter.ForNull(step, "Failed to create End of Test step to initialize procedure");
                if (step != null)
                {
                    step.InitializeParameters(proc, _instrument);
                }
                procs.Add(proc);
                LoadFromResources(proc, GetProcedureXmlFileName(ProcedureType.EndOfTest, testType.ToString()));
            }
        }

        /// <summary>
        /// The pattern the other Add* methods follow: check support, then create a Procedure tagged
        /// with instrument type, family and ramp code. Next, seed its scalars from a bare step,
        /// append it to procs, and overlay the resources. For Frequency the resource suffixes are
        /// "-Oscillation-Frequency.xml" and "-Oscillation-Frequency-express.xml".
        /// </summary>
        protected void AddOscillationProcedure(OscillationRampType rampType, string name)
        {
            if (_instrument.CheckIfSupportsTestType(ProcedureType.Oscillation, (int)rampType))
            {
                var proc = new Procedure
                {
                    Name = name,
                    InstrumentType = _instrument.InstrumentType,
                    ProcedureType = ProcedureType.Oscillation,
                    RampType = (int)rampType
                };

                var step = CreateOscillationStepToRun((int)rampType);
                CheckParameter.ForNull(step, "Failed to create oscillation step to initialize procedure");
                if (step != null)
                {
                    step.InitializeParameters(proc, _instrument);
                }
                procs.Add(proc);
                LoadFromResources(proc, GetProcedureXmlFileName(ProcedureType.Oscillation, rampType.ToString()));
                LoadFromResources(proc, GetExpressProcedureXmlFileName(ProcedureType.Oscillation, rampType.ToString()));
            }
        }

        /// <summary>
        /// Same pattern for the creep family. Here the template step is disposed once it has seeded
        /// the parameters; the other Add* methods do not dispose theirs.
        /// </summary>
        protected void AddStepProcedure(StepRampType rampType, string name)
        {
            if (_instrument.CheckIfSupportsTestType(ProcedureType.Step, (int)rampType))
            {
                var proc = new Procedure
                {
                    Name = name,
                    InstrumentType = _instrument.InstrumentType,
                    ProcedureType = ProcedureType.Step,
                    RampType = (int)rampType
                };

                var step = CreateStepStepToRun((int)rampType);
                CheckParameter.ForNull(step, "Failed to create step (transient) step to initialize procedure");
                if (step != null)
                {
                    step.InitializeParameters(proc, _instrument);
                    step.Dispose();
                }
                procs.Add(proc);
                LoadFromResources(proc, GetProcedureXmlFileName(ProcedureType.Step, rampType.ToString()));
                LoadFromResources(proc, GetExpressProcedureXmlFileName(ProcedureType.Step, rampType.ToString()));
            }
        }

        /// <summary>
        /// Flow defaults, following the oscillation pattern with both standard and express
        /// overlays.
        /// </summary>
        protected void AddFlowProcedure(FlowRampType rampType, string name)
        {
            if (_instrument.CheckIfSupportsTestType(ProcedureType.Flow, (int)rampType))
            {
                var proc = new Procedure
                {
                    Name = name,
                    InstrumentType = _instrument.InstrumentType,
                    ProcedureType = ProcedureType.Flow,
                    RampType = (int)rampType
                };

                var step = CreateFlowStepToRun((int)rampType);
                CheckParameter.ForNull(step, "Failed to create flow step to initialize procedure");
                if (step != null)
                {
                    step.InitializeParameters(proc, _instrument);
                }
                procs.Add(proc);
                LoadFromResources(proc, GetProcedureXmlFileName(ProcedureType.Flow, rampType.ToString()));
                LoadFromResources(proc, GetExpressProcedureXmlFileName(ProcedureType.Flow, rampType.ToString()));
            }
        }

        /// <summary>
        /// Other-family defaults, following the same pattern with standard and express overlays.
        /// </summary>
        protected void AddOtherProcedure(OtherRampType rampType, string name)
        {
            if (_instrument.CheckIfSupportsTestType(ProcedureType.Other, (int)rampType))
            {
                var proc = new Procedure
                {
                    Name = name,
                    InstrumentType = _instrument.InstrumentType,
                    ProcedureType = ProcedureType.Other,
                    RampType = (int)rampType
                };

                var step = CreateOtherStepToRun((int)rampType);
                CheckParameter.ForNull(step, "Failed to create other step to initialize procedure");
                if (step != null)
                {
                    step.InitializeParameters(proc, _instrument);
                }
                procs.Add(proc);
                LoadFromResources(proc, GetProcedureXmlFileName(ProcedureType.Other, rampType.ToString()));
                LoadFromResources(proc, GetExpressProcedureXmlFileName(ProcedureType.Other, rampType.ToString()));
            }
        }

        /// <summary>
        /// Orthogonal defaults follow the same pattern but have no null-argument check and load
        /// only the standard resources. LoadExpressFromResource likewise has no orthogonal case.
        /// </summary>
        protected void AddOrthogonalProcedure(OrthogonalOscRampType rampType, string name)
        {
            if (_instrument.CheckIfSupportsTestType(ProcedureType.OrthogonalOsc, (int)rampType))
            {
                var proc = new Procedure
                {
                    Name = name,
                    InstrumentType = _instrument.InstrumentType,
                    ProcedureType = ProcedureType.OrthogonalOsc,
                    RampType = (int)rampType
                };

                var step = CreateOrthogonalStepToRun((int)rampType);
                if (step != null)
                {
                    step.InitializeParameters(proc, _instrument);
                }
                procs.Add(proc);
                LoadFromResources(proc, GetProcedureXmlFileName(ProcedureType.OrthogonalOsc, rampType.ToString()));
            }
        }

        /// <summary>
        /// Conditioning defaults; Initialize passes only codes that have a template class, so the
        /// retired codes never reach here from it.
        /// </summary>
        protected void AddConditioningProcedure(ConditioningCntrlType rampType, string name)
        {
            if (_instrument.CheckIfSupportsTestType(ProcedureType.Conditioning, (int)rampType))
            {
                var proc = new Procedure
                {
                    Name = name,
                    InstrumentType = _instrument.InstrumentType,
                    ProcedureType = ProcedureType.Conditioning,
                    RampType = (int)rampType
                };

                var step = CreateConditioningStepToRun((int)rampType);
                CheckParameter.ForNull(step, "Failed to create oscillation step to initialize procedure");
                if (step != null)
                {
                    step.InitializeParameters(proc, _instrument);
                }
                procs.Add(proc);
                LoadFromResources(proc, GetProcedureXmlFileName(ProcedureType.Conditioning, rampType.ToString()));
                LoadFromResources(proc, GetExpressProcedureXmlFileName(ProcedureType.Conditioning, rampType.ToString()));
            }
        }


        /// <summary>
        /// Empty container procedure tagged through the InstrumentType property, so it carries
        /// Sys_AR if no instrument is stored.
        /// </summary>
        protected override IProcedure CreateContainer()
        {
            return new Procedure
            {
                InstrumentType = InstrumentType
            };
        }

        /// <summary>
        /// Returns a one-element list holding the default first step. It first retries the last
        /// used family and ramp code. When that gives null, it switches the shared lastProcType and
        /// lastRampType to Oscillation and the user's preferred ramp, so later calls also start
        /// from that choice.
        /// </summary>
        protected override List<IProcedure> CreateDefaultSteps()
        {
            List<IProcedure> steps = new List<IProcedure>();

            IProcedure defaultStep = CreateProcedure(_instrument.InstrumentType, lastProcType, lastRampType, true);
            CheckParameter.ForNull(defaultStep, "default Procedure is not loading");

            if (defaultStep == null)
            {
                lastProcType = ProcedureType.Oscillation;
                // The preference is read from section "ArProcedureFactory" under key "RampType";
                // when nothing is stored, the integer value of TemperatureRamp is used.
                lastRampType = (int)_prefs.GetUserSetting(_classPrefStr, RampPrefStr, (int)OscillationRampType.TemperatureRamp);
                defaultStep = CreateProcedure(instrumentContext.InstrumentType, lastProcType, lastRampType, true);
            }


            steps.Add(defaultStep);

            return steps;
        }

        /// <summary>
        /// Walks the direct children of the root element. For each element named Parameter
        /// (compared case-insensitively), it reads the Name attribute (compared case-sensitively;
        /// the last one wins if repeated), then takes the element's text as the value. For example,
        /// &lt;Parameter Name="SomeScalar"&gt;1.5&lt;/Parameter&gt; becomes SetScalar("SomeScalar",
        /// "1.5", procedure). Elements with other names, or without a non-empty Name, are skipped.
        /// </summary>
        private static void LoadParameters(IProcedure procedure, IXPathNavigable parent)
        {
            XPathNavigator xpath = parent.CreateNavigator();
            if (xpath != null)
            {
                if (xpath.HasChildren)
                {
                    if (xpath.MoveToFirstChild())
                    {
                        do
                        {
                            if (string.Compare(xpath.Name, "Parameter", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                string scalarName = string.Empty;
                                if (xpath.HasAttributes)
                                {
                                    if (xpath.MoveToFirstAttribute())
                                    {
                                        do
                                        {
                                            if (xpath.Name == "Name")
                                            {
                                                scalarName = xpath.Value;
                                            }
                                        } while (xpath.MoveToNextAttribute());
                                        // Moving back from the attribute axis to the element is
                                        // needed so that Value reads the element's text and
                                        // MoveToNext steps to the next sibling element rather than
                                        // acting on the attribute.
                                        xpath.MoveToParent();
                                    }
                                }
                                if (!string.IsNullOrEmpty(scalarName))
                                {
                                    // An element's Value is the concatenated text of the element
                                    // and all its descendants, not trimmed.
                                    string text = xpath.Value;
                                    SetScalar(scalarName, text, procedure);
                                }

                            }
                        } while (xpath.MoveToNext());
                        // Returns the navigator to the root after the sibling loop; the navigator
                        // is local, so this has no effect outside the method.
                        xpath.MoveToParent();
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the name through ScalarManager2 to an id; unknown names are traced and ignored.
        /// The scalar's variable must exist and implement IVariableParse; otherwise the value is
        /// dropped silently, whatever its storage type. Parsing then follows the storage type, and
        /// a value that cannot be parsed or matched leaves the scalar as it was.
        /// </summary>
        private static void SetScalar(string scalarName, string value, IHasScalars procedure)
        {
            var guid = ScalarManager2.Instance.Lookup(scalarName);
            if (guid != Guid.Empty)
            {
                var variablePreferences = ApplicationHelper.VariablePreferences;
                ScalarDefinition scalarDef = ScalarManager2.Instance.GetScalarDefinition(guid);
                var variable = ApplicationHelper.VariablesHandler.GetVariable(scalarDef.VariableId);
                var parse = variable as IVariableParse;
                if (variable != null && parse != null)
                {
                    switch (scalarDef.StorageType)
                    {
                        case ValueStorageType.ValueStorageDouble:
                            double d = 0;
                            NumberParseErrorCode error = NumberParseErrorCode.NoErrors;
                            // Doubles go through the variable's own parser with the variable
                            // preferences and invariant culture, so a dot is the decimal separator
                            // whatever the user's locale. Failures are traced with the parse error
                            // code.
                            if (parse.TryParse(value, variablePreferences, null, CultureInfo.InvariantCulture, out d, out error))
                            {
                                procedure.ScalarPool[guid].SetNumericValue(d);
                            }
                            else
                            {
                                Trace.WriteLine("Scalar double value invalid " + scalarName + "- " + value + " :error " + error.ToString());
                            }
                            break;
                        case ValueStorageType.ValueStorageInt32:
                            int intv = 0;
                            // List variables store the index of the matching entry. The trimmed
                            // value is compared case-insensitively with each entry's English name,
                            // so with entries named A, B and C the text " b " stores 1.
                            if (variable.IsVariableList)
                            {
                                value = value.Trim();
                                List<Guid> enumList = variable.GetVariableIds();
                                for (int i = 0; i < enumList.Count; i++)
                                {
                                    var entry = ApplicationHelper.VariablesHandler.GetVariable(enumList[i]);
                                    if (0 == string.Compare(value, entry.GetEnglishName(), StringComparison.OrdinalIgnoreCase))
                                    {
                                        intv = i;
                                        procedure.ScalarPool[guid].SetValue(intv);
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                if (variable.IsSwitchText)
                                {
                                    // Switch-text variables store the index of the English switch
                                    // text that matches case-insensitively, without trimming. With
                                    // texts Off and On, "on" stores 1, but " on" matches nothing.
                                    string[] switchText = variable.GetEnglishSwitchText();
                                    for (int i = 0; i < switchText.Length; i++)
                                    {
                                        if (0 == string.Compare(value, switchText[i], StringComparison.OrdinalIgnoreCase))
                                        {
                                            intv = i;
                                            procedure.ScalarPool[guid].SetValue(intv);
                                            break;

                                        }
                                    }
                                }
                                else
                                {
                                    // Plain integers use NumberStyles.Any with invariant culture,
                                    // which also accepts surrounding white space and thousands
                                    // separators, so "1,000" stores 1000.
                                    if (int.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out intv))
                                    {
                                        procedure.ScalarPool[guid].SetValue(intv);
                                    }
                                }
                            }
                            break;
                        case ValueStorageType.ValueStorageString:
                            // Strings are stored verbatim, including any white space around the
                            // element text.
                            procedure.ScalarPool[guid].SetValue(value);
                            break;
                        case ValueStorageType.ValueStorageBool:
                            bool boolvalue;
                            // bool.TryParse accepts only True or False in any letter case, so "1"
                            // or "yes" leave the scalar unchanged.
                            if (bool.TryParse(value, out boolvalue))
                            {
                                procedure.ScalarPool[guid].SetValue(boolvalue);
                            }
                            break;
                        default:
                            // Storage types without a case are traced and skipped.
                            Trace.WriteLine("Undefined parameter" + scalarName + " type " + scalarDef.StorageType.ToString());
                            break;
                    }
                }
            }
            else
            {
                Trace.WriteLine("Scalar not found " + scalarName);
            }
        }

        /// <summary>
        /// Resource suffix for standard defaults; for example, Flow and "Ramp" give
        /// "-Flow-Ramp.xml". The leading hyphen lets LoadFromResources prefix "AR" or the
        /// instrument type name.
        /// </summary>
        private static string GetProcedureXmlFileName(ProcedureType procedureType, string rampType)
        {
            return string.Format(CultureInfo.InvariantCulture, "-{0}-{1}.xml", procedureType, rampType);
        }

        /// <summary>
        /// Express counterpart of the suffix; for example, Flow and "Ramp" give
        /// "-Flow-Ramp-express.xml".
        /// </summary>
        private static string GetExpressProcedureXmlFileName(ProcedureType procedureType, string rampType)
        {
            return string.Format(CultureInfo.InvariantCulture, "-{0}-{1}-express.xml", procedureType, rampType);
        }

        /// <summary>
        /// Overlays two embedded resources on the procedure: first the generic one, whose name ends
        /// in "Resources.AR" plus the suffix, then the one named after the instrument type. Either
        /// may be absent, in which case GetManifestResourceStream returns null and that pass is
        /// skipped. The instrument file is applied second, so its values override the generic ones
        /// for every scalar it names. A malformed resource makes XmlDocument.Load throw out of this
        /// method.
        /// </summary>
        private void LoadFromResources(IProcedure procedure, string fileName)
        {
            Assembly assem = Assembly.GetExecutingAssembly();
            using (System.IO.Stream paramList = assem.GetManifestResourceStream("CalroVex.Rheology.AR.InstrumentAR.Resources.AR" + fileName))
            {
                if (paramList != null)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(paramList);
                    Load(procedure, doc);
                }
            }

            using (System.IO.Stream paramList = assem.GetManifestResourceStream("CalroVex.Rheology.AR.InstrumentAR.Resources." + _instrument.InstrumentType.ToString() + fileName))
            {
                if (paramList != null)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(paramList);
                    Load(procedure, doc);
                }
            }
        }

        /// <summary>
        /// Adds a ramp code only when the instrument reports the family and code as supported;
        /// every GetPermittedSubTypes entry passes through here.
        /// </summary>
        private void AddSubType(ICollection<int> subTypes, ProcedureType procedureType, int rampType)
        {
            if (_instrument.CheckIfSupportsTestType(procedureType, rampType))
            {
                subTypes.Add(rampType);
            }
        }

        /// <summary>
        /// Returns false when the instrument has no accessory collection, has no selected accessory
        /// of that type, or has one whose device is not available.
        /// </summary>
        private bool IsDeviceAvailable(Accessories.ArAccessoryType accessoryType)
        {
            if (_instrument.Accessories != null)
            {
                Accessories.IArAccessory accessory = _instrument.Accessories.GetSelectedAccessory(accessoryType);
                return (accessory != null && accessory.DeviceAvailable);
            }

            return false;
        }

        /// <summary>
        /// Overlays express defaults on a procedure and, recursively, on every child step. Express
        /// files are loaded here only for Oscillation, Step, Flow, Other, Conditioning and Powder.
        /// A NoType container only passes the call to its children, and orthogonal, end-of-test and
        /// dielectric steps are left unchanged. The ramp code is cast to the family's enum so that
        /// the suffix uses the member name.
        /// </summary>
        public override void LoadExpressFromResource(IProcedure procedure)
        {
            switch (procedure.ProcedureType)
            {
                case ProcedureType.Oscillation:
                    LoadFromResources(procedure, GetExpressProcedureXmlFileName(procedure.ProcedureType, ((OscillationRampType)procedure.RampType).ToString()));
                    break;
                case ProcedureType.Step:
                    LoadFromResources(procedure, GetExpressProcedureXmlFileName(procedure.ProcedureType, ((StepRampType)procedure.RampType).ToString()));
                    break;
                case ProcedureType.Flow:
                    LoadFromResources(procedure, GetExpressProcedureXmlFileName(procedure.ProcedureType, ((FlowRampType)procedure.RampType).ToString()));
                    break;
                case ProcedureType.Other:
                    LoadFromResources(procedure, GetExpressProcedureXmlFileName(procedure.ProcedureType, ((OtherRampType)procedure.RampType).ToString()));
                    break;
                case ProcedureType.Conditioning:
                    LoadFromResources(procedure, GetExpressProcedureXmlFileName(procedure.ProcedureType, ((ConditioningCntrlType)procedure.RampType).ToString()));
                    break;
                case ProcedureType.Powder:
                    LoadFromResources(procedure, GetExpressProcedureXmlFileName(procedure.ProcedureType, ((PowderRampType)procedure.RampType).ToString()));
                    break;
            }
            for (int i = 0; i < procedure.StepCount; i++)
            {
                LoadExpressFromResource(procedure.GetStep(i));
            }
        }

        /// <summary>
        /// Expands one procedure into the procedures actually run. Anything but Powder comes back
        /// as a one-item list, and the override values are ignored. A disabled powder procedure
        /// yields an empty list. Flowability and FlowConditioning need a FlowCellPowder geometry
        /// and pass its radius (half the diameter, so 0.05 gives 0.025) to their generators. Shear
        /// and WallFriction need any geometry. Consolidation and Compressibility run as they are. A
        /// missing geometry or any other code gives an empty list.
        /// </summary>
        public List<IProcedure> DecomposeStep(IProcedure procedure, double temperatureOverride, double endTemperatureOverride, double soakTimeOverride)
        {
            if (procedure.ProcedureType == ProcedureType.Powder)
            {
                if (procedure.Disabled)
                {
                    return new List<IProcedure>();
                }

                switch ((PowderRampType)procedure.RampType)
                {
                    case PowderRampType.Flowability:
                        var flow = _instrument.CurrentGeometry as FlowCellPowder;
                        if (flow != null)
                        {
                            double cellVolumeRadius = flow.Diameter / 2.0;
                            return PowderFlowabilityStepGenerator.CreateFlowabilityProcedureList(procedure, cellVolumeRadius, temperatureOverride, soakTimeOverride);
                        }
                        return new List<IProcedure>();
                    case PowderRampType.FlowConditioning:
                        var flow2 = _instrument.CurrentGeometry as FlowCellPowder;
                        if (flow2 != null)
                        {
                            // FlowConditioning also passes the helix angle read from the
                            // geometry's dimension table and the geometry's backoff distance,
                            // together with the temperature and soak-time overrides.
                            return PowderFlowConditioningStepGenerator.CreateProcedureList(procedure, flow2.Diameter / 2.0, flow2.GetDimension(flow2.HelixAngleDimensionDefinition.ScalarId), flow2.BackoffDistance, temperatureOverride, soakTimeOverride);
                        }
                        return new List<IProcedure>();
                    case PowderRampType.Shear:
                        if (_instrument.CurrentGeometry != null)
                        {
                            return PowderShearStepGenerator.CreateProcedureList(procedure, _instrument.CurrentGeometry);
                        }
                        return new List<IProcedure>();
                    case PowderRampType.Consolidation:
                    case PowderRampType.Compressibility:
                        return new List<IProcedure>{procedure};
                    case PowderRampType.WallFriction:
                        if (_instrument.CurrentGeometry != null)
                        {
                            return PowderWallFrictionStepGenerator.CreateProcedureList(procedure, _instrument.CurrentGeometry);
                        }
                        return new List<IProcedure>();
                    default:
                        return new List<IProcedure>();
                }
            }

            return new List<IProcedure>(){procedure};
        }

        /// <summary>
        /// True exactly for the four powder codes that DecomposeStep expands through generators:
        /// Flowability, Shear, WallFriction and FlowConditioning. Every other procedure, including
        /// Consolidation and Compressibility, counts as a single step.
        /// </summary>
        public static bool IsCompondStep(IProcedure procedure)
        {
            if (procedure.ProcedureType == ProcedureType.Powder)
            {
                switch((PowderRampType)procedure.RampType)
                {
                    case PowderRampType.Flowability:
                    case PowderRampType.Shear:
                    case PowderRampType.WallFriction:
                    case PowderRampType.FlowConditioning:
                        return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Master list of families in display order. It is read-only, and
        /// GetPermittedProcedureTypes copies it before removing entries.
        /// </summary>
        private static readonly IReadOnlyList<ProcedureType> FullProcedureList = new List<ProcedureType>
        {
            ProcedureType.Oscillation,
            ProcedureType.Flow,
            ProcedureType.Step,
            ProcedureType.Other,
            ProcedureType.Conditioning,
            ProcedureType.OrthogonalOsc,
            ProcedureType.EndOfTest,
            ProcedureType.Powder,
            ProcedureType.Dielectric,
        };

        /// <summary>
        /// Reasons why a loaded procedure had to change. Each member is a distinct bit, so the
        /// helpers combine reasons with |= and CreateIncompatibleProcedureModificationText tests
        /// them with &amp;. None is the only value meaning unchanged. The highest bit, 1 &lt;&lt;
        /// 15, is 32768, well within int.
        /// </summary>
        private enum ProcedureIncompatibleReason
        {
            None = 0,
            ContinuousOscillationStrain = 1 << 0,
            ContinuousOscillationStress = 1 << 1,
            AxialTest = 1 << 2,
            FastSampling = 1 << 3,
            TransientDataCollection = 1 << 4,
            ManualOcsillation = 1 << 5,
            StressGrowth = 1 << 6,
            RepeatedCreep = 1 << 7,
            ConditioningSample = 1 << 8,
            ConditioningLoading = 1 << 9,
            Other = 1 << 10,
            Accessory = 1 << 11,
            Osp = 1 << 12,
            Powder = 1 << 13,
            ConditioningOptions = 1 << 14,
            Owch = 1 << 15,
        }
    }
}

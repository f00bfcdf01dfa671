/*
 * Common base for the instrument view models. It reads the procedure and ramp types from the
 * scalar bucket once, picks the repeat-variable list that matches them, and keeps the instrument
 * passed by either constructor. It listens to its own PropertyChanged so that a change of
 * ScalarListScalars is re-announced under the TerminationVariables and EquilibriumVariables names
 * that derived classes expose. ThumbnailString delegates to the virtual GetThumbnailString, which
 * derived classes override to build their summary.
 */
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.VelroLio.SupportClasses.ViewModels;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
    public class BaseAresProcedureViewModel : BaseProcedureViewModel
    {
        /// <summary>
        /// Typed as object so it can hold either the G2 or the G3 instrument; only its null state
        /// is ever read.
        /// </summary>
        private object _instrument;

        public BaseAresProcedureViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument) : base(doc, scalars, limits)
        {
            // Missing scalars fall back to InvalidType and ramp 0. RampType keeps the raw integer
            // so each derived class can cast it to its own ramp enum. For example, a TestFlowRate
            // procedure with the two-step rotational ramp selects TartProcFlowRepeatVars.
            ProcedureType = scalars.Contains(ScalarIds.ProcedureType) ? (ProcedureType)scalars[ScalarIds.ProcedureType].GetNumericValue() : ProcedureType.InvalidType;
            RampType = scalars.Contains(ScalarIds.RampType) ? (int) scalars[ScalarIds.RampType].GetNumericValue() : 0;
            // Combinations not listed here, including InvalidType and unhandled ramp types, leave
            // RepeatVariables null.
            switch (ProcedureType)
            {
                case ProcedureType.TestOrthoMode:
                    RepeatVariables = ScalarListScalars["TartProcStepRepeatVars"];
                    break;
                case ProcedureType.Oscillation:
                    RepeatVariables = ScalarListScalars["TartProcOscRepeatVars"];
                    break;
                case ProcedureType.TestOther:
                    switch ((OtherRampType)RampType)
                    {
                        case OtherRampType.OtherTestOscComplStress:
                            RepeatVariables = ScalarListScalars["TartProcGapRepeatVars"];
                            break;
                        case OtherRampType.OtherTestFricCoeff:
                            RepeatVariables = ScalarListScalars["TartProcGapRepeatVars"];
                            break;
                        case OtherRampType.OtherTestSQZ:
                        case OtherRampType.OtherTestHSQZ:
                        case OtherRampType.OtherTestGPA:
                            RepeatVariables = ScalarListScalars["TartProcStepRepeatVars"];
                            break;
                    }
                    break;
                case ProcedureType.TestFlowRate:
                    switch ((FlowRampType)RampType)
                    {
                        case FlowRampType.FlowRampTestRotSingle:
                        case FlowRampType.FlowRampTestRotTwoStep:
                        case FlowRampType.FlowRampTestRotGeneral:
                        case FlowRampType.FlowRampTestBubbleTracking:
                            RepeatVariables = ScalarListScalars["TartProcFlowRepeatVars"];
                            break;
                    }
                    break;
                case ProcedureType.TestFlowStrain:
                    switch ((StepRampType)RampType)
                    {
                        case StepRampType.StepTestTransRotGeneral:
                        case StepRampType.StepTestCreep:
                        case StepRampType.StepTestStressRelax:
                        case StepRampType.StepTestThixo:
                            RepeatVariables = ScalarListScalars["TartProcStepRepeatVars"];
                            break;
                    }
                    break;
            }
            // Subscribing to its own event lets the re-announcement happen without derived classes
            // doing anything.
            PropertyChanged += OnTerminationVariableVarChanged;
            _instrument = instrument;
        }

        /// <summary>
        /// The same for the G3 view models, which pass the G3 instrument.
        /// </summary>
        public BaseAresProcedureViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument)
            : this(doc, scalars, limits, (ITartInstrument)null)
        {
            // The chained constructor stores null, so the G3 instrument has to be written
            // afterwards.
            _instrument = instrument;
        }

        /// <summary>
        /// True whenever a constructor received a non-null instrument of either type; nothing else
        /// is checked.
        /// </summary>
        public bool CameraConnected { get { if (_instrument == null) return false; else return true; } }

        public IScalarScalarListProperty RepeatVariables { get; private set; }

        /// <summary>
        /// Recomputed on every read. The base ToString is the fallback when a derived class does
        /// not override GetThumbnailString.
        /// </summary>
        public override string ThumbnailString
        {
            get { return GetThumbnailString(); }
        }

        protected virtual string GetThumbnailString()
        {
            return ToString();
        }

        /// <summary>
        /// The derived list properties read ScalarListScalars by key, so bindings need these names
        /// raised to fetch the replaced lists.
        /// </summary>
        protected void OnTerminationVariableVarChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ScalarListScalars))
            {
                RaisePropertyChanged("TerminationVariables");
                RaisePropertyChanged("EquilibriumVariables");
            }
        }

        /// <summary>
        /// Detaches the self-subscription and drops the instrument reference, then lets the base
        /// dispose.
        /// </summary>
        public override void Dispose()
        {
            PropertyChanged -= OnTerminationVariableVarChanged;
            if (_instrument != null) 
            {
                _instrument = null;
            }
            base.Dispose();
        }
    }
}

/*
 * Maps the controlled-variable choices of an OSP amplitude sweep onto the increment scalars,
 * discrete value lists and display labels that the view binds to. Every getter re-reads the
 * current choice and switches on it, so nothing is cached and correctness depends on change
 * notifications. Those notifications come from two subscriptions made in the constructor and from
 * the base's list-refresh hook. Dispose removes both subscriptions before calling the base.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.RheologyWpfControls.Properties;
using System.ComponentModel;
using CalroVex.CommonComponents.InstrumentAR.Orthogonal;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;

namespace CalroVex.InstrumentARUI.ViewModels
{
    using RheologyWpfControls = CalroVex.RheologyWpfControls.Properties.RheologyWpfControls;

    internal class DHROspAmplitudeSweepViewModel : BaseDHROrthogonalViewModel
    {
        public DHROspAmplitudeSweepViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument, bool supportContinuousOsc = true, bool supportTransientDataCollection = true) 
            : base(doc, scalars, limits, instrument, supportContinuousOsc, supportTransientDataCollection)
        {
            // The shear controlled variable drives IncrementVariable and all four list and label
            // properties, including the axial ones, so one subscription covers them. The axial
            // controlled variable feeds only AxialIncrementVariableRot.
            ValidatableProperties["ProcedureOscillationControlledVariable"].PropertyChanged += OscillationControlledVariableChanged;
            ValidatableProperties["ARProcedureOscillationAxialControlledVariable"].PropertyChanged += AxialOscillationControlledVariableChanged;
        }

        private void AxialOscillationControlledVariableChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged("AxialIncrementVariableRot");
        }

        /// <summary>
        /// Overrides the base's list-refresh hook and re-announces the list and label properties.
        /// Bindings then fetch whatever list objects ListScalars now holds. The increment
        /// properties return validatable scalars rather than lists and are left to the
        /// controlled-variable handlers.
        /// </summary>
        protected override void OnScalarListsRefreshed()
        {
            RaisePropertyChanged("AxialDiscreteOscillatoryVariable");
            RaisePropertyChanged("AxialDiscreteOscillatoryVariableName");
            RaisePropertyChanged("DiscreteOscillatoryVariable");
            RaisePropertyChanged("DiscreteOscillatoryVariableName");
        }

        /// <summary>
        /// AxialIncrementVariableRot is not raised here, since its getter reads the axial
        /// controlled variable instead.
        /// </summary>
        private void OscillationControlledVariableChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged("IncrementVariable");
            RaisePropertyChanged("DiscreteOscillatoryVariableName");
            RaisePropertyChanged("DiscreteOscillatoryVariable");
            RaisePropertyChanged("AxialIncrementVariable");
            RaisePropertyChanged("AxialDiscreteOscillatoryVariableName");
            RaisePropertyChanged("AxialDiscreteOscillatoryVariable");
        }

        public IValidatableScalarProperty IncrementVariable
        {
            get
            {
                // The int is cast to ControlledOsp2DVariable, and only ShearStrain and
                // PercentShear are matched explicitly. Every other value, including Displacement
                // or any out-of-range number, lands on the displacement increment.
                switch ((ControlledOsp2DVariable)ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt)
                {
                    case ControlledOsp2DVariable.ShearStrain: return ValidatableProperties["ProcedureOSPShearOscStrainIncrement"];
                    case ControlledOsp2DVariable.PercentShear: return ValidatableProperties["ProcedureOSPShearOscStrainPercentIncrement"];
                    default: // Case ControlledOsp2DVariable.Displacement
                        return ValidatableProperties["ProcedureOSPShearOscDisplacementIncrement"];
                }
            }
        }

        public IValidatableScalarProperty AxialIncrementVariable
        {
            get
            {
                // Reads the shear controlled variable, not the axial one, so this axial increment
                // tracks the shear choice. AxialIncrementVariableRot maps the same three scalars
                // from the axial setting.
                switch ((ControlledOsp2DVariable)ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt)
                {
                    case ControlledOsp2DVariable.ShearStrain: return ValidatableProperties["ProcedureOrthoStrainIncrement"];
                    case ControlledOsp2DVariable.PercentShear: return ValidatableProperties["ProcedureOrthoStrainPercentIncrement"];
                    default: // Case ControlledOsp2DVariable.Displacement
                        return ValidatableProperties["ProcedureOrthoDisplacementIncrement"];
                }
            }
        }

        public IScalarDoubleListProperty DiscreteOscillatoryVariable
        {
            get
            {
                // Uses the same three-way mapping as IncrementVariable, but into ListScalars. For
                // example, a stored value matching PercentShear returns the strain-percent list,
                // and an unmatched value returns the displacement list.
                switch ((ControlledOsp2DVariable)ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt)
                {
                    case ControlledOsp2DVariable.ShearStrain: return ListScalars["ProcedureDiscreteOSPShearOscStrains"];
                    case ControlledOsp2DVariable.PercentShear: return ListScalars["ProcedureDiscreteOSPShearOscStrainPercents"];
                    default: // Case ControlledOsp2DVariable.Displacement
                        return ListScalars["ProcedureDiscreteOSPShearOscDisplacements"];
                }
            }
        }
     
        public string DiscreteOscillatoryVariableName
        {
            get
            {
                // Labels come from the RheologyWpfControls resource alias. The cases must stay
                // aligned with DiscreteOscillatoryVariable so the heading matches the list shown
                // beside it.
                switch ((ControlledOsp2DVariable)ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt)
                {
                    case ControlledOsp2DVariable.ShearStrain: return RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Shearstrain_1;
                    case ControlledOsp2DVariable.PercentShear: return RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Shearstrain_5;
                    default: // Case ControlledOsp2DVariable.Displacement
                        return RheologyWpfControls.ShearDisplacement;
                }
            }
        }

        public IScalarDoubleListProperty AxialDiscreteOscillatoryVariable
        {
            get
            {
                // Mirrors DiscreteOscillatoryVariable for the orthogonal lists and is keyed on the
                // same shear setting.
                switch ((ControlledOsp2DVariable)ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt)
                {
                    case ControlledOsp2DVariable.ShearStrain: return ListScalars["ProcedureDiscreteOrthoStrains"];
                    case ControlledOsp2DVariable.PercentShear: return ListScalars["ProcedureDiscreteOrthoStrainPercents"];
                    default: // Case ControlledOsp2DVariable.Displacement
                        return ListScalars["ProcedureDiscreteOrthoDisplacements"];
                }
            }
        }

        public string AxialDiscreteOscillatoryVariableName
        {
            get
            {
                // Must stay case-for-case with AxialDiscreteOscillatoryVariable so the axial label
                // names the list actually shown.
                switch ((ControlledOsp2DVariable)ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt)
                {
                    case ControlledOsp2DVariable.ShearStrain: return RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Normalstrain_2;
                    case ControlledOsp2DVariable.PercentShear: return RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Normalstrain_9;
                    default: // Case ControlledOsp2DVariable.Displacement
                        return RheologyWpfControls.NormalDisplacement;
                }
            }
        }

        public IValidatableScalarProperty AxialIncrementVariableRot
        {
            get
            {
                // Casts to ControlledAxialOscillationVariable rather than ControlledOsp2DVariable.
                // Because the scalar names are shared, both axial increment properties return the
                // same object whenever the two settings resolve to the same case.
                switch ((ControlledAxialOscillationVariable)ValidatableProperties["ARProcedureOscillationAxialControlledVariable"].ValueAsInt)
                {
                    case ControlledAxialOscillationVariable.ShearStrain: return ValidatableProperties["ProcedureOrthoStrainIncrement"];
                    case ControlledAxialOscillationVariable.PercentShear: return ValidatableProperties["ProcedureOrthoStrainPercentIncrement"];
                    default: // Case ControlledAxialOscillationVariable.Displacement
                        return ValidatableProperties["ProcedureOrthoDisplacementIncrement"];
                }
            }
        }

        /// <summary>
        /// Both handlers are detached before base.Dispose. Otherwise the property objects would
        /// keep referencing this view model and keep raising its notifications after disposal.
        /// </summary>
        public override void Dispose()
        {
            ValidatableProperties["ProcedureOscillationControlledVariable"].PropertyChanged -= OscillationControlledVariableChanged;
            ValidatableProperties["ARProcedureOscillationAxialControlledVariable"].PropertyChanged -= AxialOscillationControlledVariableChanged;
            base.Dispose();
        }
    }
}

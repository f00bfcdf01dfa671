using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
    /// <summary>
    /// The StepTransition model. This analysis is to model Tm of a polymer.
    /// </summary>
    public class StepTransitionModel : GlassTransitionModel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="definition"></param>
        public StepTransitionModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }

        /// <summary>
        /// Override CreateStep where we create a StepTransitionStep
        /// </summary>
        /// <param name="stepDefinition"></param>
        /// <returns></returns>
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new StepTransitionStep(this, stepDefinition);
        }
    }

    /// <summary>
    /// The StepTransitionStep.  This analysis is to model Tm of a polymer.
    /// </summary>
    public class StepTransitionStep : GlassTransitionStep
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="model"></param>
        /// <param name="definition"></param>
        public StepTransitionStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
            // These defaults apply only when no saved input parameters were loaded, so a user's
            // saved settings are kept.
            if (!InputParametersLoaded)
            {
                OnsetTangentType = TangentType.Tangent;
                TransitionTangentType = TangentType.Inflection;
                EndTangentType = TangentType.Tangent;
                MidpointType = GlassTransitionMidpointType.HalfHeight;
                ChangeFromType = GlassTransitionChangeFromType.Start;
                ChangeToType = GlassTransitionChangeToType.Stop;
            }
            // The onset and end time and temperature outputs are placed four slots past the
            // numbers written here, at 10 to 13.
            OnsetTimeIndexOutput = 6 + 4;
            OnsetTemperatureIndexOutput = 7 + 4;
            EndTimeIndexOutput = 8 + 4;
            EndTemperatureIndexOutput = 9 + 4;
        }

        /// <summary>
        /// This step never needs a delta Cp value.
        /// </summary>
        protected override bool DeltaCPRequired
        {
            get { return false; }
        }

        protected override WizardStep.InflectionSlopeSign InflectionSense
        {
            get
            {
                // The inflection point may lie on a rising or a falling slope.
                return WizardStep.InflectionSlopeSign.Any;
            }
        }

        /// <summary>
        /// Get the input panel associated with this step
        /// </summary>
        public override IAnalysisInputParametersForm InputParametersForm
        {
            // The panel is created once on first use and then reused. The true argument is passed
            // to the shared glass-transition panel.
            get { return inputParametersForm ?? (inputParametersForm = new GlassTransitionInputParametersForm(_model as GlassTransitionModel, true)); }
        }
    }
}

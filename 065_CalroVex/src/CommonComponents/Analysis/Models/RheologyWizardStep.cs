/*
 * Defines a wizard step whose capability overrides all answer true: parameter adjustment, force
 * fit, point values, clipping and unclipping. Its two constructors pass the model, and optionally
 * a step definition, straight to the base class.
 */
using CalroVex.CommonComponents.ResultsHandler;


namespace CalroVex.CommonComponents.Analysis.Models
{
    public class RheologyWizardStep : WizardStep
    {
        public RheologyWizardStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
            
        }

        public RheologyWizardStep(AnalysisModel model)
            : base(model)
        {
        }

        internal override bool SupportsParameterAdjust { get { return true; } }

        protected override bool SupportsForceFit {get { return true; }}

        public override bool SupportsPointValues { get { return true; } }

        protected override bool RequiresClipping
        {
            get { return true; }
        }

        protected override bool RequiresUnclipping
        {
            get { return true; }
        }
    }
}

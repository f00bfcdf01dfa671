using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;

#pragma warning disable 659

namespace CalroVex.CommonComponents.Analysis.Models.Creep
{
    /// <summary>
    /// Models a line which is fitted to the linear region of a creep or recovery step and has an intercept.
    /// </summary>
    public class CreepRecoveryToContinuousRetardationModel : CreepToContinuousRetardationModel
    {
        #region Constructor
        public CreepRecoveryToContinuousRetardationModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }
        #endregion
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new CreepRecoveryToContinuousRetardationStep(this, stepDefinition);
        }
    }

    /// <summary>
    /// Implements a line step by sub classing from liner abstract step and adding guess implementation.
    /// </summary>
    public class CreepRecoveryToContinuousRetardationStep : CreepToContinuousRetardationStep
    {
        public CreepRecoveryToContinuousRetardationStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
        {
            // Parameter 1 is hidden in the recovery variant.
            Parameters[1].Scalar.Visible = false;
        }
        /// <summary>
        /// Selects the recovery behaviour of the base step.
        /// </summary>
        protected override bool IsCreepRecovery { get { return true; } }

	}

    /// <summary>
    /// Models a line which is fitted to the linear region of a creep or recovery step and has an intercept.
    /// </summary>
    public class CreepRecoveryToDiscreteRetardationModel : CreepToDiscreteRetardationModel
    {
        #region Constructor
        public CreepRecoveryToDiscreteRetardationModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }
        #endregion
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new CreepRecoveryToDiscreteRetardationStep(this, stepDefinition);
        }
    }

    /// <summary>
    /// Implements a line step by sub classing from liner abstract step and adding guess implementation.
    /// </summary>
    public class CreepRecoveryToDiscreteRetardationStep : CreepToDiscreteRetardationStep
    {
        public CreepRecoveryToDiscreteRetardationStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
        {
            // Parameter 1 is hidden in the recovery variant.
            Parameters[1].Scalar.Visible = false;
        }
        /// <summary>
        /// Selects the recovery behaviour of the base step.
        /// </summary>
        protected override bool IsCreepRecovery { get { return true; } }

	}
}

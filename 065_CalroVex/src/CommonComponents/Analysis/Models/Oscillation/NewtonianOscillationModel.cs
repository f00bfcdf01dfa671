namespace CalroVex.CommonComponents.Analysis.Models.Oscillation
{
    /// <summary>
    /// Calculates a theoretical curve of a Newtonian relationship with Viscosity index.
    /// </summary>
    public class NewtonianOscillationModel : AnalysisModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NewtonianOscillationModel"/> class.
        /// </summary>
        /// <param name="definition">The definition.</param>
        public NewtonianOscillationModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new NewtonianOscillationStep(this, stepDefinition);
        }
    }

    /// <summary>
    /// Provides end user interface to the NewtonianOscillationModel.
    /// </summary>
    public class NewtonianOscillationStep : RheologyWizardStep
    {
        private const int ViscosityIndex = 0;

        public NewtonianOscillationStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
        }

        protected override void GuessStartParameters()
        {
            // A Newtonian fit is flat, so the mean of y is the starting viscosity.
            Statistics stats = new Statistics(matrix, 0, 1);
            if (Parameters[ViscosityIndex].IsFree)
            {
                Parameters[ViscosityIndex].OutputValue = stats.MeanY;
            }
        }

        /// <summary>
        /// Writes the same viscosity into every output row regardless of frequency.
        /// </summary>
        public override void GenerateTheoreticalCurve()
        {
            int numPoints = outputMatrix.RowCount;
            double viscosity = Parameters[0].OutputValue;
            for (int index = 0; index < numPoints; index++)
            {
                double result = viscosity;
                outputMatrix[index, 1] = result;
            }
        }
    }
}

using System;
using CalroVex.Common.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models.SA
{
    /// <summary>
    /// The common base class of the SA analysis for isotherm analysis
    /// </summary>
    public abstract class SaSorptionAnalysisStepBase : RheologyWizardStep
    {
        #region Constants

        /// <summary>
        /// Position of the molecular weight among the input parameters; MolecularWeight reads and
        /// writes this slot.
        /// </summary>
        private const int MolecularWeightInputindex = 0;
        #endregion Constants

        #region Overridden Properties and Methods

        protected override bool YVariableTextIncludeUnits => true;

        /// <summary>
        /// Performs the initialization prior to curve fitting
        /// </summary>
        protected override bool BespokeInitializationPrologue(IResultsZone zone, AnalysisVariables variables)
        {
            return base.BespokeInitializationPrologue(zone, variables) && PreprocessInputVariables(zone, variables);
        }

        /// <summary>
        /// After the base epilogue, fills in a default range when the stored fixed limits are
        /// equal, then rejects the step if any point in range has negative weight change.
        /// </summary>
        protected override bool BespokeInitializationEpilogue()
        {
            bool status = base.BespokeInitializationEpilogue();
            if (status)
            {
                if (_model.SupportAutoRange)
                {
                    double storedLowLimit = LimitParameters[FixedLowLimit].Value;
                    double storedHighLimit = LimitParameters[FixedHighLimit].Value;
                    // Equal low and high limits mean no usable range was stored, so the whole data
                    // range is taken instead.
                    if (storedLowLimit == storedHighLimit)
                        SetDefaultAnalysisRange();
                }

                // Runs after the range is settled, because the check only looks at points inside
                // the fixed limits.
                status = ValidateWeightChangePositive();
            }

            return status;
        }

        #endregion Overridden Properties and Methods

        /// <summary>
        /// Molecular Weight
        /// </summary>
        public double MolecularWeight
        {
            get => InputParameters[MolecularWeightInputindex].Value;
            set => InputParameters[MolecularWeightInputindex].Value = value;
        }

        #region Private and Protected methods and properties

        /// <summary>
        /// A delegate for converting analysis X values
        /// </summary>
        protected delegate double ValueConvertDelegate(double value);

        /// <summary>
        /// A delegate for converting analysis Y values
        /// </summary>
        protected delegate TAVector VectorConvertDelegate(TAVector vector);

        /// <summary>
        /// The temperature from the file
        /// </summary>
        protected double Temperature;

        /// <summary>
        /// Converter from X to RH%
        /// </summary>
        protected ValueConvertDelegate XToRH;

        /// <summary>
        /// Converter from X to relative humidity (Aw)
        /// </summary>
        protected ValueConvertDelegate XToAw;

        /// <summary>
        /// Converter from RH% to X
        /// </summary>
        protected ValueConvertDelegate RHToX;
        /// <summary>
        /// Converter from vector X to RH% in input zone
        /// </summary>
        protected VectorConvertDelegate VectorXToRH;
        
        /// <summary>
        /// Converter from vector X to Aw in input zone
        /// </summary>
        protected VectorConvertDelegate VectorXToAw;

        /// <summary>
        /// Converter from raw y value to weight change in percentage
        /// </summary>
        protected ValueConvertDelegate YToWeightChangePercent;

        /// <summary>
        /// Converter from weight change in percentage to raw y value
        /// </summary>
        protected ValueConvertDelegate WeightChangePercentToY;

        /// <summary>
        /// Converter from raw y values to weight change in percentage in vector
        /// </summary>
        protected VectorConvertDelegate VectorYToWeightChangePercent;

        /// <summary>
        /// Converter from weight change in percentage to raw y values in vector
        /// </summary>
        protected VectorConvertDelegate VectorWeightChangePercentToY;

        /// <summary>
        /// Output index of the first of three shared outputs: absorbate molecular weight at the
        /// shift, absorbate area at shift + 1 and temperature at shift + 2.
        /// </summary>
        protected abstract int CommonOutputParamIndexShift
        {
            get;
        }

        public int OutputAbsorbateAreaIndex
        {
            get
            {
                return CommonOutputParamIndexShift + 1;
            }
        }

        public int OutputTemperatureIndex
        {
            get
            {
                return CommonOutputParamIndexShift + 2;
            }
        }

        public int OutputAbsorbateMWIndex
        {
            get
            {
                return CommonOutputParamIndexShift;
            }
        }

        /// <summary>
        /// Molar mass of water in g/mol, used as the default absorbate.
        /// </summary>
        private const double WaterMolecularWeight = 18.01528;

        protected readonly Guid RHId = new Guid("30ee9b20-5499-4a62-bb37-1adf01d2ff16");
        protected readonly Guid AwId = new Guid("0a6c3f08-f19e-4e69-a667-3b58131b1054");
        protected readonly Guid MostureContentId = new Guid("1e7f39c7-0088-470e-af23-29ebab4bbb1d");
        protected readonly Guid WeightChangePercentId = new Guid("1a29d150-2c4f-44a7-8493-c50b11b7bdd5");
        protected readonly Guid WeightPercentId = new Guid("c0b36bba-eefd-47ab-935c-906a39544545");

        public SaSorptionAnalysisStepBase(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
            _defaultModelNameLabelVisibility = true;
        }

        /// <summary>
        /// Checks the X and Y coordinate system and initializes the corresponding internal variables
        /// </summary>
        private bool PreprocessInputVariables(IResultsZone zone, AnalysisVariables variables)
        {
            // Deal with the X variable
            if (variables[0] == RHId)
            {
                XToRH = x => x;
                // X is RH% here, so Aw = RH / 100. For example, 45 RH% gives 0.45.
                XToAw = x => x * 0.01;
                RHToX = rh => rh;
                VectorXToRH = x => x;
                VectorXToAw = x => 0.01 * x;
            }
            else if (variables[0] == AwId)
            {
                // X is Aw here, so RH% = Aw * 100. For example, 0.45 gives 45.
                XToRH = x => x * 100;
                XToAw = x => x;
                RHToX = rh => rh * 0.01;
                VectorXToRH = x => 100 * x;
                VectorXToAw = x => x;
            }
            else
            {
                _model.Errors.Add(AnalysisErrorType.StepCalculationError, Properties.Resources.SorptionBasedAnalysisXaxis);
            }

            // Deal with the Y variable
            if (variables[1] == WeightChangePercentId)
            {
                YToWeightChangePercent = y => y;
                WeightChangePercentToY = weightChangePercent => weightChangePercent;
                VectorYToWeightChangePercent = y => y;
                VectorWeightChangePercentToY = w => w;
            }
            else if (variables[1] == WeightPercentId)
            {
                // Weight percent is the sample mass relative to its start, so 103.2 % is a 3.2 %
                // weight change.
                YToWeightChangePercent = y => y - 100;
                WeightChangePercentToY = weightChangePercent => weightChangePercent + 100;
                VectorYToWeightChangePercent = y => y + -100;
                VectorWeightChangePercentToY = w => w + 100;
            }
            else if (variables[1] == MostureContentId)
            {
                // Moisture content is a fraction, so 0.032 becomes a 3.2 % weight change.
                YToWeightChangePercent = y => y * 100;
                WeightChangePercentToY = weightChangePercent => weightChangePercent / 100;
                VectorYToWeightChangePercent = y => 100 * y;
                VectorWeightChangePercentToY = w => 0.01 * w;
            }
            else
            {
                _model.Errors.Add(AnalysisErrorType.StepCalculationError, Properties.Resources.SorptionBasedAnalysisYaxis);
            }

            // Returns false if any error was recorded, including errors from before this call.
            return _model.Errors.Count == 0;
        }

        /// <summary>
        /// Set the default analysis range to data range (at X and Y cursor)
        /// </summary>
        protected virtual void SetDefaultAnalysisRange()
        {
            // Column X holds the fixed limits and column Y the cursor limits. The first and last
            // rows are used, which assumes the rows are in X order.
            LimitParameters[FixedLowLimit].Value = matrix[0, ColumnX];
            LimitParameters[FixedHighLimit].Value = matrix[matrix.RowCount - 1, ColumnX];
            LimitParameters[XCursorCount].Value = matrix[0, ColumnY];
            LimitParameters[1 + XCursorCount].Value = matrix[matrix.RowCount - 1, ColumnY];
        }

        /// <summary>
        /// Adds one error and stops at the first in-range point whose weight change is below zero.
        /// The Langmuir fit divides by weight change, so such points are not allowed.
        /// </summary>
        private bool ValidateWeightChangePositive()
        {
            var lowLimit = LimitParameters[FixedLowLimit].Value;
            var highLimit = LimitParameters[FixedHighLimit].Value;

            // check weight change negative in the analysis range
            for (var i = 0; i < matrix.RowCount; i++)
            {
                if (matrix[i, ColumnX] >= lowLimit && matrix[i, ColumnX] <= highLimit &&
                    YToWeightChangePercent(matrix[i, ColumnY]) < 0)
                {
                    _model.Errors.Add(AnalysisErrorType.StepCalculationError, Properties.Resources.SorptionBasedAnalysisWeightChangeInvaid);
                    break;
                }
            }

            return _model.Errors.Count == 0;
        }

        /// <summary>
        /// Does nothing when editing is disabled, so the stored outputs stay as they are. Otherwise
        /// it sets water defaults, or the user's molecular weight and a 2.2e-19 area when the file
        /// holds the gas-type scalar.
        /// </summary>
        protected virtual void SetInputParameters()
        {
            if (EditingDisabled == false)
            {
                IResultsZone inputZone = MatrixInputData.InputZone;
                ResultsMatrix inputMatrix = inputZone.Matrix;

                OutputParameters[OutputAbsorbateMWIndex].Value = WaterMolecularWeight;
                // Cross-section area of one absorbate molecule in m²; it is multiplied by
                // Avogadro's number to give surface area.
                OutputParameters[OutputAbsorbateAreaIndex].Value = 1.25e-19;
                // The temperature comes from the first row; if the matrix or the variable is
                // missing it becomes NaN.
                OutputParameters[OutputTemperatureIndex].Value = (inputMatrix != null && inputMatrix.ContainsVariable(VariableConstants.Temperature)) ? inputMatrix.GetDouble(VariableConstants.Temperature, 0):double.NaN;
                if (inputZone.File.ScalarPool.MainBucket.Contains(ScalarIds.BgdmGas4Type))
                {
                    _inputParametersFormVisible = true;
                    OutputParameters[OutputAbsorbateMWIndex].Value = MolecularWeight;
                    OutputParameters[OutputAbsorbateAreaIndex].Value = 2.2e-19;
                }
            }
        }

        private bool _inputParametersFormVisible = false;

        public override IAnalysisInputParametersForm InputParametersForm
        {
            get
            {
                if (_inputParametersFormVisible)
                {
                    // The form is created once and then reused. It is offered only after
                    // SetInputParameters has found the gas-type scalar.
                    return inputParametersForm ?? (inputParametersForm = new MolecularWeightInputParameterForm(_model));
                }
                return null;
            }
        }
        #endregion Private and Protected methods and properties
    }
}

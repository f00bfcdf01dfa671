using CalroVex.Common.Analysis;
using CalroVex.Common.PublicInterfaces;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Analysis.Models.SA
{
    /// <summary>
    /// A step in the calculations of the Fit model
    /// </summary>
    public class SaLangmuirStep : SaSorptionAnalysisStepBase
    {
        #region Constants and Members
        public const int MonolayerCapacityIndex = 0;
        public const int ConstantIndex = 1;
        /// <summary>
        /// Virtual, so a derived step can move the surface area output; by default it comes right
        /// after the constant.
        /// </summary>
        public virtual int SurfaceAreaIndex
        {
            get
            {
                return ConstantIndex + 1;
            }
        }

        #endregion Constants and Members
        /// <summary>
        /// The shared outputs (MW, area, temperature) start at index 5, after the Langmuir results.
        /// </summary>
        protected override int CommonOutputParamIndexShift
        {
            get
            {
                return 5;
            }
        }
        #region Constructor
        /// <summary>
        /// A step in the calculations
        /// </summary>
        /// <param name="model"></param>
        /// <param name="definition"></param>
        public SaLangmuirStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
            _defaultModelNameLabelVisibility = true;

            // Water is the default absorbate until the user enters another molecular weight.
            MolecularWeight = 18.01528;
        }
        #endregion  Constructor

        /// <summary>
        /// Always adjust the step for any change in analysis range
        /// </summary>
        public override bool AlwaysAdjust
        {
            get { return true; }
        }

        /// <summary>
        /// Show basic data table by default
        /// </summary>
        public override bool ShowAdditionalData
        {
            get
            {
                return false;
            }
        }


        #region Overridden methods and properties

        /// <summary>
        /// Linear Langmuir form: Aw against RH / W%, both columns in the same row order. The slope
        /// gives 1 / (capacity * MW), and the intercept gives the constant.
        /// </summary>
        protected override void DoAnalysis()
        {
            // This must run first, because it sets the absorbate area output read below.
            SetInputParameters();
            AnalysisMatrixInputData inputMatrixData = MatrixInputData;
            AnalysisMatrix inputMatrix = inputMatrixData.InputData[0];
            AnalysisMatrix fittingMatrix;
            fittingMatrix = new AnalysisMatrix(inputMatrix.RowCount, inputMatrix.ColumnCount);
            // create dependent variables of (P/P0)/W i.e. X/(Y/100)
            // and independent variable of P/P0
            // Compute weight change in percentage
            // X contains the partial pressure (P/P0) or relative humidity (Aw)- in decimal and not the %
            fittingMatrix.CopyColumnFrom(0, VectorXToAw(inputMatrix[0]));

            // RH% / W% is the same as Aw / (W% / 100). For example, 40 RH% with a 2 % weight
            // change gives 20.
            fittingMatrix.CopyColumnFrom(1, VectorXToRH(inputMatrix[0]) / VectorYToWeightChangePercent(inputMatrix[1]));

            // do the statistics on the array:
            Statistics stats = new Statistics(fittingMatrix, 0, ColumnY);
            double waterMolecularWeight = MolecularWeight;
            double waterArea = OutputParameters[OutputAbsorbateAreaIndex].Value;


            // determine slope and intercept:
            double MonolayerCapacityValue = (1.0 / stats.Slope) / waterMolecularWeight;

            // output to variables:
            OutputParameters[OutputAbsorbateMWIndex].Value = waterMolecularWeight;
            OutputParameters[MonolayerCapacityIndex].Value = MonolayerCapacityValue;

            // Constant = 1 / (capacity * intercept * MW). A zero intercept or zero slope gives
            // infinity here rather than an exception.
            OutputParameters[ConstantIndex].Value =
                1.0 / MonolayerCapacityValue / stats.Intercept / waterMolecularWeight;
            // Moles in the monolayer × Avogadro's number × area per molecule.
            OutputParameters[SurfaceAreaIndex].Value =
                MonolayerCapacityValue * 6.0221e+23 * waterArea;

             TAVector vector2 = fittingMatrix[1];
            AddAdditionalInputZoneData(AnalysisVariableConstants.SaLangmuirSorptionParam, AnalysisVariableConstants.SaLangmuirSorptionParamMarker,
                vector2.ToArray(), null, false, 0.0, true);

            // The standard error drives the progress indicators.
            UpdateProgressIndicators(CalculateStandardError());
        }

        public override void GenerateTheoreticalCurve()
        {
            // Generate the formula given in the handbook:
            // y = K*Gamma*MW*x/(1 + K*x)
            // where x is in the humidity percentage
            int rowCount = outputMatrix.RowCount;
            double constant = OutputParameters[ConstantIndex].Value;
            double monolayerCapacity = OutputParameters[MonolayerCapacityIndex].Value;
            double molecularWeight = OutputParameters[OutputAbsorbateMWIndex].Value;
            for (int i = 0; i < rowCount; i++)
            {
                var rh = XToRH(outputMatrix[i, 0]);
                // The constant multiplies RH/100, which matches the Aw-based fit. The result is
                // turned back into the file's own Y units.
                outputMatrix[i, 1] = WeightChangePercentToY(( rh ) * monolayerCapacity * constant *
                                                           molecularWeight /
                                                           (1.0 + constant * 0.01 * rh));
            }
        }

        #endregion Overridden methods and properties
    }
}

using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Utils;
using CalroVex.CommonComponents.Analysis.Properties;

namespace CalroVex.CommonComponents.Analysis.Models
{
    /// <summary>
    /// Linear Transform analysis step.
    /// </summary>
    public class LinearTransformStep : IgnoreNoDataStep
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="definition"></param>
        public LinearTransformStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition) 
        {
            // Starts with all values zero, so Divisor is 0 and AllValid is false until real values
            // are set.
            LinearTransformParameters = new LinearTransformParameters();
        }

        /// <summary>
        /// The Linear Transform parameters.
        /// </summary>
        public LinearTransformParameters LinearTransformParameters { get; set; }
        /// <summary>
        /// The value storage type.  Determines whether very small/large values are corrected to infinity.
        /// </summary>
        public ValueStorageType ValueStorageType { get; set; }

        /// <summary>
        /// The minimum number of points is 1.
        /// </summary>
        protected override int MinPointsAllowed => 1;

        /// <summary>
        /// This is the crux of the Linear Transform calculation.
        /// </summary>
        protected override void DoAnalysis()
        {
            AnalysisMatrix inputMatrix = matrix;

            // With invalid parameters nothing is written, so the output keeps whatever the base
            // step put there.
            if (LinearTransformParameters.AllValid)
            {
                int pointCount = inputMatrix.RowCount;
                int columnIndex = 1;

                bool anyInfinite = false;

                for (int row = 0; row < pointCount; row++)
                {
                    double volts = inputMatrix[row, columnIndex];

                    volts = LinearTransformParameters.Calculate(volts);

                    if (ValueStorageType == ValueStorageType.Float)
                    {
                        // In float storage a finite double beyond the float range becomes infinite
                        // once cast, so it is flagged here even though the double value is finite.
                        if (float.IsInfinity((float)volts))
                        {
                            anyInfinite = true;
                        }
                    }
                    else if (ValueStorageType == ValueStorageType.Double)
                    {
                        if (double.IsInfinity(volts))
                        {
                            anyInfinite = true;
                        }
                    }

                    // The value is still written even when infinite; the error below only reports
                    // it once for the whole run.
                    outputMatrix[row, columnIndex] = volts;
                }

                if (anyInfinite)
                {
                    _model.Errors.Add(AnalysisErrorType.StepCalculationError, Resources.LinearTransformCalculationError);
                }            
            }
        }

        /// <summary>
        /// Adds original point numbers, because linear transform will be in the middle of the analysis chain.
        /// </summary>
        protected override void PostAnalysis()
        {
            base.PostAnalysis();

            AnalysisMatrixInputData matrixInputData = MatrixInputData;
            IResultsZone resultsZone = matrixInputData.OutputZones[0];
            resultsZone.Matrix.AddVariable(AnalysisVariableConstants.OriginalPointNumber);

            int pointCount = resultsZone.Matrix.PointCount;

            for (int row = 0; row < pointCount; row++)
            {
                resultsZone.Matrix.SetValue(AnalysisVariableConstants.OriginalPointNumber, row, matrixInputData.InputDataPointNumbers[0][row]);
            }
        }

        internal override bool SupportsLimitAdjust => false;
    }
}

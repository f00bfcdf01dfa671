/*
 * Picks the row of the step matrix with the highest shear stress and records that row's column 0
 * value as the normal stress at the shear peak, overriding the two scalar IDs for the peak stress
 * outputs. It fails with an error when the input zone has no normal stress variable.
 */
using System;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models.Powder
{
	public class ShearPeakStressStep : ShearAnalysisPickPointStepBase
	{
	    public ShearPeakStressStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
		}

        protected override Guid OutputStressScalarId
        {
            get { return AnalysisScalarIds.PowderAnalysisShearPeakStress; }
        }

        protected override Guid OutputNormalStressScalarId
        {
            get { return AnalysisScalarIds.PowderAnalysisNormalStressAtShearPeakStress; }
        }

	    protected override bool PickPoint()
	    {
            // A null input data set or zone leaves results null, which takes the error branch.
            ResultsMatrix results = ((IResultsZoneMain)MatrixInputData?.InputZone)?.Matrix;

            if (results?.ContainsVariable(VariableConstants.NormalStress) == true)
            {
                int inputPoint = 0;
                double curY = Double.MinValue;

                for (int i = 0, count = matrix.RowCount; i < count; i++)
                {
                    double newY = results.GetDouble(VariableConstants.ShearStress, MatrixInputData.InputDataPointNumbers[0][i]);
                    // The >= keeps the later row on ties, and starting from Double.MinValue lets
                    // any non-NaN value replace it, while NaN rows never win; with shear stresses
                    // 3, 5, 5 the third row is picked.
                    if (newY >= curY)
                    {
                        inputPoint = i;
                        curY = newY;
                    }
                }

                // inputPoint is a row of the step matrix; its shear stress was read from the data
                // point that row came from.
                LimitParameters[0].Value = matrix[inputPoint, 0];  //Normal Stress at Shear Peak

                return true;
            }
            else
            {
                // Missing normal stress is reported to the model and the pick fails.
                _model.Errors.Add(AnalysisErrorType.StepError, Resources.AnalysisErrorNormalStressMissing);
            }
            return false;
	    }
	}
}

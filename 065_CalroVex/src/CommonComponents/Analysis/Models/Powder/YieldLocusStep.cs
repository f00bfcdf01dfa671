/*
 * Builds a powder yield locus and its Mohr circles from a shear test. The epilogue sets the end
 * points from the first and last input points and averages a preshear zone from the same file into
 * the two preshear inputs. After the base analysis, DoAnalysis takes the slope and intercept held
 * in Parameters and, through CalculateParameters, derives cohesion, unconfined yield strength,
 * major principal stress, flow function and friction angles. AddLimitCurves draws the line, both
 * circles and three marker segments, reading the tangent point from OutputParameters, so
 * DoAnalysis must run before it.
 */
using System;
using System.Collections.Generic;
using CalroVex.Common.Analysis.Properties;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.Analysis.Models.Powder
{
	public sealed class YieldLocusStep : WizardStep
	{
        #region Constants

        #region Output Indices

        /// <summary>
        /// DoAnalysis fills all of these except TemperatureOutputIndex, which the epilogue sets;
        /// ProratedOutputIndex is written only when the zone carries the prorating scalar.
        /// </summary>
        public const int CohesionOutputIndex = 0;
        public const int UnconfinedYieldStrengthOutputIndex = 1;
        public const int MajorPrincipalStressOutputIndex = 2;
        public const int FlowabilityFunctionOutputIndex = 3;
        public const int AngleOfInternalFrictionOutputIndex = 4;
        public const int AngleOfInternalFrictionSteadyStateOutputIndex = 5;
        public const int EffectiveAngleOfInternalFrictionOutputIndex = 6;
        public const int TangentPointXOutputIndex = 7;
        public const int TangentPointYOutputIndex = 8;
        public const int YieldLocusMaxOutputIndex = 9;
        public const int ProratedOutputIndex = 10;
        public const int TemperatureOutputIndex = 11;

        #endregion

        #region Calculated Indices

        /// <summary>
        /// Positions in Parameters holding the fitted line's slope and intercept.
        /// </summary>
        public const int SlopeCalculatedIndex = 0;
        public const int InterceptCalculatedIndex = 1;

        #endregion

        #region Input Indices

        public const int PreshearNormalStressInputIndex = 0;
        public const int PreshearStressInputIndex = 1;

        #endregion

        #region Generated Limit Curve Data Indices

        /// <summary>
        /// Slots in MatrixInputData.OutputData; slot 0 is not among them and must already exist for
        /// AddLimitCurves to place these at their indices.
        /// </summary>
        public const int StraightLineLimitCurveIndex = 1;
        public const int Circle1LimitCurveIndex = 2;
        public const int Circle2LimitCurveIndex = 3;
        public const int TangentPointLimitCurveIndex = 4;
        public const int YieldLocusMaxPointLimitCurveIndex = 5;
        public const int PreshearPointLimitCurveIndex = 6;

        #endregion

        private const int ShearRampType = 101;

        #endregion

        private readonly IVariableDisplay StressValueConverter;

        #region Constructors

        public YieldLocusStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
            StressValueConverter = VariablesManager.Instance.FindVariable(VariableConstants.ShearStress);
		}

        #endregion

        #region Override Properties

        public override List<int> XCursorParametersEnabled
        {
            get
            {
                // Returns a new empty list on every call, so no x cursor parameters are enabled.
                return new List<int>();
            }
        }

        #endregion

        #region Protected Methods


        protected override void DoAnalysis()
		{
			// The base analysis runs first; slope and intercept are read from Parameters only
			// afterwards.
			base.DoAnalysis();

            double C, R, sigma_av, Fc, phi;
			CalculateParameters(out C, out R, out sigma_av, out Fc, out phi);

			double preshearNormalStress = InputParameters[PreshearNormalStressInputIndex].Value;
			double preshearStress = InputParameters[PreshearStressInputIndex].Value;
			double slope = Parameters[SlopeCalculatedIndex].OutputValue;

			//Math
            double sigma_c = sigma_av + R;
			// (a, c) is where circle 2 touches the line: the centre moved left by R·sin(phi), then
			// lifted onto the line. With the example in CalculateParameters, a = 4.262 -
			// 3.721·0.7071 ≈ 1.631 and c ≈ 2.631.
			double a = sigma_av - R * Math.Sin(phi);
			double c = slope * a + C;
            double SolPhi_s = Math.Atan(slope);
            // The effective angle is that of the line from the origin to the tangent point; like
            // the other angles, it is in radians.
            double SolPhi_e = Math.Atan(c / a);

			OutputParameters[CohesionOutputIndex].Value = C;
			OutputParameters[UnconfinedYieldStrengthOutputIndex].Value = Fc;
			OutputParameters[MajorPrincipalStressOutputIndex].Value = sigma_c;
			// Flow function is major principal stress over unconfined yield strength: 7.983 /
			// 4.828 ≈ 1.65 in the example.
			OutputParameters[FlowabilityFunctionOutputIndex].Value = sigma_c / Fc;
			OutputParameters[AngleOfInternalFrictionOutputIndex].Value = SolPhi_s;
			// The steady-state angle uses the averaged preshear point alone, independent of the
			// fitted line.
			OutputParameters[AngleOfInternalFrictionSteadyStateOutputIndex].Value = Math.Atan(preshearStress / preshearNormalStress);
            OutputParameters[EffectiveAngleOfInternalFrictionOutputIndex].Value = SolPhi_e;
			OutputParameters[TangentPointXOutputIndex].Value = a;
			OutputParameters[TangentPointYOutputIndex].Value = c;
            OutputParameters[YieldLocusMaxOutputIndex].Value = (slope * preshearNormalStress) + C;

            if (((IHasScalars)MatrixInputData?.InputZone)?.ScalarPool.ContainsScalar(AnalysisScalarIds.YieldLocusShearDataProrating) ?? false)
            {
                OutputParameters[ProratedOutputIndex].Value =
                    ((IHasScalars) MatrixInputData.InputZone).ScalarPool[AnalysisScalarIds.YieldLocusShearDataProrating].GetInt();
            }

            IResultsFile file = ((IResultsZoneMain)MatrixInputData?.InputZone)?.File;
            string fileName = ((IResultsFileMain)file)?.Name;

            // C at or below zero gives no positive unconfined yield strength, so circle 1 is not
            // drawn; this only notifies, and the outputs above are already written.
            if (C <= 0)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 40001, string.Format(Resource2.YieldLocusMinorMohrCircleCalculationError, fileName));
            }
            // With a positive slope, a preshear point above the line makes the square root in
            // CalculateParameters negative, so the circle 2 values come out NaN; again only a
            // notification is raised.
            if (preshearStress > preshearNormalStress*slope + C)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 40001, string.Format(Resource2.YieldLocusMajorMohrCircleCalculationError, fileName));
            }
		}

        protected override void AddLimitCurves()
		{
			// Recomputed here rather than stored, so it must see the same Parameters and inputs
			// that DoAnalysis used.
			double C, R, sigma_av, Fc, phi;
			CalculateParameters(out C, out R, out sigma_av, out Fc, out phi);

			double preshearNormalStress = InputParameters[PreshearNormalStressInputIndex].Value;
			double preshearStress = InputParameters[PreshearStressInputIndex].Value;
			double slope = Parameters[SlopeCalculatedIndex].OutputValue;

            double tangentPointY = OutputParameters[TangentPointYOutputIndex].Value;
            double tangentPointX = OutputParameters[TangentPointXOutputIndex].Value;

			//Math
			double c = (preshearNormalStress * slope) + C;
			// Every coordinate is multiplied by factor, which is fixed at 1 here.
			double factor = 1.0;

			AnalysisMatrixInputData matrixInputData = MatrixInputData;

            //Straight Limit Line
			if (matrixInputData.OutputData.Count <= StraightLineLimitCurveIndex)
			{
                matrixInputData.OutputData.Add(new AnalysisMatrix(2, 2));
			}
            AnalysisMatrix limitCurve = matrixInputData.OutputData[StraightLineLimitCurveIndex];

            // Segment from the cohesion intercept at zero normal stress to the line's height at
            // the preshear normal stress.
            limitCurve[0, 0] = 0;
            limitCurve[0, 1] = C * factor;
            limitCurve[1, 0] = preshearNormalStress * factor;
            limitCurve[1, 1] = c * factor;

            //Circle 1
            if (matrixInputData.OutputData.Count <= Circle1LimitCurveIndex)
            {
                matrixInputData.OutputData.Add(new AnalysisMatrix(100, 2));
            }

			// Circle 1 passes through the origin with diameter Fc; it is left unfilled when Fc is
			// not positive.
			if (Fc > 0)
			{
				AddCirclePoints(matrixInputData.OutputData[Circle1LimitCurveIndex], Fc / 2, Fc / 2, factor);
			}

            //Circle 2
            if (matrixInputData.OutputData.Count <= Circle2LimitCurveIndex)
            {
                matrixInputData.OutputData.Add(new AnalysisMatrix(100, 2));
            }

            // Circle 2 is centred at sigma_av with radius R, tangent to the line and passing
            // through the preshear point.
            AddCirclePoints(matrixInputData.OutputData[Circle2LimitCurveIndex], R, sigma_av, factor);

            //Tangent Point Line
            double tangentPointHalfLineHeight = R / 80.0 * factor;
            if (matrixInputData.OutputData.Count <= TangentPointLimitCurveIndex)
            {
                matrixInputData.OutputData.Add(new AnalysisMatrix(2, 2));
            }

            limitCurve = matrixInputData.OutputData[TangentPointLimitCurveIndex];

            limitCurve[0, 0] = tangentPointX * factor;
            limitCurve[0, 1] = (tangentPointY * factor) - tangentPointHalfLineHeight;
            limitCurve[1, 0] = tangentPointX * factor;
            limitCurve[1, 1] = (tangentPointY * factor) + tangentPointHalfLineHeight;

            //Yield Locus Max Line
            if (matrixInputData.OutputData.Count <= YieldLocusMaxPointLimitCurveIndex)
            {
                matrixInputData.OutputData.Add(new AnalysisMatrix(2, 2));
            }

            limitCurve = matrixInputData.OutputData[YieldLocusMaxPointLimitCurveIndex];

            limitCurve[0, 0] = preshearNormalStress * factor;
            limitCurve[0, 1] = (c * factor) - tangentPointHalfLineHeight;
            limitCurve[1, 0] = preshearNormalStress * factor;
            limitCurve[1, 1] = (c * factor) + tangentPointHalfLineHeight;

            //Preshear Point
            if (matrixInputData.OutputData.Count <= PreshearPointLimitCurveIndex)
            {
                matrixInputData.OutputData.Add(new AnalysisMatrix(2, 2));
            }

            limitCurve = matrixInputData.OutputData[PreshearPointLimitCurveIndex];

            limitCurve[0, 0] = preshearNormalStress * factor;
            limitCurve[0, 1] = (preshearStress * factor) - tangentPointHalfLineHeight;
            limitCurve[1, 0] = preshearNormalStress * factor;
            limitCurve[1, 1] = (preshearStress * factor) + tangentPointHalfLineHeight;
        }

        protected override bool BespokeInitializationEpilogue()
        {
            ResultsMatrix inputMatrix = (MatrixInputData.InputZone as IResultsZoneMain).Matrix;

            // SetEndPoint index 0 at the start of the outputData Matrix, index 1 at the end
            if (inputMatrix.PointCount >= 2)
            {
                // Point 0 of the input matrix becomes end point 0, and the last point becomes end
                // point 1.
                SetEndPointX(0, inputMatrix.GetDouble(VariableConstants.NormalStress, 0));
                SetEndPointY(0, inputMatrix.GetDouble(VariableConstants.ShearStress, 0));
                SetEndPointX(1, inputMatrix.GetDouble(VariableConstants.NormalStress, inputMatrix.PointCount - 1));
                SetEndPointY(1, inputMatrix.GetDouble(VariableConstants.ShearStress, inputMatrix.PointCount - 1));
            }
            else
            {
                _model.Errors.Add(AnalysisErrorType.StepError, Properties.Resources.AnalysisErrorInsufficientPointsToRun);
                return false;
            }

            InitializeMatrixPointers();

            IResultsFileMain file = (IResultsFileMain)(MatrixInputData.InputZone as IResultsZoneMain).File;
            int zoneCount = file.Count;

            // Scans zones in file order and uses the first powder zone with ShearRampType; its
            // averages replace whatever preshear inputs were there.
            for (int f = 0; f < zoneCount; f++)
            {
                IResultsZoneMain zoneFromFile = (IResultsZoneMain)file[f];

                if (zoneFromFile.ProcedureType == InstrumentGeneral.ProcedureType.Powder &&
                    zoneFromFile.RampType == ShearRampType)
                {
                    ResultsMatrix results = zoneFromFile.Matrix;

                    InputParameters[PreshearNormalStressInputIndex].Value = GetAverage(results, VariableConstants.NormalStress);
                    InputParameters[PreshearStressInputIndex].Value = GetAverage(results, VariableConstants.ShearStress);
                    // Temperature is the mean of the two zones' averages only when both carry
                    // temperature; otherwise it is NaN.
                    OutputParameters[TemperatureOutputIndex].Value = inputMatrix.ContainsVariable(VariableConstants.Temperature) && results.ContainsVariable(VariableConstants.Temperature)
                                                                     ? (GetAverage(results, VariableConstants.Temperature) + GetAverage(inputMatrix, VariableConstants.Temperature)) / 2.0
                                                                     : double.NaN;

                    return true;
                }
            }
            // With no preshear zone in the file the step cannot run.
            _model.Errors.Add(AnalysisErrorType.StepError, Properties.Resources.AnalysisErrorAveragedPreshearDataMissing);
            return false;
        }

	    #endregion

        #region Private Methods

        /// <summary>
        /// Fits circle 2 to the fitted line and the preshear point. sigma_c here is the line's
        /// zero-shear intercept on the normal-stress axis, and val is the preshear normal stress
        /// measured from it. A circle centred d from that intercept and tangent to the line has
        /// radius d·sin(phi); making it pass through (val, tau) gives d²cos²(phi) - 2·val·d + val²
        /// + tau² = 0, and the smaller root is taken. Example: slope 1, C 1, preshear (3, 3.5):
        /// sigma_c = -1, val = 4, d ≈ 5.262, R ≈ 3.721, sigma_av ≈ 4.262, Fc ≈ 4.828.
        /// </summary>
        private void CalculateParameters(out double C, out double R, out double sigma_av, out double Fc, out double phi)
        {
            C = Parameters[InterceptCalculatedIndex].OutputValue;

            double slope = Parameters[SlopeCalculatedIndex].OutputValue;
            phi = Math.Atan(slope);

            double sigma_c = -C / slope;

            double sinPhi = Math.Sin(phi);
            double cosPhi = Math.Cos(phi);

            double preshearStress = InputParameters[PreshearStressInputIndex].Value;
            double preshearNormalStress = InputParameters[PreshearNormalStressInputIndex].Value;

            double val = preshearNormalStress - sigma_c;

            // Fc is the diameter of the circle through the origin that is tangent to the line.
            Fc = (2.0 * cosPhi * C) / (1.0 - sinPhi);

            sigma_av = ((val - Math.Sqrt(val * val - (cosPhi * cosPhi) * ((val * val) + (preshearStress * preshearStress)))) / (cosPhi * cosPhi));
            R = sinPhi * sigma_av;
            // Shifts the centre from intercept-relative back to absolute normal stress.
            sigma_av = sigma_av + sigma_c;
        }

        /// <summary>
        /// Fills every row with the upper half of a circle, sweeping the angle from 0 to pi in
        /// RowCount - 1 steps so x runs from xOffset - R to xOffset + R; 100 rows give steps of
        /// pi/99.
        /// </summary>
        private void AddCirclePoints(AnalysisMatrix matrix, double R, double xOffset, double factor)
        {
             double dAngle = Math.PI / ((double)matrix.RowCount - 1);
            for (int j = 0; j < matrix.RowCount; j++)
            {
                double newX = (xOffset - R * Math.Cos(dAngle * j));

                matrix[j, 0] = newX * factor;
                double x = (newX - xOffset);
                // Abs stops rounding near the ends, where x² can slightly exceed R², from
                // producing NaN.
                matrix[j, 1] = (Math.Sqrt(Math.Abs(R * R - (x * x)))) * factor;
            }
        }

        /// <summary>
        /// Averages only the non-NaN values: 2, NaN, 4 averages to 3, and with no valid values the
        /// result is 0.
        /// </summary>
        private double GetAverage(ResultsMatrix results, Guid VariableId)
        {
            double total = 0;
            int count = results.PointCount;
            int validCount = 0;
            for (int i = 0; i < count; i++)
            {
                double val = results.GetDouble(VariableId, i);
                if (!double.IsNaN(val))
                {
                    total += val;
                    validCount++;
                }
            }

            return (validCount == 0) ? 0 : (total / (double)validCount);
        }

        #endregion
	}
}

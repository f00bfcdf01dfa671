/*
 * Turns an integrated peak from the base peak-integration analysis into crystallization kinetics
 * results. After the base analysis, DoAnalysis adds a new analysis zone to the same results file
 * holding reaction time, fractional crystallinity, reaction rate and temperature per row, then
 * optionally absolute crystallinity, and finally picks an isothermal or ramp classification that
 * sets the zone's ramp type, name and two conversion scalars. Fractions come from dividing the
 * integral values by their largest-magnitude value and fitting a cubic spline of that fraction
 * against column 2 of matrix, whose derivatives give the rate. GenerateTheoreticalCurve reuses the
 * same fraction spline to append a 100-point curve to the matrix input data. bMeltFlag is set by
 * addConversionColumns and read by addConversionZone.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Linq;

using CalroVex.CommonComponents.General;
using TANotificationCenter;
using CalroVex.Common.PublicInterfaces;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;
using CalroVex.CommonComponents.ResultsHandler;
using Rs = CalroVex.CommonComponents.Analysis.Properties.Resources;

using MathNetMatrix = MathNet.Numerics.LinearAlgebra.Matrix<double>;
using MathNetVector = MathNet.Numerics.LinearAlgebra.Vector<double>;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    #region Step
    public class KineticsCrystallizationStep : PeakIntegrationStep
    {
        private readonly AnalysisParameterHelper _paramHelper;

        private KineticsCrystallizationModel Model { get; set; }

        public KineticsCrystallizationStep(AnalysisModel model, AnalysisStepDefinition definition) :
            base(model, definition)
        {
            // Null if the model is not a KineticsCrystallizationModel; the property getters used
            // later would then fail.
            Model = model as KineticsCrystallizationModel;
            _paramHelper = new AnalysisParameterHelper(this);
        }

        #region Overrides
        /// <summary>
        /// True when the last integral value is negative; addConversionZone then writes one minus
        /// the fraction.
        /// </summary>
        private bool bMeltFlag;

        public override IAnalysisInputParametersForm InputParametersForm
        {
            get
            {
                // Created on first access and reused after that.
                if (inputParametersForm == null)
                    inputParametersForm = new CrystallizationKineticsInputParametersForm(_model as KineticsCrystallizationModel);
                return inputParametersForm;
            }
        }

        public override Control InputLimitsForm
        {
            get
            {
                if (inputLimitsForm == null)
                    inputLimitsForm = new PeakIntegrationLimitsForm(_model as PeakIntegrationModel);
                return inputLimitsForm;
            }
        }

        protected override void DoAnalysis()
        {
            analysisHelper.DumpModel(_model, false);
            // The conversion zone is added last and reads integral and matrix after the base
            // analysis has run.
            base.DoAnalysis();
            addConversionZone();
        }

        public override void GenerateTheoreticalCurve()
        {
            base.GenerateTheoreticalCurve();

            // new plot with limited number of points
            int nPnts = 100;
            // The curve's x values run linearly in temperature between end points 0 and 5, in 99
            // equal steps.
            double startTemperature = GetEndPointX(0);
            double endTemperature = GetEndPointX(5);
            double tempStep = (endTemperature - startTemperature) / (nPnts - 1);

            double startY = GetEndPointY(0);
            double endY = GetEndPointY(5);
            double maxY = _paramHelper.GetOutputDbl(AnalysisScalarIds.PeakMaxY);
            List<double> values = new List<double> { startY, endY, maxY };
            // The y scale starts at the lowest of the two end values and the peak maximum, and
            // spans up to the peak maximum.
            double minYValue = values.Min();
            double yRange = maxY - minYValue;

            AnalysisMatrixInputData inData = MatrixInputData;
            int iActual = inData.OutputData.Count;
            inData.OutputData.Add(new AnalysisMatrix(nPnts, 2));
            // The new matrix is appended, so any earlier output matrices keep their positions.
            AnalysisMatrix theoreticalData = inData.OutputData[iActual++];


            // 2015-06-11 -> changed for proper maximium in integral
            double iMax = integral.Max;
            double iMin = integral.Min;
            // Keeps the sign of the extreme with the larger magnitude, so a downward integral
            // still gives positive fractions; with min -4 and max 1 the divisor is -4, and a value
            // of -2 becomes 0.5.
            double integralMax = System.Math.Abs(iMax) > System.Math.Abs(iMin) ? iMax : iMin;

            // build matrix of reaction time versus fractional crystallinity
            int nActMaxIdx = integral.Count < matrix.RowCount ? integral.Count : matrix.RowCount;
            TAMatrix xy = new TAMatrix(nActMaxIdx, 2);
            for (int i = 0; i < nActMaxIdx; i++)
            {
                xy[i, 0] = matrix[i, 2];
                double areaRatio = integral[i] / integralMax;
                xy[i, 1] = areaRatio;
            }
            // fit data to cubic spline x is time, y is fract. crystallinity
            var timeVals = xy[0];
            double timeMin = timeVals.Min;
            double timeMax = timeVals.Max;
            double timeStep = (timeMax - timeMin) / (nPnts - 1);
            // The time column is the spline's x and the fraction its y.
            CubicSpline cSpline = new CubicSpline(xy, 0, 1);
            for (int i = 0; i < nPnts; i++)
            {
                double res1 = timeMin + (i * timeStep);
                double res2 = cSpline.Interpolate(res1);
                // Maps the fraction onto the y scale; with minY 2, maxY 10 and a fraction of 0.5
                // this gives 6.
                double res3 = minYValue + (res2 * yRange);  

                theoreticalData[i, 0] = startTemperature + (i * tempStep);
                theoreticalData[i, 1] = res3;
            }
        }
        #endregion
        #region Result Matrix
        /// <summary>
        /// Writes the kinetics columns into the existing results zone rather than a new one.
        /// </summary>
        private void addConversionColumns()
        {
            bMeltFlag = integral.Last() < 0d;
            // handle matrix to add all important variables
            using (Transaction t = Transaction.On(resultsZone))
            {
                ResultsMatrix rm = resultsZone.Matrix;

                // new XY matrix starting with integral (convert to s from mins)
                if (!rm.ContainsVariable(AnalysisThermalVariableConstants.ReactionTime))
                    rm.AddVariable(AnalysisThermalVariableConstants.ReactionTime);
                if (!rm.ContainsVariable(AnalysisThermalVariableConstants.FractionalCrystallinity))
                    rm.AddVariable(AnalysisThermalVariableConstants.FractionalCrystallinity);
                if (!rm.ContainsVariable(AnalysisThermalVariableConstants.Crystallinity))
                    rm.AddVariable(AnalysisThermalVariableConstants.Crystallinity);
                if (!rm.ContainsVariable(AnalysisThermalVariableConstants.ReactionRate))
                    rm.AddVariable(AnalysisThermalVariableConstants.ReactionRate);
                int iReactionTimeVar = rm.GetVariableIndex(AnalysisThermalVariableConstants.ReactionTime);
                int iFractCrySTimeVar = rm.GetVariableIndex(AnalysisThermalVariableConstants.FractionalCrystallinity);
                int iCrystallinityVar = rm.GetVariableIndex(AnalysisThermalVariableConstants.Crystallinity);
                int iReactionRateVar = rm.GetVariableIndex(AnalysisThermalVariableConstants.ReactionRate);

                int iActMaxIdx = integral.Count - 1;

                // 2015-06-05 -> make sure there is min -> divide by max -> yikes -> can cause major bug
                // for isokinetics
                double iMax = integral.Max;
                double iMin = integral.Min;
                double integralMax = System.Math.Abs(iMax) > System.Math.Abs(iMin) ? iMax : iMin;

                // build matrix of reaction time versus fractional crystallinity
                int nActMaxIdx = iActMaxIdx;
                TAMatrix xy = new TAMatrix(nActMaxIdx + 1, 2);
                double initT = matrix[0, 2];

                // The last integral row is not copied, so xy's last row keeps its initial value.
                for (int i = 0; i < nActMaxIdx; i++)
                {
                    xy[i, 0] = matrix[i, 2];
                    xy[i, 1] = integral[i] / integralMax;
                }
                CubicSpline cSpline = new CubicSpline(xy, 0, 1);
                TAVector yd = cSpline.Derivatives;

                #region Crystallinity Calculation
                //--------------------------------------------------------------
                // add useful columns to matrix - assume other from input file existing
                //--------------------------------------------------------------
                for (int i = 0; i < rm.PointCount; i++)
                {
                    double res1 = double.NaN;
                    double res2 = double.NaN;
                    double res3 = double.NaN;
                    double res4 = double.NaN;
                    // Rows at or beyond the last integral index get NaN in all four columns.
                    if (i > -1 && i < iActMaxIdx)
                    {
                        res1 = xy[i, 0] - initT;
                        res2 = xy[i, 1];

                        // Here the Crystallinity column holds one minus the fractional
                        // crystallinity.
                        res3 = 1 - res2;
                        // The spline derivative at each row is written as the reaction rate.
                        res4 = yd[i];
                    }
                    // 2014-10-30 -> ensure methods compatible with stitch processors
                    // all these are fromExperiment = true
                    rm.SetValue(iReactionTimeVar, i, res1, FromExperiment.Yes);
                    rm.SetValue(iFractCrySTimeVar, i, res2, FromExperiment.Yes);
                    rm.SetValue(iCrystallinityVar, i, res3, FromExperiment.Yes);
                    rm.SetValue(iReactionRateVar, i, res4, FromExperiment.Yes);
                }
                #endregion
            }
        }
        private void addConversionZone()
        {
            // handle new zone to add all important variables
            IResultsFile toFile = resultsZone.File as IResultsFile;
            // The new zone goes into the same results file as the analysed zone.
            IResultsZone toZone = toFile.AddZone(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.Analysis, false, false, false, false);
            using (Transaction t = Transaction.On(toZone))
            {
                // This ramp type and name are replaced at the end of the transaction by the result
                // of handleRampType.
                toZone.RampType = 7;
                toZone.Name = Properties.Resources.KineticsCrystallizationStep_addConversionZone_Crystallization;

                ResultsMatrix rm = toZone.Matrix;
                rm.AddVariable(AnalysisThermalVariableConstants.ReactionTime);
                rm.AddVariable(AnalysisThermalVariableConstants.FractionalCrystallinity);
                rm.AddVariable(AnalysisThermalVariableConstants.ReactionRate);
                rm.AddVariable(VariableConstants.Temperature);
                int iReactionTimeVar = rm.GetVariableIndex(AnalysisThermalVariableConstants.ReactionTime);
                int iFractCrySTimeVar = rm.GetVariableIndex(AnalysisThermalVariableConstants.FractionalCrystallinity);
                int iReactionRateVar = rm.GetVariableIndex(AnalysisThermalVariableConstants.ReactionRate);
                int iTempVar = rm.GetVariableIndex(VariableConstants.Temperature);

                int iActMaxIdx = integral.Count - 1;

                // 2015-06-11 -> changed for proper maximium in integral
                double iMax = integral.Max;
                double iMin = integral.Min;
                double integralMax = System.Math.Abs(iMax) > System.Math.Abs(iMin) ? iMax : iMin;

                // build matrix of reaction time versus fractional crystallinity
                int nActMaxIdx = iActMaxIdx;
                TAMatrix xy = new TAMatrix(nActMaxIdx + 1, 2);
                // Reaction times are measured from the time in the first matrix row.
                double initT = matrix[0, 2];

                // Copies every integral row, including the last, so matrix must have at least as
                // many rows as integral.
                for (int i = 0; i <= nActMaxIdx; i++)
                {
                    xy[i, 0] = matrix[i, 2];
                    xy[i, 1] = integral[i] / integralMax;
                }
                // fit data to cubic spline x is time, y is fract. crystallinity
                CubicSpline cSpline = new CubicSpline(xy, 0, 1);
                TAVector yd = cSpline.Derivatives;

                // add extra row
                rm.AddPoint(nActMaxIdx);

                #region Crystallinity Calculation
                //--------------------------------------------------------------
                // add useful columns to matrix - assume other from input file existing
                //--------------------------------------------------------------
                for (int i = 0; i < rm.PointCount; i++)
                {
                    double res1 = xy[i, 0] - initT;
                    double res2 = bMeltFlag ? 1 - xy[i, 1] : xy[i, 1];

                    double res3 = yd[i];
                    // Column 3 of matrix is written as the temperature of each row.
                    double res4 = matrix[i, 3];

                    // 2014-10-30 -> ensure methods compatible with stitch processors
                    // all these are fromExperiment = true
                    rm.SetValue(iReactionTimeVar, i, res1, FromExperiment.Yes);
                    rm.SetValue(iFractCrySTimeVar, i, res2, FromExperiment.Yes);
                    rm.SetValue(iReactionRateVar, i, res3, FromExperiment.Yes);
                    rm.SetValue(iTempVar, i, res4, FromExperiment.Yes);
                }
                // Runs before handleRampType, which reads the columns written above.
                calculateAbsCrystallinity(rm);
                #endregion

                // 2014-10-30 -> switched here vs. earlier as handleRampType()
                // modifies values that are used in the this function
                AnalysisThermalRampType rampType = handleRampType(rm);
                toZone.RampType = (int)rampType;
                toZone.Name = rampType.ToString();
            }
        }
        #endregion

        #region Conversion Step Type
        /// <summary>
        /// Turns the conversion mode into one of two output values, stores them as zone scalars,
        /// and returns the matching ramp type; the value a mode does not set stays NaN.
        /// </summary>
        private AnalysisThermalRampType handleRampType(ResultsMatrix rm)
        {
            Trace.WriteLine("ConversionStepType: " + Model.ConversionStepType.ToString());
            Trace.WriteLine("ReferenceConversion: " + Model.ReferenceConversion.ToString());

            ConvOutputMode convOutputMode = (ConvOutputMode)Model.ConversionStepType;
            if (convOutputMode == ConvOutputMode.Auto)
            {
                Statistics stat = new Statistics(matrix, 2, 3);
                double avgRamp = stat.Slope;
                // Auto becomes isothermal when the column 3 against column 2 slope is small; for
                // example, a slope of 0.005 is under 1/120 (about 0.0083), giving IsoAvg.
                if (System.Math.Abs(avgRamp) < (1.0 / 120.0))
                    convOutputMode = ConvOutputMode.IsoAvg;
                else
                    convOutputMode = ConvOutputMode.RampAvg;
            }
            double outValue1 = double.NaN;
            double outValue2 = double.NaN;
            switch (convOutputMode)
            {
                case ConvOutputMode.IsoAvg:
                    // Average of column 3 over all rows, stored as the conversion temperature.
                    outValue1 = matrix[3].Average();
                    break;
                case ConvOutputMode.IsoConv:
                    CubicSpline cs;
                    // Interpolates temperature at the reference conversion from a
                    // fraction-to-temperature spline of the new zone; if the spline cannot be
                    // built the value stays NaN.
                    if (analysisHelper.BuildInterpolateMatrix(rm, AnalysisThermalVariableConstants.FractionalCrystallinity,
                        VariableConstants.Temperature, out cs))
                        outValue1 = cs.Interpolate(Model.ReferenceConversion);
                    break;
                case ConvOutputMode.RampAvg:
                    cs = new CubicSpline(matrix, 2, 3);
                    // Average of the column 3 against column 2 spline derivatives, stored as the
                    // heating rate.
                    outValue2 = cs.Derivatives.Average();
                    break;
                case ConvOutputMode.RampConv:
                    if (analysisHelper.BuildInterpolateMatrix(rm, AnalysisThermalVariableConstants.FractionalCrystallinity,
                        AnalysisThermalVariableConstants.ReactionTime, out cs))
                    {
                        // Finds the reaction time at the reference conversion, then evaluates the
                        // column 2 to column 3 spline at that time; its first out value becomes
                        // the heating-rate output.
                        double ti = cs.Interpolate(Model.ReferenceConversion);
                        cs = new CubicSpline(matrix, 2, 3);
                        double temp;
                        cs.Interpolate(ti, out outValue2, out temp);
                    }
                    break;
            }

            Scalar s1 = _paramHelper.FindOutputParameterScalar(AnalysisThermalScalarIds.ConversionTemperature);
            // Each scalar is written and added to the zone only if the step defines it as an
            // output.
            if (s1 != null)
            {
                s1.SetNumericValue(outValue1);
                rm.Zone.ScalarPool.MainBucket.Add(s1);
            }
            Scalar s2 = _paramHelper.FindOutputParameterScalar(AnalysisThermalScalarIds.ConversionHeatingRate);
            if (s2 != null)
            {
                s2.SetNumericValue(outValue2);
                rm.Zone.ScalarPool.MainBucket.Add(s2);
            }


            // 2014-10-30 -> change based on cycle zone ramp type
            switch (convOutputMode)
            {
                // Both isothermal modes, including those chosen by Auto, give the isothermal ramp
                // type; all others give the ramp type.
                case ConvOutputMode.IsoAvg:
                case ConvOutputMode.IsoConv:
                    return AnalysisThermalRampType.CrystallizationIso;
            }
            return AnalysisThermalRampType.CrystallizationRamp;
        }

        /// <summary>
        /// Adds an absolute Crystallinity column derived from the fractional one; returns false and
        /// adds nothing when the mode is None.
        /// </summary>
        private bool calculateAbsCrystallinity(ResultsMatrix rm)
        {
            if (Model.CrystallizationCalcMode == CrystallizationCalcMode.None)
                return false;

            rm.AddVariable(AnalysisThermalVariableConstants.Crystallinity);
            int xtalIndex = rm.GetVariableIndex(AnalysisThermalVariableConstants.Crystallinity);

            int crystallIndex = rm.GetVariableIndex(AnalysisThermalVariableConstants.FractionalCrystallinity);
            if (Model.CrystallizationCalcMode == CrystallizationCalcMode.FromLimits)
            {
                double min = Model.CrystallinityMinimum;
                double delta = Model.CrystallinityMaximum - Model.CrystallinityMinimum;
                for (int i = 0; i < rm.PointCount; i++)
                {
                    // calculate crystallinity - fractional* limit diff + cry min
                    double cFraction = rm.GetDouble(crystallIndex, i);
                    // Scales the fraction linearly between the two limits; with a minimum of 10, a
                    // maximum of 40 and a fraction of 0.5 this gives 25.
                    double val = min + delta * cFraction;

                    // 2014-10-30 -> ensure methods compatible with stitch processors from Experiment = true
                    rm.SetValue(xtalIndex, i, val, FromExperiment.Yes);
                }
            }
            else
            {
                double peakEnthalpyNormalized = Model.PeakEnthalpyNormalized;
                double crystallEnthalpy = Model.CrystallizationEnthalpy;
                double min = Model.CrystallinityMinimum;
                for (int i = 0; i < rm.PointCount; i++)
                {
                    // fractional crystallinity is (Enorm/Eho)*Fract.Crystallinity
                    double cFraction = rm.GetDouble(crystallIndex, i);
                    // Scales the fraction by the ratio of the normalized peak enthalpy to the
                    // reference enthalpy, then adds the minimum; a fraction of 0.5 with 60 over
                    // 120 adds 0.25.
                    double val = min + cFraction * peakEnthalpyNormalized / crystallEnthalpy;

                    // 2014-10-30 -> ensure methods compatible with stitch processors from Experiment = true
                    rm.SetValue(xtalIndex, i, val, FromExperiment.Yes);
                }
            }
            return true;
        }
        #endregion
    }
    #endregion
}

/*
 * Fits heating rate against inverse characteristic temperature across runs and turns the slope
 * into activation energy, pre-exponential factor, half-life temperature and temperature range.
 * DoAnalysis picks the iterative or the alternative method from an input parameter. Both methods
 * call buildMatrix, which records yVarId, plotTempType and the midpoint fields, then fit a
 * polynomial, store its coefficients and R², and pass control to calculateOutputParameters, which
 * reads that midpoint state. GenerateTheoreticalCurve and PostAnalysis read the same state and the
 * outputs, so their results depend on a completed DoAnalysis.
 */
using System;
using System.Collections.Generic;
using CalroVex.Common.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    public class ASTMKineticsStep : WizardStep, ThermalTransforms.IHasKinetics
    {
        /// <summary>
        /// Slots in InputParameters: 0 holds a value read by thermalResistance, and 1 holds the
        /// integer that selects the calculation method.
        /// </summary>
        private const int thermalResInd = 0;
        private const int calcMethodInd = 1;
        #region IHasKinetics
        /// <summary>
        /// The IHasKinetics getters read OutputParameters filled by the analysis, and every setter
        /// throws, so this interface gives a read-only view.
        /// </summary>
        public double ActivationEnergy { get { return OutputParameters[iEa].Value; } set { throw new NotSupportedException(); } }
        public double PreExpFactor { get { return OutputParameters[iPreExp].Value; } set { throw new NotSupportedException(); } }
        public double TempMin { get { return OutputParameters[iTempLower].Value; } set { throw new NotSupportedException(); } }
        public double TempMax { get { return OutputParameters[iTempUpper].Value; } set { throw new NotSupportedException(); } }
        /// <summary>
        /// Reaction orders and model are fixed at n = 1, m = 0 and NthOrder, whatever the data.
        /// </summary>
        public double ReactionOrderN { get { return 1; } set { throw new NotSupportedException(); } }
        public double ReactionOrderM { get { return 0; } set { throw new NotSupportedException(); } }
        public ThermalTransforms.ReactionModel ReactionModel { get { return ThermalTransforms.ReactionModel.NthOrder; } set { throw new NotSupportedException(); } }
        #endregion

        /// <summary>
        /// DoAnalysis runs the iterative method when this is 0 and the alternative method for any
        /// other value.
        /// </summary>
        private int calcMethod { get { return InputParameters[calcMethodInd].Scalar.GetInt(); } }

        /// <summary>
        /// Set by buildMatrix from the middle row of the built matrix: MidpointInvTemperature is
        /// that row's column 0 value and MidpointTemperature is its reciprocal.
        /// </summary>
        private double MidpointTemperature;
        private double MidpointInvTemperature;
        private double MidpointHeatingRate;
        private double thermalResistance { get { return InputParameters[thermalResInd].Value; } }

        /// <summary>
        /// Column indices in the built TAMatrix: 0 holds the inverse temperature and 1 holds the
        /// heating rate, which is transformed before fitting; `new` hides a base member of the same
        /// name.
        /// </summary>
        private new const int iTempInv = 0;
        private const int iBeta = 1;

        /// <summary>
        /// Indices into OutputParameters, written by the two methods and calculateOutputParameters
        /// and read by the IHasKinetics getters.
        /// </summary>
        public const int iASTMMethod = 0;
        public const int iEa = 1;
        public const int iLnPreExp = 2;
        public const int iLog10PreExp = 3;
        public const int iPreExp = 4;
        public const int iTempLower = 5;
        public const int iTempUpper = 6;
        public const int iHalfLifeTemp = 7;
        public const int iConversion = 8;
        public const int iTempTypeOut = 9;

        /// <summary>
        /// Indices into Parameters and polynomial.Coefficients; slot 2 receives the R² of the fit.
        /// </summary>
        private const int iIntercept = 0;
        private const int iSlope = 1;
        private const int iError = 2;

        private const double eaFactor = -2.19; 

        /// <summary>
        /// Second plot variable recorded by buildMatrix; GenerateTheoreticalCurve draws a curve
        /// only when it is a heating-rate variable.
        /// </summary>
        private Guid yVarId = Guid.Empty;

        /// <summary>
        /// Stored as its integer (-1 to 2) in the iTempTypeOut output.
        /// </summary>
        private enum TempType { None = -1, PeakMax, Onset, ConvTemp };
        private TempType plotTempType = TempType.None;

        /// <summary>
        /// lnPtOne is about -2.3026; mlnPtFive is ln 2, about 0.6931, the numerator of each
        /// half-life; halfFactor, about 1.925e-4, is the rate constant whose half-life is 3600.
        /// </summary>
        private readonly double lnPtOne = Math.Log(0.1);
        private readonly double mlnPtFive = -Math.Log(0.5);
        private readonly double halfFactor = -Math.Log(0.5) / 3600.0;
        /// <summary>
        /// Seventy values, paired by interpolatePxdx with x = 5 to 74.
        /// </summary>
        private readonly double[] pxdx =
        {
            1.4, 1.3333, 1.2857, 1.25, 1.2222, 1.2, 1.1818, 1.1667, 1.1538, 1.1429, 1.1333, 1.125,
            1.1176, 1.1111, 1.1053, 1.1, 1.0952, 1.0909, 1.087, 1.0833, 1.08, 1.0769, 1.0741, 1.0714,
            1.069, 1.0667, 1.0645, 1.0625, 1.0606, 1.0588, 1.0571, 1.0556, 1.0541, 1.0526, 1.0513, 1.05,
            1.0488, 1.0476, 1.0465, 1.0455, 1.0444, 1.0435, 1.0426, 1.0417, 1.0408, 1.04, 1.0392, 1.0385,
            1.0377, 1.037, 1.0364, 1.0357, 1.0351, 1.0345, 1.0339, 1.0333, 1.0328, 1.0323, 1.0317, 1.0312,
            1.0308, 1.0303, 1.0299, 1.0294, 1.029, 1.0286, 1.0282, 1.0278, 1.0274, 1.027
        };

        /// <summary>
        /// Built lazily on the first interpolatePxdx call, together with its x bounds of 5 and 74.
        /// </summary>
        private CubicSpline pxdxSpline;
        private double pxdxMin, pxdxMax;

        public ASTMKineticsStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition) { }

        public override IAnalysisInputParametersForm InputParametersForm
        {
            get
            {
                // Created once and cached; the `as` cast yields null when the model is not an
                // ASTMKineticsModel.
                return inputParametersForm ?? (inputParametersForm = new ASTMKineticsInputParametersForm(_model as ASTMKineticsModel));
            }
        }

        protected override void DoAnalysis()
        {
            if (calcMethod == 0)
                calculateIterativeMethod();
            else
                calculateAlternativeMethod();
        }

        public override void GenerateTheoreticalCurve()
        {
            base.GenerateTheoreticalCurve();

            // Only the iterative method fits log10 of the heating rate, so only then can the line
            // be turned back into heating-rate values.
            if ((yVarId == VariableConstants.HeatingRate || yVarId == AnalysisThermalVariableConstants.LogHeatingRate) && calcMethod == 0)
            {
                var a = Parameters[0].OutputValue;
                var b = Parameters[1].OutputValue;

                var outputData = MatrixInputData;
                var n = outputData.OutputData.Count;

                for (int i = 0; i < n; i++)
                {
                    var m = outputData.OutputData[i];
                     
                    for (int j = 0; j < m.RowCount; j++)
                    {
                        // Undoes the log10 fit, for example a = 5, b = -3000 and x = 0.002 give
                        // 10^-1 = 0.1.
                        m[j, 1] = Math.Pow(10.0, a + b * m[j, 0]);
                        if (yVarId == AnalysisThermalVariableConstants.LogHeatingRate)
                        {
                            // Dividing by 1/60 multiplies by 60, so 0.1 becomes log10(6), about
                            // 0.778.
                            m[j, 1] = Math.Log10(m[j, 1] / (1.0 / 60.0));
                        }
                    }
                }
            }
            else
            {
                // For any other case every curve point is set to NaN, so no theoretical curve
                // shows.
                var outputData = MatrixInputData;
                var n = outputData.OutputData.Count;

                for (int i = 0; i < n; i++)
                {
                    var m = outputData.OutputData[i];

                    for (int j = 0; j < m.RowCount; j++)
                        m[j, 1] = double.NaN;
                }
            }
        }

        protected override void PostAnalysis()
        {
            base.PostAnalysis();

            var ea = OutputParameters[iEa].Value;
            var preExp = OutputParameters[iPreExp].Value;

            // Without an input zone there is no matrix to extend, so per-point values are skipped.
            if (MatrixInputData.InputZone != null)
            {
                // Give each point a rate constant and half-life value, just in case someone needs it
                var matrix = (MatrixInputData.InputZone).Matrix;
                // Both variable additions and all value writes happen inside one transaction on
                // the zone matrix.
                using (var transaction = Transaction.On(matrix))
                {
                    int n2pts = matrix.PointCount;

                    if (!matrix.ContainsVariable(AnalysisThermalVariableConstants.RateConstant))
                        matrix.AddVariable(AnalysisThermalVariableConstants.RateConstant);

                    if (!matrix.ContainsVariable(AnalysisThermalVariableConstants.HalfLife))
                        matrix.AddVariable(AnalysisThermalVariableConstants.HalfLife);

                    for (int i = 0; i < n2pts; i++)
                    {
                        // Reads the inverse-temperature variable of the fitted temperature type,
                        // or the peak-maximum one when none was chosen, so its reciprocal is the
                        // temperature.
                        var temperature = matrix.GetDouble(plotTempType != TempType.None ? fetchTempTypeVariable(plotTempType) : AnalysisThermalVariableConstants.OneOverPeakMaxTemp, i);
                        var iTemperature = 1.0 / temperature;
                        var heatingRate = matrix.GetDouble(VariableConstants.HeatingRate, i); // K/s

                        // Rate constant k = A·exp(-Ea / (8.31451·T)), using the fitted outputs.
                        var kTemp = preExp * Math.Exp(-ea / (8.31451 * iTemperature));
                        // For example k = 0.01 gives a half-life of 0.6931 / 0.01, about 69.3.
                        var halfLife = mlnPtFive / kTemp;

                        matrix.SetValue(AnalysisThermalVariableConstants.RateConstant, i, kTemp, FromExperiment.No);
                        matrix.SetValue(AnalysisThermalVariableConstants.HalfLife, i, halfLife, FromExperiment.No);
                    }
                }
            }
        }

        private TAMatrix buildMatrix()
        {
            // Records the second plot variable and the temperature type before building, so later
            // steps see the choices of this run.
            var matrixInputData = InputData[0] as AnalysisMatrixInputData;
            yVarId = matrixInputData.Variables[1];
            plotTempType = setTempType(matrixInputData.Variables.Items);

            if (plotTempType != TempType.None)
            {
                var yId = fetchTempTypeVariable(plotTempType);
                // Column 0 is the chosen inverse temperature and column 1 is the heating rate,
                // matching iTempInv and iBeta.
                var matrix = new TAMatrix(MatrixInputData.InputZone.Matrix, yId, VariableConstants.HeatingRate);

                // Only the first point range is applied; any further ranges are left out of the
                // matrix.
                if (matrixInputData.PointRanges.Count != 0)
                {
                    var pr = matrixInputData.PointRanges[0];
                    matrix.ApplyPointRange(pr.Start, pr.End);
                }

                // Save the mid-point temperature and heating rate
                int i = matrix.RowCount >> 1;
                // The midpoint is taken after the range is applied: with 7 rows the index is 3
                // (the middle), and with 6 rows it is 3 (the upper of the two middle rows).
                MidpointInvTemperature = matrix[i, 0];
                MidpointTemperature = (1.0 / MidpointInvTemperature);
                MidpointHeatingRate = matrix[i, 1];

                return matrix;
            }

            // With no recognised temperature type the matrix is empty and the midpoint fields keep
            // whatever an earlier run set.
            return new TAMatrix();
        }

        private bool calculateIterativeMethod()
        {
            var matrix = buildMatrix();
            // Column 1 becomes log10 of the heating rate, so the slope is d(log10 β)/d(1/T).
            matrix.Log10Column(1);

            var polynomial = new Polynomial(matrix, iTempInv, iBeta, iError);
            var slope = polynomial.Coefficients[iSlope];

            // Use a guess for the activation energy to start the process.
            var ea = eaFactor * 8.31451 * slope;
            // Example: slope -5000 and a midpoint inverse temperature of 0.002 give a start of
            // about 91,044, then a ≈ 21.9, a table value of about 1.091 and an Ea of about 87,700;
            // the next pass gives a ≈ 21.1 and an Ea of about 87,400, and so on.
            var previous = ea;

            bool repeatCalc;
            do
            {
                var a = ea / 8.31451 * MidpointInvTemperature;
                // Outside x = 5 to 74 the factor is 1.0, so Ea becomes lnPtOne·8.31451·slope and
                // the loop settles once a stays outside the table.
                var x = interpolatePxdx(a);

                ea = lnPtOne * 8.31451 / x * slope;

                // If ea is 0, delta is NaN, the comparison below is false and the loop ends.
                var delta = Math.Abs(ea - previous) / ea;
                previous = ea;
                // 10e-5 equals 1e-4, so the loop stops once the relative change is at most 0.01%.
                repeatCalc = delta > 10e-5;
            } while (repeatCalc);

            // Stores the fit line for GenerateTheoreticalCurve, which reads slots 0 and 1 as
            // intercept and slope.
            Parameters[iIntercept].OutputValue = polynomial.Coefficients[iIntercept];
            Parameters[iSlope].OutputValue = polynomial.Coefficients[iSlope];
            Parameters[iError].OutputValue = analysisHelper.CalculateRSqr(matrix, iTempInv, iBeta, polynomial);

            OutputParameters[iEa].Value = ea;

            calculateOutputParameters(matrix);

            return true;
        }

        private bool calculateAlternativeMethod()
        {
            var matrix = buildMatrix();
            var count = matrix.RowCount;

            for (int i = 0; i < count; i++)
            {
                var invTemp = 1.0 / matrix[i, 0];
                // Column 1 becomes -ln(β / T²) with T = 1/column 0, for example β = 0.1 and column
                // 0 = 0.002 give -ln(0.1/250000), about 14.73.
                matrix[i, 1] = -Math.Log(matrix[i, 1] / (invTemp * invTemp));
            }

            var polynomial = new Polynomial(matrix, iTempInv, iBeta, iError);

            Parameters[iIntercept].OutputValue = polynomial.Coefficients[iIntercept];
            Parameters[iSlope].OutputValue = polynomial.Coefficients[iSlope];
            Parameters[iError].OutputValue = analysisHelper.CalculateRSqr(matrix, iTempInv, iBeta, polynomial);

            // In this method Ea is simply the slope times 8.31451, with no iteration.
            OutputParameters[iEa].Value = polynomial.Coefficients[iSlope] * 8.31451;

            calculateOutputParameters(matrix);

            return true;
        }

        private void calculateOutputParameters(TAMatrix m)
        {
            // Writes the fixed method label into the first output.
            OutputParameters[iASTMMethod].Scalar.SetValue("E698-05");

            var ea = OutputParameters[iEa].Value;
            var invMidTemp = MidpointTemperature;

            // A = β·Ea·exp(Ea / (8.31451·T)) / (8.31451·T²) at the midpoint row, where invMidTemp
            // holds the temperature and not its reciprocal.
            var n = MidpointHeatingRate * ea * Math.Exp(ea / (8.31451 * invMidTemp)) / (8.31451 * invMidTemp * invMidTemp);

            OutputParameters[iPreExp].Value = n;
            OutputParameters[iLnPreExp].Value = Math.Log(n);
            // Dividing by 1/60 multiplies A by 60 before taking log10.
            OutputParameters[iLog10PreExp].Value = Math.Log10(n / (1.0 / 60.0));
            // Solves A·exp(-Ea / (8.31451·T)) = halfFactor for T, the temperature whose half-life
            // from PostAnalysis is 3600, then converts it from kelvin.
            var halfLifeT = -ea / (8.31451 * Math.Log(halfFactor / n));
            OutputParameters[iHalfLifeTemp].Value = halfLifeT - 273.15; // C
            // Takes the reference conversion from the first point only, or NaN when the zone
            // matrix lacks that variable.
            OutputParameters[iConversion].Value = (MatrixInputData.InputZone.Matrix.ContainsVariable(AnalysisThermalVariableConstants.ReferenceConversion))
                ? MatrixInputData.InputZone.Matrix.GetDouble(AnalysisThermalVariableConstants.ReferenceConversion, 0)
                : double.NaN;

            OutputParameters[iTempTypeOut].Scalar.SetValue((int)plotTempType);


            // The range comes from the reciprocals of column 0 over the fitted rows; with no rows,
            // both limits stay at their double.MinValue and double.MaxValue starts.
            double maxTemp = double.MinValue;
            double minTemp = double.MaxValue;
            var n2 = m.RowCount;
            for (int i = 0; i < n2; i++)
            {
                var temp = 1.0 / m[i, 0];
                if (temp > maxTemp)
                    maxTemp = temp;
                if (temp < minTemp)
                    minTemp = temp;
            }

            OutputParameters[iTempLower].Value = minTemp - 273.15; // C
            OutputParameters[iTempUpper].Value = maxTemp - 273.15; // C
        }

        private TempType setTempType(List<Guid> plotVars)
        {
            // Needs exactly two plot variables with a heating-rate variable second; otherwise no
            // temperature type applies.
            if (plotVars.Count != 2) 
                return TempType.None;
            if (plotVars[1] != VariableConstants.HeatingRate && plotVars[1] != AnalysisThermalVariableConstants.LogHeatingRate) 
                return TempType.None;
            if (plotVars[0] == AnalysisThermalVariableConstants.OneOverOnsetTemp)
                return TempType.Onset;
            if (plotVars[0] == AnalysisThermalVariableConstants.OneOverConversionTemp)
                return TempType.ConvTemp;
            // Any first variable other than onset or conversion temperature is treated as peak
            // maximum.
            return TempType.PeakMax;
        }

        private Guid fetchTempTypeVariable(TempType tt)
        {
            switch (tt)
            {
                case TempType.PeakMax:
                    return AnalysisThermalVariableConstants.OneOverPeakMaxTemp;
                case TempType.Onset:
                    return AnalysisThermalVariableConstants.OneOverOnsetTemp;
                case TempType.ConvTemp:
                    return AnalysisThermalVariableConstants.OneOverConversionTemp;
            }

            // TempType.None maps to Guid.Empty.
            return Guid.Empty;
        }

        private double interpolatePxdx(double x)
        {
            if (pxdxSpline == null)
            {
                var n = pxdx.Length;
                var tmp = new TAMatrix(n, 2);
                for (int i = 0; i < n; i++)
                {
                    // Table entry i sits at x = 5 + i.
                    tmp[i, 0] = 5 + i;
                    tmp[i, 1] = pxdx[i];
                }

                pxdxMin = tmp[0, 0];
                pxdxMax= tmp[tmp.RowCount - 1, 0];

                pxdxSpline = new CubicSpline(tmp, 0, 1);
            }

            // Inputs outside 5 to 74 return 1.0 and do not extrapolate the spline.
            return (x >= pxdxMin && x <= pxdxMax) ? pxdxSpline.Interpolate(x) : 1.0;
        }
    }
}

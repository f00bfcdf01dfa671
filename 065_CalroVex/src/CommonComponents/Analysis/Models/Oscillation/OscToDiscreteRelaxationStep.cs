/*
 * Converts oscillation data (frequency with two modulus columns) into a discrete relaxation
 * spectrum by calling a native library. DoAnalysis passes the three columns and the spectrum
 * settings to the native routine. On success it stores Ge and up to ten term strengths and times
 * in fixed parameter ranges, hides unused terms, and regenerates the curve.
 * GenerateTheoreticalCurve rebuilds both moduli from the stored terms as a sum of Maxwell modes.
 * CopyParametersToStep writes the terms, Ge, temperature and a linearity flag into another results
 * zone.
 */
using System.Runtime.InteropServices;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models.Oscillation
{
    /// <summary>
    /// Calculates discrete relaxation spectra from oscillation data.
    /// </summary>
    public class OscToDiscreteRelaxationStep : SpectrumStep
    {
        /// <summary>
        /// Sequential layout lets the native routine fill Ge and NumberOfTerms through the ref
        /// argument in declared field order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct FreiburgOutputParameters
        {
            public double Ge;
            public short NumberOfTerms;
        }

        private const int GeIndex = 0;
        /// <summary>
        /// Term strengths occupy Parameters 1 to 200 and times 201 to 400, so term k uses GIndex +
        /// k and TIndex + k.
        /// </summary>
        private const int GIndex = 1; // interval 1 - 200
        private const int TIndex = 201; // interval 201 - 400
        private const int NumberOfTermsIndex = 0;
        private const int MaxNumberOfTerms = 10;
        /// <summary>
        /// Bound by export ordinal 4 with the cdecl convention. The native routine fills g, t and
        /// outputParameters.
        /// </summary>
        [DllImport("CalroVex.Common.CppDlls.Freiburg64.Dll", EntryPoint = "#4", CallingConvention = CallingConvention.Cdecl)]
        private static extern int OscillationToDiscreteRelaxationSpectrum64(
            double[] x, double[] y1, double[] y2, int numPoints,
            SpectrumModelInputParameters inputParameters,
            double[] g, double[] t,
            ref FreiburgOutputParameters outputParameters);

        public OscToDiscreteRelaxationStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
        }

        protected override void DoAnalysis()
        {
            // The matrix must have at least three columns: x from column 0, and the two modulus
            // columns from columns 1 and 2.
            double[] x = matrix[0].ToArray();
            double[] y1 = matrix[1].ToArray();
            double[] y2 = matrix[2].ToArray();


            int numPoints = matrix.RowCount;
            
            SpectrumModelInputParameters modelInputParams = SpectrumParameters.SpectrumParameters;
            // The term cap sent to the native code matches the length of g and t allocated below.
            modelInputParams.MaxNumberOfTerms = MaxNumberOfTerms;

            double[] g = new double[MaxNumberOfTerms];
            double[] t = new double[MaxNumberOfTerms];

            FreiburgOutputParameters outputParams = new FreiburgOutputParameters {NumberOfTerms = 0, Ge = 0};

            // Starting at -1 means an exception leaves the success branch untaken, as does any
            // nonzero return.
            int flag = -1;
            try
            {
                flag = OscillationToDiscreteRelaxationSpectrum64(x, y1, y2, numPoints, modelInputParams, g, t, ref outputParams);
            }
            catch
            {
                TerminationReason = AnalysisStepTerminationReason.FatalError;
                _model.Errors.Add(AnalysisErrorType.StepError, new object[] { Properties.Resources.SpectrumModelFailedToConverge });
            }
                        
            // Results are applied only when the call succeeds with at least one term; otherwise
            // the parameters keep their earlier values.
            if (flag == 0 && outputParams.NumberOfTerms > 0)
            {
                OutputParameters[NumberOfTermsIndex].Value = outputParams.NumberOfTerms;
                Parameters[GeIndex].OutputValue = outputParams.Ge;
               
                for (int index = 0; index < outputParams.NumberOfTerms; index++)
                {
                    Parameters[GIndex + index].OutputValue = g[index];
                    Parameters[TIndex + index].OutputValue = t[index];
                }

                SetTermVisibility();

                GenerateTheoreticalCurve();
                UpdateProgressIndicators(CalculateStandardError());
            }
        }

        #region ModelAnalysis Members

        /// <summary>
        /// Sets the theoretical values.
        /// </summary>
        public override void GenerateTheoreticalCurve()
        {
            int numPoints = outputMatrix.RowCount;
            int numberOfTerms = (int)OutputParameters[NumberOfTermsIndex].Value;
            double[] t = new double[numberOfTerms];
            double[] g = new double[numberOfTerms];

            for (int index = 0; index < numberOfTerms; index++)
            {
                g[index] = Parameters[GIndex + index].OutputValue;
                t[index] = Parameters[TIndex + index].OutputValue;
            }

            for (int row = 0; row < numPoints; row++)
            {
                double Gprime = 0;
                double Gdoubleprime = 0;
                double omega = outputMatrix[row, 0];
                for (int i = 0; i < numberOfTerms; i++)
                {
                    // For example, with one term g = 100, t = 0.1, Ge = 5 at omega = 10: omega*t =
                    // 1, so G' = 100·1/2 + 5 = 55 and G'' = 100·1/2 = 50.
                    Gprime += g[i] * omega * omega * t[i] * t[i] / (1.0 + omega * omega * t[i] * t[i]);
                    Gdoubleprime += g[i] * omega * t[i] / (1.0 + omega * omega * t[i] * t[i]);
                }
                Gprime += Parameters[0].OutputValue;
                outputMatrix[row, 1] = Gprime;
                outputMatrix[row, 2] = Gdoubleprime;
            }
        }

        #endregion

        private void SetTermVisibility()
        {
            int numberOfTerms = (int)OutputParameters[NumberOfTermsIndex].Value;
            // Covers all 200 slots of each range, so terms left over from an earlier, longer
            // result are hidden.
            for (int i = 0; i < 200; i++)
            {
                Parameters[GIndex + i].Scalar.Visible = i < numberOfTerms;
                Parameters[TIndex + i].Scalar.Visible = i < numberOfTerms;
            }
        }

        /// <summary>
        /// Copies the parameters to step.
        /// </summary>
        /// <param name="step">The step.</param>
        public void CopyParametersToStep(IResultsZone step)
        {
            // The zone's matrix is cleared before one row per term is written. Each row holds a
            // relaxation strength and time marked as experimental values.
            step.Matrix.RemoveAllPoints();
            int numberOfTerms = (int) OutputParameters[NumberOfTermsIndex].Value;
            step.Matrix.AddPoint(numberOfTerms);
            
            for (int i = 0; i < numberOfTerms; i++)
            {
                step.Matrix.SetValue(VariableConstants.RelaxationG, i, Parameters[GIndex + i].OutputValue, FromExperiment.Yes);
                step.Matrix.SetValue(VariableConstants.RelaxationTime, i, Parameters[TIndex + i].OutputValue, FromExperiment.Yes);
            }

            step.ScalarPool[ScalarIds.Ge].SetValue(Parameters[GeIndex].OutputValue);
            step.ScalarPool[ScalarIds.Temperature].SetValue(Temperature);
            var variableId = MatrixInputData.Variables[1];
            // The linearity flag reflects whether the input's y variable is equivalent to a linear
            // one.
            bool isLinear = VariablesManager.Instance.IsEquivalentLinear(variableId);
            step.ScalarPool[ScalarIds.IsLinear].SetValue(isLinear);
        }
    }
}

/*
 * Fits a discrete retardation spectrum of up to 10 terms to creep or creep-recovery data with a
 * native routine and keeps the result in the step's Parameters. DoAnalysis passes the first two
 * matrix columns to the native call. On success it stores J0, Eta0 and the J and time terms, sets
 * term visibility, builds the theoretical curve and writes J0 and Eta0 back to the input zone.
 * GenerateTheoreticalCurve also derives Je as the sum of the J terms, and CopyParametersToStep
 * reads all these values to fill a retardation-spectrum zone.
 */
using System;
using System.Runtime.InteropServices;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Analysis.Models.Creep
{
    public class CreepToDiscreteRetardationStep : SpectrumStep
    {
        /// <summary>
        /// Sequential layout in this field order lets the struct match the native output structure
        /// it is passed to by ref.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        
        private struct FreiburgOutputParameters
        {
            public double J0;
            public double Eta0;
            public Int16 NumberOfTerms;
        }

        #region private members

        /// <summary>
        /// Same Parameters layout as the continuous step: J0 at 0, Eta0 at 1, J terms from 2 and
        /// times from 202. Up to 10 terms therefore use indexes 2..11 and 202..211.
        /// </summary>
        private const int J0Index = 0;
        protected const int Eta0Index = 1;
        private const int JIndex = 2;
        private const int TIndex = 202;

        private const int NumberOfTermsIndex = 0;
        private const int JeIndex = 1;
        /// <summary>
        /// Sets both the size of the local buffers and the term limit handed to the native fit.
        /// </summary>
        private const int MaxNumberOfTerms = 10;

        /// <summary>
        /// Native fit bound by export ordinal; j and t are filled in place and must each hold
        /// MaxNumberOfTerms values.
        /// </summary>
        [DllImport("CalroVex.Common.CppDlls.Freiburg64.Dll", EntryPoint = "#2", CallingConvention = CallingConvention.Cdecl)]
        static private extern Int32 CreepToDiscreteRetardationSpectrum64(
            double[] x,
            double[] y,
            Int32 numPoints,
            SpectrumModelInputParameters inputParameters,
            double[] j,
            double[] t,
            ref FreiburgOutputParameters outputParameters,
            Int16 isCreepRecovery);
        
        #endregion
        
        public CreepToDiscreteRetardationStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition)
        {
            
        }

        #region ISpectrumStep Interface Implementation

        protected override void DoAnalysis()
        {
            double[] x = matrix[0].ToArray();
            double[] y = matrix[1].ToArray();
            int numPoints = matrix.RowCount;

            SpectrumModelInputParameters freiburgInputParameters = SpectrumParameters.SpectrumParameters;
            freiburgInputParameters.MaxNumberOfTerms = MaxNumberOfTerms;

            FreiburgOutputParameters freiburgOutputParameters = new FreiburgOutputParameters();
            freiburgOutputParameters.NumberOfTerms = 0;
            freiburgOutputParameters.J0 = 0;
            freiburgOutputParameters.Eta0 = 0;

            // Fresh local buffers are made for each run; after a successful call their values are
            // copied into Parameters and not kept anywhere else.
            double[] j = new double[MaxNumberOfTerms];
            double[] t = new double[MaxNumberOfTerms];

            // Starts at -1 so that a call that throws leaves a nonzero code and the result branch
            // below is skipped.
            int returnValue = -1;

            //Catch any AccessViolationException which might be raised by the native library
            try
            {
                returnValue = CreepToDiscreteRetardationSpectrum64(x, y, numPoints, freiburgInputParameters, j, t, ref freiburgOutputParameters, IsCreepRecovery ? (Int16)1 : (Int16)0);
            }
            catch { }

            // One term is enough here because the discrete curve uses no ratio between times. On a
            // nonzero code or zero terms, the method returns without changing any parameters.
            if (returnValue == 0 && freiburgOutputParameters.NumberOfTerms > 0)
            {
                Parameters[J0Index].OutputValue = freiburgOutputParameters.J0;
                Parameters[Eta0Index].OutputValue = freiburgOutputParameters.Eta0;

                OutputParameters[NumberOfTermsIndex].Value = freiburgOutputParameters.NumberOfTerms;

                int numTerms = freiburgOutputParameters.NumberOfTerms;
                // For example, 4 terms fill Parameters 2..5 with j and 202..205 with t.
                for (int i = 0; i < numTerms; i++)
                {
                    Parameters[JIndex + i].OutputValue = j[i];
                    Parameters[TIndex + i].OutputValue = t[i];
                }

                SetTermVisibility();

                GenerateTheoreticalCurve();

                UpdateProgressIndicators(CalculateStandardError());

                IResultsZone inputZone = MatrixInputData.InputZone;

                if (inputZone != null)
                {
                    // J0 and Eta0 are written to the source zone inside a transaction; nothing is
                    // written when the input has no zone.
                    using (Transaction t1 = Transaction.On(inputZone))
                    {
                        inputZone.ScalarPool[ScalarIds.J0].SetValue(Parameters[J0Index].OutputValue);
                        inputZone.ScalarPool[ScalarIds.Eta0].SetValue(Parameters[Eta0Index].OutputValue);
                    }
                }
            }
        }
        
        /// <summary>
        /// Computes Je first, then evaluates J0 + x/Eta0 + the sum of j_k(1 - exp(-x/t_k)) for each
        /// output row. For example, one term with j = 2 and t = 10 adds about 1.26 at x = 10.
        /// </summary>
        public override void GenerateTheoreticalCurve()
        {
            int outputRowCount = outputMatrix.RowCount;
            int numTerms = (int)OutputParameters[NumberOfTermsIndex].Value;
            double[] j = new double[numTerms];
            double[] t = new double[numTerms];
            double sum = 0;

            for (int i = 0; i < numTerms; i++)
            {
                j[i] = Parameters[JIndex + i].OutputValue;
                t[i] = Parameters[TIndex + i].OutputValue;
                sum += j[i];
            }

            // Je is set only here, so CopyParametersToStep reports the value from the most recent
            // curve generation; for example, terms 1, 2 and 3 give 6.
            OutputParameters[JeIndex].Value = sum;

            for (int i = 0; i < outputRowCount; i++)
            {
                sum = 0;
                double x = outputMatrix[i, 0];

                for (int t1 = 0; t1 < numTerms; t1++)
                {
                    sum += j[t1] * (1 - Math.Exp(-x / t[t1]));
                }

                sum += Parameters[J0Index].OutputValue + x / Parameters[Eta0Index].OutputValue;

                outputMatrix[i, 1] = sum;
            }
        }
        
        #endregion

        #region private methods

        private void SetTermVisibility()
        {
            int numberOfTerms = (int)OutputParameters[NumberOfTermsIndex].Value;
            // Walks all 200 slots of the Parameters layout rather than only the 10-term limit, so
            // each J slot 2..201 and time slot 202..401 is shown or hidden.
            for (int i = 0; i < 200; i++)
            {
                Parameters[JIndex + i].Scalar.Visible = numberOfTerms > i;
                Parameters[TIndex + i].Scalar.Visible = numberOfTerms > i;
            }
        }

        #endregion

        /// <summary>
        /// Clears the zone and adds one row per fitted term with J and time. It then sets J0, Eta0,
        /// Je, temperature and, when input data is present, an IsLinear flag from its Variables[1].
        /// </summary>
        public void CopyParametersToStep(IResultsZone step)
        {
            // Copy results from analysis step into 
            step.Matrix.RemoveAllPoints();
            int numTerms = (int)OutputParameters[NumberOfTermsIndex].Value;
            step.Matrix.AddPoint(numTerms);

            for (int i = 0; i < numTerms; i++)
            {
                step.Matrix.SetValue(VariableConstants.RetardationJ, i, Parameters[JIndex + i].OutputValue, FromExperiment.No);
                step.Matrix.SetValue(VariableConstants.RetardationTime, i, Parameters[TIndex + i].OutputValue, FromExperiment.No);
            }

            step.ScalarPool[ScalarIds.J0].SetValue(Parameters[J0Index].OutputValue);
            step.ScalarPool[ScalarIds.Eta0].SetValue(Parameters[Eta0Index].OutputValue);
            step.ScalarPool[ScalarIds.EquilibriumCompliance].SetValue(OutputParameters[JeIndex].Value);
            step.ScalarPool[ScalarIds.Temperature].SetValue(this.Temperature);

            AnalysisMatrixInputData inputData = MatrixInputData;
            if (inputData != null)
            {
                Guid xVariableId = inputData.Variables[1];
                bool isEquivalentLinear = VariablesManager.Instance.IsEquivalentLinear(xVariableId);
                step.ScalarPool[ScalarIds.IsLinear].SetValue(isEquivalentLinear);
            }
        }
    }
}

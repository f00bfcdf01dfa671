/*
 * Fits stress-relaxation data to a discrete relaxation spectrum by calling a native 64-bit
 * routine, then stores the fitted Ge, up to ten G/T term pairs and the term count in the step's
 * parameters. DoAnalysis passes the x and y data plus two caller-allocated buffers to the routine.
 * Only when it returns 0 with at least one term does DoAnalysis write results and then call
 * SetTermVisibility, GenerateTheoreticalCurve and UpdateProgressIndicators, in that order.
 * GenerateTheoreticalCurve rebuilds Ge + Σ Gi·exp(−t/Ti) from the stored parameters alone, and
 * CopyParametersToStep exports the same values to another results zone.
 */
namespace CalroVex.CommonComponents.Analysis.Models.StressRelax
{
	using System;
	using System.Runtime.InteropServices;
	using CalroVex.CommonComponents.Analysis.Models;
	using CalroVex.CommonComponents.General;
	using CalroVex.CommonComponents.ResultsHandler;
	using CalroVex.CommonComponents.Variables;

	/// <summary>
	/// Class that provides StressRelax To DiscreteRelaxation model
	/// </summary>
	public class StressRelaxationToDiscreteRelaxationStep : SpectrumStep
	{
		#region private constants
		/// <summary>
		/// Slot in Parameters that holds Ge.
		/// </summary>
		private const int GeIndex = 0;

		/// <summary>
		/// G terms start here; term i goes to slot GIndex + i, and slots 1 to 200 are reserved for
		/// them.
		/// </summary>
		private const int GIndex = 1;

		/// <summary>
		/// T terms start here, so the T paired with G at slot 1 + i is at slot 201 + i.
		/// </summary>
		private const int TIndex = 201;

		/// <summary>
		/// Indexes OutputParameters, not Parameters; holds the term count that later methods read
		/// back.
		/// </summary>
		private const int NumberOfTermsIndex = 0;

		/// <summary>
		/// Sets both the length of the two native output buffers and the term limit handed to the
		/// native routine.
		/// </summary>
		private const int MaxNumberOfTerms = 10;
		#endregion

		#region P/Invoke Declaration
		/// <summary>
		/// Imported by ordinal with the Cdecl convention. It fills g and t and reports Ge and the
		/// term count through outputParameters; DoAnalysis treats a return of 0 as success.
		/// </summary>
		[DllImport("CalroVex.Common.CppDlls.Freiburg64.Dll", EntryPoint = "#6", CallingConvention = CallingConvention.Cdecl)]
		private static extern int StressRelaxationToDiscreteRelaxationSpectrum64(
			double[] x,
			double[] y,
			int numPoints,
			SpectrumModelInputParameters inputParameters,
			double[] g,
			double[] t,
			ref FreiburgOutputParameters outputParameters);
		#endregion StressRelaxationToDiscreteRelaxationSpectrum64

		#region private struct
		/// <summary>
		/// Filled in place by the native routine through ref, so the field order and types must
		/// match what that routine writes.
		/// </summary>
		private struct FreiburgOutputParameters
		{
			public double Ge;
			public short NumberOfTerms;
		}
		#endregion private struct

		#region constructors

		/// <summary>
		/// Constructs a new instance of <see cref="StressRelaxationToDiscreteRelaxationStep" />
		/// </summary>
		/// <param name="model">The owning <see cref="AnalysisModel" />.</param>
		/// <param name="definition">The definition of a particular step in the model.</param>
		public StressRelaxationToDiscreteRelaxationStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
		}
		#endregion constructors

		#region analysis methods

		/// <summary>
		/// Determines the type of input processing required then runs the algorithm 
		/// </summary>
		protected override void DoAnalysis()
		{
			// The first two entries of matrix supply the x and y arrays, and RowCount is passed as
			// their point count.
			int dataLen = this.matrix.RowCount;

			double[] xData = this.matrix[0].ToArray();
			double[] yData = this.matrix[1].ToArray();
			
			SpectrumModelInputParameters inputParameters = this.SpectrumParameters.SpectrumParameters;

			// Keeps the requested term limit equal to the length of fteGi and fteTi allocated
			// below.
			inputParameters.MaxNumberOfTerms = StressRelaxationToDiscreteRelaxationStep.MaxNumberOfTerms;

			double[] fteGi = new double[StressRelaxationToDiscreteRelaxationStep.MaxNumberOfTerms];
			double[] fteTi = new double[StressRelaxationToDiscreteRelaxationStep.MaxNumberOfTerms];
			FreiburgOutputParameters freiburgOutputParameters = new FreiburgOutputParameters
			{
				NumberOfTerms = 0,
				Ge = 0,
			};
			int status = -1;
			try
			{
				status = StressRelaxationToDiscreteRelaxationStep.StressRelaxationToDiscreteRelaxationSpectrum64(
						xData,
						yData,
						dataLen,
						inputParameters,
						fteGi,
						fteTi,
						ref freiburgOutputParameters);
			}
			catch
			{
				// A failed computation leaves the status unset so no result is applied
			}

			// On any other outcome nothing is written, and the parameters from the previous fit
			// stay as they were.
			if ((status == 0) && (freiburgOutputParameters.NumberOfTerms > 0))
			{	// Plausible result
				this.OutputParameters[StressRelaxationToDiscreteRelaxationStep.NumberOfTermsIndex].Value
					= freiburgOutputParameters.NumberOfTerms;
				this.Parameters[StressRelaxationToDiscreteRelaxationStep.GeIndex].OutputValue
					= freiburgOutputParameters.Ge;

				// With three terms, this fills slots 1–3 from fteGi and slots 201–203 from fteTi.
				for (int i = 0, numberOfTerms = freiburgOutputParameters.NumberOfTerms; i < numberOfTerms; i++)
				{
					this.Parameters[StressRelaxationToDiscreteRelaxationStep.GIndex + i].OutputValue = fteGi[i];
					this.Parameters[StressRelaxationToDiscreteRelaxationStep.TIndex + i].OutputValue = fteTi[i];
				}

				// The term count is already stored at this point, which the next two calls read.
				// The curve is rebuilt before CalculateStandardError runs.
				this.SetTermVisibility();
				this.GenerateTheoreticalCurve();

				this.UpdateProgressIndicators(this.CalculateStandardError());
			}			
		}

		/// <summary>
		/// Generates the theoretical curve.
		/// </summary>
		public override void GenerateTheoreticalCurve()
		{
			int dataLen = this.outputMatrix.RowCount;
			// Uses the stored count rather than a fit result, so the curve can be regenerated from
			// the saved parameters without refitting.
			int numberOfTerms = (int)this.OutputParameters[StressRelaxationToDiscreteRelaxationStep.NumberOfTermsIndex].Value;

			double[] tempG = new double[numberOfTerms];
			double[] tempT = new double[numberOfTerms];

			for (int j = 0; j < numberOfTerms; j++)
			{
				tempG[j] = this.Parameters[StressRelaxationToDiscreteRelaxationStep.GIndex + j].OutputValue;
				tempT[j] = this.Parameters[StressRelaxationToDiscreteRelaxationStep.TIndex + j].OutputValue;
			}

			for (int i = 0; i < dataLen; i++)
			{
				double runSum = 0.0;
				double time = this.outputMatrix[i, 0];

				for (int j = 0; j < numberOfTerms; j++)
				{
					// Example: with Ge = 1 and one term G = 2, T = 10, at time 10 this gives
					// 2·e^−1 ≈ 0.736, and with Ge added the result is about 1.736.
					runSum += tempG[j] * Math.Exp(-time / tempT[j]);
				}

				runSum += this.Parameters[StressRelaxationToDiscreteRelaxationStep.GeIndex].OutputValue;

				this.outputMatrix[i, 1] = runSum;
			}
		}
		#endregion analysis methods

		#region param methods

		#region helpers
		private void SetTermVisibility()
		{
			int nTerms = (int)this.OutputParameters[StressRelaxationToDiscreteRelaxationStep.NumberOfTermsIndex].Value;

			// Walks all 200 slot pairs, not just the fitted ones, so terms left from an earlier
			// fit with more terms are hidden. With nTerms = 3, slots 1–3 and 201–203 are shown.
			for (int i = 0;
				i < StressRelaxationToDiscreteRelaxationStep.TIndex - StressRelaxationToDiscreteRelaxationStep.GIndex;
				++i)
			{
				this.Parameters[StressRelaxationToDiscreteRelaxationStep.GIndex + i].Scalar.Visible
						= (nTerms > i);
				this.Parameters[StressRelaxationToDiscreteRelaxationStep.TIndex + i].Scalar.Visible
						= (nTerms > i);
			}
		}

		/// <summary>
		/// This does more than its name suggests
		/// </summary>
		/// <param name="step">The destination step</param>
		public void CopyParametersToStep(IResultsZone step)
		{
			// Clears the destination first, then calls AddPoint once with the term count, then
			// sets rows 0 to nTerms−1.
			step.Matrix.RemoveAllPoints();
			int nTerms = (int)this.OutputParameters[StressRelaxationToDiscreteRelaxationStep.NumberOfTermsIndex].Value;
			step.Matrix.AddPoint(nTerms);
			for (int i = 0; i < nTerms; i++)
			{
				step.Matrix.SetValue(VariableConstants.RelaxationG, i, this.Parameters[StressRelaxationToDiscreteRelaxationStep.GIndex + i].OutputValue, FromExperiment.No);
				step.Matrix.SetValue(VariableConstants.RelaxationTime, i, this.Parameters[StressRelaxationToDiscreteRelaxationStep.TIndex + i].OutputValue, FromExperiment.No);
			}

			step.ScalarPool[ScalarIds.Ge].SetValue(this.Parameters[StressRelaxationToDiscreteRelaxationStep.GeIndex].OutputValue);
			step.ScalarPool[ScalarIds.Temperature].SetValue(this.Temperature);

			// The second input variable is the y signal; its equivalent-linear status is stored as
			// the IsLinear scalar of the destination.
			Guid y = this.MatrixInputData.Variables[1];
			bool isEL = VariablesManager.Instance.IsEquivalentLinear(y);

			step.ScalarPool[ScalarIds.IsLinear].SetValue(isEL);
		}
		#endregion helpers
		#endregion param methods
	}
}

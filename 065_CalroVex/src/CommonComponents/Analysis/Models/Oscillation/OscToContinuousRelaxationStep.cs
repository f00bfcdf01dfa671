using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using Immutable2;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace CalroVex.CommonComponents.Analysis.Models.Oscillation
{
	/// <summary>
	/// Continuous spectrum computed by the native Freiburg64 library. Retardation data are kept
	/// here so they can be exported and serialized.
	/// </summary>
	public class OscToContinuousRelaxationStep : SpectrumStep
	{
		#region Enums, Structs & Others

		/// <summary>
		/// Structure that can be read in from the output of freiburg calling the 64 bit dll
		/// </summary>
		private struct FreiburgOutputParameters
		{
			/// <summary>
			/// Output parameter for J0
			/// </summary>
			 public double J0;

			/// <summary>
			/// Output parameter for eta0
			/// </summary>
			 public double Eta0;

			 /// <summary>
			/// Output parameter for number of terms
			/// </summary>
			 public short NumberOfTerms;

			 /// <summary>
			/// Output parameter for Je
			/// </summary>
			 public double Je;

			/// <summary>
			/// Output parameter for Ge
			/// </summary>
			 public double Ge;
		}

		#endregion

		#region Contants

		/// <summary>
		/// the index of the Ge parameter
		/// </summary>
		private const int GeIndex = 0;

		/// <summary>
		/// the index of the G parameters in Analysis Parameter Collection  
		/// </summary>
		private const int GIndex = GeIndex + 1;

		/// <summary>
		/// the index of the T values in Analysis Parameter Collection  
		/// </summary>
		private const int TIndex = GeIndex + MaxNumberOfTerms + GIndex;

		/// <summary>
		/// parameter index of number of terms
		/// </summary>
		private const int NumberOfTermsIndex = 0;

		/// <summary>
		/// the maximum number of terms the experiment can calculate
		/// </summary>		
		public const int MaxNumberOfTerms = 200;

		#endregion

		#region Fields

		/// <summary>
		/// These arrays are always MaxNumberOfTerms long because the native call fills them without
		/// being given a length.
		/// </summary>
		private readonly double[] _j;

		private readonly double[] _jError;

		private readonly double[] _gError;

		private readonly double[] _t;

		private double _j0;

		private double _eta0;

		private double _je;

		#endregion


		#region Library imports

		/// <summary>
		/// Imports Freiburg64.dll;
		/// OscillationToContinuousRelaxationSpectrum64: performs a conversion of the oscillation data to a continuous relaxation
		/// spectrum.
		/// </summary>
		/// <param name="x">[IN] Array of data with N elements containing the values of the Angular frequency.</param>
		/// <param name="y1">[IN] Array of data with N elements containing the values for the Storage Modulus</param>
		/// <param name="y2">[IN] Array of data with N elements containing the values for the Loss Modulus</param>
		/// <param name="numPoints">[IN] The number of points contained in x, y1 and y2</param>
		/// <param name="inputParameters">[IN] A structure containing parameters to control the spectrum calculation</param>
		/// <param name="j">[OUT] The retardation spectrum strengths.</param>
		/// <param name="g">[OUT] The relaxation spectrum strengths.</param>
		/// <param name="t">[OUT] The times for the calculated spectrum.</param>
		/// <param name="jError">[OUT] The uncertainty in the retardation spectrum elements.</param>
		/// <param name="gError">[OUT] The uncertainty in the relaxation spectrum elements.</param>
		/// <param name="outputParameters">[IN/OUT] A structure containing output parameters</param>
		/// <returns>
		/// 0: no error; any other value is an error code.
		/// </returns>
		[DllImport("CalroVex.Common.CppDlls.Freiburg64.Dll", EntryPoint = "#3", CallingConvention=CallingConvention.Cdecl)]
		private static extern int OscillationToContinuousRelaxationSpectrum64(double[] x, double[] y1, double[] y2, int numPoints, SpectrumModelInputParameters inputParameters, double[] j, double[] g, double[] t, double[] jError, double[] gError, ref FreiburgOutputParameters outputParameters);

		#endregion

		#region Properties

		/// <summary>
		/// Describes whether the spectrum Ge is computed from a continuous spectrum function.  See the 
		/// SimpleSpectrumStep definition.
		/// </summary>
		public override bool IsContinuous { get { return true; } }

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="OscToContinuousRelaxationStep"/> class.
		/// </summary>
		/// <param name="model">Analysis model to which this analysis step belongs.</param>
		/// <param name="definition">Analysis step definition describing this analysis step.</param>
		public OscToContinuousRelaxationStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition)
		{
			_j = new double[MaxNumberOfTerms];
			_jError = new double[MaxNumberOfTerms];
			_gError = new double[MaxNumberOfTerms];
			_t = new double[MaxNumberOfTerms];
		}

		#endregion

		#region Methods

		/// <summary>
		/// Retrieves the values from final computation and populates output params.
		/// </summary>
		protected override void DoAnalysis()
		{
			// Columns 0-2 are passed as frequency, storage modulus and loss modulus, in that
			// order.
			double[] freiburgX = matrix[0].ToArray();
			double[] freiburgY = matrix[1].ToArray();
			double[] y5 = matrix[2].ToArray();
			int numPoints = matrix.RowCount;
			SpectrumModelInputParameters freiburgInputParameters = SpectrumParameters.SpectrumParameters;
			// The native call is told the buffer capacity, so it must not exceed the array sizes
			// allocated here.
			freiburgInputParameters.MaxNumberOfTerms = MaxNumberOfTerms;
			double[] retardation = new double[MaxNumberOfTerms];
			double[] tValues = _t;
			FreiburgOutputParameters outputParameters = new FreiburgOutputParameters{ NumberOfTerms = 0, Ge = 0.0 };
			// Note that the array the native side fills as relaxation strengths g is stored under
			// the local name retardation.
			int result = OscillationToContinuousRelaxationSpectrum64(freiburgX, freiburgY, y5, numPoints, freiburgInputParameters, _j, retardation, tValues, _jError, _gError, ref outputParameters);
			// Fewer than two terms are treated as failure, the same as a nonzero error code.
			if (result == 0 && outputParameters.NumberOfTerms > 1)
			{
				OutputParameters[0].Value = outputParameters.NumberOfTerms;
				Parameters[GeIndex].OutputValue = outputParameters.Ge;
				int numberOfTerms = outputParameters.NumberOfTerms;
				for (int i = 0; i < numberOfTerms; i++)
				{
					// G values begin at index 1, after Ge, and times begin at TIndex = 201.
					Parameters[GIndex + i].OutputValue = retardation[i];
					Parameters[TIndex + i].OutputValue = tValues[i];
				}
					
				_j0		= outputParameters.J0;
				_eta0	= outputParameters.Eta0;
				_je		= outputParameters.Je;
					
				SetTermVisibility();
				GenerateTheoreticalCurve();
				UpdateProgressIndicators(CalculateStandardError());
				return;
			}
			TerminationReason = AnalysisStepTerminationReason.FatalError;
			_model.Errors.Add(AnalysisErrorType.StepError, new object[]
			{
				Resources.SpectrumModelFailedToConverge
			});
		}

		/// <summary>
		/// Create the theoretical curve.
		/// </summary>
		public override void GenerateTheoreticalCurve()
		{
			int rowCount = outputMatrix.RowCount;
			int termCount = (int)OutputParameters[NumberOfTermsIndex].Value;
			double[] times = new double[termCount];
			double[] strengths = new double[termCount];
			for (int i = 0; i < termCount; i++)
			{
				strengths[i] = Parameters[GIndex + i].OutputValue;
				times[i] = Parameters[TIndex + i].OutputValue;
			}
			// Assumes at least two terms with evenly log-spaced times; a single term would index
			// past the array. The sum is scaled by ln(t1/t0) to approximate the spectrum integral.
			double logSpacing = Math.Log(times[1] / times[0]);
			for (int row = 0; row < rowCount; row++)
			{
				double storage = 0.0;
				double loss = 0.0;
				double frequency = outputMatrix[row, 0];
				for (int i = 0; i < termCount; i++)
				{
					// Maxwell mode response: G' term is h·ω²τ²/(1+ω²τ²) and G'' term is
					// h·ωτ/(1+ω²τ²).
					storage += strengths[i] * frequency * frequency * times[i] * times[i] / (1.0 + frequency * frequency * times[i] * times[i]);
					loss += strengths[i] * frequency * times[i] / (1.0 + frequency * frequency * times[i] * times[i]);
				}
				storage *= logSpacing;
				loss *= logSpacing;
				// The equilibrium modulus Ge only adds to the storage curve.
				storage += Parameters[GeIndex].OutputValue;
				outputMatrix[row, 1] = storage;
				outputMatrix[row, 2] = loss;
			}
		}

		private void SetTermVisibility()
		{
			int termCount = (int)OutputParameters[0].Value;
			for (int i = 0; i < MaxNumberOfTerms; i++)
			{
				Parameters[1 + i].Scalar.Visible = (termCount > i);
				Parameters[TIndex + i].Scalar.Visible = (termCount > i);
			}
		}

		/// <summary>
		/// Writes the relaxation spectrum as one point per term, along with the Ge, temperature and
		/// linearity scalars.
		/// </summary>
		public void CopyParametersToStep(IResultsZone step)
		{
			((IResultsZoneMain)step).Matrix.RemoveAllPoints();
			int termCount = (int)OutputParameters[NumberOfTermsIndex].Value;
			((IResultsZoneMain)step).Matrix.AddPoint(termCount);
			for (int i = 0; i < termCount; i++)
			{
				((IResultsZoneMain)step).Matrix.SetValue(VariableConstants.RelaxationH, i, Parameters[1 + i].OutputValue, FromExperiment.Yes);
				((IResultsZoneMain)step).Matrix.SetValue(VariableConstants.RelaxationTime, i, Parameters[TIndex + i].OutputValue, FromExperiment.Yes);
				((IResultsZoneMain)step).Matrix.SetValue(VariableConstants.RelaxationHError, i, _gError[i], FromExperiment.Yes);
			}

			((SuperValue)((IHasScalars)step).ScalarPool[ScalarIds.Ge]).SetValue(Parameters[GeIndex].OutputValue);
			((SuperValue)((IHasScalars)step).ScalarPool[ScalarIds.Temperature]).SetValue(Temperature);
			// Linearity is taken from the variable in input column 1.
			Guid id = MatrixInputData.Variables[1];
			bool value = VariablesManager.Instance.IsEquivalentLinear(id);
			((SuperValue)((IHasScalars)step).ScalarPool[ScalarIds.IsLinear]).SetValue(value);
		}

		/// <summary>
		/// Writes the retardation spectrum. Its times are the same as those of the relaxation
		/// spectrum.
		/// </summary>
		public void CopyOppositeParametersToStep(IResultsZone step)
		{
			((IResultsZoneMain)step).Matrix.RemoveAllPoints();
			int termCount = (int)OutputParameters[NumberOfTermsIndex].Value;
			((IResultsZoneMain)step).Matrix.AddPoint(termCount);
			for (int i = 0; i < termCount; i++)
			{
				((IResultsZoneMain)step).Matrix.SetValue(VariableConstants.RetardationL, i, _j[i], FromExperiment.Yes);
				((IResultsZoneMain)step).Matrix.SetValue(VariableConstants.RetardationTime, i, Parameters[TIndex + i].OutputValue, FromExperiment.Yes);
				((IResultsZoneMain)step).Matrix.SetValue(VariableConstants.RetardationLError, i, _jError[i], FromExperiment.Yes);
			}
			((SuperValue)((IHasScalars)step).ScalarPool[ScalarIds.J0]).SetValue(_j0);
			((SuperValue)((IHasScalars)step).ScalarPool[ScalarIds.Eta0]).SetValue(_eta0);
			((SuperValue)((IHasScalars)step).ScalarPool[ScalarIds.EquilibriumCompliance]).SetValue(_je);
			((SuperValue)((IHasScalars)step).ScalarPool[ScalarIds.Temperature]).SetValue(Temperature);
			Guid id = MatrixInputData.Variables[1];
			bool value = VariablesManager.Instance.IsEquivalentLinear(id);
			((SuperValue)((IHasScalars)step).ScalarPool[ScalarIds.IsLinear]).SetValue(value);
		}

		#endregion
		#region Serialization

		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			EntityId next = writer.GetNextEntityId(entityIdToUse);
			FastSerializationWriteHelperV2.Write(writer, next, ObjectTypeId, Version, FastWriteContent, context);
			return next;
		}

		public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			FastSerializationReadHelper2 fastSerializationReadHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
			byte storedVersion;
			int storedSize;
			bool success = fastSerializationReadHelper.PreRead(out storedVersion, out storedSize);
			if (success)
			{
				success = FastReadContent(reader, log, o);
				fastSerializationReadHelper.PostRead();
			}
			return success;
		}

		private void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
			writer.WriteField(entityId, Fields.J0, _j0, TargetFormatFlags.LegacyFormat | TargetFormatFlags.NewFormat);
			writer.WriteField(entityId, Fields.ETA0, _eta0, TargetFormatFlags.LegacyFormat | TargetFormatFlags.NewFormat);
			writer.WriteField(entityId, Fields.JE, _je, TargetFormatFlags.LegacyFormat | TargetFormatFlags.NewFormat);
			// The legacy format stores an explicit count. FastReadContent reads that count and
			// skips entries beyond MaxNumberOfTerms.
			writer.WriteLegacyFormatOnly(MaxNumberOfTerms);
			for (int i = 0; i < MaxNumberOfTerms; i++)
			{
				EntityId nextEntityId = writer.GetNextEntityId();
				writer.WriteField(nextEntityId, Fields.J, _j[i], TargetFormatFlags.LegacyFormat | TargetFormatFlags.NewFormat);
				writer.WriteField(nextEntityId, Fields.JError, _jError[i], TargetFormatFlags.LegacyFormat | TargetFormatFlags.NewFormat);
				writer.WriteField(nextEntityId, Fields.T, _t[i], TargetFormatFlags.LegacyFormat | TargetFormatFlags.NewFormat);
				writer.WriteField(nextEntityId, Fields.PositionInParent, i, TargetFormatFlags.NewFormat);
				// Each term is written as a child entity; PositionInParent keeps its order in the
				// new format.
				writer.WriteField(entityId, Fields.OscToContinuousRelaxationStepElement, nextEntityId);
			}
			base.Write(writer, context, entityId, null);
		}

		/// <summary>
		/// The read order must mirror the legacy write order: three scalars, a count, then j,
		/// jError and t per term, and finally the base data.
		/// </summary>
		private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
		{
			_j0 = reader.ReadDouble();
			_eta0 = reader.ReadDouble();
			_je = reader.ReadDouble();
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				double j = reader.ReadDouble();
				double jError = reader.ReadDouble();
				double t = reader.ReadDouble();
				if (i < MaxNumberOfTerms)
				{
					_j[i] = j;
					_jError[i] = jError;
					_t[i] = t;
				}
			}
			return base.Read(reader, log, o);
		}

		/// <summary>
		/// Written into every stream; changing it changes which stored data PreRead accepts.
		/// </summary>
		private byte Version
		{
			get
			{
				return 1;
			}
		}

		private short ObjectTypeId
		{
			get
			{
				return 12064;
			}
		}

		#endregion
	}
}

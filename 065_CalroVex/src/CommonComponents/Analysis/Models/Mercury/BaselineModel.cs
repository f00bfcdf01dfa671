using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Analysis;
using System.Drawing;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis.Models.Mercury
{
	/// <summary>
	/// This class represents a baseline check analysis model.
	/// </summary>
	public class BaselineVerificationModel : AnalysisModel
	{
		public BaselineVerificationModel(AnalysisModelDefinition definition)
			: base(definition)
		{
		}

		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new BaselineVerificationStep(this, stepDefinition);
		}
	}

	/// <summary>
	/// Grades the heat flow after a settling time against the good and excellent limit bands.
	/// </summary>
	public class BaselineVerificationStep : WizardStep
	{
		/// <summary>
		/// Integer values are written to an output parameter and compared by order, so do not
		/// reorder or insert.
		/// </summary>
		public enum BaselineVerificationResult
		{
			// Values are in order that downstream code relies on...
			Undefined,
			InsufficientData,
			Excellent,
			Good,
			CheckTZeroCalibration,
			CheckT1Calibration
		}

		// list of all limits (unnormalized): first six values for T0, last six values for T1
		private readonly List<double> _limits;
		private readonly List<double> _coinCellLimits;

		/// <summary>
		/// Writes the T1 half of a limit list with the same symmetric layout as the constructor:
		/// outer, good, excellent, then their negatives.
		/// </summary>
		private static void SetT1HeatFlowLimits(IList<double> limits, double outerAbs, double goodAbs, double excellentAbs)
		{
			limits[6] = outerAbs;
			limits[7] = goodAbs;
			limits[8] = excellentAbs;
			limits[9] = -excellentAbs;
			limits[10] = -goodAbs;
			limits[11] = -outerAbs;
		}

		protected int _index2MinIntoRamp;

		protected const int ResultIndexOutput = 0;
		protected const int SampleSizeIndexOutput = 1;

		protected const int GoodLimit = 1;
		protected const int ExcellentLimit = 2;

		/// <summary>
		/// The leading space is part of the literal passed to the Guid parser.
		/// </summary>
		private Guid _selectedHeatFlowId = new Guid(" FBFDE1F6-1DAB-4912-9574-D4442F467EB8");

		protected bool _isNormalizedHeatFlow;

		private bool _isT1;
		private bool _isCoinCell;

		private const int LimitCount = 6;

		#region constructor

		public BaselineVerificationStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
			// Units are W and W/g. The T0 band is normalized per gram; T1 is absolute.
			_limits = new List<double>()
			{
				0.0001,		// 100 uW/g (1 mW/mg)  0 Outer
				0.00005,	//  50 uW/g            1 Good
				0.00002,	//  20 uW/g            2 Excellent
				-0.00002,	// -20 uW/g            3 Excellent
				-0.00005,	// -50 uW/g            4 Good
				-0.0001,	//-100 uW/g            5 Outer

				0.0003,		// 300 uW T1 Outer
				0.00015,	// 150 uW T1 Good
				0.0001,		// 100 uW T1 Excellent
				-0.0001,	//-100 uW T1 Excellent
				-0.00015,	//-150 uW T1 Good
				-0.0003,	//-300 uW T1 Outer
			};

			_coinCellLimits = new List<double>()
			{
				 0.003,	// +3000 uW/g  Outer
				 0.002,	// +2000 uW/g  Good
				 0.001,	// +1000 uW/g  Excellent
				-0.001,	// -1000 uW/g  Excellent
				-0.002,	// -2000 uW/g  Good
				-0.003,	// -3000 uW/g  Outer


				 0.003,	// T1 Outer - same limits for zone 0 and 1
				 0.002,	// T1 Good
				 0.001, // T1 Excellent
				-0.001,	// T1 Excellent
				-0.002,	// T1 Good
				-0.003,	// T1 Outer

			};
		}

		#endregion

		#region getactuallimit

		/// <summary>
		/// Returns the limit at the given index, divided by the sample size when the heat flow is normalized.
		/// </summary>
		protected double GetActualLimit(int unnormalizedLimit)
		{
			// Index 1 is SampleSizeIndexOutput. NaN skips normalization, e.g. 0.00005 W/g at 0.005
			// g gives 0.01.
			double actualSizeVariable = this.OutputParameters[1].Value;

			double retVal = _isCoinCell ?
				_coinCellLimits[(_isT1 ? LimitCount : 0) + unnormalizedLimit]
				: _limits[(_isT1 ? LimitCount : 0) + unnormalizedLimit];

			if (_isNormalizedHeatFlow && !double.IsNaN(actualSizeVariable))
			{
				retVal /= actualSizeVariable;
			}

			return retVal;
		}

		#endregion

		protected override void DoAnalysis()
		{
			BaselineVerificationResult result = BaselineVerificationResult.InsufficientData;

			int[] xCutoff = GetXIndexRange(0, 1, true);

			// fix issue where limits still turn red even if there's no data calculated yet in analysis
			if (RangeFound(xCutoff) == true)
			{

				int[] range = { _index2MinIntoRamp, xCutoff[1] };
				Guid selectedVariableGuid = this.MatrixInputData.Variables[1];
        IVariableRelationships selectedVariableRelationships = VariablesManager.Instance.FindVariable(selectedVariableGuid);

				this._isNormalizedHeatFlow = (selectedVariableRelationships.GetVariableRelationshipIndex(Variable.NormalizedRelationship) == 1);

				result = BaselineVerificationResult.Excellent;

				// The bounds are ordered, so a start index past the cutoff still scans the span
				// between them.
				for (int rowIndex = Math.Min(range[0], range[1]); rowIndex <= Math.Max(range[0], range[1]); rowIndex++)
				{
					double val = this.matrix[rowIndex, 1];

					// The first point outside the good band ends the scan, so the worst grade wins
					// immediately.
					if (Math.Abs(val) > this.GetActualLimit(GoodLimit))
					{
						if (this._isT1)
							result = BaselineVerificationResult.CheckT1Calibration;
						else
							result = BaselineVerificationResult.CheckTZeroCalibration;
						break;
					}

					if (Math.Abs(val) > this.GetActualLimit(ExcellentLimit) && result == BaselineVerificationResult.Excellent)
					{
						result = BaselineVerificationResult.Good;
					}
				}
			}

			OutputParameters[ResultIndexOutput].Value = (int)result;
		}

		public override void GenerateTheoreticalCurve()
		{
			SetOutputToSingleCentralPoint();

			int outputIndex = 1;

			base.AddLimitCurves();

			outputIndex += 2;

			// Five bands lie between the six limits; each band uses two 4-point matrices starting
			// at output index 3, which GetShading reads back.
			for (int i = 0; i < (LimitCount - 1); i++)
			{
				if (this.MatrixInputData.OutputData.Count < outputIndex + 1)
				{
					this.MatrixInputData.OutputData.Add(new AnalysisMatrix(4, 2));
				}

				AnalysisMatrix localOutputMatrix = this.MatrixInputData.OutputData[outputIndex++];

				localOutputMatrix[0, 0] = GetEndPointX(0);
				localOutputMatrix[1, 0] = GetEndPointX(1);
				localOutputMatrix[2, 0] = GetEndPointX(1);
				localOutputMatrix[3, 0] = GetEndPointX(1);

				localOutputMatrix[0, 1] = GetActualLimit(i);
				localOutputMatrix[1, 1] = GetActualLimit(i);
				localOutputMatrix[2, 1] = GetActualLimit(i + 1);
				localOutputMatrix[3, 1] = GetActualLimit(i + 1);

				if (this.MatrixInputData.OutputData.Count < outputIndex + 1)
				{
					this.MatrixInputData.OutputData.Add(new AnalysisMatrix(4, 2));
				}

				localOutputMatrix = this.MatrixInputData.OutputData[outputIndex++];

				localOutputMatrix[0, 0] = GetEndPointX(0);
				localOutputMatrix[1, 0] = GetEndPointX(0);
				localOutputMatrix[2, 0] = GetEndPointX(1);
				localOutputMatrix[3, 0] = GetEndPointX(1);

				localOutputMatrix[0, 1] = GetActualLimit(i);
				localOutputMatrix[1, 1] = GetActualLimit(i + 1);
				localOutputMatrix[2, 1] = GetActualLimit(i + 1);
				localOutputMatrix[3, 1] = GetActualLimit(i + 1);
			}
		}

		/// <summary>
		/// Left empty so the base class does not draw its own limits; the bands come from
		/// GenerateTheoreticalCurve.
		/// </summary>
		protected override void AddLimitCurves()
		{
		}

		protected override bool BespokeInitializationEpilogue()
		{
			// Points in the first two minutes of the ramp are excluded from grading.
			const double minimumTimeExtractionInSeconds = 2 * 60;

			bool retVal = base.BespokeInitializationEpilogue();
			IResultsZone sampleZone = MatrixInputData.InputZone;

			if (retVal && sampleZone != null && sampleZone.File != null)
			{
				OutputParameters[SampleSizeIndexOutput].Value = SampleSize;

				ScalarBucket mainBucket = sampleZone.File.ScalarPool.MainBucket;

				// this is used to know which to pull when initializing; but not to break the first minute test for instance.
				string selectedVariableName = ((SuperValue)mainBucket[_selectedHeatFlowId]).GetString();

				// T1 is chosen when the selected heat flow name contains "T1", which is
				// case-sensitive.
				this._isT1 = selectedVariableName.Contains("T1");

				// override limit gradient if DSC25
				if (_isT1 && mainBucket.Contains(ScalarIds.InstrumentTypeName))
				{
					const double dsc2xHigh = 0.0003;
					const double dsc2xMid = 0.00015;
					const double dsc2xLow = 0.000075;

					string type = ((SuperValue)mainBucket[ScalarIds.InstrumentTypeName]).GetString();
					if (string.Equals(type, "DSC25", StringComparison.OrdinalIgnoreCase)
						|| string.Equals(type, "DSC25JPN", StringComparison.OrdinalIgnoreCase))
					{
						// This modifies the instance's _limits, so it applies to every later
						// evaluation of this step.
						SetT1HeatFlowLimits(_limits, dsc2xHigh, dsc2xMid, dsc2xLow);
					}
				}

				InstrumentType theType = sampleZone.File.InstrumentType;

				this._isCoinCell = theType == InstrumentType.COINCELLDSC;

				// Use a time offset from the start to decide where the range starts
				double time = sampleZone.Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, 0);

				// matrix is needed to get nearest index with tolerance; can't get it directly with getDouble
				TAMatrix baselineMatrix = new TAMatrix(sampleZone.Matrix, VariableConstants.ExperimentTimeSeconds, VariableConstants.Temperature);
				// The lookup is on time; the temperature column is not used in the search.
				_index2MinIntoRamp = baselineMatrix.FindNearestIndex(0, time + minimumTimeExtractionInSeconds, -1, -1);
			}

			return (retVal);
		}

		#region IShadingProvider

		/// <summary>
		/// Supports shading.
		/// </summary>
		public override bool SupportsShading
		{
			get
			{
				return true;
			}
		}

		public override void GetShading(out double[] xPosition, out double[] yPosition, out int[] color, out bool[] enabled, out List<int>[] boundingCurveIndices)
		{
			xPosition = new double[LimitCount - 1];
			yPosition = new double[LimitCount - 1];
			color = new int[LimitCount - 1];
			enabled = new bool[LimitCount - 1];
			boundingCurveIndices = new List<int>[LimitCount - 1];

			for (int i = 0; i < (LimitCount - 1); i++)
			{
				// Reads the first matrix of each band pair; its rows 0 and 2 hold the band's two
				// limits, so the label sits mid-band.
				AnalysisMatrix localOutputMatrix = this.MatrixInputData.OutputData[3 + i * 2];
				xPosition[i] = (localOutputMatrix[0, 0] + localOutputMatrix[1, 0]) / 2;
				yPosition[i] = (localOutputMatrix[0, 1] + localOutputMatrix[2, 1]) / 2;
				enabled[i] = true;

				// The outer bands are pink, the good bands yellow, and the central excellent band
				// green.
				switch (i)
				{
					case 0:
						color[i] = Color.LavenderBlush.ToArgb();
						break;
					case 1:
						color[i] = Color.LightYellow.ToArgb();
						break;
					case 2:
						color[i] = Color.MintCream.ToArgb();
						break;
					case 3:
						color[i] = Color.LightYellow.ToArgb();
						break;
					case 4:
						color[i] = Color.LavenderBlush.ToArgb();
						break;
				}

				boundingCurveIndices[i] = new List<int>();
				// Each band is bounded by its pair of output matrices.
				boundingCurveIndices[i].Add(4 + i * 2);
				boundingCurveIndices[i].Add(3 + i * 2);
			}
		}

		#endregion
	}
}

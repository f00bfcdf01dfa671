/*
 * Finds where the ratio of input column 1 to column 2 crosses one (zero when the Y axis is
 * logarithmic), and reports the X position and the modulus at up to five such crossings.
 * DoAnalysis builds a sorted, clamped ratio table. It then locates crossings either by
 * straight-line interpolation between rows or by a cubic spline refined with the recursive Crunch
 * bisection. Moduli go to output parameters 0 to 4 and X values to 5 to 9. SetTermVisibility
 * stores how many crossings were found, and GenerateTheoreticalCurve, IsLabelVisible and
 * LabelCount all read that count, so they follow the most recent analysis.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Analysis.Models.Oscillation
{
	public class GCrossoverStep : RheologyWizardStep
	{
		#region Properties

		/// <summary>
		/// Number of terms max.
		/// </summary>
		private const int MaxTerms = 5;

		/// <summary>
		/// Output parameter for storing resulting Ge.
		/// </summary>
		private const int GCrossoverIndex = 0;

		/// <summary>
		/// Output parameter for storing resulting X.
		/// </summary>
		private const int XCrossoverIndex = MaxTerms;

		/// <summary>
		/// Index of input parameter for storing technique.
		/// </summary>
		private const int TechniqueIndex = 0;

		/// <summary>
		/// Get/set calculation technique.
		/// </summary>
		public GCrossoverTechnique Technique { get { return (GCrossoverTechnique)((SuperValue)InputParameters[TechniqueIndex].Scalar).GetInt(); } set { SetParameter(AnalysisParameterType.InputValue, TechniqueIndex, (int)value); } }

		#endregion

		#region Fields

		/// <summary>
		/// Number of crossing pairs currently shown. It starts at 1 so the first pair is displayed
		/// before any analysis, and SetTermVisibility replaces it after each run.
		/// </summary>
		private int _visibleTerms = 1;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="GCrossoverStep"/> class.
		/// </summary>
		/// <param name="model">Analysis model to which this analysis step belongs.</param>
		/// <param name="definition">Analysis step definition describing this analysis step.</param>
		public GCrossoverStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Called by the Analyze method to perform specific analysis task.
		/// </summary>
		protected override void DoAnalysis()
		{
			AnalysisMatrixInputData inputData = MatrixInputData;
			CheckParameter.ForNull(inputData, null);
			// Axis 0 is X and axis 1 is Y; when no axes are set, both are treated as linear.
			bool isXLogScale = MatrixInputData.GraphAxes != null && MatrixInputData.GraphAxes[0].LogScale;
			bool isYLogScale = MatrixInputData.GraphAxes != null && MatrixInputData.GraphAxes[1].LogScale;
			List<double> betaCrossovers = new List<double>();
			List<double> GeCrossovers = new List<double>();

			// Works on a copy so the input matrix keeps its raw column values, which the spline
			// branch reloads later.
			TAMatrix data = new TAMatrix();
			data.CopyFrom(matrix);
			data.Sort(0);
			if (isXLogScale)
			{
				data.Log10Column(0);
			}
			// Clamping both columns keeps the division and the later logarithms finite; a zero in
			// column 2 becomes 1E-35 instead of causing a division by zero.
			data.ApplyLimits(1, 1E-35, 1E+35);
			data.ApplyLimits(2, 1E-35, 1E+35);
			// Column 1 now holds column 1 divided by column 2, so a crossover is where this ratio
			// equals 1.
			data.DivideColumnByColumn(1, 2);
			if (isYLogScale)
			{
				// After log10 the crossing value moves from 1 to 0, which is why crossPoint
				// depends on isYLogScale.
				data.Log10Column(1);
			}
			// With fewer than three rows no search runs, and the NaN branch below reports that no
			// crossing was found.
			if (data.RowCount >= 3)
			{
				GCrossoverTechnique technique = Technique;
				if (technique == GCrossoverTechnique.OrcheBlend)
				{
					// A monotonic ratio can cross at most once, so straight-line interpolation
					// suffices; otherwise the spline is used.
					technique = (data.IsMonotonic(1) ? GCrossoverTechnique.Linear : GCrossoverTechnique.CubicSpline);
				}
				if (technique == GCrossoverTechnique.CubicSpline)
				{
					CubicSpline cubicSpline = new CubicSpline(data, 0, 1);
					// The X range is split into equal segments, one per ten rows but kept between
					// 1 and 20: 55 rows give 5 segments, 8 rows give 1, and 400 rows give 20. A
					// segment contributes a crossing when its two end values lie on opposite sides
					// of crossPoint.
					int segmentCount = System.Math.Max(1, System.Math.Min(data.RowCount / 10, 20));
					double startX = data[0, 0];
					double rangeX = data[data.RowCount - 1, 0] - startX;
					double crossPoint = isYLogScale ? 0.0 : 1.0;
					for (int segment = 0; segment < segmentCount; segment++)
					{
						double x1 = startX + (double)segment / segmentCount * rangeX;
						double x2 = startX + (double)(segment + 1) / segmentCount * rangeX;
						double y1 = cubicSpline.Interpolate(x1);
						double y2 = cubicSpline.Interpolate(x2);
						if ((y1 <= crossPoint && y2 > crossPoint) || (y1 > crossPoint && y2 <= crossPoint))
						{
							// Bisects down to a ten-billionth of the segment width, about 34
							// halvings, and keeps the lower bound as the crossing X.
							Crunch(cubicSpline, ref x1, ref x2, (x2 - x1) / 10000000000.0, crossPoint);
							betaCrossovers.Add(x1);
						}
					}
					if (betaCrossovers.Count > 0)
					{
						// The ratio table cannot supply the moduli, so the raw data is reloaded,
						// sorted and log-scaled like the first pass, but without clamping or
						// division.
						data = new TAMatrix();
						data.CopyFrom(matrix);
						data.Sort(0);
						if (isYLogScale)
						{
							data.Log10Column(1);
							data.Log10Column(2);
						}
						if (isXLogScale)
						{
							data.Log10Column(0);
						}
						CubicSpline cubicSpline2 = new CubicSpline(data, 0, 1);
						CubicSpline cubicSpline3 = new CubicSpline(data, 0, 2);
						foreach (double item in betaCrossovers)
						{
							double y = cubicSpline2.Interpolate(item);
							double y2 = cubicSpline3.Interpolate(item);
							// Columns 1 and 2 are equal at a crossover, so their mean evens out
							// spline error; on log axes this is a mean of logarithms.
							double average = (y + y2) / 2.0;
							GeCrossovers.Add(average);
						}
					}
				}
				else
				{
					double crossPoint = isYLogScale ? 0.0 : 1.0;
					double nextX = 0.0;
					double nextY = 0.0;
					for (int row = 0; row < data.RowCount - 1; row++)
					{
						double x;
						double y;
						// Each row's end point is reused as the next row's start, so every row is
						// read only once.
						if (row > 0)
						{
							x = nextX;
							y = nextY;
						}
						else
						{
							x = data[row, 0];
							y = data[row, 1];
						}
						nextX = data[row + 1, 0];
						nextY = data[row + 1, 1];
						if ((y <= crossPoint && nextY > crossPoint) || (y > crossPoint && nextY <= crossPoint))
						{
							// Linear interpolation: with x=1, y=0.8, nextX=2, nextY=1.2 and
							// crossPoint 1, crossX = 1 + 0.2 * 1 / 0.4 = 1.5. The bracket test
							// above guarantees that nextY differs from y.
							double crossX = x + (crossPoint - y) * (nextX - x) / (nextY - y);
							betaCrossovers.Add(crossX);
							double startModulus = data[row, 2];
							double endModulus = data[row + 1, 2];
							if (isYLogScale)
							{
								startModulus = System.Math.Log10(startModulus);
								endModulus = System.Math.Log10(endModulus);
							}
							// Column 2 still holds the clamped, undivided values, so the modulus
							// is interpolated at crossX. This is done in log space when the Y axis
							// is logarithmic, matching the spline branch.
							double modulus = startModulus + (crossX - x) * (endModulus - startModulus) / (nextX - x);
							GeCrossovers.Add(modulus);
						}
					}
				}
			}
			// When no crossing is found, only the first pair is set to NaN and left visible;
			// GenerateTheoreticalCurve turns that NaN into a central point.
			if (betaCrossovers.Count == 0)
			{
				base.OutputParameters[0].Value = double.NaN;
				base.OutputParameters[5].Value = double.NaN;
				SetTermVisibility(1);
			}
			else
			{
				// Crossings beyond the fifth are dropped, and values found in log space are raised
				// back with 10^v. Because the data was sorted, the outputs follow ascending X.
				int termCount = System.Math.Min(5, betaCrossovers.Count);
				for (int term = 0; term < termCount; term++)
				{
					base.OutputParameters[term].Value = (isYLogScale ? System.Math.Pow(10.0, GeCrossovers[term]) : GeCrossovers[term]);
					base.OutputParameters[5 + term].Value = (isXLogScale ? System.Math.Pow(10.0, betaCrossovers[term]) : betaCrossovers[term]);
				}
				SetTermVisibility(termCount);
			}
		}

		/// <summary>
		/// Recursive bisection on the spline. It keeps whichever half still has its start and
		/// midpoint on opposite sides of crossPoint, and stops once the bracket is no wider than
		/// tolerance; x1 and x2 return the final bracket.
		/// </summary>
		private void Crunch(CubicSpline poly, ref double x1, ref double x2, double tolerance, double crossPoint)
		{
			if (x2 - x1 > tolerance)
			{
				double midX = (x2 + x1) / 2.0;
				double midY = poly.Interpolate(midX);
				double startY = poly.Interpolate(x1);
				// When the start and the midpoint are on the same side, the crossing lies in the
				// upper half.
				if ((midY <= crossPoint && startY <= crossPoint) || (midY > crossPoint && startY > crossPoint))
				{
					x1 = midX;
				}
				else
				{
					x2 = midX;
				}
				Crunch(poly, ref x1, ref x2, tolerance, crossPoint);
			}
		}

		/// <summary>
		/// Generate the theoretical curve.
		/// </summary>
		public override void GenerateTheoreticalCurve()
		{
			AnalysisMatrixInputData inputData = MatrixInputData;
			// Uses one single-row output matrix per visible crossing, placing a point at the X
			// crossover with the modulus in both Y columns.
			for (int term = 0; term < _visibleTerms; term++)
			{
				if (inputData.OutputData.Count <= term)
				{
					inputData.OutputData.Add(new AnalysisMatrix(1, 3));
				}
				AnalysisMatrix analysisMatrix = inputData.OutputData[term];
				analysisMatrix.RowCount = 1;
				if (!double.IsNaN(OutputParameters[term].Value))
				{
					analysisMatrix[0, 0] = OutputParameters[5 + term].Value;
					analysisMatrix[0, 1] = OutputParameters[term].Value;
					analysisMatrix[0, 2] = OutputParameters[term].Value;
				}
				else
				{
					// A NaN modulus, meaning no crossing was found, falls back to the base class's
					// central point.
					SetOutputToSingleCentralPoint();
				}
			}
			// The two matrices after the crossover points hold end points 0 and 1. Their position
			// shifts with _visibleTerms, which matches LabelCount.
			int index = _visibleTerms;
			if (inputData.OutputData.Count <= index)
			{
				inputData.OutputData.Add(new AnalysisMatrix(1, 2));
			}
			AnalysisMatrix analysisMatrix2 = inputData.OutputData[index++];
			analysisMatrix2[0, 0] = GetEndPointX(0);
			analysisMatrix2[0, 1] = GetEndPointY(0);
			if (inputData.OutputData.Count <= index)
			{
				inputData.OutputData.Add(new AnalysisMatrix(1, 2));
			}
			AnalysisMatrix analysisMatrix3 = inputData.OutputData[index];
			analysisMatrix3[0, 0] = GetEndPointX(1);
			analysisMatrix3[0, 1] = GetEndPointY(1);
		}

		/// <summary>
		/// We don't add limit curves for this.
		/// </summary>
		protected override void AddLimitCurves()
		{
		}

		/// <summary>
		/// Output indices 0 to 4 are moduli and 5 to 9 are X values, and index % 5 maps both to the
		/// same crossing; index 7 shows as label 2 when at least three crossings are visible. Limit
		/// labels are shifted to come after the crossover labels.
		/// </summary>
		protected override bool IsLabelVisible(AnalysisParameterType type, int index, out int labelIndex, out bool suppressText, AnalysisStepLabelVisibility labelVisibility)
		{
			suppressText = false;
			labelIndex = _visibleTerms;
			bool result = false;
			if (type == AnalysisParameterType.OutputValue)
			{
				if ((index < 5 && labelVisibility["ModulusCrossover"].Visible) || (index >= 5 && labelVisibility["XCrossover"].Visible))
				{
					if (index % 5 < _visibleTerms)
					{
						labelIndex = index % 5;
						result = true;
					}
				}
			}
			else if (type == AnalysisParameterType.LimitValue || type == AnalysisParameterType.LimitValueX || type == AnalysisParameterType.LimitValueY)
			{
				result = base.IsLabelVisible(type, index, out labelIndex, out suppressText, labelVisibility);
				// Places limit labels after the _visibleTerms crossover labels, so base label 1
				// becomes label _visibleTerms.
				labelIndex = _visibleTerms + labelIndex - 1;
			}
			else
			{
				result = base.IsLabelVisible(type, index, out labelIndex, out suppressText, labelVisibility);
			}
			return result;
		}

		internal override int LabelCount
		{
			get
			{
				// One label per visible crossing, plus the two end points.
				return _visibleTerms + 2;
			}
		}

		public override bool SupportsPointValues
		{
			get
			{
				return false;
			}
		}

		public override IAnalysisInputParametersForm InputParametersForm
		{
			get
			{
				// Created on first request and reused afterwards.
				return inputParametersForm ?? (inputParametersForm = new GCrossoverInputParametersForm(_model as GCrossoverModel));
			}
		}

		protected override void CreateOutputParameterLabelVisibility()
		{
			// These keys must match the ones looked up in IsLabelVisible; each group is tied to
			// the first parameter of its index range.
			LabelVisibility.Add("XCrossover", Properties.Resources.GCrossoverStep_CreateOutputParameterLabelVisibility_X_crossovers, true, LabelVisibilityKey.OutputParameter(5));
			LabelVisibility.Add("ModulusCrossover", Properties.Resources.GCrossoverStep_CreateOutputParameterLabelVisibility_Modulus_crossovers, true, LabelVisibilityKey.OutputParameter(0));
		}

		private void SetTermVisibility(int numberOfTerms)
		{
			// Hides both the modulus parameter and the X parameter of each unused slot, then
			// stores the count that the curve and label members read.
			for (int term = 0; term < 5; term++)
			{
				base.OutputParameters[term].Scalar.Visible = (numberOfTerms > term);
				base.OutputParameters[5 + term].Scalar.Visible = (numberOfTerms > term);
			}
			_visibleTerms = numberOfTerms;
		}

		#endregion
	}
}

using System;


namespace CalroVex.CommonComponents.Analysis.Models
{
	/// <summary>
	/// Provides an analysis step model for calculating the area under a curve between two limits.
	/// </summary>
	public class AreaUnderCurveStep : WizardStep
	{
		private const int AreaIndex = 0;
		private const int AreaUnsignedIndex = 1;

		#region Constructors

		/// <summary>
		/// Creates a step with the given definition.
		/// </summary>
		/// <param name="definition">The definition of the model given in a configuration file.</param>
		public AreaUnderCurveStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
		}

		#endregion

		/// <summary>
		/// Trapezoid sum from end point 0 through the data rows in range to end point 1; the first
		/// and last segments use the interpolated end points.
		/// </summary>
		protected override void DoAnalysis()
		{
			double area = 0;
			int[] range = GetXIndexRange(0, 1, true);
			if (RangeFound(range))
			{
				for (int i = range[0] - 1; i <= range[1]; i++)
				{
					double x1 = i == range[0] - 1 ? GetEndPointX(0) : matrix[i, 0];
					double x2 = i == range[1] ? GetEndPointX(1) : matrix[i + 1, 0];
					double y1 = i == range[0] - 1 ? GetEndPointY(0) : matrix[i, 1];
					double y2 = i == range[1] ? GetEndPointY(1) : matrix[i + 1, 1];
					// Each trapezoid width is taken as absolute, so the sign of the area follows
					// only the y values; x 0 to 2 with y 1 and 3 gives 4.
					area += (Math.Abs(x2 - x1))*(y1 + y2)/2.0;
				}
			}
			OutputParameters[AreaIndex].Value = area;
			// The second output is the magnitude of the signed area.
			OutputParameters[AreaUnsignedIndex].Value = Math.Abs(area);
		}

		public override void GenerateTheoreticalCurve()
		{
			SetOutputToSingleCentralPoint();
		}

		#region Attributes

		protected override bool SupportsForceFit
		{
			get { return false; }
		}

		/// <summary>
		/// Indicates whether the analysis supports adjusting the parameters (end points) using the mouse
		/// </summary>
		internal override bool SupportsParameterAdjust
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Indicates whether the analysis supports displaying the values of the results using cursor points
		/// </summary>
		public override bool SupportsPointValues
		{
			get { return false; }
		}

		/// <summary>
		/// Indicates whether cursor limits should be sorted by increasing index order or left to right along x axis
		/// </summary>
		public override bool OrderLimitsByIncreasingIndex
		{
			get
			{
				return true;
			}
		}

		#endregion
	}
}

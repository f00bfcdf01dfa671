namespace CalroVex.CommonComponents.Analysis.Models
{
	/// <summary>
	/// Reports X, Y, time and temperature where the curve reaches the cursor's Y, interpolated
	/// between the two rows nearest that Y.
	/// </summary>
	public class CurveXatYStep : CurveYatXStep
	{
		private const int YColumn = 1;

		public CurveXatYStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition)
		{
		}

		protected override void DoAnalysis()
		{
			double valueY = GetEndPointY(0);

			OutputParameters[XIndexOutput].Value = GetInterpolatedValue(valueY, YColumn, 0);
			OutputParameters[YIndexOutput].Value = valueY;
			OutputParameters[TimeIndexOutput].Value = GetInterpolatedValue(valueY, YColumn, TimeColumn);
			OutputParameters[TemperatureIndexOutput].Value = GetInterpolatedValue(valueY, YColumn, TemperatureColumn);
		}
	}
}

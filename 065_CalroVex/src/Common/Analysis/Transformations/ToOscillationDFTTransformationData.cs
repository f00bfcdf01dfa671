using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.Common.Analysis.Transformations
{
	/// <summary>Transformation data for an oscillation DFT transformation.</summary>
	public class ToOscillationDFTTransformationData : TransformationDataBase
	{
		/// <summary>The number of points.</summary>
		public readonly int NumberOfPoints;

		/// <summary>Default constructor.</summary>
		public ToOscillationDFTTransformationData(
			string additionalTextForResultsLog,
			int numberOfPoints)
			: base(additionalTextForResultsLog)
		{
			// Readonly, so a different point count needs a new instance.
			NumberOfPoints = numberOfPoints;
		}
	}
}

using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.Common.Analysis.Transformations
{
	/// <summary>Transformation data for an oscillation transformation.</summary>
	public class ToOscillationTransformationData : TransformationDataBase
	{
		/// <summary>The starting value (e.g. shear rate).</summary>
		public readonly double StartValue;
		
		/// <summary>The ending value (e.g. shear rate).</summary>
		public readonly double EndValue;

		/// <summary>The number of points in the segment.</summary>
		public readonly int NumberOfPoints;
		
		/// <summary>True if the data should be logarithmic; false otherwise.</summary>
		public readonly bool IsLog;

		/// <summary>Default constructor.</summary>
		public ToOscillationTransformationData(
			string additionalTextForResultsLog,
			double startValue,
			double endValue,
			int numberOfPoints,
			bool isLog)
			: base(additionalTextForResultsLog)
		{
			// All fields are readonly and set only here, so changing the range, point count or
			// scale needs a new instance.
			StartValue = startValue;
			EndValue = endValue;
			NumberOfPoints = numberOfPoints;
			IsLog = isLog;
		}
	}
}

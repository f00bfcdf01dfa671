using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.Common.Analysis.Transformations
{
	/// <summary>Transformation data for a creep transformation.</summary>
	public class ToCreepTransformationData : TransformationDataBase
	{
		/// <summary>The starting value (e.g. shear rate).</summary>
		public readonly double StartValue;
		
		/// <summary>The ending value (e.g. shear rate).</summary>
		public readonly double EndValue;

		/// <summary>The number of points in the segment.</summary>
		public readonly int NumberOfPoints;
		
		/// <summary>True if the data should be logarithmic; false otherwise.</summary>
		public readonly bool IsLog;

		/// <summary>The step stress.</summary>
		public readonly double Stress;

		/// <summary>Default constructor.</summary>
		public ToCreepTransformationData(
			string additionalTextForResultsLog,
			double startValue,
			double endValue,
			int numberOfPoints,
			bool isLog,
			double stress)
			: base(additionalTextForResultsLog)
		{
			// All fields are readonly, so changing any setting needs a new instance. Stress is
			// stored apart from the start and end values that set the segment.
			StartValue = startValue;
			EndValue = endValue;
			NumberOfPoints = numberOfPoints;
			IsLog = isLog;
			Stress = stress;
		}
	}
}

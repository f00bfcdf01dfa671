using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.Common.Analysis.Transformations
{
	/// <summary>Transformation data for a stress growth transformation.</summary>
	public class ToStressGrowthTransformationData : TransformationDataBase
	{
		/// <summary>The starting value (e.g. time).</summary>
		public readonly double StartValue;

		/// <summary>The ending value (e.g. time).</summary>
		public readonly double EndValue;

		/// <summary>The number of points in the segment.</summary>
		public readonly int NumberOfPoints;

		/// <summary>True if the data should be logarithmic; false otherwise.</summary>
		public readonly bool IsLog;

		/// <summary>The step shear rate.</summary>
		public readonly double ShearRate;

		/// <summary>Default constructor.</summary>
		public ToStressGrowthTransformationData(
			string additionalTextForResultsLog,
			double startValue,
			double endValue,
			int numberOfPoints,
			bool isLog,
			double shearRate)
			: base(additionalTextForResultsLog)
		{
			// All fields are readonly, so changing any setting needs a new instance. ShearRate is
			// stored apart from the start and end values that set the segment.
			StartValue = startValue;
			EndValue = endValue;
			NumberOfPoints = numberOfPoints;
			IsLog = isLog;
			ShearRate = shearRate;
		}
	}

}

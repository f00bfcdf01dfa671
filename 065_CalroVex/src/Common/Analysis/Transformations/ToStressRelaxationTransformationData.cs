using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.Common.Analysis.Transformations
{
	/// <summary>Transformation UI data for a stress relaxation transformation.</summary>
	public class ToStressRelaxationTransformationData : TransformationDataBase
	{
		/// <summary>The starting value (e.g. time).</summary>
		public readonly double StartValue;

		/// <summary>The ending value (e.g. time).</summary>
		public readonly double EndValue;

		/// <summary>The number of points in the segment.</summary>
		public readonly int NumberOfPoints;

		/// <summary>True if the data should be logarithmic; false otherwise.</summary>
		public readonly bool IsLog;

		/// <summary>The step strain.</summary>
		public readonly double Strain;

		/// <summary>Default constructor.</summary>
		public ToStressRelaxationTransformationData(
			string additionalTextForResultsLog,
			double startValue,
			double endValue,
			int numberOfPoints,
			bool isLog,
			double strain)
			: base(additionalTextForResultsLog)
		{
			// All fields are readonly, so changing any setting needs a new instance. Strain is
			// stored apart from the start and end values that set the segment.
			StartValue = startValue;
			EndValue = endValue;
			NumberOfPoints = numberOfPoints;
			IsLog = isLog;
			Strain = strain;
		}
	}
}

using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.Common.Analysis.Transformations
{
	/// <summary>Transformation data for a memory function transformation.</summary>
	public class ToMemoryFunctionTransformationData : TransformationDataBase
	{
		/// <summary>The starting value (e.g. shear rate).</summary>
		public readonly double StartValue;

		/// <summary>The ending value (e.g. shear rate).</summary>
		public readonly double EndValue;

		/// <summary>The number of points in the segment.</summary>
		public readonly int NumberOfPoints;

		/// <summary>True if the data should be logarithmic; false otherwise.</summary>
		public readonly bool IsLog;

		/// <summary>The number of integration steps</summary>
		public readonly int IntegrationSteps;

		/// <summary>Default constructor.</summary>
		public ToMemoryFunctionTransformationData(
			string additionalTextForResultsLog,
			double startValue,
			double endValue,
			int numberOfPoints,
			bool isLog,
			int integrationSteps)
			: base(additionalTextForResultsLog)
		{
			// All fields are readonly, so changing any setting needs a new instance.
			// IntegrationSteps is stored apart from NumberOfPoints, which sets the segment size.
			StartValue = startValue;
			EndValue = endValue;
			NumberOfPoints = numberOfPoints;
			IsLog = isLog;
			IntegrationSteps = integrationSteps;
		}
	}
}

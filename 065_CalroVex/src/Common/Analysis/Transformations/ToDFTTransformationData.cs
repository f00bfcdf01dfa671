/*
 * Holds fixed settings for a DFT transformation, set once in the constructor and read-only
 * afterwards, with the results-log text passed on to TransformationDataBase.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.Common.Analysis.Transformations
{
	/// <summary>Transformation data for a DFT transformation.</summary>
	public class ToDFTTransformationData : TransformationDataBase
	{
		/// <summary>The number of points.</summary>
		public readonly int NumberOfPoints;

		/// <summary>Variable 1</summary>
		public readonly Guid Variable1;

		/// <summary>Variable 2</summary>
		public readonly Guid Variable2;

		/// <summary>
		/// Readonly, so the value passed as createVectors holds for the object's lifetime.
		/// </summary>
		public readonly bool CreateVectors;

		/// <summary>
		/// Fixed from createMagnitudeAndPhase and set separately from CreateVectors, so both flags
		/// may be true.
		/// </summary>
		public readonly bool CreateMagnitudeAndPhase;

		/// <summary>Default constructor.</summary>
		public ToDFTTransformationData(
			string additionalTextForResultsLog,
			int numberOfPoints,
			Guid variable1,
			Guid variable2,
			bool createVectors,
			bool createMagnitudeAndPhase)
			: base(additionalTextForResultsLog)
		{
			NumberOfPoints = numberOfPoints;
			Variable1 = variable1;
			Variable2 = variable2;
			CreateVectors = createVectors;
			CreateMagnitudeAndPhase = createMagnitudeAndPhase;
		}
	}
}

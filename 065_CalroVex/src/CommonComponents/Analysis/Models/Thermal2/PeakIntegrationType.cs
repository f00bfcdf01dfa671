/*
 * Peak integration options: how a peak is divided, which variable the onset and the division use,
 * and integer constants 0 to 6 for endpoints.
 */
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using CalroVex.Common.General.DataExport;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
	public enum PeakIntegrationDivideType
	{
		FixedNumber,
		FixedInterval,
		SpecificX,
		Peak
	}

	/// <summary>
	/// Time, Temperature and the x option take the positions 0, 1 and 2, the same as in
	/// PeakIntegrationDivideByVariable, but the two types still need an explicit cast.
	/// </summary>
	public enum PeakIntegrationCalculateOnsetUsing
	{
		Time, 
		Temperature, 
		XAxis
	}

	public enum PeakIntegrationDivideByVariable
	{
		Time,
		Temperature,
		XVariable
	}

	public struct PeakIntegrationEndPoint
	{
		public const int LeftOuter = 0;
		public const int LeftInner = 1;
		public const int Onset1 = 2;
		public const int Onset2 = 3;
		public const int RightInner = 4;
		public const int RightOuter = 5;
		public const int Division1 = 6;
	}
}

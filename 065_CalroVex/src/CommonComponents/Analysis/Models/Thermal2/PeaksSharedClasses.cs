/*
 * Baseline choices for peak integration: the overall baseline kind, the linear variant, and how
 * sigmoidal endpoints are set.
 */
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using CalroVex.Common.General.DataExport;
using CalroVex.Common;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
	public enum PeakIntegrationBaseline
	{
		Linear,
		Sigmoidal,
		Spline,
		Individual,
		Automatic
	}
		
	/// <summary>
	/// None is the last of eleven members, with the value 10, so the default value of this type is
	/// DoublePoint, not None.
	/// </summary>
	public enum PeakIntegrationLinearBaseline
	{
		DoublePoint,
		HorizontalFromLeft,
		TangentFromLeft,
		ManualTangentFromLeft,
		HorizontalFromRight,
		TangentFromRight,
		ManualTangentFromRight,
		Horizontal,
		StraightConnect,
		LowestPeakPoint,
		None
	}
		
	public enum PeakIntegrationSigmoidalBaselineEndpoint
	{
		Horizontal,
		Tangent,
		ManualTangent
	}
}

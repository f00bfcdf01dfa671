/*
 * Holds constant names of two converters, each string equal to its field name.
 */
namespace CalroVex.CommonComponents.Variables.Converters
{
	public static class ConverterNames
	{
		public const string NormalizedHeatFlow = "NormalizedHeatFlow";
		public const string HeatFlowNormalizedPerMah = "HeatFlowNormalizedPerMah";
	}
}

/*
 * Chooses Text, Symbol or both, numbered 0 to 2 in declared order.
 */
namespace CalroVex.CommonComponents.Variables.Converters
{
	public enum TextStyleType
	{
		Text = 0,
		Symbol = 1,
		TextAndSymbol = 2,
	}
}

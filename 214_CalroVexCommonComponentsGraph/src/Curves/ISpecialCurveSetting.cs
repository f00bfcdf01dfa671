/*
 * Style of one named special curve: internal name, display name, colour, line style, symbol, extra
 * symbol and the combined CurveSettings.
 */
using System.Drawing;

namespace CalroVex.CommonComponents.Graph.Curves
{
	public interface ISpecialCurveSetting
	{
	    Color Color { get; set; }
	    CurveSettings CurveSettings { get; set; }
        int ExtraSymbolId { get; set; }
        string DisplayName { get; set; }
	    LineSettings LineStyle { get; set; }
	    string Name { get; set; }
	    int SymbolId { get; set; }
    }
}

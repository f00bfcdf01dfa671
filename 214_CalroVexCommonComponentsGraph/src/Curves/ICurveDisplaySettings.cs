/*
 * Read-only drawing style for a single curve: colour, line drawing and style, continuity, and the
 * primary and extra symbols, each paired with a Has flag.
 */
using System.Drawing;

namespace CalroVex.CommonComponents.Graph.Curves
{
    public interface ICurveDisplaySettings
    {
        Color Color { get; }
        bool DrawLines { get; }

        GraphLineStyle LineStyle { get; }
        int LineWidth { get; }
        LineSettings LineSettings { get; }
        bool IsContinuousCurve { get; }
        int SymbolId { get; }
        bool HasSymbol { get; }
        int ExtraSymbolId { get; }
        bool HasExtraSymbol { get; }
    }
}

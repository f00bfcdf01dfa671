/*
 * Per-curve manual style overrides addressed by index, with ManualSettingsCount giving how many
 * exist. A whole CurveSettings can be read or replaced, or its colour, symbol, line style and
 * continuity set one at a time.
 */
using System.Drawing;

namespace CalroVex.CommonComponents.Graph.Curves
{
    public interface ICurvesManualSettings
    {
        int ManualSettingsCount { get; }
        CurveStyleSettings ManualUsingStyles { get; set; }

        CurveSettings GetManualSettings(int index);
        void SetManualSettings(int index, CurveSettings settings);
        void SetManualColor(int index, Color color);
        void SetManualSymbolId(int index, int symbolId);
        void SetManualLineStyle(int index, LineSettings lineStyle);
        void SetManualIsContinuousCurve(int index, bool isContinuous);
    }
}

/*
 * Flags naming which curve style aspects apply, which can be combined, e.g. Color | LineStyle = 1
 * | 8 = 9.
 */
using System;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// Curve style settings
    /// </summary>
    [Flags]
    public enum CurveStyleSettings
    {
        Color = 1,
        Symbol = 2,
        ExtraSymbol = 4,
        LineStyle = 8,
        Manual = 16
    }
}

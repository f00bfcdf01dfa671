using System;

namespace CalroVex.CommonComponents.Graph.Cursor
{
    /// <summary>
    /// These bits specify one or more of the available styles for a specific cursor.
    /// </summary>
    [Flags]
    public enum GraphCursorStyles
    {
        /// <summary>
        /// Bit flags that can be combined. XAndY (0x3) is both cursor lines.
        /// </summary>
        X = 0x0001,
        Y = 0x0002,
        /// <summary>
        /// The SnapYToCurve flags are separate bits and can be set together.
        /// </summary>
        SnapYToCurveOnDrop = 0x0004,
        SnapYToCurveAlways = 0x0008,
        LimitXToCurve = 0x0010,
        LimitYToCurve = 0x0020,
        HideLineIfInactive = 0x0040,
        TrackCurve = 0x0080,
        Image = 0x0100,
        SnapYToCurveWhenXChanged = 0x0200,
        StickyYCursor = 0x0400,
        DrawCrossHair = 0x0800,
        XAndY = X | Y,
        ArbitraryLine = 4096,
        Perpendicular2Axes = 8192,
        // Styles the main program's callers use.
        Bit0 = X,
        AddPlugin = 0x4000,
        Dashed = 0x8000,
        DownTriangleLine = 0x10000,
        LineAnalysis = 0x20000,
        LineVerticalTransient = 0x40000,
        MinMaxValue = 0x80000,
        OneWayVertical = 0x100000,
        StyleV_DownTriangle = 0x200000,
    }
}

/*
 * Flag bits choosing which parts of a graph are stored; each single part has its own bit from
 * 0x0001 to 0x8000, and the named sets are fixed masks of those bits. The names in the last block
 * only give second names to bits or sets above, so they add no new bits.
 */
using System;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// These bits specify which options to store on the graph
    /// </summary>
    [Flags]
    public enum GraphPartsToStore
    {
        None                   = 0x00,
        DefaultSettingsOnly    = 0x0001,
        DisplayedVariables     = 0x0002,
        LinearLog              = 0x0004,
        AxisScaling            = 0x0008,
        TitleText              = 0x0010,
        DrawingObjects         = 0x0020,
        Cursors                = 0x0040,
        InsetGraphs            = 0x0080,
        Annotations            = 0x0100,
        Presentation           = 0x0200,
        /// <summary>
        /// All (0x3BFE) sets every bit from DisplayedVariables through Shading except IgnoreText
        /// (0x400), and leaves out DefaultSettingsOnly, Settings and ViewSettings.
        /// AllExceptAxisData (0x3BF0) also drops the three axis bits 0x2 to 0x8, and
        /// AllExceptAxisDataAndTitle also drops TitleText (0x10).
        /// </summary>
        All                    = 0x3BFE,
        AllExceptAxisData      = 0x3BF0,
        AllExceptAxisDataAndTitle = 0x3BE0,
        IgnoreText            = 0x0400,
        SpecialCurves          = 0x0800,
        CurveOverrides         = 0x1000,
        Shading                = 0x2000,
        ObjectsMask = DrawingObjects | Cursors | InsetGraphs | Annotations | SpecialCurves | CurveOverrides | Shading,
        Settings = 0x4000,
        ViewSettings = 0x8000,
        // Names the main program's callers use for the parts above.
        AxesScaling = AxisScaling,
        AxesVariables = DisplayedVariables,
        Variables = DisplayedVariables,
        AxesProperties = LinearLog,
        Axes = DisplayedVariables | LinearLog | AxisScaling,
        ShapesAndGraphics = DrawingObjects,
        Markers = Cursors,
        CurveDisplaySettings = CurveOverrides,
        Curves = SpecialCurves,
        Preferences = Presentation,
        TextPlotDefinitions = TitleText,
        SettingsPersistAll = All,
        DataProcSettings = Settings,
        PrimaryGraph = ViewSettings,
    }
}

/*
 * Numbers the failures the graph reports, one for each painting, input, change-notification and
 * image-saving step that can fail.
 */
namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// The notification numbers the graph reports its failures under (passed as ushort).
    /// </summary>
    public enum GraphNotifyEvents : ushort
    {
        /// <summary>
        /// Values are explicit and start at 1, so no member has the default value 0, and reordering
        /// members keeps every reported number.
        /// </summary>
        GraphPaintException = 1,
        PaintGraphBackgroundException = 2,
        MouseDownException = 3,
        MouseMoveException = 4,
        MouseUpException = 5,
        MouseWheelException = 6,
        MouseDoubleClickException = 7,
        KeyDownException = 8,
        ProcessCmdKeyException = 9,
        SizeChangedException = 10,
        CapabilitiesChangedException = 11,
        PreferencesChangedException = 12,
        VariablesChangedException = 13,
        VariablesOverridesChangedException = 14,
        VariablesPreferencesChangedException = 15,
        WhatToDrawChangedException = 16,
        SaveImageFileFailed = 17
    }
}

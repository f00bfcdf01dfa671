/*
 * Flags for grid lines; None is 0, and MajorTicks | AtZero gives 0x05.
 */
using System;

namespace CalroVex.CommonComponents.Graph.Axis
{
    [Flags]
    public enum GridStyles
    {
        None = 0x00,
        MajorTicks = 0x01,
        MinorTicks = 0x02,
        AtZero = 0x04,
    }
}

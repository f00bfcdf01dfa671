/*
 * Describes an axis scale: absolute, inverted, normalized or logarithmic with its base. It also
 * provides conversions that apply the scaling to a value and remove it again.
 */
using System;

using CalroVex.CommonComponents.General;

namespace Trios.Graph
{
    public interface IAxisValues
    {
        bool AbsoluteScale { get; }
        bool InvertedScale { get; }
        bool IsLogBase10 { get; }
        bool IsNaturalLog { get; }
        LogBase LogBase { get; }
        Double LogBaseValue { get; }
        bool LogScale { get; }
        bool NormalizedScale { get; }
        AxisScaleTypes ScaleType { get; }

        double ApplyScaling(double value);
        double RemoveScaling(double value);
    }   
}

/*
 * Scaling contract of an axis: linear or log scale with its base, inversion, normalising, offset,
 * and a manual range with separate auto and manual scaling modes. The computed result is read
 * through CalculatedScaling, while ScaleCalculated and CurrentScalingMode report the present
 * state. ScalingChanged passes AxisEventArgs to its listeners. IAxis exposes this object as its
 * Scaling property.
 */
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using System;

namespace CalroVex.CommonComponents.Graph.Axis
{
    public interface IAxisScaling
    {
        bool AbsoluteScale { get; set; }
        ICalculatedScaling CalculatedScaling { get; }
        AxisScalingMode CurrentScalingMode { get; }
        double Offset { get; set; }
        bool InvertedScale { get; set; }
        bool IsLogBase10 { get; }
        bool IsManualScale { get; set; }
        bool IsNaturalLog { get; }
        bool IsValidValue(double value);
        CalroVex.CommonComponents.General.LogBase LogBase { get; set; }
        double LogBaseValue { get; }
        int LogDecadesCount { get; set; }
        bool LogScale { get; set; }
        double MaxManualRange { get; set; }
        double MinManualRange { get; set; }
        DoubleRange ManualRange { get; set; }
        AxisScalingMode AutoScalingMode { get; set; }
        AxisScalingMode ManualScalingMode { get; set; }
        bool NormalizedScale { get; set; }
        bool ScaleCalculated { get; }
        AxisScaleTypes ScaleType { get; set; }

        event System.EventHandler<AxisEventArgs> ScalingChanged;

        void ResetToDefaults();
        double ScalingMinBaseUnits { get; }
        double ScalingMaxBaseUnits { get; }
    }
}

using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.Common.GraphAxisConvert
{
    /// <summary>
    /// A graph axis as seen by an analysis: its scale and the conversions between base, axis and
    /// display values of a variable, so an analysis can work in the units the axis shows.
    /// </summary>
    public interface IAnalyseableViewAxis
    {
        bool LogScale { get; }
        LogBase LogBase { get; }
        AxisScaleTypes ScaleType { get; }
        /// <summary>
        /// The current scaling range of the axis, in base units.
        /// </summary>
        double ScalingMinBaseUnits { get; }
        double ScalingMaxBaseUnits { get; }
        int Index { get; }
        IVariablePreferences Preferences { get; }

        IVariableDisplay GetFullDisplayVariable(int index);
        bool ContainsVariable(Guid variableId);

        double BaseValueToAxisValue(double value, Guid variableId);
        double AxisValueToBaseValue(double value, Guid variableId);
        double DisplayValueToAxisValue(double value, Guid variableId);
        double AxisValueToDisplayValue(double value, Guid variableId);
        double BaseValueToDisplayValue(double baseValue, Guid variableId);
        double DisplayValueToBaseValue(double displayValue, Guid variableId);
    }
}

/*
 * Conversions between base values, axis values, display values and display positions for an axis's
 * variables. Most come in pairs of opposite direction, each in two overloads that name the
 * variable by Guid or by int index. The array forms return nothing and take a count beside the
 * array, so their output can only come back in the array passed.
 */
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph
{
    public interface IAxisConvert
    {
        double BaseValueToAxisValue(double value, System.Guid variableId);
        double AxisValueToBaseValue(double value, System.Guid variableId);
        double BaseValueToAxisValue(double value, int index);
        double AxisValueToBaseValue(double value, int index);
        double DisplayValueToAxisValue(double value, System.Guid variableId);
        double AxisValueToDisplayValue(double value, System.Guid variableId);
        double DisplayValueToAxisValue(double value, int index);
        double AxisValueToDisplayValue(double value, int index);
        double DisplayPositionToBaseValue(double value, System.Guid variableId);
        double BaseValueToDisplayPosition(double value, System.Guid variableId);
        double DisplayPositionToBaseValue(double value, int index);
        double BaseValueToDisplayPosition(double value, int index);
        double BaseValueToDisplayValue(double baseValue, System.Guid variableId);
        double BaseValueToDisplayValue(double baseValue, IVariableDisplay variable);
        void BaseValueToDisplayValue(double[] baseValues, int count, IVariableDisplay variable);
        double DisplayValueToBaseValue(double displayValue, System.Guid variableId);
        double DisplayValueToBaseValue(double displayValue, IVariableDisplay variable);
        /// <summary>
        /// Unlike the other conversions, this scalar form returns float, not double, and takes no
        /// variable, so the position it gives depends only on the axis.
        /// </summary>
        float DisplayValueToDisplayPosition(double displayValue);
        void DisplayValueToDisplayPosition(double[] displayValues, int count);
        double Log(double value);
        double Antilog(double value);
    }
}

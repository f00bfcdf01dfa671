using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// The shift factors of one results matrix's curves: one X shift and one Y shift a Y axis
    /// and displayed variable, by which the user has moved the curves. A shift is added to the
    /// value on a linear scale and to its logarithm on a log scale, so a move by the same
    /// distance on the screen gives the same shift wherever the curve stands. The public setters
    /// also drop the matrix's cached positions; the Internal setters leave the cache to the caller,
    /// which moves the cached positions itself.
    /// </summary>
    public class GraphResultsMatrixShiftFactors : IGraphResultsMatrixShiftFactors
    {
        private readonly GraphResultsMatrix _graphResultsMatrix;
        private readonly MainGraph _mainGraph;
        private readonly ShiftFactors _shiftFactors = new ShiftFactors();

        public GraphResultsMatrixShiftFactors(GraphResultsMatrix graphResultsMatrix, MainGraph mainGraph)
        {
            _graphResultsMatrix = graphResultsMatrix;
            _mainGraph = mainGraph;
            UpdateShiftFactors();
        }

        internal ShiftFactors ShiftFactors
        {
            get { return _shiftFactors; }
        }

        public double XShiftFactor
        {
            get { return _shiftFactors.XShiftFactor; }
            set
            {
                SetXShiftFactorInternal(value);
                ClearCachedPositions();
            }
        }

        public void SetXShiftFactorInternal(double shiftFactor)
        {
            _shiftFactors.XShiftFactor = shiftFactor;
        }

        public void SetYShiftFactorInternal(int yAxisIndex, int yVariableIndex, double shiftFactor)
        {
            _shiftFactors.SetYShiftFactor(yAxisIndex, yVariableIndex, shiftFactor);
        }

        public double GetYShiftFactor(int yAxisIndex, int yVariableIndex)
        {
            return _shiftFactors.GetYShiftFactor(yAxisIndex, yVariableIndex);
        }

        /// <summary>
        /// The shift of the variable on the first Y axis that displays it; 0 when none does.
        /// </summary>
        public double GetYShiftFactor(Guid variableId)
        {
            int yAxisIndex;
            int yVariableIndex;
            return FindYVariable(variableId, out yAxisIndex, out yVariableIndex) ? GetYShiftFactor(yAxisIndex, yVariableIndex) : 0.0;
        }

        public void SetYShiftFactor(int yAxisIndex, int yVariableIndex, double shiftFactor)
        {
            SetYShiftFactorInternal(yAxisIndex, yVariableIndex, shiftFactor);
            ClearCachedPositions();
        }

        /// <summary>
        /// Sets the shift of the variable on the first Y axis that displays it; nothing when none does.
        /// </summary>
        public void SetYShiftFactor(Guid variableId, double shiftFactor)
        {
            int yAxisIndex;
            int yVariableIndex;
            if (FindYVariable(variableId, out yAxisIndex, out yVariableIndex))
            {
                SetYShiftFactor(yAxisIndex, yVariableIndex, shiftFactor);
            }
        }

        public void ResetShiftFactors()
        {
            _shiftFactors.ResetShiftFactors();
            ClearCachedPositions();
        }

        /// <summary>
        /// Sizes the Y shifts to the variables the graph's Y axes now display.
        /// </summary>
        public void UpdateShiftFactors()
        {
            if (_mainGraph == null || _mainGraph.AxesY == null)
            {
                return;
            }
            // ShiftFactors keeps the shifts of four Y axes.
            const int yAxisCount = 4;
            AxisDefinition[] axesY = _mainGraph.AxesY;
            for (int i = 0; i < axesY.Length && i < yAxisCount; i++)
            {
                if (axesY[i] != null)
                {
                    _shiftFactors.OnYAxisVariableCountChanged(i, axesY[i].DisplayedVariablesCount);
                }
            }
        }

        /// <summary>
        /// The value shifted by the X shift on a horizontal axis, or by the Y shift of the
        /// variable (its index among the axis's displayed variables, looked up from the variable
        /// when negative) on the Y axis axisIndexY.
        /// </summary>
        public double ApplyShiftFactor(double value, IAxis axis, AxisScaleTypes axisScaleType, int axisIndexY, IVariableDisplay variable, int variableIndex)
        {
            if (variableIndex < 0 && variable != null && axis != null && axis.DisplayedVariables != null)
            {
                variableIndex = axis.DisplayedVariables.IndexOf(variable.Id);
            }
            return Shift(value, axis, axisScaleType, GetShift(axis, axisIndexY, variableIndex));
        }

        public void ApplyShiftFactor(double[] values, int count, IAxis axis, AxisScaleTypes axisScaleType, int axisIndexY, int variableIndexY)
        {
            double shift = GetShift(axis, axisIndexY, variableIndexY);
            if (values == null || shift == 0.0)
            {
                return;
            }
            for (int i = 0; i < count && i < values.Length; i++)
            {
                values[i] = Shift(values[i], axis, axisScaleType, shift);
            }
        }

        public double ApplyShiftFactor(double value, AxisAndVariable axisInformation, int variableIndex)
        {
            return ApplyShiftFactor(value, axisInformation.Axis, axisInformation.AxisScaleType, YAxisIndexOf(axisInformation), axisInformation.Variable, variableIndex);
        }

        public void ApplyShiftFactor(double[] values, int count, AxisAndVariable axisInformation, int variableIndex)
        {
            ApplyShiftFactor(values, count, axisInformation.Axis, axisInformation.AxisScaleType, YAxisIndexOf(axisInformation), variableIndex);
        }

        /// <summary>
        /// Takes the shift back off a shifted value.
        /// </summary>
        public double RemoveShiftFactor(double value, AxisAndVariable axisInformation, int variableIndex)
        {
            double shift = GetShift(axisInformation.Axis, YAxisIndexOf(axisInformation), variableIndex);
            return Shift(value, axisInformation.Axis, axisInformation.AxisScaleType, -shift);
        }

        private double GetShift(IAxis axis, int axisIndexY, int variableIndexY)
        {
            if (axis != null && axis.Horizontal)
            {
                return _shiftFactors.XShiftFactor;
            }
            return _shiftFactors.GetYShiftFactor(axisIndexY, variableIndexY);
        }

        private static double Shift(double value, IAxis axis, AxisScaleTypes axisScaleType, double shift)
        {
            if (shift == 0.0 || double.IsNaN(value))
            {
                return value;
            }
            if ((axisScaleType & AxisScaleTypes.Log) != 0 && axis != null)
            {
                return axis.Antilog(axis.Log(value) + shift);
            }
            return value + shift;
        }

        private static int YAxisIndexOf(AxisAndVariable axisInformation)
        {
            return axisInformation.Axis != null && !axisInformation.Axis.Horizontal ? axisInformation.Axis.Index : -1;
        }

        private bool FindYVariable(Guid variableId, out int yAxisIndex, out int yVariableIndex)
        {
            yAxisIndex = -1;
            yVariableIndex = -1;
            if (_mainGraph == null || _mainGraph.AxesY == null)
            {
                return false;
            }
            foreach (AxisDefinition axis in _mainGraph.AxesY)
            {
                if (axis == null || axis.DisplayedVariables == null)
                {
                    continue;
                }
                int index = axis.DisplayedVariables.IndexOf(variableId);
                if (index >= 0)
                {
                    yAxisIndex = axis.Index;
                    yVariableIndex = index;
                    return true;
                }
            }
            return false;
        }

        private void ClearCachedPositions()
        {
            if (_graphResultsMatrix != null && _graphResultsMatrix.Cache != null)
            {
                _graphResultsMatrix.Cache.ClearAll();
            }
        }
    }
}

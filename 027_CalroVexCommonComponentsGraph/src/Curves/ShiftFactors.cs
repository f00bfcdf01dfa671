using System.Collections.Generic;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// Shift factors for curves.
    /// </summary>
    internal class ShiftFactors
    {
        #region Fields
        /// <summary>
        /// Fixed number of Y axes; every axis index must be below this.
        /// </summary>
        private const int YAxisCount = 4;

        private double _xShiftFactor;
        /// <summary>
        /// One list per Y axis, sized only by OnYAxisVariableCountChanged; new entries start at
        /// zero.
        /// </summary>
        private readonly List<double>[] _yShiftFactors;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the ShiftFactors class.
        /// </summary>
        public ShiftFactors()
        {
            _yShiftFactors = new List<double>[YAxisCount];
            for (int i = 0; i < YAxisCount; ++i)
            {
                _yShiftFactors[i] = new List<double>();
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the x-shift factor.
        /// </summary>
        public double XShiftFactor
        {
            get
            {
                return _xShiftFactor;
            }
            set
            {
                _xShiftFactor = value;
            }
        }
        #endregion

        /// <summary>
        /// Gets the Y shift factor.
        /// </summary>
        /// <param name="yAxisIndex">
        /// Index of the Y-axis in the range 0&lt;=yAxisIndex&lt;<see cref="YAxisCount"/>.
        /// </param>
        /// <param name="yVariableIndex">
        /// Non-negative Y-variable index. If this parameter is out of range, this method
        /// returns zero.
        /// </param>
        public double GetYShiftFactor(int yAxisIndex, int yVariableIndex)
        {
            // Any out-of-range axis or variable index returns 0, meaning no shift, so callers need
            // not check sizes first.
            if ((yAxisIndex >= 0) && (yAxisIndex < _yShiftFactors.Length))
            {
                if ((yVariableIndex >= 0) && (yVariableIndex < _yShiftFactors[yAxisIndex].Count))
                {
                    return _yShiftFactors[yAxisIndex][yVariableIndex];
                }
            }

            return 0;
        }

        /// <summary>
        /// Sets the Y shift factor.
        /// </summary>
        /// <param name="yAxisIndex">
        /// Index of the Y-axis.
        /// </param>
        /// <param name="yVariableIndex">
        /// Non-negative Y-variable index.
        /// </param>
        /// <param name="shiftFactor">
        /// The new shift factor value.
        /// </param>
        public void SetYShiftFactor(int yAxisIndex, int yVariableIndex, double shiftFactor)
        {
            CheckParameter.ForOutOfRange(yAxisIndex, 0, YAxisCount - 1);
            // A variable index can be set only after OnYAxisVariableCountChanged has grown the
            // list to include it; the check rejects an index equal to Count.
            CheckParameter.ForOutOfRange(yVariableIndex, 0, _yShiftFactors[yAxisIndex].Count - 1);
            _yShiftFactors[yAxisIndex][yVariableIndex] = shiftFactor;
        }

        /// <summary>
        /// Called when the variable count of Y-axes change.
        /// </summary>
        /// <param name="yAxisIndex">
        /// Y-axis index for which variable count changed.
        /// </param>
        /// <param name="yVariableCount">
        /// New Y-variable count for the specified Y-axis.
        /// </param>
        /// <remarks>
        /// This method adjusts the size of the shift factor list, so that the size of the 
        /// list is equal to the variable count of the Y-axis.
        /// </remarks>
        public void OnYAxisVariableCountChanged(int yAxisIndex, int yVariableCount)
        {
            CheckParameter.ForOutOfRange(yAxisIndex, 0, YAxisCount - 1);
            // Shrinking drops trailing factors; growing appends zeros and keeps existing values,
            // e.g. 2 to 4 adds two zeros. A negative count makes RemoveRange throw.
            if (_yShiftFactors[yAxisIndex].Count > yVariableCount)
            {
                _yShiftFactors[yAxisIndex].RemoveRange(yVariableCount, (_yShiftFactors[yAxisIndex].Count - yVariableCount));
            }
            else
            {
                while (_yShiftFactors[yAxisIndex].Count < yVariableCount)
                {
                    _yShiftFactors[yAxisIndex].Add(0);
                }
            }
        }

        /// <summary>
        /// Resets the shift factors to zero values.
        /// </summary>
        public void ResetShiftFactors()
        {
            // List lengths are kept and only values are zeroed, so sizes still match the axis
            // variable counts.
            _xShiftFactor = 0;
            for (int yAxisIndex = 0; yAxisIndex < YAxisCount; ++yAxisIndex)
            {
                for (int yVariableIndex = 0; yVariableIndex < _yShiftFactors[yAxisIndex].Count; ++yVariableIndex)
                {
                    _yShiftFactors[yAxisIndex][yVariableIndex] = 0;
                }
            }
        }

        /// <summary>
        /// Clones the shift factor values.
        /// </summary>
        public ShiftFactors Clone()
        {
            ShiftFactors shiftFactors = new ShiftFactors { XShiftFactor = XShiftFactor };
            for (int yAxisIndex = 0; yAxisIndex < YAxisCount; ++yAxisIndex)
            {
                // Each list is copied, so changes to the clone do not reach this instance.
                shiftFactors._yShiftFactors[yAxisIndex] = new List<double>(_yShiftFactors[yAxisIndex]);
            }

            return shiftFactors;
        }
    }
}

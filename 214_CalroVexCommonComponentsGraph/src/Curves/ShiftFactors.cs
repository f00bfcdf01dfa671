using System.Collections.Generic;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// This class saves/restores shift factors. 
    /// </summary>
    internal class ShiftFactors
    {
        #region Fields

        /// <summary>
        /// X Axis shift factor. Factor is used to calculate actual curve value:
        /// Shifted X = Original X + (ShiftFactor * axis range). Axis range is zoomed range if axis zoomed or
        /// full if axis not zoomed. Axis max/min include gaps. There is one shift factor for each axis.
        /// </summary>
        private double _xShiftFactor;

        /// <summary>
        /// Y Axes shift factors. Factor is used to calculate actual curve value:
        /// Shifted X = Original X + (ShiftFactor * axis range). Axis range is zoomed range if axis zoomed or
        /// full if axis not zoomed. Is actual only for series being Y axes based plots. 
        /// </summary>
        private readonly List<double>[] _yShiftFactors;

        #endregion Fields

        #region Construction

        /// <summary>
        /// Creates a new instance of this object.
        /// </summary>
        public ShiftFactors()
        {
            // Four Y axes are supported; indices 0-3 are assumed in every method here.
            _yShiftFactors = new List<double>[4];
            for (var i = 0; i < 4; i++)
            {
                _yShiftFactors[i] = new List<double>();
            }
        }

        #endregion Construction

        #region Properties

        /// <summary>
        /// Gets or sets the shift factor for X axes. Factor is used to calculate actual curve value:
        /// Shifted X = Original X + (ShiftFactor * axis range). Axis range is zoomed range if axis zoomed or
        /// full if axis not zoomed. Axis max/min include gaps. There is one shift factor for each axis.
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

        /// <summary>
        /// Gets the Y shift factor for the given Y axis and Y variable index.
        /// </summary>
        /// <param name="yAxisIndex">0-3</param>
        /// <param name="yVariableIndex">Variables index</param>
        /// <returns>Shift factor</returns>
        public double GetYShiftFactor(int yAxisIndex, int yVariableIndex)
        {
            // Out-of-range indices return 0.0, meaning no shift, rather than throwing.
            if (yAxisIndex >= 0 && yAxisIndex < _yShiftFactors.Length)
            {
                if (yVariableIndex >= 0 && yVariableIndex < _yShiftFactors[yAxisIndex].Count)
                {
                    return _yShiftFactors[yAxisIndex][yVariableIndex];
                }
            }
            return 0.0;
        }

        /// <summary>
        /// Sets the Y shift factor for the given Y axis and Y variable index.
        /// </summary>
        /// <param name="yAxisIndex">0-3</param>
        /// <param name="yVariableIndex">Variables index</param>
        /// <param name="shiftFactor">Shift factor</param>
        public void SetYShiftFactor(int yAxisIndex, int yVariableIndex, double shiftFactor)
        {
            CheckParameter.ForOutOfRange(yAxisIndex, 0, 3);
            // The upper bound passed is Count, one past the last valid index; the list indexer
            // itself rejects Count.
            CheckParameter.ForOutOfRange(yVariableIndex, 0, _yShiftFactors[yAxisIndex].Count);
            _yShiftFactors[yAxisIndex][yVariableIndex] = shiftFactor;
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Updates shift factors after changes in Y axis count.
        /// </summary>
        /// <param name="yAxisIndex">Index of the axis which Y variable count was changed</param>
        /// <param name="yVariableCount">The new Y variable count</param>
        public void OnYAxisVariableCountChanged(int yAxisIndex, int yVariableCount)
        {
            CheckParameter.ForOutOfRange(yAxisIndex, 0, 3);
            // Shrinking drops factors from the end; growing appends 0.0, so existing variables
            // keep their factors.
            if (_yShiftFactors[yAxisIndex].Count > yVariableCount)
            {
                _yShiftFactors[yAxisIndex].RemoveRange(yVariableCount, _yShiftFactors[yAxisIndex].Count
                                                                   - yVariableCount);
            }
            else
            {
                while (_yShiftFactors[yAxisIndex].Count < yVariableCount)
                {
                    _yShiftFactors[yAxisIndex].Add(0.0);
                }
            }
        }

        /// <summary>
        /// Resets all shift factors to zero.
        /// </summary>
        public void ResetShiftFactors()
        {
            _xShiftFactor = 0.0;
            for (var i = 0; i < 4; i++)
            {
                for (var j = 0; j < _yShiftFactors[i].Count; j++)
                {
                    _yShiftFactors[i][j] = 0.0;
                }
            }
        }

        /// <summary>
        /// Creates deep copy of this object.
        /// </summary>
        /// <returns>Deep copy</returns>
        public ShiftFactors Clone()
        {
            var clone = new ShiftFactors
                            {
                                XShiftFactor = XShiftFactor
                            };
            for (var i = 0; i < 4; i++)
            {
                // Each list is copied so the clone and the original can change independently.
                clone._yShiftFactors[i] = new List<double>(_yShiftFactors[i]);
            }

            return clone;
        }

        #endregion Methods
    }
}

/*
 * Reads a results matrix one window of points at a time for a fixed list of variables, so that
 * large matrices never have to be fully loaded. The constructor checks its inputs, copies the
 * variable ids, sizes the first window and fills one empty slot per variable. For each window the
 * caller runs LoadValues or LoadValuesAndFlags, plus LoadPointFlags if it needs point flags, then
 * reads with GetValue, GetValueHidden and GetPointFlag, then calls NextBlock. It repeats this
 * until AllPointsProcessed is true. GetNumberOfPoints shortens the last window to the points that
 * remain.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public class BufferedResultsAccess
    {
        /// <summary>
        /// Copied from the caller's sequence, so a variable's position in this list is the
        /// variableIndex that GetValue and GetValueHidden expect.
        /// </summary>
        private List<Guid> VariableIds { get; set; }

        private List<double[]> ValuesList { get; set; }

        private List<bool[]> ValuesHidden { get; set; }

        /// <summary>
        /// Filled only by LoadPointFlags, and indexed by point position within the current window.
        /// </summary>
        private ResultsPointFlags[] PointFlags { get; set; }

        public BufferedResultsAccess(ResultsMatrix matrix, IEnumerable<Guid> variableIds,
            int startPointNumber = 0, int maxBufferSize = 1000)
        {
            // Verify the inputs
            CheckParameter.ForNull(matrix, "Please specify a results matrix");
            CheckParameter.ForNull(variableIds, "Please specify a list of variables");
            CheckParameter.ForMinimum(maxBufferSize, 10, "The maximum buffer size must be >= 10");
            CheckParameter.ForMinimum(startPointNumber, 0, "The start point number must be >= 0");

            // Cache the member variables
            this.Matrix = matrix;
            this.VariableIds = new List<Guid>(variableIds);
            this.MaxBufferSize = maxBufferSize;
            this.StartPointNumber = startPointNumber;

            // Determine the first buffer's size.  This may be less that maxBufferSize
            this.BufferSize = (Matrix.PointCount - this.StartPointNumber > this.MaxBufferSize) ? this.MaxBufferSize : Matrix.PointCount - this.StartPointNumber;

            // Set up the arrays for the values
            this.ValuesList = new List<double[]>(VariableIds.Count);
            this.ValuesHidden = new List<bool[]>(VariableIds.Count);
            for (int index = 0; index < VariableIds.Count; index++)
            {
                // Cache the value array
                this.ValuesList.Add(null);

                // Cache the hidden array
                this.ValuesHidden.Add(null);

            }
        }

        public int MaxBufferSize { get;private set;}

        public ResultsMatrix Matrix { get;private set;}

        public int StartPointNumber { get; private set; }

        /// <summary>
        /// Publicly settable. A new value changes both how far NextBlock advances and how many
        /// points later loads request.
        /// </summary>
        public int BufferSize { get; set;}

        public int BufferedPointCount
        {
            get { return GetNumberOfPoints(); }
        }

        public bool AllPointsProcessed
        {
            // Becomes true once NextBlock has moved the start past the last point. For example,
            // 2500 points read in windows of 1000 end at start 3000.
            get {return this.StartPointNumber >= Matrix.PointCount;}
        }

        public void LoadPointFlags()
        {
            int numPoints = GetNumberOfPoints();
            // now get the pointflags
            this.PointFlags = Matrix.GetPointFlags(this.StartPointNumber, numPoints);
            
        }

        public void LoadValuesAndFlags()
        {
            for (int variableIndex = 0; variableIndex < VariableIds.Count; variableIndex++)
            {
            
                // Get the variable index
                int resultsVariableIndex = Matrix.GetVariableIndex(VariableIds[variableIndex]);

                // Determine the number of points to read
                int numPoints = GetNumberOfPoints();
                // Get the values
                double[] values = Matrix.GetDoubles(resultsVariableIndex, this.StartPointNumber, numPoints,true);

      
                // Get the hidden flags
                bool[] hidden = Matrix.GetValuesHidden(resultsVariableIndex, this.StartPointNumber, numPoints);

                // Cache the values and hidden states
                this.ValuesList[variableIndex] = values;
                // Only this method refreshes the hidden flags. LoadValues leaves them as they
                // were, so callers of GetValueHidden must use this method for every window.
                this.ValuesHidden[variableIndex] = hidden;

            }
        }

        public void LoadValues()
        {
            for (int variableIndex = 0; variableIndex < VariableIds.Count; variableIndex++)
            {

                // Get the variable index
                int resultsVariableIndex = Matrix.GetVariableIndex(VariableIds[variableIndex]);

                // Determine the number of points to read
                int numPoints = GetNumberOfPoints();
                // Get the values
                double[] values = Matrix.GetDoubles(resultsVariableIndex, this.StartPointNumber, numPoints, true);
                // Replaces only the value array for this variable. The hidden arrays keep whatever
                // an earlier load stored.
                this.ValuesList[variableIndex] = values;
            }
        }


        public ResultsPointFlags GetPointFlag(int pointIndex)
        {
            // pointIndex is relative to StartPointNumber, not an absolute point number.
            return this.PointFlags[pointIndex];
        }

        public double GetValue(int variableIndex, int pointIndex)
        {
            return this.ValuesList[variableIndex][pointIndex];
        }

        public bool GetValueHidden(int variableIndex, int pointIndex)
        {
            return this.ValuesHidden[variableIndex][pointIndex];
        }

        public void NextBlock()
        {
            // Advances by BufferSize, not by the clipped count. This is harmless on the last
            // window because AllPointsProcessed is then already true.
            this.StartPointNumber += BufferSize;
        }

        private int GetNumberOfPoints()
        {
            // With 2500 points and BufferSize 1000, starts 0 and 1000 give 1000 points each, while
            // start 2000 overshoots, so it returns 2500 - 2000 = 500.
            return ((this.StartPointNumber + this.BufferSize <= Matrix.PointCount)) ?
                BufferSize : Matrix.PointCount - this.StartPointNumber;
        }   
    }
}

using System.Collections.Generic;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// This class provides efficient, buffered access to a variable (values, hidden, processable) with caching capabilities.
    /// </summary>
    public class BufferedResultsAccess
    {
        #region Properties (Lists)

        private List<System.Guid> VariableIds { get; set; }
        /// <summary>
        /// Doubles values.
        /// </summary>
        private List<double[]> ValuesList { get; set; }
        /// <summary>
        /// Hidden.
        /// </summary>
        private List<bool[]> ValuesHidden { get; set; }
        /// <summary>
        /// Flags
        /// </summary>
        private ResultsPointFlags[] PointFlags { get; set; }
        #endregion

        #region MyRegion

        /// <summary>
        /// Constructor
        /// </summary>
        public BufferedResultsAccess(ResultsMatrix matrix, IEnumerable<System.Guid> variableIds, int startPointNumber = 0, int maxBufferSize = 1000)
        {
            CheckParameter.ForNull(matrix, "Please specify a results matrix");
            CheckParameter.ForNull(variableIds, "Please specify a list of variables");
            // Pages smaller than 10 points are rejected.
            CheckParameter.ForMinimum(maxBufferSize, 10, "The maximum buffer size must be >= 10");
            CheckParameter.ForMinimum(startPointNumber, 0, "The start point number must be >= 0");

            Matrix = matrix;
            // Copied so that later changes to the caller's sequence do not shift the buffer
            // positions.
            VariableIds = new List<System.Guid>(variableIds);
            MaxBufferSize = maxBufferSize;
            StartPointNumber = startPointNumber;

            // If the points from the start onward exceed the maximum, the page size is the
            // maximum. Otherwise it is the number of points that remain from the start.
            BufferSize = (Matrix.PointCount - StartPointNumber) > MaxBufferSize ? MaxBufferSize : Matrix.PointCount - StartPointNumber;

            ValuesList = new List<double[]>(VariableIds.Count);
            ValuesHidden = new List<bool[]>(VariableIds.Count);
            for (int i = 0; i < VariableIds.Count; i++)
            {
                // Null slots let the load methods assign by position. Reading a value before any
                // load throws.
                ValuesList.Add(null);
                ValuesHidden.Add(null);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Accesses the maximum buffer (page) size
        /// </summary>
        public int MaxBufferSize { get; private set; }
        /// <summary>
        /// Undelying results matrix
        /// </summary>
        public ResultsMatrix Matrix { get; private set; }
        /// <summary>
        /// Start point number
        /// </summary>
        public int StartPointNumber { get; private set; }
        /// <summary>
        /// Accesses the number of buffered points
        /// </summary>
        public int BufferSize { get; set; }
        /// <summary>
        /// Accesses the point count of the buffered matrix
        /// </summary>
        public int BufferedPointCount { get { return GetNumberOfPoints(); } }
        /// <summary>
        /// Returns whether all points have been fetched from the matrix.
        /// </summary>
        public bool AllPointsProcessed { get { return StartPointNumber >= Matrix.PointCount; } }
        #endregion

        #region Methods
        /// <summary>
        /// Loads the point flags into the buffer
        /// </summary>
        public void LoadPointFlags()
        {
            var numberOfPoints = GetNumberOfPoints();
            // Reads only the current page's flags. Call this again after NextBlock to keep the
            // flags in step with the values.
            PointFlags = Matrix.GetPointFlags(StartPointNumber, numberOfPoints);
        }
        /// <summary>
        /// Loads the values and their hidden status into the buffer
        /// </summary>
        public void LoadValuesAndFlags()
        {
            for (int i = 0; i < VariableIds.Count; i++)
            {
                // first get the variable index from the matrix
                var variableIndex = Matrix.GetVariableIndex(VariableIds[i]);
                // The matrix's own index is used only for fetching. Callers of GetValue and
                // GetValueHidden pass the position in VariableIds instead.
                var numberOfPoints = GetNumberOfPoints();
                var doubles = Matrix.GetDoubles(variableIndex, StartPointNumber, numberOfPoints, true);
                var valuesHidden = Matrix.GetValuesHidden(variableIndex, StartPointNumber, numberOfPoints);
                ValuesList[i] = doubles;
                ValuesHidden[i] = valuesHidden;
            }
        }

        /// <summary>
        /// Loads the values into the buffer without hidden value status.
        /// </summary>
        public void LoadValues()
        {
            for (int i = 0; i < VariableIds.Count; i++)
            {
                // first get the variable index from the matrix
                var variableIndex = Matrix.GetVariableIndex(VariableIds[i]);
                var numberOfPoints = GetNumberOfPoints();
                // Hidden status is not refreshed here. GetValueHidden returns the last loaded
                // page's data, or throws if nothing has been loaded.
                var doubles = Matrix.GetDoubles(variableIndex, StartPointNumber, numberOfPoints, true);
                ValuesList[i] = doubles;
            }
        }

        /// <summary>
        /// Gets the point flag for the point index - does not check the bounds of this point
        /// </summary>
        /// <param name="pointIndex"></param>
        /// <returns></returns>
        public ResultsPointFlags GetPointFlag(int pointIndex)
        {
            // PointFlags is null until LoadPointFlags runs. The index is relative to
            // StartPointNumber.
            return PointFlags[pointIndex];
        }

        /// <summary>
        /// Gets the buffered value - assumes that all buffers are available
        /// </summary>
        /// <param name="variableIndex"></param>
        /// <param name="pointIndex">The index in the buffer - not the point index</param>
        /// <returns></returns>
        public double GetValue(int variableIndex, int pointIndex)
        {
            // pointIndex runs from 0 to BufferedPointCount - 1 within the current page.
            return ValuesList[variableIndex][pointIndex];
        }

        /// <summary>
        /// Gets the buffered hidden value status.
        /// </summary>
        /// <param name="variableIndex"></param>
        /// <param name="pointIndex"></param>
        /// <returns></returns>
        public bool GetValueHidden(int variableIndex, int pointIndex)
        {
            return ValuesHidden[variableIndex][pointIndex];
        }

        /// <summary>
        /// Goes on to the next block of values to be buffered.
        /// </summary>
        public void NextBlock()
        {
            // Only moves the window forward. The buffers still hold the previous page until one of
            // the Load methods is called again. Once StartPointNumber reaches PointCount,
            // AllPointsProcessed is true.
            StartPointNumber += BufferSize;
        }

        /// <summary>
        /// Gets the number of points that can be fetched based on the current start point and the buffer size.
        /// </summary>
        /// <returns>The number of points</returns>
        private int GetNumberOfPoints()
        {
            // Clamps the final page to the points left. Example: with 2500 points and a buffer
            // size of 1000, pages start at 0, 1000 and 2000, and the last page holds 2500 - 2000 =
            // 500 points.
            return StartPointNumber + BufferSize <= Matrix.PointCount ? BufferSize : Matrix.PointCount - StartPointNumber;
        }
        #endregion
    }
}

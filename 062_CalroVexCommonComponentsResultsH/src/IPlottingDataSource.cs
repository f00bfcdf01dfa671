/*
 * Declares the data side of plotting: finding the value range along the X or Y axis, caching X and
 * Y point pairs for a curve or appending to a cached one, and recalculating axis scales. Variables
 * and columns are addressed by integer index, and the caller supplies conversion, invalid-point
 * hiding and infinity flagging as delegates. Ranges come back through a ref DoubleRange argument,
 * except in one RecalculateYAxisScale overload that returns the range instead.
 */
using System;
using CalroVex.Common.ResultsHandler;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public interface IPlottingDataSource : 
        ITransactionable
    {
        /// <summary>
        /// valueRange is ref, so the caller's range goes in and the method can update it.
        /// mainAxisResultsVariableIndex names the axis being ranged; otherAxisResultsVariableIndex,
        /// otherIsLogScale and otherIsAbsoluteScale describe the paired axis. Each
        /// Action&lt;double[], int&gt; callback receives an array and an int, one for the main axis
        /// and one for the other. flagInfinity takes two double arrays, an int, a bool array,
        /// another int and a bool, and returns a bool.
        /// </summary>
        void FindRangeXAxis(
            int mainAxisResultsVariableIndex, 
            int otherAxisResultsVariableIndex,
            int valueOffset,
            int cachedNumberOfPoints, 
            int bufferSize,
            bool ignoreHidden,
            bool isLogScale, 
            bool isAbsoluteScale,
            bool convertBeforeChecking,
            bool otherIsLogScale,
            bool otherIsAbsoluteScale,
            bool[] doDisplayFlags,
            Action<double[], int> applyShiftFactorAndConvertToDisplayMainAxis,
            Action<double[], int> applyShiftFactorAndConvertToDisplayOtherAxis,
            Func<bool> hideInvalidPoints,
            Func<double[], double[], int, bool[], int, bool,bool> flagInfinity,
            ref DoubleRange valueRange);

        /// <summary>
        /// Has the same parameter list as FindRangeXAxis, but for the Y axis. An implementer must
        /// supply both with exactly the same delegate shapes.
        /// </summary>
        void FindRangeYAxis(
            int mainAxisResultsVariableIndex, 
            int otherAxisResultsVariableIndex,
            int valueOffset,
            int cachedNumberOfPoints, 
            int bufferSize,
            bool ignoreHidden,
            bool isLogScale, 
            bool isAbsoluteScale, 
            bool convertBeforeChecking,
            bool otherIsLogScale,
            bool otherIsAbsoluteScale,
            bool[] doDisplayFlags,
            Action<double[], int> applyShiftFactorAndConvertToDisplayMainAxis,
            Action<double[], int> applyShiftFactorAndConvertToDisplayOtherAxis,
            Func<bool> hideInvalidPoints,
            Func<double[], double[], int, bool[], int, bool, bool> flagInfinity,
            ref DoubleRange valueRange);

        /// <summary>
        /// Caches numberOfPointsToCache points from startIndex in the columns columnIndexX and
        /// columnIndexY, with bufferSize and an ICacheHelper passed alongside. convertDataToDisplay
        /// receives an int plus the X and Y arrays, and onPositionsCached receives an int.
        /// beforePositionsCached takes an int, a bool, an int, then X, Y and bool arrays, and
        /// returns a bool. shallowCloneXValues and shallowCloneYValues each return a double array.
        /// </summary>
        void CachePoints(
            int columnIndexX,
            int columnIndexY,
            bool ignoreHidden,
            int startIndex,
            int numberOfPointsToCache,
            int bufferSize,
            ICacheHelper helper,
            Func<bool> hideInvalidPoints,
            Action<int, double[], double[]> convertDataToDisplay,
            Action<int> onPositionsCached,
            Func<bool> hasAxes,
            Func<int,bool,int,double[], double[], bool[], bool> beforePositionsCached,
            Func<double[]> shallowCloneXValues,
            Func<double[]> shallowCloneYValues
            );

        /// <summary>
        /// Takes the same arguments as the CachePoints overload that also takes xScale and yScale.
        /// The two differ only in name, so the caller chooses between them by which method it
        /// calls.
        /// </summary>
        void AppendPointsToCachedCurve(
            int columnIndexX,
            int columnIndexY,
            DoubleRange xScale,
            DoubleRange yScale,           
            bool ignoreHidden,
            int startIndex,
            int numberOfPointsToCache,
            int bufferSize,
            ICacheHelper helper,
            Func<bool> hideInvalidPoints,
            Action<int, double[], double[]> convertDataToDisplay,
            Action<int> onPositionsCached,
            Func<bool> hasAxes,
            Func<int, bool, int, double[], double[], bool[], bool> beforePositionsCached,
            Func<double[]> shallowCloneXValues,
            Func<double[]> shallowCloneYValues
            );

        /// <summary>
        /// Adds xScale and yScale, passed without ref, to the parameter list of the first
        /// CachePoints.
        /// </summary>
        void CachePoints(
            int columnIndexX,
            int columnIndexY,
            DoubleRange xScale,
            DoubleRange yScale,
            bool ignoreHidden,
            int startIndex,
            int numberOfPointsToCache,
            int bufferSize,
            ICacheHelper helper,
            Func<bool> hideInvalidPoints,
            Action<int, double[], double[]> convertDataToDisplay,
            Action<int> onPositionsCached,
            Func<bool> hasAxes,
            Func<int, bool, int, double[], double[], bool[], bool> beforePositionsCached,
            Func<double[]> shallowCloneXValues,
            Func<double[]> shallowCloneYValues
            );

        /// <summary>
        /// Has the same parameters as FindRangeXAxis. Because the signatures match, any difference
        /// between the two lies wholly in the implementation.
        /// </summary>
        void FindRangeXAxis_GetRangeForScaleIsValid(
            int mainAxisResultsVariableIndex,
            int otherAxisResultsVariableIndex,
            int valueOffset,
            int cachedNumberOfPoints,
            int bufferSize,
            bool ignoreHidden,
            bool isLogScale,
            bool isAbsoluteScale,
            bool convertBeforeChecking,
            bool otherIsLogScale,
            bool otherIsAbsoluteScale,
            bool[] doDisplayFlags,
            Action<double[], int> applyShiftFactorAndConvertToDisplayMainAxis,
            Action<double[], int> applyShiftFactorAndConvertToDisplayOtherAxis,
            Func<bool> hideInvalidPoints,
            Func<double[], double[], int, bool[], int, bool, bool> flagInfinity,
            ref DoubleRange valueRange);

        /// <summary>
        /// Has the same parameters as FindRangeYAxis and, likewise, differs from it only in the
        /// implementation.
        /// </summary>
        void FindRangeYAxis_GetRangeForScaleIsValid(
            int mainAxisResultsVariableIndex,
            int otherAxisResultsVariableIndex,
            int valueOffset,
            int cachedNumberOfPoints,
            int bufferSize,
            bool ignoreHidden,
            bool isLogScale,
            bool isAbsoluteScale,
            bool convertBeforeChecking,
            bool otherIsLogScale,
            bool otherIsAbsoluteScale,
            bool[] doDisplayFlags,
            Action<double[], int> applyShiftFactorAndConvertToDisplayMainAxis,
            Action<double[], int> applyShiftFactorAndConvertToDisplayOtherAxis,
            Func<bool> hideInvalidPoints,
            Func<double[], double[], int, bool[], int, bool, bool> flagInfinity,
            ref DoubleRange valueRange);

        /// <summary>
        /// Shares the FindRangeXAxis parameter list, and the recalculated scale comes back through
        /// the ref valueRange.
        /// </summary>
        void RecalculateXAxisScale(
            int mainAxisResultsVariableIndex,
            int otherAxisResultsVariableIndex,
            int valueOffset,
            int cachedNumberOfPoints,
            int bufferSize,
            bool ignoreHidden,
            bool isLogScale,
            bool isAbsoluteScale,
            bool convertBeforeChecking,
            bool otherIsLogScale,
            bool otherIsAbsoluteScale,
            bool[] doDisplayFlags,
            Action<double[], int> applyShiftFactorAndConvertToDisplayMainAxis,
            Action<double[], int> applyShiftFactorAndConvertToDisplayOtherAxis,
            Func<bool> hideInvalidPoints,
            Func<double[], double[], int, bool[], int, bool, bool> flagInfinity,
            ref DoubleRange valueRange);

        /// <summary>
        /// The Y-axis counterpart of RecalculateXAxisScale, with the same parameters and the same
        /// ref valueRange.
        /// </summary>
        void RecalculateYAxisScale(
            int mainAxisResultsVariableIndex,
            int otherAxisResultsVariableIndex,
            int valueOffset,
            int cachedNumberOfPoints,
            int bufferSize,
            bool ignoreHidden,
            bool isLogScale,
            bool isAbsoluteScale,
            bool convertBeforeChecking,
            bool otherIsLogScale,
            bool otherIsAbsoluteScale,
            bool[] doDisplayFlags,
            Action<double[], int> applyShiftFactorAndConvertToDisplayMainAxis,
            Action<double[], int> applyShiftFactorAndConvertToDisplayOtherAxis,
            Func<bool> hideInvalidPoints,
            Func<double[], double[], int, bool[], int, bool, bool> flagInfinity,
            ref DoubleRange valueRange);

        /// <summary>
        /// An overload that replaces the flags and delegates with a single FindRangeArgs. It takes
        /// previousRange by value and returns the new range rather than writing it through a ref
        /// argument.
        /// </summary>
        DoubleRange RecalculateYAxisScale(
            int mainAxisResultsVariableIndex,
            int otherAxisResultsVariableIndex,
            int valueOffset,
            int cachedNumberOfPoints,
            int bufferSize,
            FindRangeArgs args,
            DoubleRange previousRange);

        /// <summary>
        /// Gives the source a Func that yields its IResultsMatrix. Because a function is passed
        /// rather than a matrix, the matrix used is the one the function returns when the source
        /// calls it.
        /// </summary>
        void UpdateDataDelegate(Func<IResultsMatrix> getDataMatrix);
    }
}

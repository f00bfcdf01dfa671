/*
 * Does the same counting as the float counter, but reads each cached display position as an
 * integer Point, so the edge test compares whole pixel X values. The count, first index and last
 * index come from the original-index runs of the display points inside the horizontal bounds.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Graph.Curves;

namespace CalroVex.CommonComponents.Graph.Curves
{
	/// <summary>
	/// This covers an integer access to the DisplayCache.
	/// </summary>
	internal class VisiblePointCounterInt : VisiblePointCounter
	{
		#region VisiblePointCounterInt()
		/// <summary>
		/// VisiblePointCounterInt
		/// </summary>
		/// <param name="graphResultsMatrix"></param>
		/// <param name="xAxis"></param>
		/// <param name="yAxis"></param>
		public VisiblePointCounterInt(
			GraphResultsMatrix graphResultsMatrix,
			CurveAxis xAxis,
			CurveAxis yAxis)
			: base(graphResultsMatrix, xAxis, yAxis)
		{
		}
		#endregion

		#region CountVisiblePointsInX()
		/// <summary>
		/// CountVisiblePointsInX
		/// </summary>
		/// <param name="bounds"></param>
		/// <param name="firstVisiblePoint"></param>
		/// <param name="lastVisiblePoint"></param>
		/// <returns></returns>
		public override int CountVisiblePointsInX(
			Rectangle bounds,
			out int firstVisiblePoint,
			out int lastVisiblePoint)
		{
			lastVisiblePoint = -1;
			// Starting at -1 marks that no visible point has been seen yet, so only the first
			// visible run sets the first index.
			firstVisiblePoint = -1;
			int returnValue = 0;
			if (this.GraphResultsMatrix != null)
			{
				VariableDisplayPosition displayedPositions = this.GraphResultsMatrix.Cache.GetVariableDisplayPosition(
					this.XAxis,
					this.YAxis);
				for (int i = 0; i < displayedPositions.DisplayPointCount; i++)
				{
					Point positionWithOffsets = displayedPositions[i].Point;
					if (positionWithOffsets.X >= bounds.Left && positionWithOffsets.X <= bounds.Right)
					{
						if (firstVisiblePoint < 0)
						{
							firstVisiblePoint = displayedPositions.GetFirstOriginalPointIndex(i);
						}
						// Each visible display point overwrites this, so it ends as the last
						// original index of the rightmost visible run.
						lastVisiblePoint = displayedPositions.GetLastOriginalPointIndex(i);
						returnValue += lastVisiblePoint - displayedPositions.GetFirstOriginalPointIndex(i) + 1;
					}
				}
			}

			// This keeps the first index usable as a start position even when the count is 0.
			if (firstVisiblePoint < 0)
				firstVisiblePoint = 0;

			return returnValue;
		}
		#endregion
	}
}

using System;
using System.Diagnostics;
using System.Drawing;

using CalroVex.CommonComponents.Graph.Axes;
using CalroVex.CommonComponents.Graph.Symbols;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph.Curves
{
	/// <summary>
	/// Draw Symbols for Int GraphCurve
	/// </summary>
	internal class GraphCurveSymbolDrawInt : GraphCurveSymbolDraw
	{
		#region GraphCurveSymbolDrawInt
		/// <summary>
		/// GraphCurveSymbolDrawInt
		/// </summary>
		/// <param name="graphCurve"></param>
		/// <param name="graphCurvesDisplay"></param>
		/// <param name="mainGraph"></param>
		public GraphCurveSymbolDrawInt(
			GraphCurve graphCurve,
			GraphCurvesDisplay graphCurvesDisplay,
			MainGraph mainGraph)
			: base(graphCurve, graphCurvesDisplay, mainGraph)
		{
		}
		#endregion

		#region DrawSymbols()
		/// <summary>
		/// DrawSymbols
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="positions"></param>
		/// <param name="clipRectangle"></param>
		/// <param name="bounds"></param>
		/// <param name="displaySettings"></param>
		/// <param name="isGrey"></param>
		/// <param name="whatToDraw"></param>
		public override void DrawSymbols(
			Graphics graphics,
			VariableDisplayPosition positions,
			RectangleF clipRectangle,
			Rectangle bounds,
			GraphCurveDisplaySettings displaySettings,
			bool isGrey,
			IGraphObjectsEnabled whatToDraw
			)
		{
			int lastIndex;
			int firstIndex;
			// The count is in original points, and firstIndex and lastIndex are original indices.
			// Extra symbols are drawn first so curve symbols can avoid their display points.
			int totalPointsInAxis = this.GraphCurvesDisplay.CountVisiblePointsInX(
				this.GraphCurve.GraphResultsMatrix as GraphResultsMatrix,
				bounds, out firstIndex, out lastIndex);

			//we draw extra symbols if any:
			int[] extraSymbolIndex = DrawExtraSymbols(
				graphics,
				positions,
				totalPointsInAxis,
				firstIndex,
				clipRectangle,
				displaySettings,
				isGrey,
				whatToDraw
				);

			//curve symbols:
			if (displaySettings.HasSymbol)
			{
				GraphSymbol symbol = displaySettings.CachedSymbol;
				GraphSymbol greySymbol = displaySettings.CachedGreySymbol;
				//initialize the graphics, this may speed up a little on the drawings:
				GraphSymbol.InitializeGraphics(graphics);

				int sizeAndMidX;
				int sizeAndMidY;
				SizeF sizeAndMid = symbol.GetSizeAndMidPoint(
					graphics,
					out sizeAndMidX,
					out sizeAndMidY,
					this.GraphRectangleUnits,
					this.FontRatio);

				//The following variables are sed to make a decision on whther to draw a symbol or not.
				//in case the number of points is too big we shall only draw one of each n points:
				bool maxNumberOfPointsDrawn = false;
				//interval in which symbols are drawn.
				int intervalToDrawSymbols = this.GetSymbolInterval(totalPointsInAxis, displaySettings, ref maxNumberOfPointsDrawn);

				//we shall check that we are not drawing two symbols on the same point:
				Point lastPointDrawn = Point.Empty;
				bool lastPointDrawnValid = false;

				//this variable contains the number of the point we should draw when totalPointsInAxis 
				//		is greater than the maxPointsPerSymbol.
				int currentVisiblePointIndex = firstIndex;
				bool useSymbolsBitmap = whatToDraw.Enabled(DrawingPart.SymbolsUsingBitmap);
				int drawnPoints = 0;
				bool isFirstPoint = true;

				// currentVisiblePointIndex is the original index at which the next thinned-out
				// symbol is due.
				for (int i = 0; i < positions.DisplayPointCount; i++)
				{
					Point positionWithOffset = positions[i].Point;
					//we must check that we are not drawing a symbol on a point used by the last
					//extra symbol, because this generates problems with the legend.
					if ((isFirstPoint) || (lastPointDrawn != positionWithOffset))
					{
						int minIndexOfPoint = positions.GetFirstOriginalPointIndex(i);
						int maxIndexOfPoint = positions.GetLastOriginalPointIndex(i);

						// intervalToDrawSymbols must be at least 1, or this loop and the one below
						// never end.
						while (currentVisiblePointIndex < minIndexOfPoint)
							currentVisiblePointIndex += intervalToDrawSymbols;

						// Rectangle.Contains excludes the right and bottom edges, so a point at X
						// == bounds.Right is counted as visible but gets no symbol here.
						if (bounds.Contains(positionWithOffset))
						{
							//check whether a symbol should be drawn in this position:
							bool extraSymbolInPosition = DoesPointHaveExtraSymbol(extraSymbolIndex, i);

							if (!extraSymbolInPosition)
							{
								// When maxNumberOfPointsDrawn is set, every in-bounds point gets a
								// symbol. Otherwise only the first does, and later ones wait for
								// their due index.
								if (maxNumberOfPointsDrawn || (drawnPoints == 0))
								{
									GraphSymbol currentSymbol = isGrey ? greySymbol : symbol;
									currentSymbol.DrawWithoutInitialize(graphics,
										positionWithOffset,
										sizeAndMid,
										sizeAndMidX,
										sizeAndMidY,
										this.GraphRectangleUnits,
										this.FontRatio,
										useSymbolsBitmap
										);
									if (drawnPoints == 0)
									{
										// The first symbol restarts the schedule from this run.
										// For example, a run starting at 40 with interval 5 makes
										// 45 the next due index.
										currentVisiblePointIndex = minIndexOfPoint + intervalToDrawSymbols;
									}
									else
									{
										currentVisiblePointIndex += intervalToDrawSymbols;
									}
								}
								else
								{
									if (currentVisiblePointIndex >= minIndexOfPoint && currentVisiblePointIndex <= maxIndexOfPoint)
									{
										GraphSymbol currentSymbol = isGrey ? greySymbol : symbol;
										currentSymbol.DrawWithoutInitialize(graphics,
											positionWithOffset,
											sizeAndMid,
											sizeAndMidX,
											sizeAndMidY,
											this.GraphRectangleUnits,
											this.FontRatio,
											useSymbolsBitmap
											);
										currentVisiblePointIndex += intervalToDrawSymbols;
									}
								}
							}
							else
							{
								// No curve symbol goes under an extra symbol, but a due index in
								// this run is still used up so the spacing stays even.
								if (currentVisiblePointIndex <= maxIndexOfPoint)
								{
									currentVisiblePointIndex += intervalToDrawSymbols;
								}
							}

							lastPointDrawnValid = true;
							isFirstPoint = false;
							// Counts in-bounds display points, whether or not a symbol was drawn.
							drawnPoints++;
						}

						// Brings the due index up to at least this run's last original, including
						// for out-of-bounds points.
						while (currentVisiblePointIndex < maxIndexOfPoint)
						{
							currentVisiblePointIndex += intervalToDrawSymbols;
						}
						lastPointDrawn = positionWithOffset;
					}
					else
					{
						//we shall draw the last point always
						if (lastPointDrawnValid)
						{
							// Truncate(n / interval) * interval == n means n is a multiple of the
							// interval. With interval 5, 10 passes and 11 does not.
							if (!maxNumberOfPointsDrawn &&
								(drawnPoints == 0 || (int)(Math.Truncate((double)(drawnPoints) / (double)intervalToDrawSymbols) * intervalToDrawSymbols) == drawnPoints))
							{
								if (totalPointsInAxis - drawnPoints > intervalToDrawSymbols)
								{
									(isGrey ? greySymbol : symbol).DrawWithoutInitialize(graphics,
										positionWithOffset,
										sizeAndMid,
										sizeAndMidX,
										sizeAndMidY,
										this.GraphRectangleUnits,
										this.FontRatio,
										useSymbolsBitmap
										);
								}
							}
							// Points on a repeated pixel still count, so the multiple test stays
							// in step.
							drawnPoints++;
						}
					}
				}
				//we shall always draw the last symbol:
				int lastDisplayIndex = -1;
				for (int d = 0; d < positions.DisplayPointCount; d++)
				{
					if (positions.GetFirstOriginalPointIndex(d) <= lastIndex &&
						lastIndex <= positions.GetLastOriginalPointIndex(d))
					{
						lastDisplayIndex = d;
						break;
					}
				}
				if ((extraSymbolIndex.Length == 0) &&
					(totalPointsInAxis > 0) &&
					(lastDisplayIndex >= 0))
				{
					// This is done only without extra symbols, since the extra pass always marks
					// the last display point. lastIndex is an original index, so the display point
					// holding it is used.
					this.DrawSymbol(graphics, isGrey ? greySymbol : symbol,
						positions[lastDisplayIndex].Point,
						clipRectangle, whatToDraw
						);
				}
			}
		}
		#endregion

		#region DrawExtraSymbols()
		/// <summary>
		/// DrawExtraSymbols
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="positions"></param>
		/// <param name="numberOfVisiblePoints"></param>
		/// <param name="firstVisiblePoint"></param>
		/// <param name="clipRectangle"></param>
		/// <param name="displaySettings"></param>
		/// <param name="isGrey"></param>
		/// <param name="whatToDraw"></param>
		/// <returns></returns>
		private int[] DrawExtraSymbols(
			Graphics graphics,
			VariableDisplayPosition positions,
			int numberOfVisiblePoints,
			int firstVisiblePoint,
			RectangleF clipRectangle,
			GraphCurveDisplaySettings displaySettings,
			bool isGrey,
			IGraphObjectsEnabled whatToDraw
			)
		{
			int extraSymbolCount = 0;
			if (displaySettings.HasExtraSymbol)
			{
				// Capped at the visible count. It is 0 when extras are off or nothing is visible,
				// giving an empty array and no drawing.
				extraSymbolCount = displaySettings.ExtraSymbolCount > numberOfVisiblePoints ?
									numberOfVisiblePoints :
									displaySettings.ExtraSymbolCount;
			}
			int[] extraSymbolIndex = new int[extraSymbolCount];
			for (int i = 0; i < extraSymbolCount; i++)
			{
				extraSymbolIndex[i] = -1;
			}
			if (displaySettings.HasExtraSymbol && extraSymbolCount > 0)
			{
				// The divisor is kept at least 1 so a single extra symbol is allowed.
				int interval = (numberOfVisiblePoints - 1) / Math.Max(1, displaySettings.ExtraSymbolCount - 1);
				if (interval == 0) interval = 1;

				// For example, 7 visible with 5 extras gives 6 / 4 = 1, but 7 / 1 = 7 exceeds 5,
				// so the interval becomes 2.
				if (numberOfVisiblePoints / interval > displaySettings.ExtraSymbolCount)
					interval++;

				int extraSymbolIndexIndex = 0;
				int nroVisiblePointsBeforeASymbol = firstVisiblePoint;
				bool isFirst = true;

				int lastPointIndex = 0;
				// All display points are walked, not only visible ones, and off-screen picks are
				// dropped later by the clip test.
				for (int i = 0; i < positions.DisplayPointCount; i++)
				{
					int minIndexOfPoint = positions.GetFirstOriginalPointIndex(i);
					bool drawSymbol = false;
					if (isFirst)
					{
						drawSymbol = true;
						isFirst = false;
						nroVisiblePointsBeforeASymbol = minIndexOfPoint + interval;

					}
					else
					{
						// Adds the originals skipped between runs. For example, a previous last of
						// 20 and this first of 25 add 4.
						nroVisiblePointsBeforeASymbol += minIndexOfPoint - lastPointIndex - 1;
						// The last display point is never picked here, because the final slot is
						// forced to it below.
						if (i < positions.DisplayPointCount - 1)
						{
							if (nroVisiblePointsBeforeASymbol < positions.GetFirstOriginalPointIndex(i + 1))
							{
								drawSymbol = true;
								nroVisiblePointsBeforeASymbol += interval;
							}
						}
					}
					lastPointIndex = positions.GetLastOriginalPointIndex(i);

					if (drawSymbol)
					{
						// Picks beyond the array's capacity are dropped.
						if (extraSymbolIndexIndex < extraSymbolIndex.Length)
						{
							extraSymbolIndex[extraSymbolIndexIndex] = i;
							extraSymbolIndexIndex++;
						}
					}
				}
				// The last slot always becomes the last display point, overwriting any earlier
				// pick.
				extraSymbolIndex[extraSymbolCount - 1] = positions.DisplayPointCount - 1;

				GraphSymbol symbol = displaySettings.CachedExtraSymbol;
				GraphSymbol greySymbol = displaySettings.CachedGreyExtraSymbol;

				for (int i = 0; i < extraSymbolIndex.Length; i++)
				{
					if (i < extraSymbolIndex.Length && extraSymbolIndex[i] != -1)
					{
						int positionIndex = extraSymbolIndex[i];
						if (positions != null && positions.DisplayPointCount > positionIndex)
						{
							Point positionWithOffset = positions[positionIndex].Point;
							// A clipped point keeps its slot, so the caller still leaves out the
							// curve symbol there.
							if (clipRectangle.Contains(positionWithOffset))
							{
								this.DrawSymbol(graphics, isGrey ? greySymbol : symbol, positionWithOffset, clipRectangle, whatToDraw);
							}
						}
					}
					else
					{
						Trace.WriteLine("ExtraSymbolIndex is out of Range!");
					}
				}
			}
			return extraSymbolIndex;
		}
		#endregion
	}
}

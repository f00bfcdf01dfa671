/*
 * Draws symbols for a curve whose display positions are read as rounded integer Points, using the
 * same two passes as the floating-point drawer. DrawExtraSymbols places a preset number of extra
 * symbols and returns their display indices. DrawSymbols then walks every display point, skips
 * those indices, and draws the normal or grey symbol at the spacing from GetSymbolInterval.
 * Rounding can merge nearby positions into one Point, and such repeats are counted without moving
 * the due index. When there are no extra symbols, a final symbol goes on the point holding the
 * last visible original index.
 */
namespace CalroVex.CommonComponents.Graph.Curves
{
    using System.Drawing;

    using CalroVex.CommonComponents.Graph;
    using CalroVex.CommonComponents.Graph.Interfaces;
    using CalroVex.CommonComponents.Graph.Symbols;

    internal class GraphCurveSymbolDrawInt : GraphCurveSymbolDraw
    {
        public GraphCurveSymbolDrawInt(GraphCurve graphCurve, GraphCurvesDisplay graphCurvesDisplay, MainGraph mainGraph) : base(graphCurve, graphCurvesDisplay, mainGraph)
        {
        }

        public override void DrawSymbols(Graphics graphics, VariableDisplayPosition positions, RectangleF clipRectangle, Rectangle bounds, GraphCurveDisplaySettings displaySettings, bool isGrey, IGraphObjectsEnabled whatToDraw)
        {
            int bisectPointIndex;
            int firstVisiblePoint;
            // The last visible point is returned as bisectPointIndex, an original index.
            int numberOfVisiblePoints = GraphCurvesDisplay.CountVisiblePointsInX(GraphCurve.GraphResultsMatrix as GraphResultsMatrix, bounds, out firstVisiblePoint, out bisectPointIndex);

            // Extra symbols are drawn first and whether or not HasSymbol is set. Their display
            // indices come back so the regular pass can leave those points alone.
            int[] extraSymbolIndices = DrawExtraSymbols(graphics, positions, numberOfVisiblePoints, firstVisiblePoint, clipRectangle, displaySettings, isGrey, whatToDraw);

            if (displaySettings.HasSymbol)
            {
                GraphSymbol symbol = displaySettings.CachedSymbol;
                GraphSymbol greySymbol = displaySettings.CachedGreySymbol;

                // Initializing once here lets every later draw use DrawWithoutInitialize. The
                // normal symbol's size and midpoint serve the grey symbol too.
                GraphSymbol.InitializeGraphics(graphics);

                int defaultSymbolMidWidth;
                int defaultSymbolMidHeight;
                SizeF defaultSymbolSize = symbol.GetSizeAndMidPoint(graphics, out defaultSymbolMidWidth, out defaultSymbolMidHeight, GraphRectangleUnits, FontRatio);
                bool everyPointHasSymbol = false;
                int symbolInterval = GetSymbolInterval(numberOfVisiblePoints, displaySettings, ref everyPointHasSymbol);

                Point lastSymbolPoint = Point.Empty;
                bool drawnLastPointSymbol = false;
                // symbolCount is the next original index due a symbol, beginning at the first
                // visible one and rising only by symbolInterval.
                int symbolCount = firstVisiblePoint;
                bool useBitMap = whatToDraw.Enabled(DrawingPart.SymbolsUsingBitmap);
                // count numbers the points accepted so far; the first, at 0, is always drawn.
                int count = 0;
                bool lastSymbolPointIsNull = true;
                for (int pointIndex = 0; pointIndex < positions.DisplayPointCount; pointIndex++)
                {
                    Point currentSymbolPoint = positions[pointIndex].Point;

                    // Only a change of rounded position counts as a new point. The flag handles
                    // the first iteration, because Point.Empty is a real coordinate.
                    if (lastSymbolPointIsNull || lastSymbolPoint != currentSymbolPoint)
                    {
                        // round off the value
                        int originalIndex = positions.GetFirstOriginalPointIndex(pointIndex);
                        int secondOriginalPoint = positions.GetLastOriginalPointIndex(pointIndex);
                        // Bring the due index up to this point's first original index; with
                        // interval 4, due index 3 and originalIndex 10, it becomes 11.
                        while (symbolCount < originalIndex)
                        {
                            symbolCount += symbolInterval;
                        }

                        // Rectangle.Contains on the rounded Point includes the left and top edges
                        // and excludes the right and bottom ones, as in the float drawer.
                        if (bounds.Contains(currentSymbolPoint))
                        {
                            bool hasExtraSymbol = DoesPointHaveExtraSymbol(extraSymbolIndices, pointIndex);
                            if (!hasExtraSymbol)
                            {
                                if (everyPointHasSymbol || count == 0)
                                {
                                    GraphSymbol symbolToDraw = isGrey ? greySymbol : symbol;    // select the grey or normal symbol as required
                                    symbolToDraw.DrawWithoutInitialize(graphics, currentSymbolPoint, defaultSymbolSize, defaultSymbolMidWidth, defaultSymbolMidHeight, GraphRectangleUnits, FontRatio, useBitMap);

                                    // always draw the first point.
                                    if (count == 0)
                                    {
                                        symbolCount = originalIndex + symbolInterval;
                                    }
                                    else
                                    {
                                        symbolCount += symbolInterval;
                                    }
                                }
                                else
                                {
                                    // The due index must lie inside the original run this display
                                    // point stands for.
                                    if (symbolCount >= originalIndex && symbolCount <= secondOriginalPoint)
                                    {
                                        GraphSymbol symbolToDraw = isGrey ? greySymbol : symbol;    // select the grey or normal symbol as required

                                        symbolToDraw.DrawWithoutInitialize(graphics, currentSymbolPoint, defaultSymbolSize, defaultSymbolMidWidth, defaultSymbolMidHeight, GraphRectangleUnits, FontRatio, useBitMap);
                                        symbolCount += symbolInterval;
                                    }
                                }
                            }
                            else
                            {
                                // An extra-symbol point still uses up the due slot, so regular
                                // symbols keep their spacing around it.
                                if (symbolCount <= secondOriginalPoint)
                                {
                                    symbolCount += symbolInterval;
                                }
                            }

                            drawnLastPointSymbol = true;
                            lastSymbolPointIsNull = false; count++;
                        }

                        // Move the due index up to this point's last original index.
                        while (symbolCount < secondOriginalPoint)
                        {
                            symbolCount += symbolInterval;
                        }

                        lastSymbolPoint = currentSymbolPoint;
                    }
                    else
                    {
                        // Repeats are counted only once a point inside bounds has been accepted.
                        if (drawnLastPointSymbol)
                        {
                            // Draws when count is an exact multiple of symbolInterval: with
                            // interval 3, count 6 gives 2 * 3 = 6 and draws, while count 7 gives 6
                            // and does not. The draw is skipped when no more than one interval of
                            // visible points is left.
                            if (!everyPointHasSymbol && (count == 0 || (int)(System.Math.Truncate((count / ((double)symbolInterval))) * symbolInterval) == count))
                            {
                                if (numberOfVisiblePoints - count > symbolInterval)
                                {
                                    GraphSymbol symbolToDraw = isGrey ? greySymbol : symbol;    // select the grey or normal symbol as required
                                    symbolToDraw.DrawWithoutInitialize(graphics, currentSymbolPoint, defaultSymbolSize, defaultSymbolMidWidth, defaultSymbolMidHeight, GraphRectangleUnits, FontRatio, useBitMap);
                                }
                            }

                            count++;
                        }
                    }
                }

                // Without extra symbols a symbol is also drawn at the display point holding the last
                // visible original index.
                if (extraSymbolIndices.Length == 0 && numberOfVisiblePoints > 0)
                {
                    // Draws one symbol at the first display point whose original range contains
                    // bisectPointIndex, converting the Point implicitly to PointF, then stops.
                    for (int pointIndex = 0; pointIndex < positions.DisplayPointCount; pointIndex++)
                    {
                        if (positions.GetFirstOriginalPointIndex(pointIndex) <= bisectPointIndex && bisectPointIndex <= positions.GetLastOriginalPointIndex(pointIndex))
                        {
                            DrawSymbol(graphics, isGrey ? greySymbol : symbol, positions[pointIndex].Point, clipRectangle, whatToDraw);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns one slot per extra symbol, with -1 for slots left unfilled. There are at most as
        /// many slots as visible points, and none when HasExtraSymbol is false.
        /// </summary>
        private int[] DrawExtraSymbols(Graphics graphics, VariableDisplayPosition positions, int numberOfVisiblePoints, int firstVisiblePoint, RectangleF clipRectangle, GraphCurveDisplaySettings displaySettings, bool isGrey, IGraphObjectsEnabled whatToDraw)
        {
            // set up the preset extra symbols
            int extraSymbolCount = 0;
            if (displaySettings.HasExtraSymbol)
            {
                extraSymbolCount = displaySettings.ExtraSymbolCount > numberOfVisiblePoints ? numberOfVisiblePoints : displaySettings.ExtraSymbolCount;
            }

            int[] extraSymbolIndices = new int[extraSymbolCount];
            for (int index = 0; index < extraSymbolCount; index++)
            {
                extraSymbolIndices[index] = -1;
            }

            // set up the preset extra symbols first
            if (displaySettings.HasExtraSymbol && extraSymbolCount > 0)
            {
                // work out the interval between the points...
                int extraSymbolInterval = (numberOfVisiblePoints - 1) / System.Math.Max(1, displaySettings.ExtraSymbolCount - 1);
                // Fewer visible points than extras would give an interval of 0, so it is lifted to
                // 1.
                if (extraSymbolInterval == 0)
                {
                    extraSymbolInterval = 1;
                }

                // The interval is bumped by one when it would yield more than ExtraSymbolCount
                // symbols: 21 visible and 5 extras give 20 / 4 = 5, and 21 / 5 = 4 leaves it at 5.
                if (numberOfVisiblePoints / extraSymbolInterval > displaySettings.ExtraSymbolCount)
                {
                    extraSymbolInterval++;
                }

                int extraSymbolIndex = 0;
                int symbolCount = firstVisiblePoint;
                bool first = true;
                int lastOriginalPointIndex = 0;
                // The first display point always takes a slot. Later points take one while the
                // running count, adjusted for skipped original indices, is still below the next
                // point's first original index.
                for (int pointIndex = 0; pointIndex < positions.DisplayPointCount; pointIndex++)
                {
                    int firstIndex = positions.GetFirstOriginalPointIndex(pointIndex);

                    bool hasSymbol = false;
                    if (first)
                    {
                        hasSymbol = true;
                        first = false;
                        symbolCount = firstIndex + extraSymbolInterval;
                    }
                    else
                    {
                        // Adds the gap between the previous point's last original index and this
                        // point's first; for example, 4 followed by 5 adds 0.
                        symbolCount += firstIndex - lastOriginalPointIndex - 1;
                        // The final display point is never chosen in the loop; the last slot is
                        // set to it afterwards.
                        if (pointIndex < positions.DisplayPointCount - 1)
                        {
                            int nextPointIndex = positions.GetFirstOriginalPointIndex(pointIndex + 1);

                            if (symbolCount < nextPointIndex)
                            {
                                hasSymbol = true;
                                symbolCount += extraSymbolInterval;      // symbol appear independantly of "true" symbols
                            }
                        }
                    }

                    lastOriginalPointIndex = positions.GetLastOriginalPointIndex(pointIndex);
                    if (hasSymbol)
                    {
                        if (extraSymbolIndex < extraSymbolIndices.Length)
                        {
                            extraSymbolIndices[extraSymbolIndex] = pointIndex;
                            extraSymbolIndex++;
                        }
                    }
                }

                // The final slot is always overwritten with the last display point.
                extraSymbolIndices[extraSymbolCount - 1] = positions.DisplayPointCount - 1;
                GraphSymbol symbol = displaySettings.CachedExtraSymbol;
                GraphSymbol greySymbol = displaySettings.CachedGreyExtraSymbol;
                // Slots still -1 are logged through Trace. Others are drawn when inside
                // clipRectangle, which takes the Point through its implicit conversion to PointF.
                for (int index = 0; index < extraSymbolIndices.Length; index++)
                {
                    if (index < extraSymbolIndices.Length && extraSymbolIndices[index] != -1)
                    {
                        int displayIndex = extraSymbolIndices[index];
                        if (positions != null && positions.DisplayPointCount > displayIndex)
                        {
                            Point point = positions[displayIndex].Point;
                            if (clipRectangle.Contains(point))
                            {
                                DrawSymbol(graphics, isGrey ? greySymbol : symbol, point, clipRectangle, whatToDraw);
                            }
                        }
                    }
                    else
                    {
                        System.Diagnostics.Trace.WriteLine("ExtraSymbolIndex is out of Range!");
                    }
                }
            }

            return extraSymbolIndices;
        }
    }
}

/*
 * Draws symbols for a curve whose display positions are read as floating-point points. DrawSymbols
 * first counts the points visible in X, then calls DrawExtraSymbols, which spreads a preset number
 * of extra symbols evenly and returns the display indices it used. The regular pass then walks
 * every display point, skips those indices, and draws the normal or grey symbol at the spacing
 * given by GetSymbolInterval. Display points that repeat the previous position are counted
 * separately, so stacked points still advance the spacing. Without extra symbols, one more symbol
 * is placed at the point that holds the last visible original index.
 */
namespace CalroVex.CommonComponents.Graph.Curves
{
    using System.Drawing;

    using CalroVex.CommonComponents.Graph;
    using CalroVex.CommonComponents.Graph.Interfaces;
    using CalroVex.CommonComponents.Graph.Symbols;

    internal class GraphCurveSymbolDrawFloat : GraphCurveSymbolDraw
    {
        public GraphCurveSymbolDrawFloat(GraphCurve graphCurve, GraphCurvesDisplay graphCurvesDisplay, MainGraph mainGraph)
            : base(graphCurve, graphCurvesDisplay, mainGraph)
        {
        }

        public override void DrawSymbols(Graphics graphics, VariableDisplayPosition positions, RectangleF clipRectangle, Rectangle bounds, GraphCurveDisplaySettings displaySettings, bool isGrey, IGraphObjectsEnabled whatToDraw)
        {
            int bisectPointIndex;
            int firstVisiblePoint;
            // The last visible original index is returned as bisectPointIndex.
            int numberOfVisiblePoints = GraphCurvesDisplay.CountVisiblePointsInX(GraphCurve.GraphResultsMatrix as GraphResultsMatrix, bounds, out firstVisiblePoint, out bisectPointIndex);
            
            // Extra symbols are placed and drawn before the regular ones, even when HasSymbol is
            // false. The returned array is empty when none are configured or nothing is visible.
            int[] extraSymbolIndices = DrawExtraSymbols(graphics, positions, numberOfVisiblePoints, firstVisiblePoint, clipRectangle, displaySettings, isGrey, whatToDraw);

            if (displaySettings.HasSymbol)
            {
                GraphSymbol symbol = displaySettings.CachedSymbol;
                GraphSymbol greySymbol = displaySettings.CachedGreySymbol;

                // Graphics setup is done once here so each draw below can use
                // DrawWithoutInitialize. The size and midpoint are also measured once, from the
                // normal symbol, and reused for the grey one.
                GraphSymbol.InitializeGraphics(graphics);

                int defaultSymbolMidWidth;
                int defaultSymbolMidHeight;
                SizeF defaultSymbolSize = symbol.GetSizeAndMidPoint(graphics, out defaultSymbolMidWidth, out defaultSymbolMidHeight, GraphRectangleUnits, FontRatio);
                bool everyPointHasSymbol = false;
                int symbolInterval = GetSymbolInterval(numberOfVisiblePoints, displaySettings, ref everyPointHasSymbol);

                PointF lastSymbolPoint = PointF.Empty;
                bool drawnLastPointSybol = false;
                // symbolCount holds the next original point index due a symbol. It starts at the
                // first visible original index and only moves forward, by symbolInterval.
                int symbolCount = firstVisiblePoint;
                bool useBitMap = whatToDraw.Enabled(DrawingPart.SymbolsUsingBitmap);
                // Visibility is tested against bounds rather than the clipRectangle argument.
                // RectangleF.Contains includes the left and top edges and excludes the right and
                // bottom ones.
                RectangleF clipRect = new RectangleF(bounds.Left, bounds.Top, bounds.Width, bounds.Height);
                // count tracks accepted display points: new positions inside bounds, plus repeated
                // positions seen after one of those. A count of 0 marks the first accepted point,
                // which always gets a symbol.
                int count = 0;
                bool lastSymbolPointIsEmpty = true;
                for (int pointIndex = 0; pointIndex < positions.DisplayPointCount; pointIndex++)
                {
                    // round off the value

                    PointF currentSymbolPoint = positions[pointIndex].PointF;

                    // A display point is handled as new only when its position differs from the
                    // previous one. The flag covers the first iteration, since PointF.Empty is
                    // itself a valid position.
                    if (lastSymbolPointIsEmpty || lastSymbolPoint != currentSymbolPoint)
                    {
                        int originalIndex = positions.GetFirstOriginalPointIndex(pointIndex);
                        int secondOriginalPoint = positions.GetLastOriginalPointIndex(pointIndex);
                        // Catch symbolCount up so it is not behind this point's first original
                        // index; with interval 10, symbolCount 5 and originalIndex 23, it becomes
                        // 25.
                        while (symbolCount < originalIndex)
                        {
                            symbolCount += symbolInterval;
                        }

                        if (clipRect.Contains(currentSymbolPoint))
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
                                    // One display point may stand for a run of original indices,
                                    // and it is drawn when the due index falls within that run.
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
                                // A point that already carries an extra symbol still uses up the
                                // due slot, which keeps the regular pattern in step.
                                if (symbolCount <= secondOriginalPoint)
                                {
                                    symbolCount += symbolInterval;
                                }
                            }

                            drawnLastPointSybol = true;
                            lastSymbolPointIsEmpty = false; count++;
                        }

                        // Move the due index up to this point's last original index so the next
                        // display point starts from a current value.
                        while (symbolCount < secondOriginalPoint)
                        {
                            symbolCount += symbolInterval;
                        }

                        lastSymbolPoint = currentSymbolPoint;
                    }
                    else
                    {
                        // Repeated positions are counted only after a point inside bounds has been
                        // accepted, so leading repeats are ignored.
                        if (drawnLastPointSybol)
                        {
                            // Draws when count is a whole multiple of symbolInterval, tested by
                            // truncating the quotient. With interval 5, count 10 gives 2 * 5 = 10
                            // and draws, while count 12 gives 10 and does not. The draw is skipped
                            // when no more than one interval of visible points remains.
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
                    // Finds the first display point whose original range holds bisectPointIndex.
                    // It draws one symbol there through DrawSymbol against clipRectangle, then
                    // stops.
                    for (int pointIndex = 0; pointIndex < positions.DisplayPointCount; pointIndex++)
                    {
                        if (positions.GetFirstOriginalPointIndex(pointIndex) <= bisectPointIndex && bisectPointIndex <= positions.GetLastOriginalPointIndex(pointIndex))
                        {
                            DrawSymbol(graphics, isGrey ? greySymbol : symbol, positions[pointIndex].PointF, clipRectangle, whatToDraw);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns one slot per extra symbol, holding either the display index given a symbol or
        /// -1. The slot count is ExtraSymbolCount capped at the visible count, so with
        /// HasExtraSymbol false or nothing visible the array is empty and nothing is drawn.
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
                // Fewer visible points than extras make the division 0, which is raised to 1.
                if (extraSymbolInterval == 0)
                {
                    extraSymbolInterval = 1;
                }

                // Raised by one when the interval would fit more than ExtraSymbolCount symbols: 12
                // visible and 5 extras give 11 / 4 = 2, and 12 / 2 = 6 > 5 makes it 3.
                if (numberOfVisiblePoints / extraSymbolInterval > displaySettings.ExtraSymbolCount)
                {
                    extraSymbolInterval++;
                }

                int extraSymbolIndex = 0;
                int symbolCount = firstVisiblePoint;
                bool first = true;
                int lastOriginalPointIndex = 0;
                // The first display point always gets a slot. A later point gets one when the
                // running count, shifted by any gap in original indices, is still below the next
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
                        // Adds the original indices skipped between the previous point's last
                        // index and this point's first; for example, a previous last of 7 and a
                        // current first of 10 add 2.
                        symbolCount += firstIndex - lastOriginalPointIndex - 1;
                        // The last display point is never chosen here; the final slot is set to it
                        // after the loop.
                        if (pointIndex < positions.DisplayPointCount - 1)
                        {
                            int nextPointIndex = positions.GetFirstOriginalPointIndex(pointIndex + 1);

                            if (symbolCount < nextPointIndex)
                            {
                                hasSymbol = true;
                                symbolCount += extraSymbolInterval;      // symbols appear inbetween "true" symbols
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

                // The last slot always holds the final display point and overwrites what the loop
                // stored there; with a single slot, this replaces the first point.
                extraSymbolIndices[extraSymbolCount - 1] = positions.DisplayPointCount - 1;
                GraphSymbol symbol = displaySettings.CachedExtraSymbol;
                GraphSymbol greySymbol = displaySettings.CachedGreyExtraSymbol;
                // Unfilled slots are logged through Trace and skipped. Filled slots are drawn only
                // when the point lies inside clipRectangle, in grey when isGrey is set.
                for (int index = 0; index < extraSymbolIndices.Length; index++)
                {
                    if (index < extraSymbolIndices.Length && extraSymbolIndices[index] != -1)
                    {
                        int displayIndex = extraSymbolIndices[index];
                        if (positions != null && positions.DisplayPointCount > displayIndex)
                        {
                            PointF point = positions[displayIndex].PointF;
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

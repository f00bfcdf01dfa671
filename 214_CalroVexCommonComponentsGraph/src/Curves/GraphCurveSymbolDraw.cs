using System;
using System.Collections.Generic;
using System.Drawing;

using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Symbols;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// Class to draw the symbols of a curve
    /// </summary>
    internal abstract class GraphCurveSymbolDraw
    {
        /// <summary>
        /// Draws the symbols of the curve
        /// </summary>
        /// <param name="graphics">Graphics to draw the symbols on</param>
        /// <param name="positions">Display position that holds the positions of the curve</param>
        /// <param name="clipRectangle">The rectangle in graphics global orientation to clip against</param>
        /// <param name="displaySettings">Which style to draw the symbols in</param>
        /// <param name="bounds">Size of the graph area to draw on</param>
        /// <param name="isGrey">True if colour should be grey</param>
        /// <param name="whatToDraw">Indicates which parts to draw</param>
        public abstract void DrawSymbols(Graphics graphics, VariableDisplayPosition positions, RectangleF clipRectangle, Rectangle bounds, GraphCurveDisplaySettings displaySettings, bool isGrey, IGraphObjectsEnabled whatToDraw);

        /// <summary>
        /// Class user to generate points in data units when we do not have them saved
        /// </summary>
        protected GraphCurve GraphCurve { get; private set; }

        /// <summary>
        /// Display this point series belongs to
        /// </summary>
        protected GraphCurvesDisplay GraphCurvesDisplay { get; private set; }

        /// <summary>
        /// Contains the bounds for the graph and the transformers from data units to display units
        /// </summary>
        protected MainGraph MainGraph { get; private set; }

        /// <summary>
        /// Multiplier for symbol and text size based on resolution
        /// </summary>
        protected float FontRatio
        {
            get
            {
                return MainGraph.ParentControl.FontRatio;
            }

        }

        protected RectangleUnits GraphRectangleUnits
        {
            get
            {
                return MainGraph.ParentControl.Resolution.GraphRectangleUnits;
            }
        }



        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="graphCurve">Curve whose symbols are drawn</param>
        /// <param name="graphCurvesDisplay">Display the curve belongs to</param>
        /// <param name="mainGraph">Graph the symbols are drawn on</param>
        protected GraphCurveSymbolDraw(GraphCurve graphCurve, GraphCurvesDisplay graphCurvesDisplay, MainGraph mainGraph)
        {
            GraphCurve = graphCurve;
            GraphCurvesDisplay = graphCurvesDisplay;
            MainGraph = mainGraph;
        }

        /// <summary>
        /// Gets the number of curve points the symbol skips so we stay within details parameter
        /// </summary>
        /// <param name="numberOfVisiblePoints">Number of points visible on graph</param>
        /// <param name="displaySettings">Style of display (or preset to use)</param>
        /// <param name="everyPointHasSymbol">Set to true if every point gets a symbol</param>
        /// <returns>Number of index points to increment between symbols</returns>
        public int GetSymbolInterval(int numberOfVisiblePoints, GraphCurveDisplaySettings displaySettings, ref bool everyPointHasSymbol)
        {
            int symbolCount;
            // First check for every point, and HasDataUnits
            if (displaySettings.SymbolDensity == SymbolDensity.EveryPoint)
            {
                // With delayed update on, drawing every point is limited to Fine density once more
                // than 200 points are visible, and everyPointHasSymbol stays false.
                if (MainGraph.DelayedUpdateEnabled && numberOfVisiblePoints > 200)
                {
                    symbolCount = GraphCurveDisplaySettings.GetSymbolCount(SymbolDensity.Fine, numberOfVisiblePoints);
                }
                else
                {
                    everyPointHasSymbol = true;
                    symbolCount = numberOfVisiblePoints;
                }
            }
            else
            {
                symbolCount = GraphCurveDisplaySettings.GetSymbolCount(displaySettings.SymbolDensity, numberOfVisiblePoints);
            }

            // With symbolCount of at least numberOfVisiblePoints, the interval stays 1 and a
            // symbol goes on every point.
            int symbolInterval = 1;
            if (symbolCount < numberOfVisiblePoints)
            {
                if (symbolCount > 1)
                {
                    // Dividing by symbolCount minus 1 places symbols at both ends; for example
                    // 1000 points and 11 symbols give an interval of 100.
                    symbolInterval = (int)Math.Ceiling(numberOfVisiblePoints / ((double)(symbolCount - 1)));
                    if (symbolInterval < 1)
                        symbolInterval = 1;
                }
                else
                {
                    // With a single symbol or none, the interval covers the whole visible range;
                    // for one visible point it is 0.
                    symbolInterval = numberOfVisiblePoints - 1;
                }
            }
            return symbolInterval;
        }

        /// <summary>
        /// Checks if the given point has an extra symbol
        /// </summary>
        /// <param name="extraSymbolIndices">Collection of extra symbols that should be drawn (indices)</param>
        /// <param name="pointIndex">Index of the point to check</param>
        /// <returns>True if the point has been flagged to have an extra symbol</returns>
        protected bool DoesPointHaveExtraSymbol(IEnumerable<int> extraSymbolIndices, int pointIndex)
        {
            bool toReturn = false;
            // Scans the whole collection without stopping early, so the cost grows with the number
            // of extra symbols.
            foreach (int extraIndex in extraSymbolIndices)
            {
                if (pointIndex == extraIndex)
                {
                    toReturn = true;
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Draws a symbol
        /// </summary>
        /// <param name="graphics">Graphics to draw the symbols on</param>
        /// <param name="symbol">Symbol to draw</param>
        /// <param name="center">Centre point of the symbol to draw</param>
        /// <param name="clipRectangle">Rectangle in global graphics orientation to clip against</param>
        /// <param name="whatToDraw">How to draw the symbol</param>
        protected void DrawSymbol(Graphics graphics, GraphSymbol symbol, PointF center,
            RectangleF clipRectangle, IGraphObjectsEnabled whatToDraw)
        {
            // Whether to draw through a bitmap comes from whatToDraw; size uses the resolution
            // units and the font ratio.
            symbol.DrawIfRequired(graphics, center,
                clipRectangle, 
                whatToDraw.Enabled(DrawingPart.SymbolsUsingBitmap), GraphRectangleUnits, FontRatio);

        }
    }
}

/*
 * Shared base for drawing symbols along a curve. A subclass's DrawSymbols chooses which display
 * points get a symbol: GetSymbolInterval spaces them by the settings' density, and
 * DoesPointHaveExtraSymbol skips points that already carry an extra symbol. Each chosen symbol is
 * drawn either directly or through DrawSymbol. The curve, display and main graph are fixed at
 * construction. FontRatio and GraphRectangleUnits are read from the main graph's parent control on
 * every access rather than cached.
 */
namespace CalroVex.CommonComponents.Graph.Curves
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    using CalroVex.CommonComponents.Graph;
    using CalroVex.CommonComponents.Graph.Interfaces;
    using CalroVex.CommonComponents.Graph.Symbols;

    internal abstract class GraphCurveSymbolDraw
    {
        #region Fields

        #endregion Fields

        #region Constructors and Destructors

        /// <summary>
        /// All three references are stored as given, with no null checks; FontRatio and
        /// GraphRectangleUnits dereference MainGraph each time they are read.
        /// </summary>
        protected GraphCurveSymbolDraw(GraphCurve graphCurve, GraphCurvesDisplay graphCurvesDisplay, MainGraph mainGraph)
        {
            GraphCurve = graphCurve;
            GraphCurvesDisplay = graphCurvesDisplay;
            MainGraph = mainGraph;
        }

        #endregion Constructors and Destructors

        #region Public Methods and Operators

        public abstract void DrawSymbols(Graphics graphics, VariableDisplayPosition positions, RectangleF clipRectangle, Rectangle bounds, GraphCurveDisplaySettings displaySettings, bool isGrey, IGraphObjectsEnabled whatToDraw);

        #endregion Public Methods and Operators

        #region Properties

        protected GraphCurve GraphCurve { get; private set; }

        protected GraphCurvesDisplay GraphCurvesDisplay { get; private set; }

        protected MainGraph MainGraph { get; private set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Returns how many original points apart successive symbols sit and sets
        /// everyPointHasSymbol only when every visible point gets one; otherwise the flag keeps the
        /// caller's value. Example: 100 visible points and a density giving 11 symbols yields
        /// Ceiling(100 / 10) = 10.
        /// </summary>
        public int GetSymbolInterval(int numberOfVisiblePoints, GraphCurveDisplaySettings displaySettings, ref bool everyPointHasSymbol)
        {
            // work out the number of points the symbols should be
            int numberofSymbolsForPoints;
            if (displaySettings.SymbolDensity == SymbolDensity.EveryPoint)
            {
                // EveryPoint is downgraded to Fine density when delayed updates are on and more
                // than 200 points are visible, and the flag is then left unchanged.
                if (MainGraph.DelayedUpdateEnabled && numberOfVisiblePoints > 200)
                {
                    numberofSymbolsForPoints = GraphCurveDisplaySettings.GetSymbolCount(SymbolDensity.Fine, numberOfVisiblePoints);
                }
                else
                {
                    everyPointHasSymbol = true; // we do not need to worry about the end of the line drawing
                    numberofSymbolsForPoints = numberOfVisiblePoints;
                }
            }
            else
            {
                numberofSymbolsForPoints = GraphCurveDisplaySettings.GetSymbolCount(displaySettings.SymbolDensity, numberOfVisiblePoints);
            }

            int symbolInterval = 1;

            // if we want fewer points than exist then work out the symbol interval
            if (numberofSymbolsForPoints < numberOfVisiblePoints)
            {
                if (numberofSymbolsForPoints > 1)
                {
                    symbolInterval = (int)Math.Ceiling(numberOfVisiblePoints / ((double)(numberofSymbolsForPoints - 1)));
                    if (symbolInterval < 1)
                    {
                        symbolInterval = 1;
                    }
                }
                else
                {
                    // When one symbol or none is wanted, the interval spans the visible range; for
                    // example, 50 visible points give 49.
                    symbolInterval = numberOfVisiblePoints - 1;
                }
            }

            return symbolInterval;
        }

        /// <summary>
        /// Scans every entry without stopping early. The -1 entries used for unfilled slots never
        /// match a display index.
        /// </summary>
        protected bool DoesPointHaveExtraSymbol(IEnumerable<int> extraSymbolIndices, int pointIndex)
        {
            bool found = false;
            foreach (int index in extraSymbolIndices)
            {
                if (pointIndex == index)
                {
                    found = true;
                }
            }

            return found;
        }

        #endregion Methods

        protected float FontRatio
        {
            get { return MainGraph.ParentControl.FontRatio; }
        }
        protected General.RectangleUnits GraphRectangleUnits
        {
            get { return MainGraph.ParentControl.Resolution.GraphRectangleUnits; }
        }

        /// <summary>
        /// Unlike the direct draws in the subclasses, this goes through DrawIfRequired, passing the
        /// clip rectangle and whether the bitmap path is enabled.
        /// </summary>
        protected void DrawSymbol(Graphics graphics, GraphSymbol symbol, PointF center, RectangleF clipRectangle, IGraphObjectsEnabled whatToDraw)
        {
            symbol.DrawIfRequired(graphics, center, clipRectangle, whatToDraw.Enabled(DrawingPart.SymbolsUsingBitmap), GraphRectangleUnits, FontRatio);
        }
    }
}

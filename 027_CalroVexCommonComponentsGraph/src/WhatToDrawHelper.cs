using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Adds to the parts drawn in the foreground (over the cached background bitmap) those of
    /// the foreground objects, the active curves, the legend and the selection rectangle.
    /// whatToDraw is what the caller asked to be drawn at all.
    /// </summary>
    internal static class WhatToDrawHelper
    {
        /// <summary>
        /// The selection rectangle, when the caller draws it at all.
        /// </summary>
        public static void AddSelectionRectangleIfRequired(IGraphObjectsEnabled whatToDraw, IGraphObjectsEnabled whatToDrawForeground)
        {
            if (whatToDraw.Enabled(DrawingPart.SelectionRectangle))
            {
                whatToDrawForeground.Set(DrawingPart.SelectionRectangle, true);
            }
        }

        /// <summary>
        /// The foreground objects (the highlight and selection rectangles), where the caller
        /// draws them at all.
        /// </summary>
        public static void AddForegroundObjectsToWhatToDraw(IGraphObjectsEnabled whatToDraw, IGraphObjectsEnabled whatToDrawForeground)
        {
            if (whatToDraw.Enabled(DrawingPart.HighlightRectangle))
            {
                whatToDrawForeground.Set(DrawingPart.HighlightRectangle, true);
            }
            AddSelectionRectangleIfRequired(whatToDraw, whatToDrawForeground);
        }

        /// <summary>
        /// The selected and foreground curves in full colour with their symbols and handles.
        /// </summary>
        public static void AddActiveCurvesToWhatToDraw(IGraphObjectsEnabled whatToDraw, IGraphObjectsEnabled whatToDrawForeground)
        {
            whatToDrawForeground.Set(DrawingPart.Curves, true);
            whatToDrawForeground.Set(DrawingPart.FullColor, true);
            whatToDrawForeground.Set(DrawingPart.SelectedCurves, true);
            whatToDrawForeground.Set(DrawingPart.ForegroundCurves, true);
            whatToDrawForeground.Set(DrawingPart.CurvesNotMoving, true);
            whatToDrawForeground.Set(DrawingPart.CurveSymbols, true);
            whatToDrawForeground.Set(DrawingPart.SelectionHandles, true);
            // To stop aliasing when drawing curve
            whatToDrawForeground.Set(DrawingPart.AntiAlias, true);
        }

        /// <summary>
        /// The legend with its contents.
        /// </summary>
        public static void AddDrawLegend(IGraphObjectsEnabled whatToDrawForeground)
        {
            whatToDrawForeground.Set(DrawingPart.Legend, true);
            whatToDrawForeground.Set(DrawingPart.ObjectContents, true);
        }
    }
}

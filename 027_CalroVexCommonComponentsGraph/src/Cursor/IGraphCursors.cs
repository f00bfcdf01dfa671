/*
 * Declares the collection that creates, removes, finds and activates graph cursors, plus the flag
 * set that limits and snaps a cursor's X placement. Every cursor is created through an AddCursor
 * overload that takes its style and its X and Y axis indexes.
 */
using System;
using System.Drawing;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Cursor
{
    public interface IGraphCursors
    {
        /// <summary>
        /// The first eight overloads cover every mix of three optional parts, taken in this order:
        /// an X/Y position pair, a length ratio and a color. The last overload also links a results
        /// matrix and a Y variable and takes a position and a color, but no length ratio.
        /// </summary>
        IGraphCursor AddCursor(GraphCursorStyles style, int xAxisIndex, int yAxisIndex);
        IGraphCursor AddCursor(GraphCursorStyles style, int xAxisIndex, int yAxisIndex, int lengthRatio);
        IGraphCursor AddCursor(GraphCursorStyles style, int xAxisIndex, int yAxisIndex, double xPosition, double yPosition);
        IGraphCursor AddCursor(GraphCursorStyles style, int xAxisIndex, int yAxisIndex, double xPosition, double yPosition, int lengthRatio);
        IGraphCursor AddCursor(GraphCursorStyles style, int xAxisIndex, int yAxisIndex, Color color);
        IGraphCursor AddCursor(GraphCursorStyles style, int xAxisIndex, int yAxisIndex, int lengthRatio, Color color);
        IGraphCursor AddCursor(GraphCursorStyles style, int xAxisIndex, int yAxisIndex, double xPosition, double yPosition, Color color);
        IGraphCursor AddCursor(GraphCursorStyles style, int xAxisIndex, int yAxisIndex, double xPosition, double yPosition, int lengthRatio, Color color);
        IGraphCursor AddCursor(GraphCursorStyles style, ResultsMatrix results, int xAxisIndex, int yAxisIndex, IVariableDisplay yVariable, double xPosition, double yPosition, Color color);
        void RemoveCursor(IGraphCursor cursor);
        void RemoveAllCursors();
        bool Contains(IGraphCursor cursor);
        int Indexof(IGraphCursor cursor);
        void ActivateCursor(IGraphCursor cursorToActivate);
        void ActivateRelatedCursor(IGraphCursor startCursor);
    }

    [Flags]
    public enum XCursorSetStyles
    {
        /// <summary>
        /// The bits combine: AllNotInitial is 1|2|4 = 7 and Initial is 2|4 = 6. They differ only by
        /// LimitToGraphRectangle, and neither includes SnapToYifXChanged (8).
        /// </summary>
        LimitToGraphRectangle = 0x01,
        LimitToCurve = 0x02,
        SnapToY = 0x04,
        SnapToYifXChanged = 0x08,
        AllNotInitial = LimitToGraphRectangle | LimitToCurve | SnapToY,
        Initial = LimitToCurve | SnapToY
    }
}

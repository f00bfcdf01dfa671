/*
 * Types for graph cursors: the image a cursor shows, the flag set that decides its direction and
 * how it snaps to, is limited to or tracks curves, the cursor contract with its move events, the
 * collection that adds, removes and activates cursors, and the flags used when an X cursor is set.
 * A cursor is tied to an X axis and a Y axis by index, can connect to a ResultsMatrix, and reports
 * read-only point indexes before and after its position.
 */
using System;
using System.Drawing;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Cursor
{
    /// <summary>
    /// Image types of a graph cursor
    /// </summary>
    public enum GraphCursorImageType
    {
        None = 0,
        /// <summary>
        /// Line shares 0 with None, so a value of 0 reads as either name and the two cannot be told
        /// apart.
        /// </summary>
        Line = 0,
        Anchor = 1,
        Rotate = 2,
        Analysis = 3
    }

    /// <summary>
    /// Graph cursor styles
    /// </summary>
    [Flags]
    public enum GraphCursorStyles
    {
        X = 1,
        Y = 2,
        SnapYToCurveOnDrop = 4,
        SnapYToCurveAlways = 8,
        LimitXToCurve = 16,
        LimitYToCurve = 32,
        HideLineIfInactive = 64,
        TrackCurve = 128,
        Image = 256,
        SnapYToCurveWhenXChanged = 512,
        StickyYCursor = 1024,
        DrawCrossHair = 2048,
        /// <summary>
        /// XAndY is X | Y (1 | 2 = 3), a shorthand for a cursor in both directions.
        /// </summary>
        XAndY = 3
    }

    /// <summary>
    /// A graph cursor
    /// </summary>
    public interface IGraphCursor
    {
        /// <summary>
        /// CursorMoving, CursorMoved and StartCursorMoving pass GraphCursorMovedEventArgs, while
        /// EndCursorMoving uses plain EventArgs.
        /// </summary>
        event EventHandler<GraphCursorMovedEventArgs> CursorMoving;
        event EventHandler<GraphCursorMovedEventArgs> CursorMoved;
        event EventHandler<GraphCursorMovedEventArgs> StartCursorMoving;
        event EventHandler EndCursorMoving;

        string Name { get; set; }
        bool Visible { get; set; }
        Color CursorColor { get; set; }
        int Width { get; set; }
        GraphLineStyle LineStyle { get; set; }
        int LengthRatio { get; set; }
        bool CanMove { get; set; }
        Guid Id { get; set; }
        bool Active { get; set; }
        GraphCursorStyles CursorType { get; set; }
        GraphCursorImageType ImageType { get; set; }
        double CursorXPosition { get; set; }
        /// <summary>
        /// The axis indexes have no setters here, while AddCursor takes both of them, so through
        /// these interfaces the axes are fixed when the cursor is created.
        /// </summary>
        int XAxisIndex { get; }
        double CursorYPosition { get; set; }
        int YAxisIndex { get; }
        IGraphResultsMatrix ResultsMatrix { get; }
        bool IncludeInScalingRange { get; set; }
        void ConnectResultsMatrix(ResultsMatrix resultsMatrix);
        int PointIndexBefore { get; }
        int PointIndexAfter { get; }
        bool UseCachedXRange { get; set; }
    }

    /// <summary>
    /// The cursors of a graph
    /// </summary>
    public interface IGraphCursors
    {
        /// <summary>
        /// These eight overloads cover every combination of an optional length ratio, start
        /// position and colour; the last overload also takes a ResultsMatrix and the Y variable.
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

    /// <summary>
    /// Styles used when setting an X cursor
    /// </summary>
    [Flags]
    public enum XCursorSetStyles
    {
        LimitToGraphRectangle = 1,
        LimitToCurve = 2,
        SnapToY = 4,
        SnapToYifXChanged = 8,
        /// <summary>
        /// AllNotInitial is 7 (LimitToGraphRectangle | LimitToCurve | SnapToY) and Initial is 6
        /// (LimitToCurve | SnapToY); neither includes SnapToYifXChanged.
        /// </summary>
        AllNotInitial = 7,
        Initial = 6
    }
}

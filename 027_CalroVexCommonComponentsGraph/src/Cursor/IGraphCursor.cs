/*
 * Defines the contract for one graph cursor: how it looks (color, width, line style, length ratio,
 * cursor style and image type), where it sits as an X and Y value, and the results matrix it can
 * be linked to. Moves are reported through start, moving, moved and end events. PointIndexBefore
 * and PointIndexAfter expose the data points on either side of the cursor.
 */
using System;
using System.Drawing;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Graph.Cursor
{
    public interface IGraphCursor
    {
        event EventHandler<GraphCursorMovedEventArgs> CursorMoving;
        event EventHandler<GraphCursorMovedEventArgs> CursorMoved;
        event EventHandler<GraphCursorMovedEventArgs> StartCursorMoving;
        /// <summary>
        /// Unlike the other three events, this one carries plain EventArgs, so its handlers get no
        /// position data in the arguments.
        /// </summary>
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
        /// The axis indexes have only getters here; they come from the AddCursor call that created
        /// the cursor.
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
}

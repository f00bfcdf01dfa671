using System;

namespace CalroVex.CommonComponents.Graph.Cursor
{
    /// <summary>
    /// The cursor position before and after a move; IgnoreX or IgnoreY is set when that
    /// coordinate is not being moved.
    /// </summary>
    public class GraphCursorMovedEventArgs : EventArgs
    {
        public GraphCursorMovedEventArgs(double oldX, double oldY, double newX, double newY)
        {
            OldX = oldX;
            OldY = oldY;
            NewX = newX;
            NewY = newY;
        }

        public double OldX { get; private set; }

        public double OldY { get; private set; }

        public double NewX { get; private set; }

        public double NewY { get; private set; }

        public bool IgnoreX { get; set; }

        public bool IgnoreY { get; set; }
    }
}

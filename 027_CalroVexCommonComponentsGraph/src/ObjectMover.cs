using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Moves (or, with a sizing action, sizes) the selected objects of a graph while the mouse is
    /// dragged or an arrow key is pressed: each step passes the objects the distance moved since
    /// the last one. Finishing ends the move on every object; abandoning takes the objects back
    /// to where the move started.
    /// </summary>
    internal class ObjectMover
    {
        private readonly MainGraphDisplay _mainGraphDisplay;
        private readonly SelectionCollection _selection;
        private readonly SizingAction _sizingAction;
        private readonly Point _startPosition;
        private Point _lastPosition;

        public ObjectMover(MainGraphDisplay mainGraphDisplay, SelectionCollection selection, Point currentPosition, SizingAction sizingAction)
        {
            _mainGraphDisplay = mainGraphDisplay;
            _selection = selection;
            _sizingAction = sizingAction;
            _startPosition = currentPosition;
            _lastPosition = currentPosition;
        }

        /// <summary>
        /// Whether a curve is moved rather than graph objects.
        /// </summary>
        public bool SelectionIsCurve
        {
            get { return _selection.Count > 0 && _selection[0] is IGraphCurveSelection; }
        }

        /// <summary>
        /// Moves the objects with the mouse, which is kept within the docking bounds (when there
        /// are any).
        /// </summary>
        public void MoveSelectedObjects(MouseEventArgs e, RectangleF dockingBounds)
        {
            Point location = e.Location;
            if (!dockingBounds.IsEmpty)
            {
                location.X = (int)System.Math.Max(dockingBounds.Left, System.Math.Min(dockingBounds.Right, location.X));
                location.Y = (int)System.Math.Max(dockingBounds.Top, System.Math.Min(dockingBounds.Bottom, location.Y));
            }
            MoveBy(new MouseEventArgs(e.Button, e.Clicks, location.X, location.Y, e.Delta), location, _sizingAction);
        }

        /// <summary>
        /// Moves the objects one pixel in the direction of an arrow key and ends the move; returns
        /// whether the key was an arrow key.
        /// </summary>
        public bool MoveSelectedObjects(Keys keyCode)
        {
            Size step;
            switch (keyCode)
            {
                case Keys.Left:
                    step = new Size(-1, 0);
                    break;
                case Keys.Right:
                    step = new Size(1, 0);
                    break;
                case Keys.Up:
                    step = new Size(0, -1);
                    break;
                case Keys.Down:
                    step = new Size(0, 1);
                    break;
                default:
                    return false;
            }
            Point location = _lastPosition + step;
            var e = new MouseEventArgs(MouseButtons.None, 0, location.X, location.Y, 0);
            MoveBy(e, location, SizingAction.None);
            FinishMoveSelectedObjects(e);
            return true;
        }

        public void FinishMoveSelectedObjects(MouseEventArgs e)
        {
            foreach (IGraphObject graphObject in _selection)
            {
                var mouseHandling = graphObject as IMouseHandling;
                if (mouseHandling != null)
                {
                    mouseHandling.OnMouseUp(e, _mainGraphDisplay);
                    mouseHandling.IsMoving = false;
                }
            }
        }

        /// <summary>
        /// Takes the objects back to where the move started: a curve through its own cancel, other
        /// objects by the opposite of the distance moved.
        /// </summary>
        public void AbandonMove()
        {
            var moveBack = new SizeF(_startPosition.X - _lastPosition.X, _startPosition.Y - _lastPosition.Y);
            var e = new MouseEventArgs(MouseButtons.None, 0, _startPosition.X, _startPosition.Y, 0);
            foreach (IGraphObject graphObject in _selection)
            {
                var curveSelection = graphObject as GraphCurveSelection;
                if (curveSelection != null)
                {
                    curveSelection.CancelMove();
                    continue;
                }
                var mouseHandling = graphObject as IMouseHandling;
                if (mouseHandling != null)
                {
                    if (!moveBack.IsEmpty)
                    {
                        mouseHandling.OnMouseMove(e, moveBack, _mainGraphDisplay, _sizingAction);
                    }
                    mouseHandling.IsMoving = false;
                }
            }
            _lastPosition = _startPosition;
        }

        /// <summary>
        /// The cursor over an object that can be sized: the sizing arrows of the edge or corner
        /// under the mouse, or the object's own cursor elsewhere.
        /// </summary>
        public static System.Windows.Forms.Cursor GetCursorSizingAllowed(GraphDisplayObject displayObject, SizingAction sizingAction, int otherAction)
        {
            switch (sizingAction)
            {
                case SizingAction.Left:
                case SizingAction.Right:
                    return Cursors.SizeWE;
                case SizingAction.Top:
                case SizingAction.Bottom:
                    return Cursors.SizeNS;
                case SizingAction.TopLeft:
                case SizingAction.BottomRight:
                    return Cursors.SizeNWSE;
                case SizingAction.TopRight:
                case SizingAction.BottomLeft:
                    return Cursors.SizeNESW;
                case SizingAction.Start:
                case SizingAction.End:
                    return Cursors.SizeAll;
                default:
                    return displayObject.GetCursor(otherAction);
            }
        }

        private void MoveBy(MouseEventArgs e, Point location, SizingAction sizingAction)
        {
            var moveBy = new SizeF(location.X - _lastPosition.X, location.Y - _lastPosition.Y);
            if (moveBy.IsEmpty)
            {
                return;
            }
            foreach (IGraphObject graphObject in _selection)
            {
                var mouseHandling = graphObject as IMouseHandling;
                if (mouseHandling != null)
                {
                    mouseHandling.IsMoving = true;
                    mouseHandling.OnMouseMove(e, moveBy, _mainGraphDisplay, sizingAction);
                }
            }
            _lastPosition = location;
        }
    }
}

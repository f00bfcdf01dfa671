using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// What a hit test found under the mouse: the display object, the sizing action the mouse
    /// would start there, an object specific action and the sub-selection within the object.
    /// </summary>
    public class HitTestResult
    {
        /// <summary>
        /// Nothing was hit.
        /// </summary>
        public static readonly HitTestResult None = new HitTestResult(null, SizingAction.None);

        public HitTestResult(GraphDisplayObject displayObject, SizingAction sizingAction)
            : this(displayObject, sizingAction, 0, null)
        {
        }

        public HitTestResult(GraphDisplayObject displayObject, SizingAction sizingAction, ISubSelection subSelection)
            : this(displayObject, sizingAction, 0, subSelection)
        {
        }

        public HitTestResult(GraphDisplayObject displayObject, int otherAction)
            : this(displayObject, SizingAction.None, otherAction, null)
        {
        }

        public HitTestResult(GraphDisplayObject displayObject, int otherAction, ISubSelection subSelection)
            : this(displayObject, SizingAction.None, otherAction, subSelection)
        {
        }

        private HitTestResult(GraphDisplayObject displayObject, SizingAction sizingAction, int otherAction, ISubSelection subSelection)
        {
            DisplayObject = displayObject;
            SizingAction = sizingAction;
            OtherAction = otherAction;
            SubSelection = subSelection;
        }

        public GraphDisplayObject DisplayObject { get; private set; }

        public SizingAction SizingAction { get; private set; }

        public int OtherAction { get; private set; }

        public ISubSelection SubSelection { get; private set; }

        /// <summary>
        /// The object to select for this hit; null when nothing was hit.
        /// </summary>
        public IGraphObject SelectionObject
        {
            get { return DisplayObject != null ? DisplayObject.GetSelectionObject(SubSelection) : null; }
        }

        /// <summary>
        /// The object to select beside SelectionObject (a part of it), or null.
        /// </summary>
        public IGraphObject SecondarySelectionObject
        {
            get { return DisplayObject != null ? DisplayObject.GetSecondarySelectionObject(SubSelection) : null; }
        }
    }
}

using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Class for arguments to GraphObjectsSize events
    /// </summary>
    public class GraphObjectsSizeEventArgs : GraphObjectsEventArgs
    {
        /// <summary>
        /// Constructor that sets values
        /// </summary>
        public GraphObjectsSizeEventArgs(IGraphSelectionCollection selection, SizingAction sizingAction) :
                                         base(selection)
        {
            SizingAction = sizingAction;
        }

        #region protected constructor
        /// <summary>
        /// Constructor that sets values
        /// </summary>
        protected GraphObjectsSizeEventArgs()
        {
        }
        #endregion protected constructor

        /// <summary>
        /// Sizing action which triggered event
        /// </summary>
        public SizingAction SizingAction { get; set; }

        #region public methods

        /// <summary>
        /// Sized in X
        /// </summary>
        public bool SizedInX
        {
            get
            {
                // Corner actions also count as X sizing through SizedInXAndY, so a BottomRight
                // drag gives true for X, Y and both.
                if ((SizingAction == SizingAction.Left) ||
                    (SizingAction == SizingAction.Right))
                {
                    return true;
                }
                return SizedInXAndY;
            }
        }

        /// <summary>
        /// Sized in Y
        /// </summary>
        public bool SizedInY
        {
            get
            {
                if ((SizingAction == SizingAction.Top) ||
                    (SizingAction == SizingAction.Bottom))
                {
                    return true;
                }
                return SizedInXAndY;
            }
        }

        /// <summary>
        /// Sized in both X and Y
        /// </summary>
        public bool SizedInXAndY
        {
            get
            {
                // Only the four corner actions move both axes; an edge action moves one axis, and
                // any other action moves none.
                if ((SizingAction == SizingAction.TopLeft) ||
                    (SizingAction == SizingAction.TopRight) ||
                    (SizingAction == SizingAction.BottomLeft) ||
                    (SizingAction == SizingAction.BottomRight))
                {
                    return true;
                }
                return false;
            }
        }
        #endregion public methods
    }
}

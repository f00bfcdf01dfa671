using System.Drawing;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Class to define the position of GraphObjects
    /// </summary>
    public class GraphObjectPosition
    {
        #region properties

        /// <summary>
        /// Object of this position type
        /// </summary>
        public GraphBaseObject GraphObject { get; private set; }

        /// <summary>
        /// The position of the center of the rectangle
        /// </summary>
        public PointF Center { get; private set; }

        /// <summary>
        /// The location of the rectangle
        /// </summary>
        public RectangleF Location { get; private set; }

        /// <summary>
        /// The display location of the object
        /// </summary>
        public RectangleF DisplayLocation { get; private set; }

        #endregion properties

        #region Constructor

        /// <summary>
        /// Constructor that sets values
        /// </summary>
        public GraphObjectPosition(GraphBaseObject graphObject)
        {
            GraphObject = graphObject;
            // Values are captured when the object is built, so ReinstatePosition later restores
            // this snapshot, not the live position.
            Center = graphObject.Center;
            Location = graphObject.Location;
            // With no display object, DisplayLocation stays at the default empty rectangle.
            if (graphObject.DisplayObject != null)
            {
                DisplayLocation = graphObject.DisplayObject.Location;
            }
        }
        #endregion Constructor

        #region methods

        /// <summary>
        /// Reinstate the GraphObject Position
        /// </summary>
        public void ReinstatePosition()
        {
            GraphObject.ReinstatePosition(this);
        }

        /// <summary>
        /// Class overridden ToString()
        /// </summary>
        public override string ToString()
        {
            return "GraphObjectPosition: " + GraphObject?.ToString();
        }
        #endregion methods
    }
}

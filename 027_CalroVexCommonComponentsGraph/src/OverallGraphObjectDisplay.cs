namespace CalroVex.CommonComponents.Graph
{
    using System.Drawing;
    using CalroVex.CommonComponents.Graph.Interfaces;

    //--------------------------------------------------------------------------
    /// <summary>
    /// Object representing the displayable data object.
    /// </summary>
    internal class OverallGraphObjectDisplay : GraphDisplayObject
    {
        //----------------------------------------------------------------------
        /// <summary>
        /// Constructor for OverallGraphObjectDisplay.
        /// </summary>
        /// <param name="mainGraph">The main graph object.</param>
        /// <param name="graphObject">The graph object.</param>
        public OverallGraphObjectDisplay(MainGraph mainGraph, OverallGraphObject graphObject)
            : base(mainGraph, graphObject)
        {
        }

        protected OverallGraphObjectDisplay()
            : base()
        {
        }
        
        //----------------------------------------------------------------------
        /// <summary>
        /// Method to draw the data object.
        /// </summary>
        /// <param name="graphics">The graphics context to draw on.</param>
        /// <param name="clipRectangle">The clipping boundaries.</param>
        /// <param name="boundingRect">The bounding rectangle.</param>
        /// <param name="whatToDraw">The flags for what to draw.</param>
        /// <param name="mainGraph">The main graph instance.</param>
        /// <returns>A flag indicating whether drawing was successful.</returns>
        public override bool Draw(
            Graphics graphics, 
            RectangleF clipRectangle, 
            RectangleF boundingRect, 
            IGraphObjectsEnabled whatToDraw,
            MainGraph mainGraph)
        {
            // This object doesn't draw anyhting other than handle the data.
            return false;
        }

        public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            return SizeF.Empty;
        }
    }
}

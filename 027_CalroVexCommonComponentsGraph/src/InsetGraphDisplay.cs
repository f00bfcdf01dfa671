using System.Drawing;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph
{
    /// <overview>
    /// This classe draws an inset graph
    /// graph internal use only
    /// </overview>
    internal class InsetGraphDisplay : MainGraphDisplay
    {
        #region private fields
        /// <summary>
        /// reference to the inset graph
        /// </summary>
        private readonly InsetGraph _insetGraph;
        #endregion private fields
        #region constructors
        /// <summary>
        /// default constructor (to support serialization)
        /// </summary>
        protected InsetGraphDisplay()
        {
        }
        /// <summary>
        /// default constructor 
        /// </summary>
        /// <param name="parent">reference to the parent graph object class</param>
        /// <param name="insetGraph">reference to the inset graph</param>
        public InsetGraphDisplay(MainGraph parent, InsetGraph insetGraph) : base(parent, insetGraph)
        {
            // Kept as the InsetGraph type, which the base class was also given, so Draw can call
            // ShouldDraw on the inset directly.
            _insetGraph = insetGraph;
        }
        #endregion constructors
        #region overrides
        /// <summary>
        /// This function uses the graphics object (which is already initialized) 
        /// to draw an actual representation of this object on the graph
        /// <seealso cref="GraphObject.Draw"/>
        /// </summary>
        /// <param name="graphics">the System.Drawing.Graphics object</param>
        /// <param name="clipRectangle">the clipping rectangle</param>
        /// <param name="boundingRect">
        /// the estimated rectangle (or bounding rect) available for display
        /// </param>
        /// <param name="whatToDraw">What the user wants included</param>
        /// <param name="mainGraph">a reference to the main graph object</param>
        public override bool Draw(Graphics graphics, RectangleF clipRectangle, RectangleF boundingRect, IGraphObjectsEnabled whatToDraw, MainGraph mainGraph)
        {
            // The inset's own enabled check decides whether anything is drawn; when it is off,
            // neither border nor handles appear and false is returned.
            if (_insetGraph.ShouldDraw(whatToDraw))
            {
                DrawBorder(graphics, clipRectangle, boundingRect, whatToDraw);
                // Handles are drawn after the border so they are painted on top of it.
                DrawSelectionHandles(graphics, whatToDraw);
                // True reports that the inset drew something for this pass.
                return true;
            }
            return false;
        }
        /// <summary>
        /// This function uses the graphics object (which is already initialized)
        /// and the MainGraph reference, to calculate the displayed size of the graph.
        /// <seealso cref="GraphObject.GetRequiredSize"/>
        /// </summary>
        /// <param name="graphics">the System.Drawing.Graphics object</param>
        /// <param name="whatToDraw">What the user wants included</param>
        /// <returns>the required size of this object</returns>
        public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            // An empty size means the inset claims no layout space; the layout of the main graph
            // is not shrunk or shifted to make room for it.
            return SizeF.Empty;
        }
        #endregion overrides
        #region properties
        /// <overview>
        /// BoundingRectangle
        /// 
        /// It is defined as: Defines the bounds of the control on the parent object.
        /// Its parent is the some graph object, so we need to know where it is first.
        /// Lets just use the know the whole boundaries, for simplicity
        /// </overview>
        /// <value>the bounding rectangle of the chart/inset</value>
        public override Rectangle BoundingRectangle
        {
            get
            {
                // Returns the host control's whole client area, not the inset's own placement, so
                // anything using this as the inset's bounds gets the full control rectangle.
                return MainGraph.ParentControl.ClientRectangle;
            }
        }
        #endregion properties
    }
}

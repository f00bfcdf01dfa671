/*
 * Wraps an overall graph object for display in a main graph, but draws nothing and asks for no
 * space. Both constructors only pass their arguments on to the GraphDisplayObject base.
 */
using System.Drawing;
namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Displays an overall graph object
    /// </summary>
    internal class OverallGraphObjectDisplay : GraphDisplayObject
    {
        #region --------- Construction Methods ---------
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mainGraph">Parent MainGraph</param>
        /// <param name="graphObject">Overall graph object</param>
        public OverallGraphObjectDisplay(MainGraph mainGraph, OverallGraphObject graphObject)
            : base(mainGraph, graphObject)
        {
        }

        /// <summary>
        /// Lets derived classes construct the display without passing a main graph or graph object.
        /// </summary>
        protected OverallGraphObjectDisplay()
            : base()
        {
        }
        #endregion --------- Construction Methods ---------


        #region --------- Methods ---------
        /// <summary>
        /// Ignores every argument, paints nothing on the graphics and always returns false.
        /// </summary>
        public override bool Draw(Graphics graphics, RectangleF clipRectangle, RectangleF boundingRect, CalroVex.CommonComponents.Graph.Interfaces.IGraphObjectsEnabled whatToDraw, MainGraph mainGraph)
        {
            return false;
        }

        /// <summary>
        /// Returns SizeF.Empty, a zero by zero size, whatever is enabled in whatToDraw.
        /// </summary>
        public override SizeF GetRequiredSize(Graphics graphics, CalroVex.CommonComponents.Graph.Interfaces.IGraphObjectsEnabled whatToDraw)
        {
            return SizeF.Empty;
        }
        #endregion --------- Methods ---------
    }
}

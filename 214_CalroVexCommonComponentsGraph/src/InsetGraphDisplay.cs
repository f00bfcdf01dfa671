using System.Drawing;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph
{
	#region InsetGraphDisplay

	/// <summary>
	/// InsetGraphDisplay Class, the display object of an inset graph.
	/// </summary>
	internal class InsetGraphDisplay : MainGraphDisplay
	{
		#region fields

		private readonly InsetGraph _insetGraph;

		#endregion fields

		#region construction/deletion

		#region defaultconstructors
		protected InsetGraphDisplay()
		{}

		public InsetGraphDisplay(MainGraph parent, InsetGraph insetGraph)
		: base(parent, insetGraph)
		{
			_insetGraph = insetGraph;
		}
		#endregion
		#endregion construction/deletion

	    #region public methods

		#region drawing functions
		/// <summary>
		/// Draw function.
		/// </summary>
		/// <param name="graphics">The graphics context to draw into.</param>
		/// <param name="clipRectangle"> This value will be given a value equal to the graph or control size, as this is where
		/// everything should fit within.</param>
		/// <param name="boundingRect">The boundingRect. This is different in that it could be given a rect other than the graph or control size
		/// in cases like Inset graphs.</param>
		/// <param name="whatToDraw"> What Curves or Curve - Parts (legend, axis, grid, etc) should be drawn.</param>
		/// <param name="mainGraph">mainGraph is the parent graph</param>
		/// <returns>
		/// bool where true means we drew something
		/// </returns>
		public override bool Draw(Graphics graphics, RectangleF clipRectangle, RectangleF boundingRect, IGraphObjectsEnabled whatToDraw, MainGraph mainGraph)
		{
			if (_insetGraph.ShouldDraw(whatToDraw))
			{
				// The border is drawn before the selection handles, so the handles paint on top.
				DrawBorder(graphics, clipRectangle, boundingRect, whatToDraw);
				DrawSelectionHandles(graphics, whatToDraw);
				return true;
			}
			return false;
		}
		#endregion drawing functions

		#region sizing functions

		/// <summary>
		/// Gets the required size for this object to display.
		/// </summary>
		public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
		{
			// Empty size, so the inset does not claim space in the parent's required-size
			// calculation.
			return SizeF.Empty;
		}
		#endregion sizing functions
		#endregion Methods

		/// <summary>
		/// Gets the bounding rectangle in which the image will be bound when drawn to the canvas.
		/// This is the entire client rectangle of the parent control.
		/// </summary>
		public override Rectangle BoundingRectangle
		{
			get
			{
				// Uses the parent control's client area, not the inset's own rect.
				return MainGraph.ParentControl.ClientRectangle;
			}
		}
	}
	#endregion InsetGraphDisplay
}

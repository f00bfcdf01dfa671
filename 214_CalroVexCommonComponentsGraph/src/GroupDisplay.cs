using System.Drawing;
using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph
{
	#region GroupDisplay

	/// <summary>
	/// GroupDisplay Class, the display object of a group of graph objects.
	/// </summary>
	internal class GroupDisplay : GraphDisplayObject
	{
		/// <summary>
		/// The group whose members' locations are scanned when it is drawn selected.
		/// </summary>
		private readonly GroupGraphObject _group;

        #region construction/deletion

        #region defaultconstructors

        protected GroupDisplay()
		{}

		public GroupDisplay(MainGraph parent, GroupGraphObject group)
			: base(parent, group)
		{
			_group = group;
		}
		#endregion defaultconstructors

		#endregion construction/deletion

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
			// Nothing happens unless the group is selected and has members. It then returns true
			// even if no member had a display object.
			if (_group.Objects.Count > 0 && IsSelected)
			{
				float minX = 0.0f;
				float maxX = 0.0f;
				float minY = 0.0f;
				float maxY = 0.0f;
				bool first = true;

				foreach (IGraphBaseObject obj in _group.Objects)
				{
					// Members that are not GraphBaseObject, or that have no display object, are
					// skipped. The first one found seeds the bounds.
					GraphBaseObject graphObject = obj as GraphBaseObject;
					if (graphObject != null
						&& graphObject.DisplayObject != null)
					{
						RectangleF rect = graphObject.DisplayObject.Location;

						if (first)
						{
							minX = rect.Left;
							maxX = rect.Right;
							minY = rect.Top;
							maxY = rect.Bottom;
							first = false;
						}
						else
						{
							if (rect.Left < minX)
							{
								minX = rect.Left;
							}
							if (rect.Right > maxX)
							{
								maxX = rect.Right;
							}
							if (rect.Top < minY)
							{
								minY = rect.Top;
							}
							if (rect.Bottom > maxY)
							{
								maxY = rect.Bottom;
							}
						}
					}
				}
				return true;
            }
			return false;
        }

        #endregion drawing functions
	    
        #region sizing functions

		/// <summary>
		/// Determines how big a graph needs to be to draw nicely, unclipped.
		/// </summary>
		/// <param name="graphics">The graphics.</param>
		/// <param name="whatToDraw"> What Curves or Curve - Parts (legend, axis, grid, etc) should be drawn.</param>
		/// <returns></returns>
		public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
		{
			return SizeF.Empty;
		}
        #endregion
	}

	#endregion GroupDisplay
}

using System;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph
{
	/// <summary>Event arguments for highlight rectangle events.
	/// </summary>
	public class HighlightRectangleEventArgs : EventArgs
	{
		/// <summary>Constructs an instance for the referenced highlight rectangle.
		/// </summary>
		public HighlightRectangleEventArgs(IHighlightRectangle highlightRectangle)
		{
			// A null rectangle is rejected here, so HighlightRectangle is never null for instances
			// built through this constructor.
			CheckParameter.ForNull(highlightRectangle, null);
			this._highlightRectangle = highlightRectangle;
			// This constructor marks the event as a change that did not resize the rectangle on
			// either axis.
			SizedInX = false;
			SizedInY = false;
		}

		/// <summary>Constructs an instance for the referenced highlight rectangle.
		/// </summary>
		/// <remarks>Specifies that the highlight rectangle has bee sized in X and/or Y.</remarks>
		public HighlightRectangleEventArgs(IHighlightRectangle highlightRectangle, bool sizedInX, bool sizedInY)
		{
			CheckParameter.ForNull(highlightRectangle, null);
			this._highlightRectangle = highlightRectangle;

			SizedInX = sizedInX;
			SizedInY = sizedInY;
		}

		/// <summary>Protected constructor to ensure tool tip event args can only be built using one of the patterns specific constructors.
		/// </summary>
		protected HighlightRectangleEventArgs()
		{
		}

		#region DATA

		private readonly IHighlightRectangle _highlightRectangle;

		#endregion

		#region PUBLIC PROPERTIES

		/// <summary>The highlight rectangle reference on event arguments.
		/// </summary>
		public IHighlightRectangle HighlightRectangle
		{ get { return _highlightRectangle; } }

		/// <summary>
		/// True if the highlight rectangle has been sized (changed) in X.
		/// </summary>
		public bool SizedInX { get; set; }

		/// <summary>
		/// True if the highlight rectangle has been sized (changed) in Y.
		/// </summary>
		public bool SizedInY { get; set; }

		#endregion
	}
}

/*
 * Defines the selection box as a foreground graph object with the Select action, keeping its
 * rectangle in the base Location and exposing it as Bounds. It reports a fixed object type,
 * drawing part and menu name, and takes its required size from the stored rectangle.
 */
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph
{
    internal class SelectionRectangle : GraphBaseObject, ISelectionRectangle
    {
        public SelectionRectangle(MainGraph parent) : base(parent, GraphObjectActions.Select, true)
        {
            // Turns off HasProperties for every selection rectangle.
            HasProperties = false;
        }

        public SelectionRectangle(MainGraph parent, RectangleF position) : this(parent)
        {
            Location = position;
        }

        public RectangleF Bounds
        {
            get { return Location; }
            internal set { Location = value; }
        }

        #region Overrides

        public override GraphObjectType ObjectType => GraphObjectType.SelectionRectangle;
        public override DrawingPart ObjectDrawingPart => DrawingPart.SelectionRectangle;
        public override string MenuName => "GraphTabSelectionRectangle";
        public override bool IsForegroundObject => true;

        public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            return Location.Size;
        }

        /// <summary>
        /// Ignores the layout arguments. It copies the stored Location onto the display object and
        /// returns the incoming bounds unchanged.
        /// </summary>
        public override RectangleF Position(Graphics graphics, RectangleF bounds, MainGraphDisplay mainGraphDisplay, LimitWithinFlags limitToClient, IGraphObjectsEnabled whatToDraw, bool ignoreWidthAndHeight = false)
        {
            DisplayObject.Location = Location;
            return bounds;
        }

        #endregion
    }
}

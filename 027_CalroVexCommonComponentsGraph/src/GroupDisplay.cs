/*
 * Display object for a group of graph objects. Draw returns true only for a selected group with at
 * least one child. In that case it walks the children and accumulates the smallest rectangle
 * enclosing the locations of those that have a display object. GetRequiredSize reports an empty
 * size, so the group claims no layout space of its own.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph
{
    class GroupDisplay : GraphDisplayObject
    {
        readonly GroupGraphObject _group;

        protected GroupDisplay()
        {
        }

        public GroupDisplay(MainGraph parent, GroupGraphObject group)
            : base(parent, group)
        {
            _group = group;
        }

        public override bool Draw(Graphics graphics, RectangleF clipRectangle, RectangleF boundingRect, IGraphObjectsEnabled whatToDraw, MainGraph mainGraph)
        {
            // Unselected or empty groups skip the walk and report false.
            if (_group.Objects.Count > 0 && IsSelected)
            {
                float minX = 0;
                float maxX = 0;
                float minY = 0;
                float maxY = 0;

                // The first counted child seeds all four bounds, so the zero initial values never
                // pull the box toward the origin. For example, children at (10,10,20,20) and
                // (40,5,10,10) give X from 10 to 50 and Y from 5 to 30.
                bool first = true;
                foreach (IGraphBaseObject child in _group.Objects)
                {
                    // Children that are not GraphBaseObject, or that have no display object, are
                    // skipped and do not affect the bounds.
                    GraphBaseObject childObject = child as GraphBaseObject;
                    if (childObject != null)
                    {
                        if (childObject.DisplayObject != null)
                        {
                            RectangleF childLocation = childObject.DisplayObject.Location;
                            if (first)
                            {
                                minX = childLocation.Left;
                                maxX = childLocation.Right;
                                minY = childLocation.Top;
                                maxY = childLocation.Bottom;
                                first = false;
                            }
                            else
                            {
                                if (childLocation.Left < minX)
                                {
                                    minX = childLocation.Left;
                                }
                                if (childLocation.Right > maxX)
                                {
                                    maxX = childLocation.Right;
                                }
                                if (childLocation.Top < minY)
                                {
                                    minY = childLocation.Top;
                                }
                                if (childLocation.Bottom > maxY)
                                {
                                    maxY = childLocation.Bottom;
                                }
                            }
                        }
                    }
                }
                return true;
            }
            return false;
        }

        public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            return System.Drawing.SizeF.Empty;
        }
    }
}

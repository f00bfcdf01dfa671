/*
 * Display object for LineToPoint that draws nothing. Draw returns true without touching the
 * graphics, and GetRequiredSize reports an empty size, so it takes no layout space.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph.Text
{
  internal class LineToPointDisplay : GraphDisplayObject
  {
    protected LineToPointDisplay()
    { }

    public LineToPointDisplay(MainGraph parent, LineToPoint lineToPoint)
			: base(parent, lineToPoint) {}

    public override Boolean Draw(Graphics graphics, RectangleF clipRectangle, RectangleF boundingRect,
      IGraphObjectsEnabled whatToDraw, MainGraph mainGraph)
    {
      return true;
    }

    public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
    {
      return SizeF.Empty;
    }
  }
}

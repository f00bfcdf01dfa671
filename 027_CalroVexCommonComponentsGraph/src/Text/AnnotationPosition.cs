/*
 * Snapshots an annotation's full bounds, graph rectangle and both axis scale ranges when it is
 * built, alongside what GraphObjectPosition takes from the same annotation. All values stay
 * settable afterwards.
 */
using System.Drawing;
using CalroVex.CommonComponents.Graph.PropertyHandling;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph.Text
{

  internal class AnnotationPosition : GraphObjectPosition
  {
    public AnnotationPosition(Annotation annotation)
      : base(annotation)
    {
      FullBounds = annotation.FullBounds;
      GraphRectangle = annotation.GraphRectangle;
      ScaleRangeX = annotation.ScaleRangeX;
      ScaleRangeY = annotation.ScaleRangeY;
    }

    public RectangleF FullBounds
    {
      get;
      set;
    }

    public RectangleF GraphRectangle
    {
      get;
      set;
    }
    public DoubleRange ScaleRangeX
    {
      get;
      set;
    }

    public DoubleRange ScaleRangeY
    {
      get;
      set;
    }

    /// <summary>
    /// The constructor does not set this, so it starts false.
    /// </summary>
    public bool FirstPositionAfterLoad
    {
      get;
      set;
    }
    public override string ToString()
    {
      return "AnnotationPosition: FullBounds = " + FullBounds.ToString();
    }

  }

}

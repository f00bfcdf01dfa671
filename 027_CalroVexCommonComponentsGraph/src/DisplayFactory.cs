/*
 * Maps each graph object to a new display object that draws it on the given parent graph. The
 * display class is chosen by the object's runtime type in a single pattern switch. The first
 * matching case wins, so a type must come before any of its base types, and an object of no listed
 * type gets null.
 */
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Cursor;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.CommonComponents.Graph.Other;
using CalroVex.CommonComponents.Graph.Text;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Creates the display object that draws a graph object.
    /// </summary>
    internal static class DisplayFactory
    {
        /// <summary>
        /// Returns a new display for the graph object, drawn on the parent graph; null for an
        /// object that has no display of its own.
        /// </summary>
        public static GraphDisplayObject CreateDisplay(GraphBaseObject graphObject, MainGraph parent)
        {
            // The most derived types are tested first.
            switch (graphObject)
            {
                // Each case must stay above every case for a base type of its object, or the base
                // case would catch the object first; the compiler rejects a case that an earlier
                // case fully covers.
                case InsetGraph insetGraph: return new InsetGraphDisplay(parent, insetGraph);
                case MainGraph mainGraph: return new MainGraphDisplay(parent, mainGraph);
                case AxisDefinition axis: return new AxisDisplay(parent, axis);
                case LegendDefinition legend: return new LegendDisplay(parent, legend);
                case Header header: return new HeaderDisplay(parent, header);
                // Footers get the general bordered display rather than a class of their own,
                // unlike headers.
                case Footer footer: return new BorderedDisplayObject(parent, footer);
                case InformationText informationText: return new InformationTextDisplay(parent, informationText);
                case Annotation annotation: return new AnnotationDisplay(parent, annotation);
                case Title title: return new TitleDisplay(parent, title);
                // TextDisplay is used only for a TextBaseObject that none of the cases above
                // matched.
                case TextBaseObject text: return new TextDisplay(parent, text);
                case LineToPoint lineToPoint: return new LineToPointDisplay(parent, lineToPoint);
                case DrawingObject drawingObject: return new DrawingObjectDisplay(parent, drawingObject);
                case ShadingObject shading: return new ShadingDisplay(parent, shading);
                case GraphCursor cursor: return new GraphCursorDisplay(parent, cursor);
                case HighlightRectangle highlight: return new HighlightRectangleDisplay(parent, highlight);
                case SelectionRectangle selection: return new SelectionRectangleDisplay(parent, selection);
                case GroupGraphObject group: return new GroupDisplay(parent, group);
                case OverallGraphObject overall: return new OverallGraphObjectDisplay(parent, overall);
                default: return null;
            }
        }
    }
}

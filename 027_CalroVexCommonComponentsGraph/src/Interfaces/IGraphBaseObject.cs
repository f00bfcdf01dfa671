/*
 * Declares the positioned, dockable base for graph objects and two refinements of it: groups that
 * contain other base objects, and objects with a border, transparency and shadow. It also declares
 * a rectangle that reports its X and Y limits for a chosen AxisValueType. A base object points to
 * its group through Group, and since a group is itself a base object, groups can nest.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables.Graph;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
    public interface IGraphBaseObject : IGraphObject
    {
        PointF Center { get; set; }
        bool IsDocked { get; }
        bool IsDockedBottom { get; }
        bool IsDockedLeft { get; }
        bool IsDockedRight { get; }
        bool IsDockedTop { get; }
        LimitWithinFlags LimitWithinPlotArea { get; set; }
        RectangleF Location { get; set; }
        bool Visible { get; set; }
        XDisplayPosition XPosition { get; set; }
        YDisplayPosition YPosition { get; set; }
        IGroupGraphObject Group { get; set; }
        Guid Id { get; set; }
        bool ShowPropertiesIfHidden { get; }
    }

    /// <summary>
    /// Listing IGraphObject again next to IGraphBaseObject changes nothing, because
    /// IGraphBaseObject already extends it; the same holds for IBorderedGraphObject.
    /// </summary>
    public interface IGroupGraphObject : IGraphBaseObject, IGraphObject
    {
        Boolean Add(IGraphBaseObject objectToAdd);		// objectToAdd better be an IGraphBaseObject
        Boolean AddObjectsToSelection(List<IGraphObject> selectedObjects);
        System.Collections.Generic.ICollection<IGraphBaseObject> Objects { get; }
        void Remove(IGraphBaseObject objectToRemove);	// objectToRemove better be an IGraphBaseObject
    }

    public interface IBorderedGraphObject : IGraphBaseObject, IGraphObject
    {
        bool AnyBorder { get; }
        Color BorderBackgroundColor { get; set; }
        Color BorderColor { get; set; }
        Color BorderColor2 { get; set; }
        BorderStyle BorderStyle {get; set;}
        BorderSettings BorderSettings { get; set; }
        int Transparency { get; set; }
        int ShadowWidth { get; set; }
        ShadowStyle ShadowStyle { get; set; }
        int ShadowTransparency { get; set; }
    }

    public interface IHighlightRectangle
    {
        IAxis XAxis { get; }
        IAxis YAxis { get; }

        /// <summary>
        /// Each limit getter takes an AxisValueType, so the caller chooses which kind of value
        /// comes back.
        /// </summary>
        double GetXMin(AxisValueType valueType);
        double GetXMax(AxisValueType valueType);
        double GetYMin(AxisValueType valueType);
        double GetYMax(AxisValueType valueType);
    }

}

/*
 * Provides a graph text object that can be pinned to one data point of a curve and can draw an
 * arrow line from the text to that point. In axis coordinates the text's Center is kept in axis
 * base values, and Position turns it back into display pixels. It recenters the box when the
 * control bounds, an axis scale range or the object size differ from what was recorded with the
 * last offset. The first time the object becomes visible, it can be placed automatically from
 * InitialPosition with help from the parent graph. Arrow and line settings live in one LineToPoint
 * object, public setters wrap changes in undo commands, and fast serialization reads a versioned
 * stream and writes named fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;

using CalroVex.Utils;
using CalroVex.Utils.PropertyHandling;

using CommonGeneral = CalroVex.CommonComponents.General;
using CrdGrp       = CalroVex.CommonComponents.Graph.Curves;
using CrdHandler   = CalroVex.CommonComponents.ResultsHandler;
using CrdInterface = CalroVex.CommonComponents.Graph.Interfaces;
using Variable     = CalroVex.CommonComponents.Variables;
using FastSerialization = CalroVex.CommonComponents.General.FastSerialization;
using SerializationInterfaces = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Graph.Text
{
    /// <summary>
    /// Every constructor passes GraphObjectActions.AllNoDocking to the base, so no annotation is
    /// ever offered docking.
    /// </summary>
    public class Annotation : TextBaseObject, IAnnotation
    {
        /// <summary>
        /// Starting arrow choices that SetAnnotationDefaults copies into the line settings. The
        /// curve constructor overwrites them with its arguments, so a later ResetToDefaults brings
        /// back the choices the annotation was created with rather than the class defaults.
        /// </summary>
        private DrawArrowLine _initialDoDrawArrow = DrawArrowLine.Yes;
        private ArrowheadStyle _initialArrowhead = ArrowheadStyle.SmallArrow;

        /// <summary>
        /// Decides whether Position anchors the text to _curve (Axis) or leaves placement to the
        /// base class. Only the curve constructor, the UsesAxisCoordinates setter and
        /// FastReadContent assign it.
        /// </summary>
        private CoordinateSystem _coordinateSystem;
        /// <summary>
        /// _curve is the live curve object, and _curveDefinition is its identity (results matrix id
        /// plus x and y variables). UpdateCurve uses the definition to look the curve up again, and
        /// serialization writes it. UpdateCurveDefinition keeps the definition in step whenever
        /// _curve is replaced from outside.
        /// </summary>
        private CrdGrp.GraphCurve _curve;
        private CrdGrp.GraphCurveDefinition _curveDefinition;
        /// <summary>
        /// Index of the anchored point in the curve's data; OnRemovedPoints lowers it when earlier
        /// points are deleted.
        /// </summary>
        private int _pointIndex;

        /// <summary>
        /// Distance from the text center to the anchored point in display units, saved by
        /// SetOffsetFromPoint together with the bounds and scale ranges that RepositionFromCenter
        /// compares against.
        /// </summary>
        private SizeF _offsetFromPoint;

        /// <summary>
        /// Holds the arrow flag, arrowhead, line width and line style. It is created in
        /// SetAnnotationDefaults only when Parent is non-null, and every private accessor below
        /// first passes it to CheckParameter.ForNull.
        /// </summary>
        private LineToPoint _lineToPointSettings;

        /// <summary>
        /// When false, the next axis-anchored Position skips recentering once and then sets it back
        /// to true; ReinstatePosition clears it once the first screen layout has happened.
        /// _firstScreenPosition stays true until Position runs while not printing.
        /// </summary>
        private bool _doRepositionFromCenter = true;
        private bool _firstScreenPosition = true;
        /// <summary>
        /// Backing field for ShouldBeHidden, which masks Visible without touching the base
        /// visibility flag.
        /// </summary>
        private bool _shouldBeHidden;

        // These are used for saving the original state and positions of
        // annotations, in case the zoom level changes and the curve goes
        // out of view.
        private bool _alreadyPositioned;

        /// <summary>
        /// Used in OnFinishCreation, where a width or height under 10 logical units is replaced by
        /// 200 or 150. Example: a location of 0 by 0 becomes 200 by 150.
        /// </summary>
        private const float MinimumWidth  = 10;
        private const float DefaultWidth  = 200;
        private const float MinimumHeight = 10;
        private const float DefaultHeight = 150;

        // Version 2 added Id for the Annotation.
        // Version 3 added AlreadyMadeVisible and InitialPosition for the Annotation.
        // Version 4 added SuppressOverwriteCheck for the Annotation.
        // Version 5 added CreationIndex for the Annotation.
        // Version 6 added ShouldBeHidden.
        private const int SerializationVersion = 6;

        // Provides basic constructor for this. This is required for deserialization.
        public Annotation(MainGraph mainGraph) : base(mainGraph, GraphObjectActions.AllNoDocking)
        {
            // With no explicit location the text is centered both ways. InitialPosition starts as
            // NaN, so OnVisibilityChanged attempts no automatic placement until a real position is
            // assigned.
            XPosition = XDisplayPosition.Center;
            YPosition = YDisplayPosition.Center;
            // Passing true also clears Text.
            SetAnnotationDefaults(true);
            InitialPosition = new PointF(Single.NaN, Single.NaN);
        }

        /// <summary>
        /// Places the text at an explicit logical position. The int casts drop any fraction, and
        /// the zero-size rectangle is what OnFinishCreation replaces with the default size.
        /// </summary>
        public Annotation(MainGraph mainGraph, PointF logicalPosition) : base (mainGraph, GraphObjectActions.AllNoDocking)
        {
            Location = new Rectangle((int) logicalPosition.X, (int) logicalPosition.Y, 0, 0);
            XPosition = XDisplayPosition.Explicit;
            YPosition = YDisplayPosition.Explicit;
            SetAnnotationDefaults(true);
            InitialPosition = new PointF(Single.NaN, Single.NaN);
        }

        /// <summary>
        /// Anchors the annotation to point pointIndex of a defined curve in axis coordinates. An
        /// undefined curve is rejected with an ArgumentException before any state changes.
        /// </summary>
        public Annotation(MainGraph mainGraph, CrdGrp.GraphCurve curve,
                          DrawArrowLine doDrawArrow, ArrowheadStyle arrowhead, int pointIndex,
                          bool doRepositionFromCenter = true) : base(mainGraph, GraphObjectActions.AllNoDocking)
        {
            if (!curve.IsDefined)
            {
                string failMessage = string.Format(Properties.Resources.AnnotationFailure,
                                                   "The curve must be defined.");
                throw new ArgumentException(failMessage, "curve");
            }
            // The curve has to be stored before UpdateCurveDefinition, which reads its results
            // matrix and variables.
            _doRepositionFromCenter = doRepositionFromCenter;
            _curve = curve;
            UpdateCurveDefinition();
            // Defaults are applied first, and only then are the arrow arguments written both to
            // the live settings and to the initial values. A later SetAnnotationDefaults therefore
            // reproduces the constructor's choices.
            SetAnnotationDefaults(true);
            DoDrawArrow = doDrawArrow;
            InitialDoDrawArrow = doDrawArrow;
            Arrowhead = arrowhead;
            InitialArrowhead = arrowhead;
            _pointIndex = pointIndex;
            // Axis coordinates make Position follow the curve point rather than a fixed location.
            _coordinateSystem = CoordinateSystem.Axis;
            InitialPosition = new PointF(Single.NaN, Single.NaN);
        }

        // This is used by the memento system to handle UNDO/REDO
        [Browsable(false)]
        public RectangleF FullBounds {get; set;}
        /// <summary>
        /// Snapshot of the display's graph rectangle taken with the last offset; it is saved and
        /// restored along with FullBounds.
        /// </summary>
        [Browsable(false)]
        public RectangleF GraphRectangle { get; set; }
        /// <summary>
        /// ScaleRangeX and ScaleRangeY hold the axis scale ranges at the time the offset was taken.
        /// A difference from the current range forces RepositionFromCenter to recenter.
        /// </summary>
        [Browsable(false)]
        public CommonGeneral.DoubleRange ScaleRangeX { get; set; }
        [Browsable(false)]
        public CommonGeneral.DoubleRange ScaleRangeY { get; set; }

        // we need this to handle whether the Annotation should be hidden due to being apart
        // of an un-checked group
        public bool ShouldBeHidden
        {
            get { return _shouldBeHidden; }
            set
            {
                // The change is raised as a visibility change and then through
                // OnVisibilityChanged. Hiding or unhiding therefore takes the same path as
                // toggling Visible, including the one-time automatic placement.
                _shouldBeHidden = value;
                OnSettingsChanged(new ObjectSettingsEventArgs(ObjectNeedsResizing.No, ObjectVisibilityChanged.Yes));
                OnVisibilityChanged();
            }
        }

        /// <summary>
        /// The getter reports false while ShouldBeHidden is set, but the setter only writes the
        /// base flag. Clearing ShouldBeHidden brings back whatever Visible held before.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return (base.Visible && !ShouldBeHidden);
            }
            set
            {
                base.Visible = value;
            }
        }

        [Browsable(false)] public bool DeferMakeVisible { get; set; }


        /// <summary>
        /// Arrow flag stored in the shared line settings. AnnotationDoDrawArrow adds validation and
        /// undo on top of it, while loading, defaults and copying use this accessor directly.
        /// </summary>
        private DrawArrowLine DoDrawArrow
        {
            get
            {
                CommonGeneral.CheckParameter.ForNull(_lineToPointSettings,
                                                     nameof(_lineToPointSettings));
                return _lineToPointSettings.DoDrawArrow;
            }
            set
            {
                CommonGeneral.CheckParameter.ForNull(_lineToPointSettings,
                                                     nameof(_lineToPointSettings));
                _lineToPointSettings.DoDrawArrow = value;
            }
        }

        /// <summary>
        /// Plain accessors for the initial arrow choices, kept outside the line settings so they
        /// survive a reset.
        /// </summary>
        private DrawArrowLine InitialDoDrawArrow
        {
            get { return _initialDoDrawArrow; }
            set { _initialDoDrawArrow = value; }
        }

        private ArrowheadStyle Arrowhead
        {
            get
            {
                CommonGeneral.CheckParameter.ForNull(_lineToPointSettings,
                                                     nameof(_lineToPointSettings));
                return _lineToPointSettings.Arrowhead;
            }
            set
            {
                CommonGeneral.CheckParameter.ForNull(_lineToPointSettings,
                                                     nameof(_lineToPointSettings));
                _lineToPointSettings.Arrowhead = value;
            }
        }

        private ArrowheadStyle InitialArrowhead
        {
            get { return _initialArrowhead; }
            set { _initialArrowhead = value; }
        }

        /// <summary>
        /// Raw line width in the line settings. SetAnnotationDefaults stores 0, which the public
        /// getter reports as 1.
        /// </summary>
        private int LineWidth
        {
            get
            {
                CommonGeneral.CheckParameter.ForNull(_lineToPointSettings,
                                                     nameof(_lineToPointSettings));
                return _lineToPointSettings.LineWidth;
            }
            set
            {
                CommonGeneral.CheckParameter.ForNull(_lineToPointSettings,
                                                     nameof(_lineToPointSettings));
                _lineToPointSettings.LineWidth = value;
            }
        }

        /// <summary>
        /// Raw line style with no validation; AnnotationLineStyle adds the check and the undo step.
        /// </summary>
        private GraphLineStyle LineStyle
        {
            get
            {
                CommonGeneral.CheckParameter.ForNull(_lineToPointSettings, nameof(_lineToPointSettings));
                return _lineToPointSettings.LineStyle;
            }
            set
            {
                CommonGeneral.CheckParameter.ForNull(_lineToPointSettings, nameof(_lineToPointSettings));
                _lineToPointSettings.LineStyle = value;
            }
        }

        // IAnnotation.Coordinate System, which coordinate system the annotation uses (Axis vs. Client)
        [Browsable(false)]
        public CoordinateSystem CoordinateSystem { get { return _coordinateSystem; } }
        // IAnnotation.UsesAxisCoordinates, if annotation uses AxisCoordinates. If not, then it used client coordinates
        [Browsable(false)]
        public bool UsesAxisCoordinates
        {
            // Setting false switches to CoordinateSystem.General. Nothing is repositioned here, so
            // the current Location stays until the next Position call.
            get { return (_coordinateSystem == CoordinateSystem.Axis); }
            set { _coordinateSystem = (value ? CoordinateSystem.Axis : CoordinateSystem.General); }
        }

        // IAnnotation.XVariable - The variable displayed on the x axis.
        [Browsable(false)]
        public Variable.IVariableDisplay XVariable
        {
            // Reads through _curve, so it reflects whichever curve UpdateCurve or
            // ReinstatePointStamp last assigned.
            get
            {
                CommonGeneral.CheckParameter.ForNull(_curve.XAxis, nameof(_curve.XAxis));
                return _curve.XAxis.Variable;
            }
        }
        // IAnnotation.YVariable - The variable displayed on the y axis.
        [Browsable(false)]
        public Variable.IVariableDisplay YVariable
        {
            get
            {
                CommonGeneral.CheckParameter.ForNull(_curve.YAxis, nameof(_curve.YAxis));
                return _curve.YAxis.Variable;
            }
        }
        /// <summary>
        /// Shown in the property grid only when the point is defined or this is the default object
        /// (ArrowAttributesProvider). RefreshProperties.All makes the grid re-query the arrowhead,
        /// width and style rows, whose read-only state depends on this value.
        /// </summary>
        [LocalizedCategory("Annotation_Arrow_Category")]
        [PropertyOrder(30), DynamicAttributesProvider("ArrowAttributesProvider")]
        [RefreshProperties(RefreshProperties.All)]
        public DrawArrowLine AnnotationDoDrawArrow
        {
            get
            {
                return DoDrawArrow;
            }
            set
            {
                // Only values from DrawArrowLine.No to DrawArrowLine.Yes, compared as integers,
                // are accepted.
                CommonGeneral.CheckParameter.ForOutOfRange((int)value,
                                                           (int)DrawArrowLine.No, (int)DrawArrowLine.Yes,
                                                           nameof(value));
                // An unchanged value does nothing, so no empty undo step is recorded. Otherwise
                // Redraw is requested while the old setting is still in place, and the change is
                // then made between StartChangeSettings and CompleteChangeSettings.
                if (DoDrawArrow != value)
                {
                    Redraw(CrdInterface.ForceUpdate.No);
                    GraphCommand command = StartChangeSettings("AnnotationDoDrawArrow");
                    DoDrawArrow = value;
                    CompleteChangeSettings(command, ObjectNeedsResizing.No);
                }
            }
        }
        /// <summary>
        /// This row is visible under the same rule as the arrow flag but turns read-only when no
        /// arrow is drawn (ArrowActiveAttributesProvider).
        /// </summary>
        [LocalizedCategory("Annotation_Arrow_Category")]
        [PropertyOrder(31), DynamicAttributesProvider("ArrowActiveAttributesProvider")]
        public ArrowheadStyle AnnotationArrowhead
        {
            get
            {
                return Arrowhead;
            }
            set
            {
                // The range check compares integer values from ArrowheadStyle.None through
                // ArrowheadStyle.HorizontalLine.
                CommonGeneral.CheckParameter.ForOutOfRange((int) value,
                                                           (int) ArrowheadStyle.None, (int) ArrowheadStyle.HorizontalLine,
                                                           nameof(value));
                if (Arrowhead != value)
                {
                    Redraw(CrdInterface.ForceUpdate.No);
                    GraphCommand command = StartChangeSettings("AnnotationArrowhead");
                    Arrowhead = value;
                    CompleteChangeSettings(command, ObjectNeedsResizing.No);
                }
            }
        }

        // IAnnotation.PointIndex - The index in the XVariable and YVariable at which the annotation anchors itself.
        [Browsable(false)]
        public int PointIndex
        {
            // No range check and no repositioning happen here; a negative value makes
            // IsPointDefined false.
            get { return _pointIndex; }
            set { _pointIndex = value; }
        }
        // IAnnotation.GraphResultsMatrix - The result matrix the annotation anchors itself to.
        [Browsable(false)]
        public CrdGrp.IGraphResultsMatrix GraphResultsMatrix { get { return _curve.GraphResultsMatrix; } }
        // IAnnotation.Curve - The curve the annotation anchors itself to.
        [Browsable(false)]
        public CrdGrp.IGraphCurve Curve { get { return _curve; } }

        /// <summary>
        /// The getter shows a stored 0 as 1, so a width of 0 and a width of 1 look the same in the
        /// grid. Setting 1 over a stored 0 still records a change, because the setter compares the
        /// raw value.
        /// </summary>
        [LocalizedCategory("Annotation_Arrow_Category")]
        [PropertyOrder(32), DynamicAttributesProvider("ArrowActiveAttributesProvider")]
        [Editor(typeof(Axis.LineWidthEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public int AnnotationLineWidth
        {
            get
            {
                return (LineWidth == 0 ? 1 : LineWidth);
            }
            set
            {
                // Widths outside 0 through 15 raise PropertyValueOutOfRangeException, with a
                // message built from those bounds and titled with the axis settings resource.
                if ((value < 0) || (value > 15))
                {
                    string message = string.Format(Properties.Resources.LineWidth_OutOfRange,
                                                   0,
                                                   15);
                    throw new PropertyValueOutOfRangeException(nameof(value), value, message,
                                                               Properties.Resources.AxisSettings_Title);
                }

                // Unlike the arrow setters, no Redraw is requested before the change;
                // CompleteChangeSettings still raises the settings event, which repositions the
                // object.
                if (LineWidth != value)
                {
                    GraphCommand command = StartChangeSettings("AnnotationLineWidth");
                    LineWidth = value;
                    CompleteChangeSettings(command, ObjectNeedsResizing.No);
                }
            }
        }
        [LocalizedCategory("Annotation_Arrow_Category")]
        [PropertyOrder(33), DynamicAttributesProvider("ArrowActiveAttributesProvider")]
        [Editor(typeof(CrdGrp.LineStyleEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public GraphLineStyle AnnotationLineStyle
        {
            get
            {
                return LineStyle;
            }
            set
            {
                // The style must pass IsValidLineStyle with the None style disallowed. Otherwise
                // an ArgumentOutOfRangeException carries the formatted annotation failure text.
                if (!GraphLineStyleConverter.IsValidLineStyle(value, AllowNoneLineStyle.No))
                {
                    string message = MakeAnnotationFailureString("Invalid line style.");
                    throw new ArgumentOutOfRangeException("value", value, message);
                }

                if (LineStyle != value)
                {
                    GraphCommand command = StartChangeSettings("AnnotationLineStyle");
                    LineStyle = value;
                    CompleteChangeSettings(command, ObjectNeedsResizing.No);
                }
            }
        }
        // IAnnotation.IsPointDefined - Is the point (based upon XVariable, YVariable, ResultsMatrix,
        //                               and PointIndex) defined.
        [Browsable(false)]
        public bool IsPointDefined
        {
            get
            {
                // Checks only that both variables and the matrix exist and that the index is
                // non-negative. An index past the end of the data still counts as defined.
                return (XVariable != null) && (YVariable != null) &&
                       (GraphResultsMatrix != null) && (_pointIndex >= 0);
            }
        }
        [Browsable(false)]
        public override GraphObjectType ObjectType { get { return GraphObjectType.Annotation; } }
        [Browsable(false)]
        public override DrawingPart ObjectDrawingPart { get { return DrawingPart.Annotations; } }
        [Localizable(false), Browsable(false)]
        public override string MenuName { get { return (IsInlineEditing ?
                                                                 "GraphTabInlineEdit" : "GraphTabAnnotation"); } }
        [Browsable(false)]
        internal CrdGrp.GraphCurveDefinition CurveDefinition { get { return _curveDefinition; } }

        [Browsable(false)]
        public bool DoDisplayAnnotation
        {
            get
            {
                bool result = false;

                // In axis coordinates the text shows only when it is visible, the curve is
                // defined, a parent exists, both variables are still on their axes, and the parent
                // reports the point as visible. In any other coordinate system only Visible
                // matters.
                if (UsesAxisCoordinates)
                {
                    if (Visible && _curve.IsDefined && (Parent != null))
                    {
                        // Verify the variable is being displayed
                        if (_curve.XAxis.Axis.ContainsVariable(_curve.XAxis.Variable.Id) &&
                            _curve.YAxis.Axis.DisplayedVariables.Contains(_curve.YAxis.Variable.Id))
                        {
                            // The parent has the final say, so a point outside the current view
                            // hides the annotation even though Visible stays true.
                            result = Parent.IsPointVisible(_curve, _pointIndex);
                        }
                    }
                }
                else
                {
                    result = Visible;
                }

                return result;
            }
        }
        /// <summary>
        /// A manual annotation is excluded from the automatic placement in OnVisibilityChanged.
        /// </summary>
        [Browsable(false)]
        public bool IsManual { get; set; }
        /// <summary>
        /// Ensures that placement runs at most once. Loading sets it to true, and files of version
        /// 3 and later supply the stored value.
        /// </summary>
        [Browsable(false)]
        public bool AlreadyMadeVisible { get; set; }
        /// <summary>
        /// Re-entry guard for OnVisibilityChanged, which sets Visible itself.
        /// </summary>
        [Browsable(false)]
        public bool InOnVisibilityChanged { get; set; }
        /// <summary>
        /// Set while loading from the loaded Visible value; ReinstatePointStamp shows the
        /// annotation again unless the file had it hidden.
        /// </summary>
        [Browsable(false)]
        public OriginalVisibility OriginallyVisible { get; set; }
        /// <summary>
        /// True only while FastReadContent runs, so visibility changes raised during loading skip
        /// automatic placement.
        /// </summary>
        [Browsable(false)]
        private bool Loading { get; set; }
        /// <summary>
        /// Suggested center in display coordinates for the first automatic placement; NaN in either
        /// coordinate disables that placement.
        /// </summary>
        [Browsable(false)]
        public PointF InitialPosition { get; set; }
        /// <summary>
        /// True while RepositionFromCenter is moving the display object.
        /// </summary>
        [Browsable(false)]
        public bool InReposition { get; private set; }
        [Browsable(false)]
        public bool SuppressOverwriteCheck { get; set; }
        /// <summary>
        /// Read only from files of version 5 and later; older files leave the current value
        /// untouched.
        /// </summary>
        [Browsable(false)]
        public int CreationIndex { get; set; }

        public override string ToString()
        {
            // Default (template) objects have an empty display name.
            return (DefaultObject) ? string.Empty : "Annotation";
        }

        // IGraphObject.Position - Returns the Location of the object.
        public override RectangleF Position(Graphics graphics, RectangleF bounds, MainGraphDisplay mainGraphDisplay,
                                            LimitWithinFlags limitToClient,
                                            CrdInterface.IGraphObjectsEnabled whatToDraw,
                                            bool ignoreWidthAndHeight = false)
        {
            // Passes SizeChanged as the resized flag, so a pending size change forces recentering;
            // the axis branch then clears SizeChanged.
            return Position(graphics, bounds, mainGraphDisplay, limitToClient, SizeChanged,
                            whatToDraw, ignoreWidthAndHeight);
        }
        // IGraphObject.Position - Returns the Location of the object.
        public override RectangleF PositionAfterResize(Graphics graphics, RectangleF bounds, MainGraphDisplay mainGraphDisplay,
                                                       LimitWithinFlags limitToClient)
        {
            // After a resize the object always counts as resized, with a fresh enable set and its
            // width and height honored.
            return Position(graphics, bounds, mainGraphDisplay, limitToClient, true,
                            new GraphObjectsEnabled(), false);
        }

        /// <summary>
        /// Axis-anchored annotations compute their own display location from Center and return the
        /// incoming bounds unchanged, while every other annotation goes through the base text
        /// layout. The first placement sets a best-guess Offset and centers the box. Later calls
        /// recenter only when both axis scales are settled and no inline edit is completing.
        /// </summary>
        private RectangleF Position(Graphics graphics, RectangleF bounds, MainGraphDisplay mainGraphDisplay,
                                    LimitWithinFlags limitToClient, bool objectIsResized,
                                    CrdInterface.IGraphObjectsEnabled whatToDraw,
                                    bool ignoreWidthAndHeight)
        {
            CommonGeneral.CheckParameter.ForNull(graphics, nameof(graphics));
            CommonGeneral.CheckParameter.ForNull(mainGraphDisplay, nameof(mainGraphDisplay));
            CommonGeneral.CheckParameter.ForNull(mainGraphDisplay.MainGraph, nameof(mainGraphDisplay.MainGraph));

            CommonGeneral.RichText.RichTextSizes richTextSizes;
            // The padded box size is computed up front because both recentering paths need it.
            SizeF size = GetSizes(graphics, out richTextSizes);
            if (UsesAxisCoordinates)
            {
                // With an undefined curve there is nothing to anchor to, so an empty rectangle is
                // returned and SizeChanged is left untouched.
                if (!_curve.IsDefined)
                {
                    return RectangleF.Empty;
                }

                if (DoDisplayAnnotation)
                {
                    if (!_alreadyPositioned)
                    {
                        // Center holds axis base values; converting them gives the pixel center
                        // that the box is built around.
                        float xCenter = _curve.XBaseValueToDisplayPosition(Center.X);
                        float yCenter = _curve.YBaseValueToDisplayPosition(Center.Y);
                        // Provide a best guess here.
                        RectangleF newOffset = new RectangleF(0, 0, richTextSizes.RotatedBounds.X, richTextSizes.RotatedBounds.Y);
                        // Offset is kept in logical units, so the client-space rectangle passes
                        // through the main graph before its size is stored.
                        newOffset = mainGraphDisplay.MainGraph.ClientToLogical(newOffset);
                        Offset = newOffset.Size;
                        RepositionFromCenter(mainGraphDisplay, limitToClient, ref richTextSizes,  ref size, xCenter, yCenter);
                    }
                    else
                    {
                        // A display location at the origin is treated as not yet laid out and is
                        // handed to base positioning.
                        if (DisplayObject.Location.Location.IsEmpty)
                        {
                            return base.Position(graphics, bounds, mainGraphDisplay, limitToClient, whatToDraw,
                                                                  false);
                        }
                        TextDisplay td = DisplayObject as TextDisplay;
                        if (td != null)
                        {
                            // Recentering waits while either axis still needs its scale
                            // recalculated, since a stale scale would give wrong display
                            // positions. It also waits while an inline edit is completing.
                            if (!_curve.XAxis.Axis.RecalculateScaleRequired &&
                                !_curve.YAxis.Axis.RecalculateScaleRequired &&
                                !td.InlineEditCompleting)
                            {

                                float xCenter = _curve.XBaseValueToDisplayPosition(Center.X);
                                float yCenter = _curve.YBaseValueToDisplayPosition(Center.Y);

                                // A one-time skip from ReinstatePosition is honored on screen but
                                // ignored when printing. Either way the flag is armed again for
                                // the next call.
                                if (_doRepositionFromCenter || Parent.ParentControl.IsPrinting)
                                {
                                    RepositionFromCenter(mainGraphDisplay, limitToClient, ref richTextSizes,
                                                         ref size, xCenter, yCenter, objectIsResized);
                                }
                                _doRepositionFromCenter = true;
                            }
                        }
                    }
                }

                SizeChanged = false;
                // Printing passes do not count as the first screen positioning.
                if (!Parent.ParentControl.IsPrinting)
                {
                    _firstScreenPosition = false;
                }
                // Returns the caller's bounds; RepositionFromCenter has already written the real
                // location to DisplayObject and Location.
                return bounds;
            }
            return base.Position(graphics, bounds, mainGraphDisplay, limitToClient, whatToDraw, ignoreWidthAndHeight);
        }

        private void RepositionFromCenter(MainGraphDisplay mainGraphDisplay, LimitWithinFlags limitToClient,
                                          ref CommonGeneral.RichText.RichTextSizes textSize, ref SizeF size,
                                          float xCenter, float yCenter,
                                          bool objectIsResized = false)
        {
            // The origin of the rotated text bounds becomes an extra shift of the box away from
            // the computed center.
            RepositionFromCenter(mainGraphDisplay, limitToClient, textSize.RotatedBounds.Location, ref size,
                                 xCenter, yCenter, objectIsResized);
        }

        /// <summary>
        /// Centers a box of the given size on (xCenter, yCenter) in display coordinates, shifted by
        /// targetLocation, then clamps it to the client area and the plot area.
        /// IgnoreSettingsChanged keeps the Location assignments from re-entering positioning
        /// through OnSettingsChanged. The finally block clears both flags even if a step throws.
        /// </summary>
        private void RepositionFromCenter(MainGraphDisplay mainGraphDisplay, LimitWithinFlags limitToClient,
                                          PointF targetLocation, ref SizeF size,
                                          float xCenter, float yCenter, bool objectIsResized = false)
        {
            try
            {
                IgnoreSettingsChanged = true;
                InReposition = true;

                bool doReposition = true;
                // Once the object has been positioned, the box moves only if the docking bounds or
                // either scale range differs from the values recorded by SetOffsetFromPoint, or
                // the object was resized. Otherwise the current placement is kept.
                if (_alreadyPositioned)
                {
                    // If the graph control has changed size, or if the axis scale
                    // has changed since the offset was taken, then reposition again.
                    doReposition = (
                                       (mainGraphDisplay.DockingBounds != FullBounds) ||
                                       (GetXScaleRange() != ScaleRangeX) ||
                                       (GetYScaleRange() != ScaleRangeY)
                                   ) || objectIsResized;
                }

                if (doReposition)
                {
                    // Width and height are rounded up and the corner rounded down. Example: center
                    // x 100, width 41.2 and target X 0 give width 42 and left edge floor(100 - 21
                    // + 0) = 79.
                    DisplayObject.Location =
                        new RectangleF((float) Math.Floor(xCenter - (Math.Ceiling(size.Width) / 2) + Math.Ceiling(targetLocation.X)),
                                       (float) Math.Floor(yCenter - (Math.Ceiling(size.Height) / 2) + Math.Ceiling(targetLocation.Y)),
                                       (float)Math.Ceiling(size.Width), (float)Math.Ceiling(size.Height));
                    // The logical Location is kept in step with the display rectangle.
                    Location = mainGraphDisplay.MainGraph.ClientToLogical(DisplayObject.Location);

                    if (limitToClient != LimitWithinFlags.NoLimits)
                    {
                        // The position before clamping is remembered so the stored offset can
                        // absorb whatever shift the clamping causes.
                        PointF oldPosition = DisplayObject.Location.Location;
                        LimitObjectToClient(mainGraphDisplay, limitToClient);
                        // Plot-area limiting comes after client limiting, and Location is
                        // refreshed again from the clamped display rectangle.
                        if (LimitWithinPlotArea != LimitWithinFlags.NoLimits)
                        {
                            DisplayObject.Location = mainGraphDisplay.LimitObjectWithinPlotArea(DisplayObject.Location,
                                                                                                 LimitWithinPlotArea);
                            Location = mainGraphDisplay.MainGraph.ClientToLogical(DisplayObject.Location);
                        }

                        // The offset is reduced by how far clamping moved the box; for example,
                        // offset width 30 with the box pushed 12 to the right gives 18. The call
                        // also records the current bounds and scale ranges, so the next Position
                        // sees no change and leaves the box in place.
                        SetOffsetFromPoint(new SizeF(_offsetFromPoint.Width - (DisplayObject.Location.Location.X - oldPosition.X),
                                                     _offsetFromPoint.Height - (DisplayObject.Location.Location.Y - oldPosition.Y)),
                                           mainGraphDisplay);
                    }

                    InReposition = false;
                    // The display object's UpdateLocation is called only on screen; when printing,
                    // the rectangle is set but not propagated.
                    if (!Parent.ParentControl.IsPrinting)
                    {
                        DisplayObject.UpdateLocation(DisplayObject.Location, mainGraphDisplay, false);
                    }

                    // Marks the first placement as done, so later Position calls take the
                    // comparison path.
                    _alreadyPositioned = true;
                }
            }
            finally
            {
                InReposition = false;
                IgnoreSettingsChanged = false;
            }

        }

        public override GraphObjectPosition RememberPosition()
        {
            // Besides what AnnotationPosition collects, the snapshot carries
            // FirstPositionAfterLoad.
            return new AnnotationPosition(this) { FirstPositionAfterLoad = FirstPositionAfterLoad};
        }

        public override void ReinstatePosition(GraphObjectPosition position)
        {
            // Restores the recorded bounds and scale ranges along with the base position, so
            // RepositionFromCenter compares against the restored values. After the first screen
            // layout, the next recentering is skipped so the restored location is shown as it was.
            base.ReinstatePosition(position);
            AnnotationPosition annotationPosition = position as AnnotationPosition;
            if (annotationPosition != null)
            {
                FullBounds = annotationPosition.FullBounds;
                GraphRectangle = annotationPosition.GraphRectangle;
                ScaleRangeX = annotationPosition.ScaleRangeX;
                ScaleRangeY = annotationPosition.ScaleRangeY;
                FirstPositionAfterLoad = annotationPosition.FirstPositionAfterLoad;
            }

            if (!_firstScreenPosition)
            {
                _doRepositionFromCenter = false;
            }
        }

        // IAnnotation.ValueToDisplayPosition - Returns the location of the annotation.  The client should
        //                                      translate cursor positions with the Offset in mind.
        public PointF ValueToDisplayPosition()
        {
            // Gives the display position of the anchored data point, not the text center.
            return _curve.ValueToDisplayPosition(PointIndex);
        }

        // IAnnotation.XDisplayPositionToBaseValue - Returns the displayed value for the display position.
        public double XDisplayPositionToBaseValue(float displayPosition)
        {
            return _curve.XDisplayPositionToBaseValue(displayPosition,
                                                      Axis.AxisValueType.ActualValue);
        }

        // IAnnotation.YDisplayPositionToBaseValue - Returns the displayed value for the display position.
        public double YDisplayPositionToBaseValue(float displayPosition)
        {
            return _curve.YDisplayPositionToBaseValue(displayPosition,
                                                      Axis.AxisValueType.ActualValue);
        }

        // This is used to update the point stamp when re-defining the graph data.
        public void ReinstatePointStamp(CrdGrp.GraphCurve graphCurve)
        {
            // Annotations that are not anchored to an axis ignore the new curve entirely.
            if (!UsesAxisCoordinates)
            {
                return;
            }

            // The replacement curve must be defined; otherwise an ArgumentException is thrown and
            // the old curve stays in place.
            if (!graphCurve.IsDefined)
            {
                string failMessage = string.Format(Properties.Resources.AnnotationFailure,
                                                   "The curve must be defined.");
                throw new ArgumentException(failMessage, "graphCurve");
            }
            _curve = graphCurve;
            UpdateCurveDefinition();
            // Restore placement of the Annotation if it was originally visible from the file.
            if (_curve.IsDefined && (OriginallyVisible != OriginalVisibility.FromFileNotVisible))
            {
                Visible = true;
            }
        }

        /// <summary>
        /// Shifts the display rectangle by offset pixels along one direction, and only when the
        /// given axis is the one this annotation's curve uses. Center and Location are left
        /// unchanged.
        /// </summary>
        public void OffsetDisplayObject(IAxis axis, double offset)
        {
            CommonGeneral.CheckParameter.ForNull(axis, nameof(axis));
            if (IsPointDefined && UsesAxisCoordinates)
            {
                if (axis.Horizontal)
                {
                    if (_curve.XAxis.AxisIndex == axis.Index)
                    {
                        RectangleF rect = DisplayObject.Location;
                        rect.Offset((float)offset, 0);
                        DisplayObject.Location = rect;
                    }
                }
                else
                {
                    if (_curve.YAxis.AxisIndex == axis.Index)
                    {
                        RectangleF rect = DisplayObject.Location;
                        rect.Offset(0, (float)offset);
                        DisplayObject.Location = rect;
                    }
                }
            }
        }

        public void UpdateCurve()
        {
            CommonGeneral.CheckParameter.ForNull(Parent, nameof(Parent));
            // Looks up the live curve again through the parent from the stored definition; with no
            // definition the curve becomes GraphCurve.Undefined.
            _curve = (_curveDefinition != null) ? Parent.FindActualCurve(_curveDefinition) : CrdGrp.GraphCurve.Undefined;
        }

        /// <summary>
        /// Maps the stored results matrix id through two parallel lists at the same index; for
        /// example, old [A, B] and new [C, D] with stored id B gives D. Returns true only when a
        /// mapping was applied, and newIds must be at least as long as the matched index.
        /// </summary>
        public bool AdjustIds(List<Guid> oldIds, List<Guid> newIds)
        {
            CommonGeneral.CheckParameter.ForNull(CurveDefinition, nameof(CurveDefinition));
            CommonGeneral.CheckParameter.ForNull(oldIds, nameof(oldIds));
            CommonGeneral.CheckParameter.ForNull(newIds, nameof(newIds));

            bool result = false;
            Guid matrixId = CurveDefinition.ResultsMatrixId;
            if (oldIds.Contains(matrixId))
            {
                var index = oldIds.IndexOf(matrixId);
                CurveDefinition.ResultsMatrixId = newIds[index];
                result = true;
            }

            return result;
        }

        [Browsable(false)]
        public short ObjectTypeId
        {
            get
            {
                // Constant type tag handed to the read helper and to the EAV writer to identify
                // annotation records.
                return 8732;
            }
        }

        /// <summary>
        /// Reads in a fixed order: base text data, coordinate system, curve definition (axis only),
        /// arrow flag, arrowhead, point index, line width and line style, then the version-gated
        /// extras. The order must match the stored data, and reading stops early if a nested read
        /// fails.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, SerializationInterfaces.IFastSerializationLog log,
                                     byte thisVersion, object o)
        {
            try
            {
                // Loading stays true for the whole read, including the OnVisibilityChanged raised
                // by the ShouldBeHidden setter, so automatic placement does not run during load.
                // The finally block clears it on every exit.
                Loading = true;
                bool result = base.Read(reader, log, o);
                if (result)
                {
                    // The coordinate system has to be read first, because it decides whether a
                    // curve definition follows.
                    _coordinateSystem = (CoordinateSystem) reader.ReadInt32();
                    if (UsesAxisCoordinates)
                    {
                        // Only the definition is read; _curve stays as it is until UpdateCurve or
                        // ReinstatePointStamp resolves it.
                        _curveDefinition = new CrdGrp.GraphCurveDefinition();
                        result = _curveDefinition.Read(reader, log, o);
                    }
                    if (result)
                    {
                        DoDrawArrow = (DrawArrowLine) reader.ReadInt32();
                        Arrowhead = (ArrowheadStyle) reader.ReadInt32();
                        _pointIndex = reader.ReadInt32();
                        LineWidth = reader.ReadInt32();
                        // Like the fields above, the style is assigned directly, with no validation
                        // and no undo.
                        LineStyle = (GraphLineStyle) reader.ReadInt32();

                        // Loaded annotations size themselves to their text and count as already
                        // placed and already shown, so the first Position takes the
                        // stored-location path. Files of version 3 and later then replace
                        // AlreadyMadeVisible with the stored value.
                        AutoSize = AutoSizeType.Both;
                        _alreadyPositioned = true;
                        AlreadyMadeVisible = true;

                        if (thisVersion > 1)
                        {
                            // The Guid is built from 16 raw bytes.
                            Id = new Guid(reader.ReadBytes(16));
                            if (thisVersion > 2)
                            {
                                AlreadyMadeVisible = reader.ReadBoolean();

                                TaPointF taPointF = new TaPointF(PointF.Empty);
                                // If the point read fails, InitialPosition is left unchanged and
                                // the method returns false, yet the later version fields are still
                                // read.
                                result = taPointF.Read(reader, log, o);
                                if (result)
                                {
                                    InitialPosition = taPointF.PointF;
                                }
                            }
                        }
                        if (thisVersion > 3)
                        {
                            SuppressOverwriteCheck = reader.ReadBoolean();
                        }
                        if (thisVersion > 4)
                        {
                            CreationIndex = reader.ReadInt32();
                        }
                        if (thisVersion > 5)
                        {
                            ShouldBeHidden = reader.ReadBoolean();
                        }

                        // OriginallyVisible records the loaded visibility, which for version 6
                        // files already reflects ShouldBeHidden.
                        if (result)
                        {
                            OriginallyVisible = Visible ? OriginalVisibility.FromFileVisible
                                                        : OriginalVisibility.FromFileNotVisible;
                        }
                    }
                }

                return result;
            }
            finally
            {
                Loading = false;
            }

        }

        /// <summary>
        /// Writes named fields in the newest layout, so every version-gated value is written. A
        /// curve definition is written only in axis coordinates, and when none exists an empty
        /// definition goes under the local-definition field instead.
        /// </summary>
        private void FastWriteContent(SerializationInterfaces.IWriter writer, SerializationInterfaces.EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);

            writer.WriteEnumField(entityId, Common.LegacyTriFileFormat.Fields.CoordinateSystem, CoordinateSystem.GetType(),
                                  typeof(Common.LegacyTriFileFormat.CoordinateSystem), (int) _coordinateSystem);

            if (UsesAxisCoordinates)
            {
                if (_curveDefinition != null)
                {
                    SerializationInterfaces.EntityId? fieldEntity = _curveDefinition.Write(writer, context);
                    writer.WriteField<Immutable2.Field<Int64>>(entityId, Common.LegacyTriFileFormat.Fields.CurveDefinition,
                                                               fieldEntity);
                }
                else
                {
                    var newCurveDefinition = new CrdGrp.GraphCurveDefinition();
                    SerializationInterfaces.EntityId? fieldEntity = newCurveDefinition.Write(writer, context); // Undefined curve.
                    writer.WriteField<Immutable2.Field<Int64>>(entityId, Common.LegacyTriFileFormat.Fields.LocalCurveDefinition,
                                                               fieldEntity);
                }
            }
            writer.WriteEnumField(entityId, Common.LegacyTriFileFormat.Fields.DrawArrowLine, DoDrawArrow.GetType(),
                                                                           typeof(Common.LegacyTriFileFormat.DrawArrowLine), (int) DoDrawArrow);
            writer.WriteEnumField(entityId, Common.LegacyTriFileFormat.Fields.ArrowheadStyle, Arrowhead.GetType(),
                                                                           typeof(Common.LegacyTriFileFormat.ArrowheadStyle), (int) Arrowhead);
            writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.IndexInt32, _pointIndex);
            writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.LineWidth, LineWidth);
            writer.WriteEnumField(entityId, Common.LegacyTriFileFormat.Fields.GraphLineStyle, LineStyle.GetType(),
                                  typeof(Common.LegacyTriFileFormat.GraphLineStyle), (int) LineStyle);
            writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.AnnotationId, Id);
            writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.AlreadyMadeVisible, AlreadyMadeVisible);
            // InitialPosition is wrapped in a TaPointF, written as its own entity and referenced
            // from the annotation by that entity's id.
            TaPointF taPointF = new TaPointF(InitialPosition);
            SerializationInterfaces.EntityId? taPosition = taPointF.Write(writer, context);
            writer.WriteField<Immutable2.Field<Int64>>(entityId, Common.LegacyTriFileFormat.Fields.InitialPositionCoordinates,
                                                       taPosition);
            writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.SuppressOverwriteCheck, SuppressOverwriteCheck);
            writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.CreationIndex, CreationIndex);
            writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.ShouldBeHidden, ShouldBeHidden);
        }

        [Browsable(false)]
        public byte Version { get { return SerializationVersion; } }
        public override bool Read(BinaryReader reader, SerializationInterfaces.IFastSerializationLog log, object o)
        {
            FastSerialization.FastSerializationReadHelper2 readHelper =
                            new FastSerialization.FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            byte foundVersion;
            int dataLength;
            // PreRead reads the record header and reports the version found, which FastReadContent
            // uses to decide which extras to read. PostRead runs only when the header was read
            // successfully.
            bool result = readHelper.PreRead(out foundVersion, out dataLength);

            if (result) { result = FastReadContent(reader, log, foundVersion, o); readHelper.PostRead(); }

            return result;
        }

        // IVersionable.Write - Writes the data for the object.
        public override SerializationInterfaces.EntityId? Write(SerializationInterfaces.IWriter writer, object context,
                                                          SerializationInterfaces.EntityId? entityIdToUse = null,
                                                          Immutable2.Keyword elementKeyword = null)
        {
            // FastWriteContent is passed to WriteObject as the content callback, together with the
            // type id and the current version.
            SerializationInterfaces.EntityId? entityId =
                Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId,
                                                            Version, FastWriteContent);
            return entityId;
        }

        protected override void OnSettingsChanged(ObjectSettingsEventArgs e)
        {
            base.OnSettingsChanged(e);

            // After the base handling, any settings change runs parent positioning again, except
            // when there is no location yet, the object is moving, IgnoreSettingsChanged is set,
            // or a color change is in progress. RepositionFromCenter relies on this by setting
            // IgnoreSettingsChanged.
            if (!Location.IsEmpty && !IsMoving && !IgnoreSettingsChanged && !ChangingColor)
            {
                CommonGeneral.CheckParameter.ForNull(Parent, nameof(Parent));
                Parent.PositionObject(this, (e.NeedsResizing == ObjectNeedsResizing.Yes), new GraphObjectsEnabled());
            }
        }

        public override string ObjectName
        {
            get
            {
                CommonGeneral.CheckParameter.ForNull(Parent, nameof(Parent));
                // The name comes from the parent, so an annotation without a parent fails the null
                // check.
                return Parent.GetObjectName(this);
            }
        }

        /// <summary>
        /// Returns null when the parent is not recording undo, in which case CompleteChangeSettings
        /// only raises the settings event. Callers create the command before assigning the new
        /// value and complete it afterwards.
        /// </summary>
        private GraphCommand StartChangeSettings([Localizable(false)] string propertyName)
        {
            CommonGeneral.CheckParameter.ForNull(Parent, nameof(Parent));
            if (Parent.AddCommandToUndo)
            {
                return new GraphCommandAutoStore(this, GraphAction.AnnotationSettingsChanged,
                                                 GraphStringPool.Instance.GetUndoString(propertyName));
            }
            return null;
        }

        /// <summary>
        /// Finishes what StartChangeSettings began: a command, if present, stores this object's new
        /// state, and the settings event goes out carrying that command.
        /// </summary>
        private void CompleteChangeSettings(GraphCommand command, ObjectNeedsResizing needsResizing)
        {
            if (command != null)
            {
                command.StoreMementoNew(this, null);
            }
            OnSettingsChanged(new ObjectSettingsEventArgs(needsResizing, command));
        }

        /// <summary>
        /// Property-grid callback named in DynamicAttributesProvider. Arrow rows are hidden unless
        /// the annotation has a defined point, except on the default object, which always shows
        /// them.
        /// </summary>
        public void ArrowAttributesProvider(PropertyDescriptionAttributes attributes)
        {
            attributes.IsBrowsable = IsPointDefined || DefaultObject;
        }

        public void ArrowActiveAttributesProvider(PropertyDescriptionAttributes attributes)
        {
            attributes.IsBrowsable = IsPointDefined || DefaultObject;
            // The dependent rows become read-only when no arrow is drawn, except on the default
            // object.
            attributes.IsReadOnly = (AnnotationDoDrawArrow == DrawArrowLine.No) && !DefaultObject;
        }

        public override void CopyDefaults(GraphBaseObject defaultObject)
        {
            // Only the arrow and line settings are copied here, and the base copies the text
            // settings afterwards. An argument that is not an Annotation fails the null check.
            Annotation defaultAnnotation = defaultObject as Annotation;
            CommonGeneral.CheckParameter.ForNull(defaultAnnotation, nameof(defaultAnnotation));
            if (defaultAnnotation != null)
            {
                DoDrawArrow = defaultAnnotation.DoDrawArrow;
                Arrowhead = defaultAnnotation.Arrowhead;
                LineWidth = defaultAnnotation.LineWidth;
                LineStyle = defaultAnnotation.LineStyle;
            }

            base.CopyDefaults(defaultAnnotation);
        }

        public override void ResetToDefaults()
        {
            CrdInterface.GraphObjectResetEventArgs args = new CrdInterface.GraphObjectResetEventArgs(this);
            // The reset is wrapped in before and after events as a text settings change. The text
            // itself is kept, because SetAnnotationDefaults receives false.
            OnBeforeResetToDefaults(args, GraphAction.TextSettingsChanged, "Annotation_Reset");
            base.ResetToDefaults();
            SetAnnotationDefaults(false);
            OnAfterResetToDefaults(args);
        }

        private void SetAnnotationDefaults(bool doResetText)
        {
            // Creates the line settings only when a parent is available, then applies no border,
            // width 0 (shown as 1), a solid line, the initial arrow choices and full plot-area
            // limiting.
            if ((_lineToPointSettings == null) && (Parent != null))
            {
                _lineToPointSettings = new LineToPoint(Parent);
            }
            BorderStyle = BorderStyle.None;
            LineWidth = 0;
            LineStyle = GraphLineStyle.Solid;
            DoDrawArrow = InitialDoDrawArrow;
            Arrowhead = InitialArrowhead;

            if (doResetText)
            {
                Text = string.Empty;
            }
            LimitWithinPlotArea = LimitWithinFlags.AllInside;
        }

        public void RememberOffsetFromPoint()
        {
            // Records the offset as anchored point minus text center, both in display units; for
            // example, point x 250 and center x 200 give width 50. The current bounds and scale
            // ranges are stored with it, which keeps the next Position from recentering.
            if (UsesAxisCoordinates && IsPointDefined)
            {
                float centerXPosition = _curve.XBaseValueToDisplayPosition(Center.X);
                float centerYPosition = _curve.YBaseValueToDisplayPosition(Center.Y);
                float captionXPosition = _curve.XValueToDisplayPosition(_pointIndex);
                float captionYPosition = _curve.YValueToDisplayPosition(_pointIndex);

                SetOffsetFromPoint(new SizeF(captionXPosition - centerXPosition,
                                             captionYPosition - centerYPosition),
                                   Parent.DisplayObject as MainGraphDisplay);
            }
        }

        // IGraphCommandProcessor
        // isCommandSupported(string command, IGraphSelectionCollection selection)
        // Determine if a command is supported
        public override bool IsCommandSupported(string command, CrdInterface.IGraphSelectionCollection selection)
        {
            bool handled = false;
            bool isSupported = false;

            // The three annotation commands are always supported, and other commands go to the
            // base class. The value returned is the handled flag, which equals isSupported in the
            // annotation branch.
            switch (command)
            {
            case "GraphEditAnnotation":
            case "GraphEndEditAnnotation":
            case "GraphUseAnnotationAsDefault":
                handled = true;
                isSupported = true;
                break;
            }
            if (!isSupported)
            {
                handled = base.IsCommandSupported(command, selection);
            }

            return handled;
        }

        // IGraphCommandProcessor.TweakMenuItem(MenuItemWrapper mi, IGraphSelectionCollection selection)
        // Tweak the menuitem based upon any selected objects before showing the menuitem.
        public override bool TweakMenuItem(MenuItemWrapper mi, CrdInterface.IGraphSelectionCollection selection)
        {
            bool handled = false;
            // End-edit is enabled only during inline editing, while edit and use-as-default are
            // always enabled.
            switch (mi.MenuCmd)
            {
            case "GraphEditAnnotation":
            case "GraphUseAnnotationAsDefault":
                mi.Enabled = true;
                handled = true;
                break;
            case "GraphEndEditAnnotation":
                mi.Enabled = IsInlineEditing;
                handled = true;
                break;
            }

            if (!handled)
            {
                handled = base.TweakMenuItem(mi, selection);
            }

            return handled;
        }

        // IGraphCommandProcessor.HandleCommand(MenuItemWrapper mi, IGraphSelectionCollection selection)
        // Process the menu item.
        public override bool HandleCommand(MenuItemWrapper mi, CrdInterface.IGraphSelectionCollection selection)
        {
            CommonGeneral.CheckParameter.ForNull(mi, nameof(mi));
            bool handled = false;
            // Each annotation command counts as handled even when it does nothing, such as an edit
            // request while editing is already underway.
            switch (mi.MenuCmd)
            {
            case "GraphEditAnnotation":
                if (!IsInlineEditing)
                {
                    StartInlineEdit();
                }
                handled = true;
                break;
            case "GraphEndEditAnnotation":
                if (IsInlineEditing)
                {
                    CommonGeneral.CheckParameter.ForNull(Parent, nameof(Parent));
                    Parent.FinishInlineEditing();
                }
                handled = true;
                break;
            case "GraphUseAnnotationAsDefault":
                CommonGeneral.CheckParameter.ForNull(Parent, nameof(Parent));
                // The parent makes this annotation the template for new ones.
                Parent.SetDefaultAnnotation(this);
                handled = true;
                break;
            }

            if (!handled)
            {
                handled = base.HandleCommand(mi, selection);
            }

            return handled;
        }

        public override string GetAddUndoName()
        {
            return "AnnotationAdded";
        }

        protected override void OnFinishCreation()
        {
            // Gives a newly created annotation a usable size. Each dimension below its minimum is
            // replaced by its default independently, and the corner stays where it was.
            float width = Location.Width;
            if (width < MinimumWidth)
            {
                width = DefaultWidth;
            }

            float height = Location.Height;
            if (height < MinimumHeight)
            {
                height = DefaultHeight;
            }
            Location = new RectangleF(Location.X,
                                      Location.Y,
                                      width,
                                      height);
        }

        protected override void OnVisibilityChanged()
        {
            // On the first change to visible outside loading, an automatic annotation with a known
            // InitialPosition on a defined curve is placed. It is hidden, a free spot is found
            // near InitialPosition, Center is set in axis values, the offset is recorded, and the
            // box is centered and shown. The guard keeps the Visible changes inside from
            // recursing.
            if (InOnVisibilityChanged)
            {
                return;
            }

            try
            {
                InOnVisibilityChanged = true;
                base.OnVisibilityChanged();
                if (Visible && !AlreadyMadeVisible)
                {
                    if (!Loading)
                    {
                        // Once visibility has changed to true, don't run the following code again
                        AlreadyMadeVisible = true;

                        // A manual annotation, a NaN initial position or an undefined curve skips
                        // placement. AlreadyMadeVisible is already set, so placement is not tried
                        // again.
                        if (!IsManual && !Single.IsNaN(InitialPosition.X) && !Single.IsNaN(InitialPosition.Y) &&
                            _curve.IsDefined)
                        {
                            // The annotation stays hidden while it moves; the Visible setter
                            // re-enters this method, and the guard returns at once.
                            Visible = false;
                            float centerXDisplay = InitialPosition.X;
                            float centerYDisplay = InitialPosition.Y;

                            CalroVex.CommonComponents.Graph.Axis.AxisDefinition horzAxis =
                                _curve.XAxis.Axis as CalroVex.CommonComponents.Graph.Axis.AxisDefinition;
                            CalroVex.CommonComponents.Graph.Axis.AxisDefinition vertAxis =
                                _curve.YAxis.Axis as CalroVex.CommonComponents.Graph.Axis.AxisDefinition;
                            if ((horzAxis != null) && (vertAxis != null) && (Parent != null) &&
                                Parent.ParentControl != null)
                            {
                                SizeF textSize;
                                SizeF border;
                                // The parent can adjust the center through the ref arguments, and
                                // it reports the text and border sizes used for plain text.
                                Parent.FindSpaceForAnnotation(this, ref centerXDisplay, ref centerYDisplay, out textSize, out border);

                                // The display center is converted back to base values, so from
                                // here on Center follows the axis scale.
                                Center = new PointF((float)horzAxis.DisplayPositionToBaseValue(centerXDisplay,
                                                                                 CalroVex.CommonComponents.Graph.Axis.AxisValueType.ActualValue),
                                                               (float)vertAxis.DisplayPositionToBaseValue(centerYDisplay,
                                                                                   CalroVex.CommonComponents.Graph.Axis.AxisValueType.ActualValue));
                                RememberOffsetFromPoint();

                                // Plain text is sized from the parent's measurements with no
                                // target shift. Rich text is measured with a Graphics created from
                                // the control and disposed after use.
                                if (TextIsNotRichText)
                                {
                                    SizeF newSize = AddExtraSpace(textSize + border);
                                    RepositionFromCenter(Parent.DisplayObject as MainGraphDisplay, LimitWithinFlags.AllInside,
                                                         PointF.Empty, ref newSize, centerXDisplay, centerYDisplay, false);
                                }
                                else
                                {
                                    using(Graphics graphics = Parent.ParentControl.CreateGraphics())
                                    {
                                        CommonGeneral.RichText.RichTextSizes richTextSize;
                                        SizeF newSize = GetSizes(graphics, out richTextSize);
                                        RepositionFromCenter(Parent.DisplayObject as MainGraphDisplay, LimitWithinFlags.AllInside,
                                                             ref richTextSize, ref newSize, centerXDisplay, centerYDisplay, false);
                                    }
                                }
                            }
                            // The annotation is shown again even when the axes or parent could not
                            // be used for placement.
                            Visible = true;
                        }
                    }
                }
            }
            finally
            {
                InOnVisibilityChanged = false;
            }

        }

        private SizeF GetSizes(Graphics graphics, out CommonGeneral.RichText.RichTextSizes textSize)
        {
            // Returns the padded box size: the measured border box, or the unrotated text size
            // when that box is empty, plus the border width, plus extra spacing.
            SizeF border;
            textSize = GetTextSizes(graphics, out border);

            if (border.IsEmpty)
            {
                border = textSize.NonRotatedSize;
            }

            border += GetBorderSize(graphics);
            border = AddExtraSpace(border);

            return border;
        }
        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                // The display object is released before the base disposal runs.
                DisposeDisplayObject();

            }

            base.Dispose(isDisposing);
        }

        private void UpdateCurveDefinition()
        {
            // Builds the definition from the original results matrix id and both variables, so the
            // curve can be found again after the data is redefined. An undefined curve leaves the
            // definition null, which makes UpdateCurve yield GraphCurve.Undefined. The axis null
            // checks run even for an undefined curve.
            CommonGeneral.CheckParameter.ForNull(_curve.XAxis, nameof(_curve.XAxis));
            CommonGeneral.CheckParameter.ForNull(_curve.YAxis, nameof(_curve.YAxis));
            _curveDefinition = _curve.IsDefined ? new CrdGrp.GraphCurveDefinition(_curve.GraphResultsMatrix.OriginalResultsMatrix.Id, _curve.XAxis.Variable, _curve.YAxis.Variable) : null;
        }

        public bool OnRemovedPoints(CrdGrp.GraphResultsMatrix graphResultsMatrix, CrdHandler.RemovedPointsEventArgs e)
        {
            // Reacts to data points deleted from the anchored matrix. If the anchored point was
            // deleted, the annotation is removed through the parent without an undo command and
            // true is returned. Otherwise PointIndex is lowered by the number of earlier points
            // removed.
            CommonGeneral.CheckParameter.ForNull(Parent, nameof(Parent));
            CommonGeneral.CheckParameter.ForNull(e, nameof(e));

            bool wasRemoved = false;
            if (_curve.IsDefined &&
                UsesAxisCoordinates && IsPointDefined &&
                (graphResultsMatrix != null) &&
                (Curve.GraphResultsMatrix.MatrixId == graphResultsMatrix.MatrixId))
            {
                int totalRemoved = 0;
                for (int x = 0; x < e.PointRanges.Count; ++x)
                {
                    // The first range that contains the point ends the scan.
                    if (e.PointRanges[x].IsPointInRange(PointIndex))
                    {
                        wasRemoved = true;
                        break;
                    }
                    else if (PointIndex > e.PointRanges[x].Start)
                    {
                        // The size of each range that lies wholly before the point is added to the
                        // count, and ranges after the point are not counted. Example: ranges 2-3
                        // and 10-11 with the point at 20 give 2 + 2 = 4, and the point index
                        // becomes 16.
                        totalRemoved += (e.PointRanges[x].End - e.PointRanges[x].Start) + 1;
                    }
                }

                if (wasRemoved)
                {
                    Parent.RemoveAnnotationNoCommand(this);
                }
                else
                {
                    PointIndex -= totalRemoved;
                }
            }

            return wasRemoved;
        }

        public override bool UpdatePositionAndFont(CrdInterface.IGraphBaseObject sourceObject, bool initialUpdate)
        {
            // Syncs this annotation from a source annotation. The result is also true when
            // InitialPosition differs. On the initial update the result is instead recomputed from
            // the style and font comparison alone, replacing the earlier value, and those settings
            // are copied.
            bool fontChanged = base.UpdatePositionAndFont(sourceObject, initialUpdate);
            Annotation sourceAnnotation = sourceObject as Annotation;

            if (sourceAnnotation != null)
            {
                if (InitialPosition != sourceAnnotation.InitialPosition)
                {
                    fontChanged = true;
                }
                InitialPosition = sourceAnnotation.InitialPosition;

                if (initialUpdate)
                {
                    fontChanged = (Arrowhead != sourceAnnotation.Arrowhead) ||
                                   BorderSettings != sourceAnnotation.BorderSettings ||
                                   LineStyle != sourceAnnotation.LineStyle ||
                                   (LineWidth != sourceAnnotation.LineWidth) ||
                                   (DoDrawArrow != sourceAnnotation.DoDrawArrow) ||
                                   Font != sourceAnnotation.Font;
                    Arrowhead = sourceAnnotation.Arrowhead;
                    BorderSettings =  sourceAnnotation.BorderSettings;
                    LineStyle = sourceAnnotation.LineStyle;
                    LineWidth = sourceAnnotation.LineWidth;
                    DoDrawArrow = sourceAnnotation.DoDrawArrow;
                    // The font is copied into a new FontSettings rather than shared with the
                    // source.
                    Font = new CommonGeneral.FontSettings(sourceAnnotation.Font);
                }
            }
            return fontChanged;
        }

        protected override string ItemTextSelection { get { return (Properties.Resources.AnnotationInlineEditToolTipName); } }
        protected override string ItemAllText { get { return (Properties.Resources.AnnotationAllTextToolTipName); } }

        private void SetOffsetFromPoint(SizeF offset, MainGraphDisplay mainGraphDisplay)
        {
            // Stores the offset together with the docking bounds, graph rectangle and current
            // scale ranges; RepositionFromCenter compares against these reference values to decide
            // whether to recenter.
            _offsetFromPoint = offset;
            FullBounds = mainGraphDisplay.DockingBounds;
            GraphRectangle = mainGraphDisplay.GraphRectangle;
            ScaleRangeX = GetXScaleRange();
            ScaleRangeY = GetYScaleRange();
        }

        private CommonGeneral.DoubleRange GetXScaleRange()
        {
            // Returns DoubleRange.Undefined when the axis, its scaling or its calculated scaling
            // is missing, so an axis that has not yet calculated its scale yields Undefined.
            if ((_curve.XCurveAxis.Axis != null) &&
                (_curve.XCurveAxis.Axis.Scaling != null) &&
                (_curve.XCurveAxis.Axis.Scaling.CalculatedScaling != null))
            {
                return _curve.XCurveAxis.Axis.Scaling.CalculatedScaling.ScaleRange;
            }

            return CommonGeneral.DoubleRange.Undefined;
        }

        private CommonGeneral.DoubleRange GetYScaleRange()
        {
            if ((_curve.YCurveAxis.Axis != null) &&
                (_curve.YCurveAxis.Axis.Scaling != null) &&
                (_curve.YCurveAxis.Axis.Scaling.CalculatedScaling != null))
            {
                return _curve.YCurveAxis.Axis.Scaling.CalculatedScaling.ScaleRange;
            }
            return CommonGeneral.DoubleRange.Undefined;
        }

        private string MakeAnnotationFailureString(string message)
        {
            // Wraps the message in the shared annotation failure resource format.
            return string.Format(Properties.Resources.AnnotationFailure, message);
        }
    }
}

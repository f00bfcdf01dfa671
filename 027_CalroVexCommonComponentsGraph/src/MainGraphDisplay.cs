/*
 * Hosts the whole graph surface. It keeps a list of non-axis display objects, such as annotations
 * and drawing objects, and lays out docked objects, axes and the plot rectangle. It paints
 * everything in a fixed layered order while holding the results lock, retrying when the lock is
 * busy. It also turns mouse and keyboard input into selection changes, inline editing, object
 * creation, moving, panning, zooming and rubber-band selection. Clipboard, delete, stamping and
 * undo-command work is passed on to the main graph. Almost every entry point first tests
 * AlreadyDisposed, because mouse messages can still arrive after Dispose has cleared the shared
 * references.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.Graph.Cursor;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Other;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.RichText;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.CommonComponents.Variables;
using System.ComponentModel;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using CalroVex.CommonComponents.Graph.Properties;


namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Encapsulates a Graph control display
    /// </summary>
    public class MainGraphDisplay : BorderedDisplayObject
    {
        //
        // Constants
        //
        
        /// <summary>
        /// Maximum number of draws
        /// </summary>
        public const int BackgroundMaxDrawCount = 5;

        /// <summary>
        /// Limit on edge
        /// </summary>
        private const float EdgeLimit = 5f;


        //
        // Fields
        //
        
        private MainGraph _mainGraph;
        /// <summary>
        /// Display objects registered with this display, in paint order. Draw walks it from first
        /// to last, so later entries paint on top. FindObjectAt2 walks it from last to first, so
        /// the topmost object wins a hit test. Every Add method here checks Contains first, so
        /// calling AddAnnotations or AddDrawingObjects again only appends objects that are not yet
        /// listed. The list is set to null by Dispose.
        /// </summary>
        private List<GraphDisplayObject> _graphDisplayObjects = new List<GraphDisplayObject>();
        /// <summary>
        /// The plot-area display that draws the curves. Its Location is the plot rectangle. That
        /// rectangle is read by GraphRectangle, border and shadow drawing, background clipping,
        /// shading, point visibility tests and the annotation placement limits.
        /// </summary>
        private GraphCurvesDisplay _graphCurvesDisplay;
        /// <summary>
        /// Bounds used by the last layout. RepositionRequired compares each new bounds rectangle
        /// against it, and ForceReposition empties it so that the next Draw always lays out again.
        /// </summary>
        private RectangleF _positionRectangle;
        /// <summary>
        /// Area left after the header has been docked, stored by PositionObjects. It stays empty
        /// until the first layout, and in that case the DockingBounds property falls back to the
        /// control's client rectangle. MoveSelectedObjects passes the raw field to the mover.
        /// </summary>
        private RectangleF _dockingBounds;
        /// <summary>
        /// Background object that stands for the whole graph. FindObjectAt returns its display when
        /// nothing else is hit. It is selected again whenever a mouse-up leaves the selection
        /// empty, and it is always the first entry in the selectable-object list.
        /// </summary>
        private OverallGraphObject _overallGraphObject;
        /// <summary>
        /// Position of the last mouse press. Panning and object creation also update it, and it is
        /// the anchor for pasted text, keyboard moves and a new ObjectMover.
        /// </summary>
        private Point _currentPosition = Point.Empty;
        /// <summary>
        /// The previous value of _currentPosition during object creation, used to work out how far
        /// the mouse moved since the last event.
        /// </summary>
        private Point _lastPosition = Point.Empty;
        /// <summary>
        /// True between a mouse press that was recorded and the matching mouse-up. It decides
        /// whether OnMouseMove drags or only hovers.
        /// </summary>
        private bool _mouseDown;
        /// <summary>
        /// Sizing edge found by the last hover hit test. It is fed back into TestMouseOver and
        /// handed to a new ObjectMover, so a drag that starts on an edge resizes from that edge.
        /// Mouse-up and mouse-leave reset it to None.
        /// </summary>
        private SizingAction _sizingAction;
        /// <summary>
        /// Current interaction mode. OnMouseDown sets Panning on a middle press, and OnMouseUp
        /// returns to Normal.
        /// </summary>
        private GraphMode _graphMode;
        /// <summary>
        /// Rubber-band rectangle in screen coordinates. It is anchored at the press point with zero
        /// size, and its width and height go negative when dragging up or left. It is converted
        /// with RectangleToClient and normalized with FixSelectionRectangle before any use.
        /// </summary>
        private Rectangle _selectionRectangle = Rectangle.Empty;
        /// <summary>
        /// Pen for the rubber band. It is created on first use by GetSelectionRectanglePen and
        /// disposed at mouse-up, when a drag selection finishes, and in Dispose.
        /// </summary>
        private Pen _selectionRectanglePen;
        /// <summary>
        /// Direction chosen on the previous pan step. Pan uses it to keep panning steady while the
        /// mouse wanders a little. OnMouseUp resets it to None.
        /// </summary>
        private SizingAction _lastPanDirection;
        /// <summary>
        /// Object whose text is being edited in place, or null. While it is set, mouse presses go
        /// to the editor first and key moves are not applied to the selection.
        /// </summary>
        private GraphBaseObject _inlineEditObject;
        /// <summary>
        /// Undo command left open by FinishCreatingObject when a new object goes straight into
        /// inline editing. FinishInlineEditing completes it unless the edit is cancelled, and then
        /// clears it.
        /// </summary>
        private ObjectsCommand _activeCommand;
        /// <summary>
        /// Selection shared with callers through the Selection property. Most logic treats index 0
        /// as the primary selected object.
        /// </summary>
        private SelectionCollection _selection;
        /// <summary>
        /// Mover that exists only during a drag move or resize. MoveSelectedObjects creates it on
        /// the first move, and it is cleared when the move is finished or abandoned.
        /// AnyObjectsMoving and AbandonAction test it.
        /// </summary>
        private ObjectMover _objectMover;
        /// <summary>
        /// Mouse position of the previous move event. Hover handling skips its general hit test
        /// when the mouse reports the same position again.
        /// </summary>
        private Point _lastMousePosition = Point.Empty;
        /// <summary>
        /// Point where the middle button went down. Every pan step measures its direction and
        /// distance from here, and DrawPanAnchor paints a marker at it.
        /// </summary>
        private Point _startPanPosition = Point.Empty;
        /// <summary>
        /// Pixels of sideways drift allowed before the previous pan direction is dropped. For
        /// example, with Left kept and the mouse 25 px above the anchor, 25 is not below 20, so a
        /// new direction is worked out.
        /// </summary>
        private const int PanThreshold = 20;
        /// <summary>
        /// Pixels of distance from the anchor for each extra pan step. A mouse 250 px right of the
        /// anchor gives 250 / 100 = 2 in integer division, so Pan asks the graph for 3 steps.
        /// </summary>
        private const int PanAdjustment = 100;
        /// <summary>
        /// Sides of the plot rectangle that need an axis border line. CheckAxisLinesRequired
        /// combines them, and DrawPartialCurvesBorderLines reads them as bits.
        /// </summary>
        [Flags]
        private enum AxisLinesRequired { None = 0, Left = 0x0001, Right = 0x0002, Top = 0x0004, Bottom = 0x0008, All = Left | Right | Top | Bottom};


        //
        // Events
        //

        /// <summary>
        /// Event occurs when the bitmap changes, which means that the effective printing page width has changed.
        /// </summary>
        public event EventHandler GraphBitmapChanged;


        //
        // Constructor
        //
        
        /// <summary>
        /// Constructs the control, the main graph is left null
        /// </summary>
        /// <param name="parent">Ignored, since we want to use the public property for the main graph</param>
        /// <param name="mainGraph">The main graph</param>
        public MainGraphDisplay(MainGraph parent, MainGraph mainGraph) : base(parent, mainGraph)
        {
            // The parent argument only reaches the base constructor. The mainGraph argument must
            // not be null, and it is the graph every child display here is built on.
            CheckParameter.ForNull(mainGraph,"mainGraph");
            _mainGraph = mainGraph;
            
            // The plot display, the background object and the selection are created before
            // SetupDisplayObjects, so they already exist when the main graph receives this
            // instance.
            _graphCurvesDisplay     = new GraphCurvesDisplay(mainGraph);
            _overallGraphObject     = new OverallGraphObject(mainGraph);
            _selection              = new SelectionCollection(this);

            // Fills _graphDisplayObjects through the main graph's own setup, then adds annotations
            // and drawing objects.
            SetupDisplayObjects();
            
            // Create helper objects
            ShadingHandler = new ShadingHandler(this);
        }

        /// <summary>
        /// Parameterless constructor for derived types. It leaves _mainGraph, the plot display, the
        /// background object and the selection null; only the display object list is created by its
        /// field initializer.
        /// </summary>
        protected MainGraphDisplay()
        {
        }


        //
        // Properties
        //
        
        /// <summary>
        /// Returns the current GraphMode of the control
        /// </summary>
        public GraphMode GraphMode
        {
            get { return _graphMode; }
            set { _graphMode = value; }
        }

        /// <summary>
        /// Returns true when a new object of a particular type is being drawn onto the control using the mouse
        /// </summary>
        public bool IsCreatingObject
        {
            // Reads through to the main graph, so it is false once the graph reference has been
            // cleared by Dispose.
            get { return (ObjectBeingCreated != null); }
        }

        /// <summary>
        /// Returns true when the graph control is in zooming state
        /// </summary>
        public bool IsZooming
        {
            get { return _graphMode == GraphMode.Zooming; }
        }

        /// <summary>
        /// Returns true when the graph control is in panning state
        /// </summary>
        public bool IsPanning
        {
            get { return _graphMode == GraphMode.Panning; }
        }

        /// <summary>
        /// If an object is in the process of being draw, then this returns the value of
        /// the type of object being drawn.
        /// </summary>
        public DrawingObjectType DrawingType { get; set; }

        /// <summary>
        /// Exposes the same collection used internally. Callers that change it change what this
        /// display treats as selected.
        /// </summary>
        public IGraphSelectionCollection Selection
        {
            get { return _selection; }
        }

        /// <summary>
        /// Returns the main graph object
        /// </summary>
        public MainGraph MainGraph
        {
            get { return _mainGraph; }
        }

        /// <summary>
        /// Returns whether the mouse is currently down
        /// </summary>
        public bool IsMouseDown
        {
            get { return _mouseDown; }
        }

        /// <summary>
        /// The plot rectangle is kept on the plot display. Layout, printing restore and hit tests
        /// therefore all share one value.
        /// </summary>
        public RectangleF GraphRectangle
        {
            get
            {
                // Throws instead of returning a default when the plot display is gone, for example
                // after Dispose.
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                return _graphCurvesDisplay.Location;
            }
            // Used only by AfterPrint in this class to put back the rectangle saved before
            // printing. It is silently ignored once the plot display is null.
            private set
            {
                if (_graphCurvesDisplay != null )
                {
                    _graphCurvesDisplay.Location = value;
                }
                
            }
        }

        public RectangleF DockingBounds
        {
            // Until PositionObjects has stored a rectangle, this falls back to BoundingRectangle,
            // which is the control's client area or empty.
            get { return _dockingBounds.IsEmpty ? BoundingRectangle : _dockingBounds; }
            private set { _dockingBounds = value; }
        }

        /// <summary>
        /// Null when the plot display's selection object is not a curve selection. UpdateCurves
        /// uses this to detect that a selected curve no longer exists.
        /// </summary>
        public IGraphCurveSelection CurveSelection
        {
            get 
            {
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                return _graphCurvesDisplay.SelectionObject as IGraphCurveSelection; 
            }
        }

        public bool StopDraw
        {
            get
            {
                // True once the graph reference is gone, or when the main graph reports any stop
                // state other than No. Draw and its helpers test it between steps, so a paint can
                // stop part way; passing forceDraw overrides it.
                return (_mainGraph == null || (_mainGraph.StopDraw != StopDrawState.No));
            }
        }

        /// <summary>
        /// Copy of the last bitmap handed to Draw. Each Draw call with a bitmap disposes the
        /// previous copy and stores a new one.
        /// </summary>
        public Bitmap MainGraphBitmap
        {
            get; 
            private set;
        }

        /// <summary>
        /// Returns true when either the plot area or any of the axes are in the process of being moved
        /// </summary>
        internal bool AnyCurvesMoving
        {
            get 
            {
                // Throws after Dispose instead of answering false.
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                return _graphCurvesDisplay.AnyCurvesMoving; 
            }
        }

        /// <summary>
        /// Returns true when anything exists in the foreground that is not an axis
        /// Currently this relies on the fact that the other objects which are transparent do not draw any
        /// transparency when they are placed in the foreground.
        /// </summary>
        internal bool AnyForegroundCurves
        {
            get
            {
                // Throws after Dispose instead of answering false.
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                return _graphCurvesDisplay.AnyForegroundCurves;
            }
        }

        internal bool AnyObjectsMoving
        {
            get 
            { 
                // True only while a mover exists for something other than a curve selection.
                // Dragging points on a selected curve does not count.
                return (_objectMover != null && !_objectMover.SelectionIsCurve); 
            }
        }

        internal bool AnyForegroundObjects
        {
            get
            {
                // Returns false after Dispose instead of touching the list, which has been set to
                // null by then.
                bool foregroundObject = false;
                if (!AlreadyDisposed)
                {
                    for (int i = 0; i < _graphDisplayObjects.Count; i++)
                    {
                        // Stops at the first object whose definition is marked as foreground.
                        if (_graphDisplayObjects[i].Definition.IsForegroundObject)
                        {
                            foregroundObject = true;
                            break;
                        }
                    }
                }
                return foregroundObject;
            }
        }

        /// <summary>
        /// True while PositionObjects runs. It is saved and restored, so a nested call leaves the
        /// outer value in place.
        /// </summary>
        internal bool PositioningObjects { get; set; }

        internal GraphBaseObject InlineEditObject
        {
            get { return _inlineEditObject; }
            set { _inlineEditObject = value; }
        }

        internal GraphBaseObject ObjectBeingCreated
        {
            get
            {
                // The object being created is stored on the main graph, not here. Reading it after
                // Dispose gives null.
                return _mainGraph != null ? _mainGraph.ObjectBeingCreated : null;
            }
            set
            {
                // Writes after Dispose are ignored.
                if (!AlreadyDisposed)
                {
                    CheckParameter.ForNull(_mainGraph, "_mainGraph");
                    _mainGraph.ObjectBeingCreated = value;
                }
            }
        }

        internal GraphDisplayObject ObjectBeingCreatedDisplay
        {
            get
            {
                // The display object of the object being created, or null when nothing is being
                // created or the display is disposed.
                if (!AlreadyDisposed)
                {
                    CheckParameter.ForNull(_mainGraph, "_mainGraph");
                    GraphBaseObject graphObject = _mainGraph.ObjectBeingCreated;
                    return (graphObject != null) ? graphObject.DisplayObject : null;
                }
                return null;
            }
        }

        /// <summary>
        /// Set at mouse-down when a parent control exists. Cleared at mouse-up and when a drag
        /// selection finishes. Draw paints the rubber band only while it is true.
        /// </summary>
        internal bool DraggingSelectionRectangle { get; private set; }

        /// <summary>
        /// Helper that does the shading painting and reinstating. It is created in the constructor
        /// and disposed and cleared in Dispose.
        /// </summary>
        private ShadingHandler ShadingHandler { get; set; }

        private bool IsLegendInlineEditing
        {
            get
            {
                // Legend inline editing decides whether copy, cut, paste and delete act on the
                // legend text when a curve is selected.
                return MainGraph.Legend != null && MainGraph.Legend.IsInlineEditing;
            }
        }

        private bool IsLegendVisible
        {
            get
            {
                // Used by double-click handling to decide whether a double click near a selected
                // curve may open the legend item under the mouse.
                return MainGraph.Legend != null && MainGraph.Legend.Visible;
            }
        }

        /// <summary>
        /// Plot rectangle saved by BeforePrint so that AfterPrint can put it back.
        /// </summary>
        private RectangleF GraphRectangleBeforePrinting { get; set; }


        //
        // Methods
        //

        #region Setup methods

        /// <summary>
        /// Sets up the display objects
        /// </summary>
        public void SetupDisplayObjects()
        {
            // Order matters: the main graph registers its own objects first. Annotations and
            // drawing objects are then appended, so they paint above them and win hit tests over
            // them.
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_mainGraph, "_mainGraph");
                _mainGraph.SetupDisplayObjects(this);
                AddAnnotations();
                AddDrawingObjects();
            }
        }

        public void AddAnnotations()
        {
            // Only annotations that are GraphBaseObject instances have a display object to
            // register; any other annotation type is skipped.
            if (!AlreadyDisposed && _mainGraph.Annotations != null)
            {
                foreach (IAnnotation annotation in _mainGraph.Annotations)
                {
                    GraphBaseObject graphAnnotation = annotation as GraphBaseObject;
                    if (graphAnnotation != null)
                    {
                        // The Contains check keeps repeated calls from listing the same display
                        // twice.
                        if (!_graphDisplayObjects.Contains(graphAnnotation.DisplayObject))
                        {
                            _graphDisplayObjects.Add(graphAnnotation.DisplayObject);
                        }
                    }
                }
            }
        }

        public void AddDrawingObjects()
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_mainGraph, "_mainGraph");
                CheckParameter.ForNull(_graphDisplayObjects, "_graphDisplayObjects");
                // Walks the main graph's drawing objects in order and appends any display not
                // already listed, so the paint order follows the drawing object list.
                for (int i = 0; i < _mainGraph.DrawingObjects.Count; i++)
                {
                    GraphBaseObject graphObject = _mainGraph.DrawingObjects[i];
                    if (!_graphDisplayObjects.Contains(graphObject.DisplayObject))
                    {
                        _graphDisplayObjects.Add(graphObject.DisplayObject);
                    }
                }
            }
        }

        public void RemoveDisplayObject(GraphBaseObject graphObject)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphDisplayObjects, "_graphDisplayObjects");
                // Objects that are not listed are ignored, so removing twice does nothing.
                if (_graphDisplayObjects.Contains(graphObject.DisplayObject))
                {
                    _graphDisplayObjects.Remove(graphObject.DisplayObject);
                }
            }
        }

        public void AddDisplayObject(GraphBaseObject graphObject)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphDisplayObjects, "_graphDisplayObjects");
                // A new object goes to the end of the list. It therefore paints above earlier
                // objects and is the first one found by FindObjectAt2.
                if (!_graphDisplayObjects.Contains(graphObject.DisplayObject))
                {
                    _graphDisplayObjects.Add(graphObject.DisplayObject);
                }
            }
        }

        #endregion
        #region Draw methods

        /// <summary>
        /// Draws a graph display object
        /// </summary>
        /// <param name="graphics">The graphics object to draw onto</param>
        /// <param name="clipRectangle">The area being modified, expressed as a set of logical coords</param>
        /// <param name="bounds">The bounds of the display object</param>
        /// <param name="whatToDraw">Determines what parts of the graph will be drawn</param>
        /// <returns>True when the drawing is completed, otherwise false when it needs to be redrawn</returns>
        public override bool Draw(Graphics graphics, RectangleF clipRectangle, RectangleF bounds, IGraphObjectsEnabled whatToDraw, MainGraph mainGraphIn)
        {
            // Override entry point. It uses the same parts set for docking, captures no bitmap and
            // allows the default five lock attempts.
            return Draw(graphics, clipRectangle, bounds, whatToDraw, whatToDraw, null, MainGraphDisplay.BackgroundMaxDrawCount);
        }

        public bool Draw(Graphics graphics, RectangleF clipRectangle, RectangleF bounds, IGraphObjectsEnabled whatToDraw, MainGraph mainGraphIn, bool forceDraw)
        {
            // Same as the override, but lets the caller pass forceDraw so that the pass ignores a
            // pending stop request.
            return Draw(graphics, clipRectangle, bounds, whatToDraw, whatToDraw, null, MainGraphDisplay.BackgroundMaxDrawCount, forceDraw);
        }

        /// <summary>
        /// Paints the graph in layers under the results lock. The order is layout if needed,
        /// background, then either the status text or the border and shadow, axes, shading,
        /// transparent objects, curves, opaque objects and the object being created, and finally
        /// the pan anchor and rubber band. If the lock cannot be taken, the attempt is repeated
        /// after a 200 ms sleep, up to maxDrawCount tries in total. Returns true when a pass ran
        /// under the lock, and false when it gave up, was stopped before starting, or needed a
        /// layout it was not allowed to do.
        /// </summary>
        public bool Draw(Graphics graphics, RectangleF clipRectangle, RectangleF bounds, IGraphObjectsEnabled whatToDraw,
                                            IGraphObjectsEnabled whatToDrawForDocking, Bitmap bitmap, int maxDrawCount, bool forceDraw = false)
        {
            if (AlreadyDisposed)
            {
                // After Dispose nothing can be drawn, and true tells the caller that a retry is
                // pointless.
                return true;    // nothing more to draw here
            }

            CheckParameter.ForNull(_mainGraph, "_mainGraph");
            CheckParameter.ForNull(_mainGraph.ParentControl, "_mainGraph.ParentControl");
            CheckParameter.ForNull(_graphDisplayObjects, "_graphDisplayObjects");
            CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
            CheckParameter.ForNull(whatToDraw, "whatToDraw");
            CheckParameter.ForNull(graphics, "graphics");
            
            if (_mainGraph.ParentControl == null)
            {
                return true;    // nothing more to draw here
            }

            // Counts failed lock attempts only. A pass that gets the lock always ends the loop.
            int tryCount = 0;
            bool drawCompleted = false;
            // If a stop is already requested and forceDraw is false, the loop never runs and the
            // method returns false without painting anything.
            while (tryCount < maxDrawCount && (!StopDraw || forceDraw))
            {
                IGraphLock graphLock = null;
                try
                {
                    // The lock is asked for with 500 as its wait and without suspending redraw. A
                    // null result means the lock was not obtained, and this pass counts as a
                    // failed try.
                    graphLock = MainGraph.LockResults(500, GraphSuspendRedraw.No);
                    if (graphLock != null)
                    {
                        // Worked out once per pass, before anything is painted, so the layout and
                        // the painting that follows use the same bounds.
                        bool repositionRequired = RepositionRequired(bounds);
                        bool doNotReposition = !whatToDraw.Enabled(DrawingPart.AllowRepositioning);
                        if (repositionRequired && doNotReposition)
                        {
                            // Layout is needed but this pass may not do it, for example when
                            // AllowRepositioning is not enabled. Returning false lets the caller
                            // draw again later. The finally block still unlocks and still captures
                            // the bitmap.
                            return false; // Doesn't count try
                        }
                        if (repositionRequired)
                        {
                            // The plot display is told first. The graph's flag is then cleared
                            // before layout starts, so a new request raised during layout survives
                            // for the next pass.
                            _graphCurvesDisplay.BeforeReposition();
                            _mainGraph.RepositionRequired = false;

                            // Position all objects so the plot rectangle can be found
                            _mainGraph.ClearCachedPositions();
                            // Cached positions are cleared and scales are recalculated before
                            // PositionObjects, so the layout starts from fresh values.
                            _mainGraph.CalculateScalesIfRequired();

                            if (!StopDraw || forceDraw)
                            {
                                PositionObjects(graphics, bounds, whatToDraw);
                                // Recorded only when layout actually ran. If a stop arrives before
                                // layout, the old rectangle stays, and the next pass with
                                // different bounds lays out again.
                                _positionRectangle = bounds;
                            }
                        }

                        // Paint the background
                        PaintBackgroundIfRequired(graphics, whatToDraw, forceDraw);

                        // If there is not enough to draw yet, then simply draw the prevailing status text
                        if (!StopDraw || forceDraw)
                        {
                            // CheckGraphDefined returns an empty string when there is enough to
                            // draw. Otherwise it returns the message shown instead of the axes and
                            // curves.
                            string nonDefinedText = _mainGraph.CheckGraphDefined();
                            if (nonDefinedText.Length > 0)
                            {
                                if (whatToDraw.Enabled(DrawingPart.AllowRepositioning))     // Allow error messages to display if not drawing thumbnail
                                {
                                    // Status text is drawn only in passes that allow
                                    // repositioning, so a pass without that part leaves just the
                                    // background.
                                    DrawStatusText(graphics, _mainGraph, nonDefinedText);
                                }
                            }
                            else                            
                            {   
                                // Only draw the curves and axes when the graph is defined
                                BorderCurvesArea(graphics, whatToDraw, forceDraw);

                                // Axes go on top of the background, border and shadow, but below
                                // shading, objects and curves.
                                if (!StopDraw || forceDraw)
                                {
                                    _mainGraph.DrawAxes(graphics, clipRectangle, whatToDraw);
                                }
                                
                                if (!StopDraw || forceDraw)
                                {
                                    // Shading is painted before the transparent objects and the
                                    // curves, so it lies underneath both.
                                    DrawAnyCurveShading(graphics, clipRectangle, bounds, whatToDraw);
                                }
                                
                                // Draw foreground transparent objects
                                DrawTransparentObjects(graphics, clipRectangle, bounds, whatToDraw, forceDraw);

                                if (!StopDraw || forceDraw)
                                {
                                    // Curves are drawn after transparent objects and before opaque
                                    // ones, so opaque objects always cover the curves.
                                    _graphCurvesDisplay.Draw(graphics, clipRectangle, bounds, whatToDraw, _mainGraph);
                                }
                                
                                // Draw remaining objects
                                DrawOpaqueObjects(graphics, clipRectangle, bounds, whatToDraw, forceDraw);

                                // The object still being drawn with the mouse is painted after
                                // every registered object, and only in passes that include moving
                                // objects. The main graph reports it as hidden until creation
                                // starts.
                                if (ObjectBeingCreated != null && (!StopDraw || forceDraw) && ObjectBeingCreated.Visible && whatToDraw.Enabled(DrawingPart.ObjectsMoving))
                                {
                                    ObjectBeingCreatedDisplay.Draw(graphics, clipRectangle, bounds, whatToDraw, _mainGraph);
                                }
                            }

                            if (!StopDraw || forceDraw)
                            {
                                // The anchor is drawn only in Panning mode; DrawPanAnchor checks
                                // this itself.
                                DrawPanAnchor(graphics);
                            }
                            
                            if (!StopDraw || forceDraw)
                            {
                                // The rubber band is painted last, above everything, and only
                                // while a drag is in progress.
                                DrawSelectionRectangle(graphics, whatToDraw);
                            }
                        }

                        // Set even when a stop request cut the pass short, so the retry loop never
                        // repeats a cancelled paint.
                        drawCompleted = true;
                    }
                }
                finally
                {
                    // Runs on every exit from the try, including the early return above. It is
                    // called with the lock value even when that value is null.
                    _mainGraph.UnlockResults(graphLock);
                    // When the caller draws into a bitmap, a copy is kept after every attempt,
                    // successful or not, and GraphBitmapChanged is raised each time.
                    if (bitmap != null)
                    {
                        if (MainGraphBitmap != null)
                        {
                            // The previous copy is disposed before it is replaced, so only one
                            // copy is held at a time.
                            MainGraphBitmap.Dispose();
                        }
                        MainGraphBitmap = new Bitmap(bitmap);
                        if (GraphBitmapChanged != null)
                        {
                            GraphBitmapChanged(this, EventArgs.Empty);
                        }
                    }
                }

                // Repeat drawing as necessary
                if (drawCompleted)
                {
                    break;
                }

                // Only failed lock attempts reach here, because a pass that ran under the lock
                // breaks out above.
                tryCount++;
                if (tryCount < maxDrawCount)
                {
                    // There is no sleep after the last attempt, so the method returns as soon as
                    // the final try fails.
                    Thread.Sleep(200);    // Delay in milliseconds before retry
                }
            }

            return drawCompleted;
        }

        /// <summary>
        /// Returns whether a reposition is required when the bounds rectangle has changed
        /// </summary>
        /// <param name="bounds">New bounds rectangle</param>
        /// <returns>True when reposition is required, otherwise false</returns>
        private bool RepositionRequired(RectangleF bounds)
        {
            // Layout is needed when none has been done yet, when the bounds differ from the last
            // layout, when the graph has flagged a reposition, or when annotations are still
            // waiting to become visible. Example: same bounds, flag clear and nothing deferred
            // gives false; resizing the control by one pixel gives true.
            return !(!_positionRectangle.IsEmpty && _positionRectangle == bounds && !_mainGraph.RepositionRequired)
                || _mainGraph.AnyDeferredVisibleAnnotations();
        }

        private void DrawAnyCurveShading(Graphics graphics, RectangleF clipRectangle, RectangleF bounds, IGraphObjectsEnabled whatToDraw)
        {
            // Does nothing after Dispose, when the list and the helpers have been released.
            if (!AlreadyDisposed)       // Mouse messages can cause error after dispose
            {
                // If widget only drawn for shading, on quick initial tab changes after load, the widget may not be redrawn.
                // We therefore need to test whether it is safe to draw the widget.
                bool foundShading = false;
                // Only checks whether any ShadingDisplay is registered. The actual painting is
                // done by ShadingHandler for the whole graph, not per object.
                for (int i = _graphDisplayObjects.Count - 1; i >= 0; i--)
                {
                    if (_graphDisplayObjects[i] is ShadingDisplay)
                    {
                        foundShading = true;
                        break;
                    }
                }

                // Both conditions are needed: a registered shading display, and a parts set that
                // includes Shading.
                if (foundShading && whatToDraw.Enabled(DrawingPart.Shading))
                {
                    DrawShading(graphics, clipRectangle, bounds, whatToDraw);
                }
            }
        }

        /// <summary>
        /// Paints the background onto the graphics display object
        /// </summary>
        /// <param name="graphics">The display object</param>
        /// <param name="whatToDraw">Defines what parts of the graph are drawn</param>
        private void PaintBackgroundIfRequired(Graphics graphics, IGraphObjectsEnabled whatToDraw, bool forceDraw)
        {
            if (!AlreadyDisposed)
            {
                // With Background enabled, the whole graph rectangle is painted from the main
                // settings.
                if (whatToDraw.Enabled(DrawingPart.Background) && (!StopDraw || forceDraw))
                {
                    PaintEntireBackground(graphics, _mainGraph.ParentControl.GraphRectangle);
                    // In PlotAreaSeparate mode the plot rectangle is then painted with its own
                    // settings. The earlier call left it out through clipping, so the two fills do
                    // not overlap.
                    if (_mainGraph.BackgroundArea == BackgroundArea.PlotAreaSeparate && (!StopDraw || forceDraw))
                    {
                        PaintBackground(graphics, _graphCurvesDisplay.Location, _mainGraph.PlotBackgroundSettings);
                    }
                }
                else
                {
                    // Always do a paint on the actual drawing surface to make sure there is no garbage
                    if (whatToDraw.Enabled(DrawingPart.WhiteBackground))
                    {
                        // Passes without a background can still ask for a plain white fill, so
                        // that old pixels are covered.
                        graphics.FillRectangle(Brushes.White, _mainGraph.ParentControl.GraphRectangle);
                    }
                }
            }
        }

        /// <summary>
        /// First of two passes over the same list: transparent objects are drawn below the curves,
        /// and DrawOpaqueObjects draws the rest above them. Shading displays are skipped in both
        /// passes because DrawAnyCurveShading paints shading separately.
        /// </summary>
        private void DrawTransparentObjects(Graphics graphics, RectangleF clipRectangle, RectangleF bounds, IGraphObjectsEnabled whatToDraw, bool forceDraw)
        {
            if (!AlreadyDisposed)
            {
                // The stop test is part of the loop condition, so a stop request ends the pass
                // between two objects.
                for (int i = 0; i < _graphDisplayObjects.Count && (!StopDraw || forceDraw); i++)
                {
                    if (!(_graphDisplayObjects[i] is ShadingDisplay))
                    {
                        // An object is drawn only when its moving state matches what this pass
                        // draws; see RequiredMovingState.
                        if (_graphDisplayObjects[i].IsTransparent && RequiredMovingState(_graphDisplayObjects[i], whatToDraw))
                        {
                            _graphDisplayObjects[i].Draw(graphics, clipRectangle, bounds, whatToDraw, _mainGraph);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Second pass over the list, drawn after the curves. The filters are the same as for
        /// transparent objects, except that transparent objects are excluded here.
        /// </summary>
        private void DrawOpaqueObjects(Graphics graphics, RectangleF clipRectangle, RectangleF bounds, IGraphObjectsEnabled whatToDraw, bool forceDraw)
        {
            if (!AlreadyDisposed)
            {
                for (int i = 0; i < _graphDisplayObjects.Count && (!StopDraw || forceDraw); i++)
                {
                    if (!(_graphDisplayObjects[i] is ShadingDisplay))
                    {
                        if (!_graphDisplayObjects[i].IsTransparent && RequiredMovingState(_graphDisplayObjects[i], whatToDraw))
                        {
                            _graphDisplayObjects[i].Draw(graphics, clipRectangle, bounds, whatToDraw, _mainGraph);
                        }
                    }
                }
            }
        }

        private void DrawPanAnchor(Graphics graphics)
        {
            if (IsPanning)
            {
                // Draws the no-move cursor image centred on the anchor. For example, a 32×32
                // cursor image at (100, 80) is drawn in the square from (84, 64).
                Size cursorSize = Cursors.NoMove2D.Size;
                Cursors.NoMove2D.Draw(graphics, new Rectangle(_startPanPosition.X - cursorSize.Width / 2, _startPanPosition.Y - cursorSize.Height / 2,
                    cursorSize.Width, cursorSize.Height));
            }
        }

        private bool RequiredMovingState(GraphDisplayObject displayObject, IGraphObjectsEnabled whatToDraw)
        {
            CheckParameter.ForNull(whatToDraw, "whatToDraw");
            // When the parts set does not use the moving split, every object passes. Otherwise
            // moving objects are drawn only in passes with ObjectsMoving enabled, and still
            // objects only in passes without it, so the two groups can be painted separately.
            return (!whatToDraw.Enabled(DrawingPart.UseObjectsMoving)
                || (displayObject.IsMoving
                    ? whatToDraw.Enabled(DrawingPart.ObjectsMoving)
                    : !whatToDraw.Enabled(DrawingPart.ObjectsMoving)));
        }
        
        private void DrawShading(Graphics graphics, RectangleF clipRectangle, RectangleF bounds, IGraphObjectsEnabled whatToDraw)
        {
            if (!AlreadyDisposed)
            {
                // All shading is painted by the helper, which also gets the main graph and the
                // plot display.
                ShadingHandler.DrawShading(graphics, clipRectangle, bounds, whatToDraw, _mainGraph, _graphCurvesDisplay);
            }
        }

        private static void DrawStatusText(Graphics graphics, MainGraph mainGraph, string statusText)
        {
            CheckParameter.ForNull(mainGraph, "mainGraph");
            CheckParameter.ForNull(mainGraph.ParentControl, "mainGraph.ParentControl");
            CheckParameter.ForNull(graphics, "graphics");
            // The font is disposed when the text is done. Text wraps at the width of the graph
            // rectangle.
            using (Font legendTitleFont = FontSettings.GetDefaultFont(12f))
            {
                SizeF sizeOfText = graphics.MeasureString(statusText, legendTitleFont, mainGraph.ParentControl.GraphRectangle.Width);
                // The centring offsets are cast to int before halving, and the halving is integer
                // division. For example, a width of 500 and text width of 201.6 gives (int)298.4 =
                // 298, then 298 / 2 = 149 from the left edge.
                graphics.DrawString(statusText, legendTitleFont, Brushes.DarkSlateGray,
                    new PointF(mainGraph.ParentControl.GraphRectangle.Left + (int)(mainGraph.ParentControl.GraphRectangle.Width - sizeOfText.Width) / 2,
                    mainGraph.ParentControl.GraphRectangle.Top + (int)(mainGraph.ParentControl.GraphRectangle.Height - sizeOfText.Height) / 2));
            }
        }

        private void BorderCurvesArea(Graphics graphics, IGraphObjectsEnabled whatToDraw, bool forceDraw)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_mainGraph, "_mainGraph");
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");

                // Border lines are drawn only when the parts set draws axes, and only when the
                // first X axis line style is not None. The pen's colour, width and dash style come
                // from the background settings, not from any axis.
                if (AxisDefinition.GetDoDrawAxis(whatToDraw))
                {
                    if (_mainGraph.AxisX1.Line.Style != GraphLineStyle.None)
                    {
                        using (Pen axisLinePen = new Pen(_mainGraph.BackgroundSettings.AxisLineColor, _mainGraph.BackgroundSettings.AxisLineWidth))
                        {
                            axisLinePen.DashStyle = GraphLineStyleConverter.ToDashStyle(_mainGraph.BackgroundSettings.AxisLineStyle);

                            RectangleF borderRectangle = _graphCurvesDisplay.Location;
                            AxisLinesRequired axisLinesRequired;
                            if (_mainGraph.GraphLayout.BorderCurvesArea != CurvesBorderStyle.None)
                            {
                                // A border style (sunken, raised or plain) always uses the full
                                // rectangle. Otherwise the sides are chosen from where the axes
                                // sit.
                                axisLinesRequired = AxisLinesRequired.All;      // Border rectangle with sunken or raised effect with shadow, so always draw all 4 axes
                            }
                            else
                            {
                                axisLinesRequired = CheckAxisLinesRequired();
                            }

                            // All four sides are drawn as a rectangle or bevel. Any other
                            // combination, including None, goes to the partial drawing, which
                            // draws nothing for None.
                            if (axisLinesRequired == AxisLinesRequired.All)
                            {
                                DrawAllCurvesBorderLines(graphics, axisLinePen, borderRectangle);
                            }
                            else
                            {
                                DrawPartialCurvesBorderLines(graphics, axisLinePen, borderRectangle, axisLinesRequired);
                            }
                        }
                    }
                }

                // Draw shadow effect if required
                // To make drawing more predictable, the shadow should always be drawn before the foreground objects
                // are drawn.
                if (whatToDraw.Enabled(DrawingPart.Shadows) && (!StopDraw || forceDraw))
                {
                    // The shadow comes after the border and before any axis or object is drawn, so
                    // it always sits underneath them.
                    ShadowCurvesArea(graphics, whatToDraw);
                }
            }
        }

        /// <summary>
        /// Draws only the requested sides. Adjacent sides are joined into one polyline, so their
        /// shared corner is drawn as a joint. Example: Left|Bottom runs from the top of the left
        /// side down to the bottom-left corner, then across to the right end of the bottom side.
        /// Opposite sides with no side between them, such as Left with Right, are drawn as separate
        /// lines.
        /// </summary>
        private void DrawPartialCurvesBorderLines(Graphics graphics, Pen pen, RectangleF borderRectangle, AxisLinesRequired linesRequired)
        {
            CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");

            // Stays null when the chosen sides were drawn one by one with DrawLine, or when
            // nothing was requested.
            PointF[] lines = null;
            if ((linesRequired & AxisLinesRequired.Left) != 0)
            {
                if ((linesRequired & AxisLinesRequired.Bottom) != 0)
                {
                    if ((linesRequired & AxisLinesRequired.Right) != 0)
                    {
                        // Left, Bottom and Right form a U-shaped path that is open at the top.
                        lines = new PointF[] {
                            new PointF(borderRectangle.Left, _graphCurvesDisplay.Location.Top),
                            new PointF(borderRectangle.Left, borderRectangle.Bottom),
                            new PointF(borderRectangle.Right, borderRectangle.Bottom),
                            new PointF(borderRectangle.Right, _graphCurvesDisplay.Location.Top)};
                    }
                    else
                    {
                        if ((linesRequired & AxisLinesRequired.Top) != 0)
                        {
                            // Left, Top and Bottom form a path that is open on the right.
                            lines = new PointF[] {
                                new PointF(_graphCurvesDisplay.Location.Right, borderRectangle.Top),
                                new PointF(borderRectangle.Left, borderRectangle.Top),
                                new PointF(borderRectangle.Left, borderRectangle.Bottom),
                                new PointF(_graphCurvesDisplay.Location.Right, borderRectangle.Bottom)};
                        }
                        else
                        {
                            lines = new PointF[] {
                                new PointF(borderRectangle.Left, _graphCurvesDisplay.Location.Top),
                                new PointF(borderRectangle.Left, borderRectangle.Bottom),
                                new PointF(_graphCurvesDisplay.Location.Right, borderRectangle.Bottom)};
                        }
                    }
                }
                else
                {
                    if ((linesRequired & AxisLinesRequired.Top) != 0)
                    {
                        // Left and Top: the path starts at the right end of the top side and ends
                        // at the bottom of the left side.
                        lines = new PointF[] {
                            new PointF(_graphCurvesDisplay.Location.Right, borderRectangle.Top),
                            new PointF(borderRectangle.Left, borderRectangle.Top),
                            new PointF(borderRectangle.Left, _graphCurvesDisplay.Location.Bottom)};
                    }
                    else
                    {
                        // Left vertical line only
                        graphics.DrawLine(pen, borderRectangle.Left, _graphCurvesDisplay.Location.Top, borderRectangle.Left, _graphCurvesDisplay.Location.Bottom);
                        if ((linesRequired & AxisLinesRequired.Right) != 0)
                        {
                            graphics.DrawLine(pen, borderRectangle.Right, _graphCurvesDisplay.Location.Bottom, borderRectangle.Right, _graphCurvesDisplay.Location.Top);
                        }
                    }
                }
            }
            else
            {
                if ((linesRequired & AxisLinesRequired.Bottom) != 0)
                {
                    if ((linesRequired & AxisLinesRequired.Right) != 0)
                    {
                        // Bottom and Right: the path starts at the left end of the bottom side and
                        // ends at the top of the right side.
                        lines = new PointF[] {
                            new PointF(_graphCurvesDisplay.Location.Left, borderRectangle.Bottom),
                            new PointF(borderRectangle.Right, borderRectangle.Bottom),
                            new PointF(borderRectangle.Right, _graphCurvesDisplay.Location.Top)};
                    }
                    else
                    {
                        // Bottom horizontal line only
                        graphics.DrawLine(pen, _graphCurvesDisplay.Location.Left, borderRectangle.Bottom, _graphCurvesDisplay.Location.Right, borderRectangle.Bottom);
                        if ((linesRequired & AxisLinesRequired.Top) != 0)
                        {
                            graphics.DrawLine(pen, _graphCurvesDisplay.Location.Left, borderRectangle.Top, _graphCurvesDisplay.Location.Right, borderRectangle.Top);
                        }
                    }
                }
                else
                {
                    if ((linesRequired & AxisLinesRequired.Right) != 0)
                    {
                        if ((linesRequired & AxisLinesRequired.Top) != 0)
                        {
                            // Right and Top: the path starts at the bottom of the right side and
                            // ends at the left end of the top side.
                            lines = new PointF[] {
                                new PointF(borderRectangle.Right, _graphCurvesDisplay.Location.Bottom),
                                new PointF(borderRectangle.Right, borderRectangle.Top),
                                new PointF(_graphCurvesDisplay.Location.Left, borderRectangle.Top)};
                        }
                        else
                        {
                            // Right vertical line only
                            graphics.DrawLine(pen, borderRectangle.Right, _graphCurvesDisplay.Location.Bottom, borderRectangle.Right, _graphCurvesDisplay.Location.Top);
                        }
                    }
                    else
                    {
                        if ((linesRequired & AxisLinesRequired.Top) != 0)
                        {
                            // Top horizontal line only
                            graphics.DrawLine(pen, _graphCurvesDisplay.Location.Left, borderRectangle.Top, _graphCurvesDisplay.Location.Right, borderRectangle.Top);
                        }
                    }
                }
            }

            // One DrawLines call per path keeps the dash pattern continuous around the corners.
            if (lines != null)
            {
                graphics.DrawLines(pen, lines);
            }
        }

        private void DrawAllCurvesBorderLines(Graphics graphics, Pen pen, RectangleF borderRectangle)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_mainGraph, "_mainGraph");
                // The configured axis line width decides how far the border moves outwards from
                // the plot rectangle.
                int width = _mainGraph.BackgroundSettings.AxisLineWidth;

                if (_mainGraph.GraphLayout.BorderCurvesArea == CurvesBorderStyle.Sunken)
                {
                    // Sunken and Raised grow the rectangle by the full line width on each side and
                    // fill a bevel. The two styles only swap the light and dark system brushes.
                    borderRectangle.Inflate(width, width);
                    DrawBevelledBorder(graphics, borderRectangle, SystemBrushes.ButtonShadow, SystemBrushes.ButtonHighlight);
                }
                else if (_mainGraph.GraphLayout.BorderCurvesArea == CurvesBorderStyle.Raised)
                {
                    borderRectangle.Inflate(width, width);
                    DrawBevelledBorder(graphics, borderRectangle, SystemBrushes.ButtonHighlight, SystemBrushes.ButtonShadow);
                }
                else
                {
                    // The plain border moves out by half the width, truncated. A width of 3 gives
                    // Truncate(1.5) = 1, and a width of 1 gives 0, so a thin line sits on the plot
                    // edge.
                    int sizeToInflate = (int)Math.Truncate(width / 2.0);
                    borderRectangle.Inflate(sizeToInflate, sizeToInflate);
                    graphics.DrawRectangle(pen, borderRectangle.Left, borderRectangle.Top, borderRectangle.Width, borderRectangle.Height);
                }
            }
        }

        private void DrawBevelledBorder(Graphics graphics, RectangleF borderRectangle, Brush topLeftBrush, Brush bottomRightBrush)
        {
            CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
            // First polygon: the left and top band between the grown rectangle and the plot
            // rectangle. It meets the second band in diagonals at the bottom-left and top-right
            // corners.
            PointF[] lines = new PointF[] {
                            new PointF(borderRectangle.Left,                         borderRectangle.Bottom),
                            new PointF(borderRectangle.Left,                         borderRectangle.Top),
                            new PointF(borderRectangle.Right,                        borderRectangle.Top),
                            new PointF(_graphCurvesDisplay.Location.Right,   _graphCurvesDisplay.Location.Top),
                            new PointF(_graphCurvesDisplay.Location.Left,    _graphCurvesDisplay.Location.Top),
                            new PointF(_graphCurvesDisplay.Location.Left,    _graphCurvesDisplay.Location.Bottom)};

            graphics.FillPolygon(topLeftBrush, lines);

            // Second polygon: the bottom and right band, traced from the outer bottom-left corner
            // round to the outer bottom-right corner.
            lines = new PointF[] {
                            new PointF(borderRectangle.Left,                         borderRectangle.Bottom),
                            new PointF(_graphCurvesDisplay.Location.Left,    _graphCurvesDisplay.Location.Bottom),
                            new PointF(_graphCurvesDisplay.Location.Right,   _graphCurvesDisplay.Location.Bottom),
                            new PointF(_graphCurvesDisplay.Location.Right,   _graphCurvesDisplay.Location.Top),
                            new PointF(borderRectangle.Right,                borderRectangle.Top),
                            new PointF(borderRectangle.Right,                borderRectangle.Bottom)};

            graphics.FillPolygon(bottomRightBrush, lines);
        }

        private AxisLinesRequired CheckAxisLinesRequired()
        {
            // Stays None after Dispose, or when no axis qualifies. In that case the partial
            // drawing draws nothing.
            AxisLinesRequired axisLinesRequired = AxisLinesRequired.None;
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_mainGraph, "_mainGraph");

                // Find which lines are required on X axes
                foreach (AxisDefinition axis in _mainGraph.AxesX)
                {
                    // Axes that are not fully defined, and axes whose line is drawn at a data
                    // value, add no border side.
                    if (axis.IsFullyDefined && !axis.AxisDisplayLineAtValue)
                    {
                        // && binds tighter than ||, so each test reads as two alternative position
                        // and line pairs. For an X axis, Outer with BottomOrLeft, or Inner with
                        // TopOrRight, marks the Top side.
                        if (axis.AxisPosition == AxisPosition.Outer && axis.LinePosition == AxisLinePosition.BottomOrLeft
                            || axis.AxisPosition == AxisPosition.Inner && axis.LinePosition == AxisLinePosition.TopOrRight)
                        {
                            axisLinesRequired |= AxisLinesRequired.Top;
                        }
                        // The opposite X pairings, Outer with TopOrRight or Inner with
                        // BottomOrLeft, mark the Bottom side.
                        if (axis.AxisPosition == AxisPosition.Outer && axis.LinePosition == AxisLinePosition.TopOrRight
                            || axis.AxisPosition == AxisPosition.Inner && axis.LinePosition == AxisLinePosition.BottomOrLeft)
                        {
                            axisLinesRequired |= AxisLinesRequired.Bottom;
                        }
                    }
                }

                // Find which lines are required on Y axes
                foreach (AxisDefinition axis in _mainGraph.AxesY)
                {
                    if (axis.IsFullyDefined && !axis.AxisDisplayLineAtValue)
                    {
                        // For a Y axis, Outer with TopOrRight, or Inner with BottomOrLeft, marks
                        // the Left side.
                        if (axis.AxisPosition == AxisPosition.Outer && axis.LinePosition == AxisLinePosition.TopOrRight
                            || axis.AxisPosition == AxisPosition.Inner && axis.LinePosition == AxisLinePosition.BottomOrLeft)
                        {
                            axisLinesRequired |= AxisLinesRequired.Left;
                        }
                        // The remaining Y pairings, Outer with BottomOrLeft or Inner with
                        // TopOrRight, mark the Right side.
                        if (axis.AxisPosition == AxisPosition.Outer && axis.LinePosition == AxisLinePosition.BottomOrLeft
                            || axis.AxisPosition == AxisPosition.Inner && axis.LinePosition == AxisLinePosition.TopOrRight)
                        {
                            axisLinesRequired |= AxisLinesRequired.Right;
                        }
                    }
                }
            }
            return axisLinesRequired;
        }

        private void ShadowCurvesArea(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            if (!AlreadyDisposed)
            {   // After dispose, this can cause errors on mouse messages
                CheckParameter.ForNull(_mainGraph, "_mainGraph");
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                // A shadow needs a border style, a shadow style, and a pass that draws axes.
                if (_mainGraph.GraphLayout.BorderCurvesArea != CurvesBorderStyle.None
                    && _mainGraph.GraphLayout.ShadowStyle != ShadowStyle.None 
                    && AxisDefinition.GetDoDrawAxis(whatToDraw))    // Keep this condition here so only drawn when axis is drawn!
                {
                    if (_mainGraph.AxisX1.Line.Style != GraphLineStyle.None)        // Don't draw the border if axes lines are not drawn
                    {
                        RectangleF curvesRectangle = _graphCurvesDisplay.Location;
                        // Wide lines grow the shadowed rectangle by width minus one. Width 3 grows
                        // each side by 2, so the shadow starts beyond the border; width 1 leaves
                        // the plot rectangle unchanged.
                        if (MainGraph.BackgroundSettings.AxisLineWidth > 1)
                        {
                            curvesRectangle.Inflate(MainGraph.BackgroundSettings.AxisLineWidth - 1, MainGraph.BackgroundSettings.AxisLineWidth - 1);
                        }
                        // FontRatio comes from the base class and is passed so the border helper
                        // can scale the shadow.
                        Border.DrawShadow(graphics, curvesRectangle, _mainGraph.GraphLayout.ShadowColor, _mainGraph.GraphLayout.ShadowStyle, _mainGraph.GraphLayout.ShadowWidth, 
                            _mainGraph.GraphLayout.ShadowTransparency, FontRatio);
                    }
                }
            }
       }

        /// <summary>
        /// Use this method when you want to draw to another Graphics provider besides the default
        /// background.
        /// </summary>
        /// <param name="graphics">Graphics provider to paint onto</param>
        /// <param name="graphRectangle">Rectangle to paint</param>
        public bool PaintEntireBackground(Graphics graphics, RectangleF graphRectangle)
        {
            if (!AlreadyDisposed)
            {   // Mouse messages can cause ArgumentException errors after dispose
                // A rectangle without area paints nothing and returns false, as does a disposed
                // display.
                if (graphRectangle.Width > 0 && graphRectangle.Height > 0)
                {
                    CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                    // The graphics state is saved and restored, so the clip exclusion below never
                    // affects later painting on the same Graphics.
                    GraphicsState state = graphics.Save();
                    try
                    {
                        if (_mainGraph.BackgroundArea == BackgroundArea.PlotAreaSeparate)
                        {
                            // Graphics.Clip returns a copy of the clip region, so the changed
                            // region is assigned back to apply it to the graphics object.
                            using (Region clip = graphics.Clip)
                            {
                                // In separate mode the plot rectangle is cut out of the clip, and
                                // the plot background is painted there on its own afterwards.
                                clip.Exclude(_graphCurvesDisplay.Location);
                                graphics.Clip = clip;
                            }
                        }
                        PaintBackground(graphics, graphRectangle, _mainGraph.MainBackgroundSettings);
                    }
                    finally
                    {
                        graphics.Restore(state);
                    }
                    return true;
                }
            }
            return false;
        }

        public void PaintBackground(Graphics graphics, RectangleF rectangle, BackgroundSettings backgroundSettings)
        {
            // Rectangles with no area are skipped. A style not listed in the switch paints
            // nothing.
            if (rectangle.Width > 0 && rectangle.Height > 0)
            {
                switch (backgroundSettings.BackgroundStyle)
                {
                    case BackgroundStyle.None:
                        // Style None still paints the system window colour, so no old pixels
                        // remain.
                        PaintSolidBackground(graphics, rectangle, SystemColors.Window);
                        break;
                    case BackgroundStyle.Solid:
                        PaintSolidBackground(graphics, rectangle, backgroundSettings.ColorToPaint1);
                        break;
                    case BackgroundStyle.Gradient:
                        PaintGradientBackground(graphics, rectangle, backgroundSettings);
                        break;
                    case BackgroundStyle.Image:
                        PaintImageBackground(graphics, rectangle, backgroundSettings);
                        break;
                }
            }
        }

        public static void PaintSolidBackground(Graphics graphics, RectangleF rectangle, Color color)
        {
            RectangleF extendedRectangle = rectangle;
            // Width and height grow by 1, so the fill also covers the right and bottom edge rows.
            // A rectangle of 0,0,100,50 is filled as 101×51.
            extendedRectangle.Width += 1f;
            extendedRectangle.Height += 1f;
            using (Brush brush = new SolidBrush(color))
            {
                graphics.FillRectangle(brush, extendedRectangle);
            }
        }

        public void PaintGradientBackground(Graphics graphics, RectangleF rectangle, BackgroundSettings backgroundSettings)
        {
            RectangleF extendedRectangle = rectangle;
            // The same one-pixel growth as the solid fill. A gradient style not listed in the
            // switch paints nothing.
            extendedRectangle.Width += 1f;
            extendedRectangle.Height += 1f;
            switch (backgroundSettings.GradientStyle)
            {
                case GradientStyle.Linear:
                    PaintLinearGradientBackground(graphics, extendedRectangle, backgroundSettings);
                    break;
                case GradientStyle.Radial:
                    PaintRadialGradientBackground(graphics, extendedRectangle, backgroundSettings);
                    break;
                case GradientStyle.Rectangular:
                    PaintRectangularGradientBackground(graphics, extendedRectangle, backgroundSettings);
                    break;
            }
        }

        private void PaintLinearGradientBackground(Graphics graphics, RectangleF extendedRectangle, BackgroundSettings backgroundSettings)
        {
            // The gradient runs from ColorToPaint1 to ColorToPaint2 at the configured angle across
            // the grown rectangle.
            using (Brush brush = new LinearGradientBrush(extendedRectangle, backgroundSettings.ColorToPaint1, backgroundSettings.ColorToPaint2, (float)backgroundSettings.GradientAngle))
            {
                graphics.FillRectangle(brush, extendedRectangle);
            }
        }

        private void PaintRadialGradientBackground(Graphics graphics, RectangleF extendedRectangle, BackgroundSettings backgroundSettings)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                // The radius is the rectangle's diagonal, so a circle centred on any corner, or on
                // the middle, covers the whole rectangle. Example: a grown rectangle of 300×400
                // gives radius 500 and diameter 1000.
                float radius = (float)Math.Sqrt((double)(extendedRectangle.Width * extendedRectangle.Width + extendedRectangle.Height * extendedRectangle.Height));
                float diameter = 2 * radius;
                switch ((NonLinearGradientDirection)backgroundSettings.GradientDirection)
                {
                    case NonLinearGradientDirection.BottomLeft:
                        path.AddEllipse(extendedRectangle.Left - radius, extendedRectangle.Bottom - radius, diameter, diameter);
                        break;
                    case NonLinearGradientDirection.BottomRight:
                        path.AddEllipse(extendedRectangle.Right - radius, extendedRectangle.Bottom - radius, diameter, diameter);
                        break;
                    case NonLinearGradientDirection.TopLeft:
                        path.AddEllipse(extendedRectangle.Left - radius, extendedRectangle.Top - radius, diameter, diameter);
                        break;
                    case NonLinearGradientDirection.TopRight:
                        path.AddEllipse(extendedRectangle.Right - radius, extendedRectangle.Top - radius, diameter, diameter);
                        break;
                    // Directions other than the four corners centre the circle on the middle of
                    // the rectangle.
                    default:
                        path.AddEllipse(extendedRectangle.Left + (extendedRectangle.Width / 2.0f) - radius,
                                        extendedRectangle.Top + (extendedRectangle.Height / 2.0f) - radius, diameter, diameter);
                        break;
                }

                using (PathGradientBrush brush = new PathGradientBrush(path))
                {
                    // The colour runs from ColorToPaint1 at the centre to ColorToPaint2 at the
                    // circle's edge. Only the rectangle itself is filled.
                    brush.CenterColor = backgroundSettings.ColorToPaint1;
                    brush.SurroundColors = new Color[] { backgroundSettings.ColorToPaint2 };
                    brush.WrapMode = WrapMode.Tile;
                    graphics.FillRectangle(brush, extendedRectangle);
                }
            }
        }

        public void PaintRectangularGradientBackground(Graphics graphics, RectangleF extendedRectangle, BackgroundSettings backgroundSettings)
        {
            PointF[] corners = new PointF[] {
                extendedRectangle.Location,
                new PointF(extendedRectangle.Right, extendedRectangle.Top),
                new PointF(extendedRectangle.Right, extendedRectangle.Bottom),
                new PointF(extendedRectangle.Left,  extendedRectangle.Bottom)};

            // The path brush follows the rectangle's four corners, so the gradient runs from the
            // centre colour out to the edges.
            using (PathGradientBrush brush = new PathGradientBrush(corners))
            {
                brush.CenterColor = backgroundSettings.Color1;
                brush.SurroundColors = new Color[] { backgroundSettings.Color2 };
                brush.WrapMode = WrapMode.Tile;
                // Corner directions move the brush's centre to that corner. Any other direction
                // keeps the brush's default centre, the middle of the rectangle.
                switch ((NonLinearGradientDirection)backgroundSettings.GradientDirection)
                {
                    case NonLinearGradientDirection.BottomLeft:
                        brush.CenterPoint = new PointF(extendedRectangle.Left, extendedRectangle.Bottom);
                        break;
                    case NonLinearGradientDirection.BottomRight:
                        brush.CenterPoint = new PointF(extendedRectangle.Right, extendedRectangle.Bottom);
                        break;
                    case NonLinearGradientDirection.TopLeft:
                        brush.CenterPoint = new PointF(extendedRectangle.Left, extendedRectangle.Top);
                        break;
                    case NonLinearGradientDirection.TopRight:
                        brush.CenterPoint = new PointF(extendedRectangle.Right, extendedRectangle.Top);
                        break;
                }
                graphics.FillRectangle(brush, extendedRectangle);
            }
        }

        public void PaintImageBackground(Graphics graphics, RectangleF rectangle, BackgroundSettings backgroundSettings)
        {
            RectangleF extendedRectangle = rectangle;
            extendedRectangle.Width += 1f;
            extendedRectangle.Height += 1f;
            Bitmap bitmap = backgroundSettings.Bitmap;
            // Without an image nothing is painted, and the area keeps whatever was there before.
            if (bitmap != null)
            {
                switch (backgroundSettings.ImageFillStyle)
                {
                    case ImageFillStyle.Tile:
                        using (TextureBrush brush = new TextureBrush(bitmap))
                        {
                            brush.WrapMode = WrapMode.Tile;
                            // Tile repeats the image across the rectangle.
                            graphics.FillRectangle(brush, rectangle);
                        }
                        break;
                    case ImageFillStyle.Stretch:
                        // Stretch scales the whole image to the rectangle, whatever its aspect
                        // ratio.
                        graphics.DrawImage(bitmap, rectangle);
                        break;
                    case ImageFillStyle.Once:
                        GraphicsState sourceAndDestinationState = graphics.Save();
                        try
                        {
                            // Once draws the image at its own pixel size from the top-left corner,
                            // cut to the area. Example: a 200×100 image in a 150×300 area draws
                            // its left 150×100 part.
                            float width = Math.Min((float)bitmap.Width, rectangle.Width);
                            float height = Math.Min((float)bitmap.Height, rectangle.Height);
                            RectangleF sourceRectangle = new RectangleF(0, 0, width, height);
                            RectangleF destinationRectangle = new RectangleF(rectangle.Location, new SizeF(width, height));
                            graphics.DrawImage(bitmap, destinationRectangle, sourceRectangle, GraphicsUnit.Pixel);
                        }
                        finally
                        {
                            graphics.Restore(sourceAndDestinationState);
                        }
                        break;
                    case ImageFillStyle.OnceCenter:
                        GraphicsState sourceAndDestinationStateCenter = graphics.Save();
                        try
                        {
                            float width = Math.Min((float)bitmap.Width, rectangle.Width);
                            float height = Math.Min((float)bitmap.Height, rectangle.Height);
                            RectangleF sourceRectangle = new RectangleF(0, 0, width, height);
                            // OnceCenter centres the image when it is smaller than the area in
                            // either direction. Example: a 100×50 image in a 300×200 area is
                            // placed at left + 100 and top + 75.
                            if (width < rectangle.Width || height < rectangle.Height)
                            {
                                RectangleF destinationRectangle = new RectangleF(new PointF(rectangle.Left + (rectangle.Width - bitmap.Width) / 2, rectangle.Top + (rectangle.Height - bitmap.Height) / 2), new SizeF(width, height));
                                graphics.DrawImage(bitmap, destinationRectangle, sourceRectangle, GraphicsUnit.Pixel);
                            }
                            else
                            {
                                // An image at least as large as the area in both directions is
                                // drawn from the top-left corner and cut to the area, like Once.
                                RectangleF destinationRectangle = new RectangleF(rectangle.Location, new SizeF(width, height));
                                graphics.DrawImage(bitmap, destinationRectangle, sourceRectangle, GraphicsUnit.Pixel);
                            }
                        }
                        finally
                        {
                            graphics.Restore(sourceAndDestinationStateCenter);
                        }
                        break;
                }
            }
        }

        #endregion
        #region Method to get required size

        /// <summary>
        /// Returns the size of the object in the graph coordinate system
        /// </summary>
        /// <param name="graphics">The graphics object to measure with</param>
        /// <param name="whatToDraw">Determines what parts of the graph will be drawn</param>
        /// <returns>Required size</returns>
        public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            return SizeF.Empty;     // Never used in reality
        }

        #endregion

        public override void CacheTextFromUiThread(Graphics graphics, GraphObjectsEnabled whatToDraw)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphDisplayObjects, "_graphDisplayObjects");
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                try
                {
                    // While CacheingText is set, data-reload matrices are gathered in
                    // DataReloadedMatrices. It starts empty so that only matrices from this pass
                    // are handled.
                    MainGraph.CacheingText = true;
                    MainGraph.DataReloadedMatrices.Clear();
                    foreach (GraphDisplayObject displayObject in _graphDisplayObjects)
                    {
                        bool processObject = true;
                        GraphBaseObject graphObject = displayObject.Definition;
                        if (graphObject != null)
                        {
                            // An object that needs resizing is resized instead of cached, since
                            // the resize forces a new cache anyway.
                            if (graphObject.RequiresResize)
                            {
                                MainGraph.ResizeObject(graphObject);
                                processObject = false;  // No need to cache now, since resize will force a new cache
                            }
                        }
                        if (processObject)
                        {
                            displayObject.CacheTextFromUiThread(graphics, whatToDraw);
                        }
                    }
                }
                finally
                {
                    // In the finally block the flag is cleared first. Each gathered matrix then
                    // gets OnDataReloaded once, and the list is emptied, even if caching threw.
                    MainGraph.CacheingText = false;
                    if (MainGraph.DataReloadedMatrices.Count > 0)
                    {
                        foreach (GraphResultsMatrix graphResultsMatrix in MainGraph.DataReloadedMatrices)
                        {
                            MainGraph.OnDataReloaded(graphResultsMatrix);
                        }
                        MainGraph.DataReloadedMatrices.Clear();
                    }
                }
                
                // The plot display caches its text last, after every registered object.
                _graphCurvesDisplay.CacheTextFromUiThread(graphics, whatToDraw);
            }
        }

        public void PositionObjects(Graphics graphics, RectangleF bounds, IGraphObjectsEnabled whatToDraw)
        {
            if (!AlreadyDisposed)
            {
                // The previous value is restored in the finally block, so a nested call keeps the
                // outer state.
                bool oldPositioningObjects = PositioningObjects;
                try
                {
                    PositioningObjects = true;
                    CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                    // Layout runs under the graph key, so the positions set here are not changed
                    // halfway by another thread holding the same key.
                    lock (_mainGraph.Key)
                    {
                        // Space for scroll bars is taken off first. No plot rectangle exists yet,
                        // so an empty one is passed.
                        RectangleF reducedBounds = _mainGraph.RemoveScrollBarsFromBounds(bounds, RectangleF.Empty, whatToDraw);

                        // First handle the main axes since their width or height may be required even though they will finally be adjusted later
                        reducedBounds = _mainGraph.PositionDockedObject(_mainGraph.Header as GraphBaseObject, graphics, reducedBounds, whatToDraw, false);

                        // The same list, holding only the header, is passed to every later docking
                        // call.
                        List<GraphBaseObject> headers = new List<GraphBaseObject>() { _mainGraph.Header as GraphBaseObject };
                        
                        // Saved after only the header is docked. This is the area that object
                        // moves and LimitObjectWithinClientExcludingFixed later work within.
                        DockingBounds = reducedBounds;

                        // Increase the left and right by the required amount
                        reducedBounds = _mainGraph.PositionDockedObjects(graphics, reducedBounds, whatToDraw, false, headers);

                        // Now adjust all axes to new width and height
                        RectangleF curvesRectangle = _mainGraph.PositionAxes(graphics, reducedBounds, whatToDraw);

                        // Reposition scroll bars if required
                        if (!_mainGraph.CheckScrollBars(curvesRectangle, whatToDraw))
                        {
                            // Reduce bounds by scroll bars if required
                            reducedBounds = _mainGraph.RemoveScrollBarsFromBounds(bounds, curvesRectangle, whatToDraw);

                            // Runs only when CheckScrollBars returned false. Docking and axis
                            // fitting are then repeated against bounds reduced using the plot
                            // rectangle just found.
                            reducedBounds = _mainGraph.PositionDockedObjects(graphics, reducedBounds, whatToDraw, false, headers);

                            // Now adjust all axes to new width and height
                            curvesRectangle = _mainGraph.PositionAxes(graphics, reducedBounds, whatToDraw);
                        }

                        // From here on GraphRectangle returns the new plot rectangle, which the
                        // later steps use.
                        _graphCurvesDisplay.Location = curvesRectangle;

                        // We finally have a curvesRectangle, so make the annotations visible if possible
                        if (whatToDraw.Enabled(DrawingPart.MakeDeferredAnnotationsVisible))
                        {
                            // Annotations that were waiting for a plot rectangle become visible,
                            // but only in passes with MakeDeferredAnnotationsVisible enabled.
                            _mainGraph.MakeDeferredAnnotationsVisible();
                        }

                        // Then handle all positioning that relies upon the curves rectangle after everything is accomodated
                        _mainGraph.PositionDockedObjects(graphics, _graphCurvesDisplay.Location, whatToDraw, true, headers);

                        // Undocked objects are placed against the full bounds, not the reduced
                        // ones.
                        _mainGraph.PositionUndockedObjects(graphics, bounds, whatToDraw);
                        // Scroll bars are placed last, around the final plot rectangle.
                        _mainGraph.PositionScrollBars(GraphRectangle, whatToDraw);
                    }
                }
                finally
                {
                    PositioningObjects = oldPositioningObjects;
                }
            }
        }

        public DockingHandler PositionDockedObjectsUpTo(GraphBaseObject graphObject)
        {
            MainGraph mainGraph = _mainGraph;
            // Measuring needs a Graphics, so one is created from the parent control for this call.
            Graphics graphics = _mainGraph.ParentControl.CreateGraphics();
            RectangleF dockedBounds = DockingBounds;
            // Docking is redone from the saved DockingBounds with a default parts set, without
            // moving fixed objects, and it stops at the given object. The result is whatever the
            // main graph returns.
            GraphObjectsEnabled whatToDraw = new GraphObjectsEnabled();
            bool repositionFixedObjects = false;
            List<GraphBaseObject> headers = new List<GraphBaseObject>() { _mainGraph.Header as GraphBaseObject };
            return mainGraph.PositionDockedObjectsUpTo(graphics, dockedBounds, whatToDraw, repositionFixedObjects, headers, graphObject);
        }

        public void ForceReposition(ForceUpdate forceUpdate)
        {
            if (!AlreadyDisposed)   // Mouse messages can cause error after dispose
            {
                // Emptying the rectangle makes RepositionRequired true on the next Draw, whatever
                // the bounds are.
                _positionRectangle = Rectangle.Empty;
                _mainGraph.Invalidate(forceUpdate);
            }
        }

        public void ForceRepositionNoInvalidate()
        {
            // Same as ForceReposition, but no repaint is requested, so the layout happens only on
            // the next Draw.
            _positionRectangle = Rectangle.Empty;
        }

        /// <summary>
        /// Adjusts the plot rectangle and axes in place after a docked object moves, instead of
        /// running a full layout.
        /// </summary>
        public void RepositionCurvesAndAxesAfterDock(float actualMoveX, float actualMoveY, GraphBaseObject objectBeingMoved)
        {
            float left = _graphCurvesDisplay.Location.Left;
            float width = _graphCurvesDisplay.Location.Width;
            float top = _graphCurvesDisplay.Location.Top;
            float height = _graphCurvesDisplay.Location.Height;

            // A left-docked object that grows by dx moves the plot's left edge by dx and makes it
            // dx narrower. Y1, Y3 and X1 shift right, and X1 narrows. Example: dx = 10 gives plot
            // left + 10 and width − 10.
            if (objectBeingMoved.IsDockedLeft)
            {
                left += actualMoveX;
                width -= actualMoveX;

                MoveAxisInX(_mainGraph.AxisY1, actualMoveX);
                MoveAxisInX(_mainGraph.AxisY3, actualMoveX);
                MoveAxisInX(_mainGraph.AxisX1, actualMoveX);
                ChangeAxisWidth(MainGraph.AxisX1, -actualMoveX);
            }
            else if (objectBeingMoved.IsDockedRight)
            {
                // A right-docked object only narrows the plot. Y2 and Y4 move left by dx, and X1
                // narrows by the same amount.
                width -= actualMoveX;

                MoveAxisInX(_mainGraph.AxisY2, -actualMoveX);
                MoveAxisInX(_mainGraph.AxisY4, -actualMoveX);
                ChangeAxisWidth(MainGraph.AxisX1, -actualMoveX);
            }
            // Vertical docking is handled independently of horizontal docking, so an object docked
            // on two sides adjusts both directions.
            if (objectBeingMoved.IsDockedTop)
            {
                top += actualMoveY;
                height -= actualMoveY;

                // A top move pushes the plot top down by dy. Every Y axis moves down by dy and
                // becomes dy shorter.
                ChangeAllYAxisHeight(-actualMoveY, actualMoveY);
            }
            else if (objectBeingMoved.IsDockedBottom)
            {
                height -= actualMoveY;

                // A bottom move only shortens the plot. X1 moves up by dy, and every Y axis
                // becomes dy shorter without moving.
                MoveAxisInY(_mainGraph.AxisX1, -actualMoveY);
                ChangeAllYAxisHeight(-actualMoveY, 0);
            }

            _graphCurvesDisplay.Location = new RectangleF(left, top, width, height);

            // Forces an update so the moved axes and plot are painted straight away.
            _mainGraph.Invalidate(ForceUpdate.Yes);
        }

        private void MoveAxisInX(AxisDefinition axis, float actualMoveX)
        {
            // Hidden axes are left alone. Both the display rectangle and the axis's logical
            // location are updated, the second through ClientToLogical, so the two stay in step.
            if (axis.Visible)
            {
                RectangleF displayLocation = axis.DisplayObject.Location;
                displayLocation.Offset(new PointF(actualMoveX, 0f));
                axis.DisplayObject.Location = displayLocation;
                axis.Location = _mainGraph.ClientToLogical(displayLocation);
            }
        }

        private void MoveAxisInY(AxisDefinition axis, float actualMoveY)
        {
            if (axis.Visible)
            {
                // Same as MoveAxisInX, but along Y.
                RectangleF displayLocation = axis.DisplayObject.Location;
                displayLocation.Offset(new PointF(0f, actualMoveY));
                axis.DisplayObject.Location = displayLocation;
                axis.Location = _mainGraph.ClientToLogical(displayLocation);
            }
        }

        private void ChangeAxisWidth(AxisDefinition axis, float actualMoveX)
        {
            if (axis.Visible)
            {
                RectangleF displayLocation = axis.DisplayObject.Location;
                // Changes only the width; a negative value narrows the axis.
                displayLocation.Width += actualMoveX;
                axis.DisplayObject.Location = displayLocation;
                axis.Location = _mainGraph.ClientToLogical(displayLocation);
            }
        }

        private void ChangeAllYAxisHeight(float heightChange, float yChange)
        {
            foreach (AxisDefinition axis in _mainGraph.AxesY)
            {
                if (axis.Visible)
                {
                    // A top move shifts each axis down by yChange and changes its height by
                    // heightChange. A bottom move passes a yChange of 0.
                    RectangleF displayLocation = axis.DisplayObject.Location;
                    displayLocation.Y += yChange;
                    displayLocation.Height += heightChange;
                    axis.DisplayObject.Location = displayLocation;
                    axis.Location = _mainGraph.ClientToLogical(displayLocation);
                }
            }
        }

        public GraphDisplayObject FindObjectAt(Point point)
        {
            if (!AlreadyDisposed)   // Mouse messages can cause errors after dispose
            {
                CheckParameter.ForNull(_graphDisplayObjects, "_graphDisplayObjects");
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                CheckParameter.ForNull(_overallGraphObject, "_overallGraphObject");

                // Registered objects are scanned in list order, so where two overlap, the one
                // added first wins. FindObjectAt2 scans the other way round.
                foreach (GraphDisplayObject displayObject in _graphDisplayObjects)
                {
                    if (displayObject != null)
                    {
                        if (displayObject.Visible)
                        {
                            // Contains is called with zero tolerance, so only points on or inside
                            // the object count.
                            if (displayObject.Contains(point, _mainGraph, 0f))
                            {
                                return displayObject;
                            }
                        }
                    }
                }

                // Y axes are checked before X axes, then the plot area.
                foreach (AxisDefinition axis in _mainGraph.AxesY)
                {
                    if (axis.Visible)
                    {
                        if (axis.DisplayObject.Contains(point, _mainGraph, 0f))
                        {
                            return axis.DisplayObject;
                        }
                    }
                }

                foreach (AxisDefinition axis in _mainGraph.AxesX)
                {
                    if (axis.Visible)
                    {
                        if (axis.DisplayObject.Contains(point, _mainGraph, 0f))
                        {
                            return axis.DisplayObject;
                        }
                    }
                }

                if (_graphCurvesDisplay.Contains(point, _mainGraph, 0f))
                {
                    return _graphCurvesDisplay;
                }

                // When nothing else is hit, the background object's display is returned, and null
                // is returned only after Dispose.
                return _overallGraphObject.DisplayObject;
            }
            return null;
        }

        public HitTestResult FindObjectAt2(Point point)
        {
            if (!AlreadyDisposed)   // Mouse messages can cause errors after dispose
            {
                CheckParameter.ForNull(_graphDisplayObjects, "_graphDisplayObjects");
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");

                // Scans from the end, so the object painted last, the topmost one, wins. Each
                // object's TestMouseOver gets the current sizing action, and a hit is a result
                // with a display object.
                for (int i = _graphDisplayObjects.Count - 1; i >= 0; i--)
                {
                    GraphDisplayObject displayObject = _graphDisplayObjects[i];
                    if (displayObject != null)
                    {
                        if (displayObject.Visible)
                        {
                            HitTestResult hitTestResult = displayObject.TestMouseOver(point, _mainGraph, _sizingAction);
                            if (hitTestResult.DisplayObject != null)
                            {
                                return hitTestResult;
                            }
                        }
                    }
                }

                // Then Y axes, X axes and the plot area, in the same priority order as
                // FindObjectAt.
                foreach (AxisDefinition axis in _mainGraph.AxesY)
                {
                    if (axis.Visible)
                    {
                        HitTestResult hitTestResult = axis.DisplayObject.TestMouseOver(point, _mainGraph, _sizingAction);
                        if (hitTestResult.DisplayObject != null)
                        {
                            return hitTestResult;
                        }
                    }
                }

                foreach (AxisDefinition axis in _mainGraph.AxesX)
                {
                    if (axis.Visible)
                    {
                        HitTestResult hitTestResult = axis.DisplayObject.TestMouseOver(point, _mainGraph, _sizingAction);
                        if (hitTestResult.DisplayObject != null)
                        {
                            return hitTestResult;
                        }
                    }
                }

                HitTestResult hitTestResult2 = _graphCurvesDisplay.TestMouseOver(point, _mainGraph, _sizingAction);
                if (hitTestResult2.DisplayObject != null)
                {
                    return hitTestResult2;
                }

                // Unlike FindObjectAt, nothing hit gives HitTestResult.None rather than the
                // background object.
                return HitTestResult.None;
            }
            return HitTestResult.None;
        }

        #region Object selection

        /// <summary>
        /// Used by the MainGraphControl to handle the appropriate mouse down type actions
        /// </summary>
        public void OnMouseDown(MouseEventArgs e)
        {
            // Entry point for every mouse press. It runs under the results lock with redraw
            // suspended. A press while an object is being created finishes any inline edit and
            // places the object. A middle press starts panning when GraphZoom is allowed. Any
            // other press is hit-tested, offered to an active inline edit, and then goes through
            // selection. Unless a branch opts out, the press is recorded and a zero-size rubber
            // band is anchored.
            if (!AlreadyDisposed)       // After dispose, this can cause error on mouse messages
            {
                IGraphLock graphLock = null;
                try
                {
                    // Waits with 10000 as its wait and suspends redraw. If the lock is not
                    // obtained, the press is ignored.
                    graphLock = MainGraph.LockResults(10000, GraphSuspendRedraw.Yes);
                    if (graphLock != null)
                    {
                        // SuspendRedraw is always paired with ResumeRedraw in the finally block,
                        // even when handling throws.
                        MainGraph.SuspendRedraw();
                        try
                        {
                            // Each branch below may clear this flag to stop the press from
                            // counting as the start of a drag.
                            bool doSetMouseDown = true;
                            if (ObjectBeingCreated != null)
                            {
                                // We are drawing the object so complete the drawing
                                FinishInlineEditing(false);
                                // Creation continues from the press point; ContinueCreatingObject
                                // and FinishCreatingObject handle the drag and the release.
                                StartCreatingObject(e);
                            }
                            else
                            {
                                if (e.Button == MouseButtons.Middle) // Middle button pressed
                                {
                                    if (_mainGraph.CommandAllowed("GraphZoom"))
                                    {
                                        // Shows the west pan cursor until the first move picks a
                                        // real direction.
                                        UpdateCursor(null, SizingAction.Left, 0);
                                        _graphMode = GraphMode.Panning;
                                        // The anchor stays fixed for the whole drag; every pan
                                        // step measures from it.
                                        _startPanPosition = e.Location;
                                    }
                                }
                                else
                                {
                                    bool doFindObject = true;
                                    // Hit-tested once, before inline editing is handled, and the
                                    // same result is used by every step below.
                                    HitTestResult hitTestResult = FindObjectAt2(e.Location);

                                    // There is no object being created so we are dealing with a left click or right click on an object or the background
                                    bool wasInlineEditing = false;
                                    if (_inlineEditObject != null)
                                    {
                                        MouseDownWhileInlineEditing(e, ref doSetMouseDown, ref doFindObject, ref hitTestResult);
                                        wasInlineEditing = true;
                                    }

                                    // Checked again instead of using else:
                                    // MouseDownWhileInlineEditing may end the edit, and then the
                                    // same press goes on to normal selection.
                                    if (_inlineEditObject == null)
                                    {
                                        doSetMouseDown = MouseDownNotInlineEditing(e, doFindObject, hitTestResult);
                                    }

                                    // After inline-edit handling, the object under the press also
                                    // gets its after-select callback.
                                    if (wasInlineEditing && hitTestResult.DisplayObject != null)
                                    {
                                        hitTestResult.DisplayObject.OnMouseDownAfterSelect(e, this, hitTestResult);
                                    }
                                }
                            }

                            if (doSetMouseDown)
                            {
                                _mouseDown = true;
                                _currentPosition = e.Location;

                                // Initialize a selection rectangle at this point
                                if (_mainGraph.ParentControl != null)
                                {
                                    // Stored in screen coordinates and converted back with
                                    // RectangleToClient when drawn or finished.
                                    _selectionRectangle = new Rectangle(_mainGraph.ParentControl.PointToScreen(new Point(e.X, e.Y)), Size.Empty);
                                    DraggingSelectionRectangle = true;
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            // Exceptions are written to the trace and swallowed, so one failing
                            // press does not break later input.
                            Trace.WriteLine(exception);
                        }
                        finally
                        {
                            MainGraph.ResumeRedraw();
                        }
                    }
                }
                finally
                {
                    _mainGraph.UnlockResults(graphLock);
                }
            }
        }

        private bool MouseDownNotInlineEditing(MouseEventArgs e, bool doFindObject, HitTestResult hitTestResult)
        {
            if (!AlreadyDisposed)       // After dispose, this can cause error on mouse messages
            {
                CheckParameter.ForNull(_selection, "_selection");
                
                // Branches below may clear this, to stop a drag from starting on this press.
                bool doSetMouseDown = true;

                if (_selection.AnySelected)
                {
                    // We need to store the Selection flag, because it is possible that the entire selection
                    // is sorted behind anything that is selected.
                    // We therefore need to store this flag separately, because otherwise it is possible
                    // that the hit test will return false, even though the selection is hit, if the object
                    // which was hit first is behind another object in time to the object originally selected.
                    if (Selection[0] is SelectionRectangle)
                    {
                        // A press inside the rubber-band selection zooms or removes it; a press
                        // outside removes it and goes on to select what was hit.
                        doSetMouseDown = MouseDownSelectionRectangle(e, hitTestResult, out doFindObject);
                    }
                    else
                    {
                        // When there is something selected, then the selection will affect how we deal this mouse action
                        if (_selection.Count == 1)
                        {
                            GraphCurveSelection curveSelection = Selection[0] as GraphCurveSelection;
                            if (curveSelection != null)
                            {
                                doSetMouseDown = MouseDownCurveSelected(e, curveSelection, hitTestResult, out doFindObject);
                            }
                            else
                            {
                                GraphBaseObject graphObject = Selection[0] as GraphBaseObject;
                                if (graphObject != null)
                                {
                                    // The press belongs to the selected object when it hit that
                                    // object, or when it hit nothing while the background is
                                    // selected.
                                    if (hitTestResult.DisplayObject == graphObject.DisplayObject
                                        || (hitTestResult.DisplayObject == null && graphObject.ObjectType == GraphObjectType.Background))
                                    {
                                        // Here defer the hit test to the object itself
                                        if (hitTestResult.DisplayObject != null)
                                        {
                                            // The object's handler returns true when the press
                                            // changed it, and listeners are then told that the
                                            // object changed.
                                            if (hitTestResult.DisplayObject.OnMouseDown(e, this, hitTestResult))
                                            {
                                                OnSelectionChanged(new GraphSelectionEventArgs(GraphSelectionChangeType.ObjectChanged));
                                            }
                                        }
                                        // A secondary object in the hit result that is not yet
                                        // selected is selected together with the primary one.
                                        if (hitTestResult.SecondarySelectionObject != null && _selection.SecondarySelection == null)
                                        {
                                            SelectObject(hitTestResult.SelectionObject, hitTestResult.SecondarySelectionObject);
                                        }

                                        if (hitTestResult.DisplayObject != null)
                                        {
                                            hitTestResult.DisplayObject.OnMouseDownAfterSelect(e, this, hitTestResult);
                                            
                                        }

                                        // A right press on the selected object is not recorded, so
                                        // it cannot start a move or a rubber band. Normal
                                        // selection is skipped either way.
                                        doSetMouseDown = (e.Button != MouseButtons.Right);
                                        doFindObject = false;
                                    }
                                    else
                                    {
                                        // The press landed on something other than the single
                                        // selected object, so it may extend or replace the
                                        // selection.
                                        doSetMouseDown = MouseDownOtherObjectSelected(e, hitTestResult, out doFindObject);
                                    }
                                }                                
                            }
                            
                        }
                        else 
                        {
                            // Find any object that is selectable and make it selected
                            doSetMouseDown = MouseDownOtherObjectSelected(e, hitTestResult, out doFindObject);
                        }
                    }
                }

                // Allow the selection of a single new object(in addition to what is selected, if appropriate)
                if (doFindObject && _inlineEditObject == null)
                {
                    // Runs the final selection step only when no branch has handled the press
                    // fully and no inline edit is active, then sets the cursor for what was hit.
                    MouseDownSelectObject(e, hitTestResult);
                    UpdateCursor(hitTestResult.DisplayObject, hitTestResult.SizingAction, hitTestResult.OtherAction);
                }

                return doSetMouseDown;
            }
            return false;
        }

        private void MouseDownWhileInlineEditing(MouseEventArgs e, ref bool doSetMouseDown, ref bool doFindObject, ref HitTestResult hitTestResult)
        {
            // A press on the object being edited goes to the editor when OtherAction is 1, meaning
            // over the edit text per UpdateCursor's documentation. Any other press ends the edit
            // and keeps its changes.
            if (_inlineEditObject.DisplayObject == hitTestResult.DisplayObject)
            {
                if (hitTestResult.OtherAction == 1)
                {
                    _inlineEditObject.OnMouseDown(e, this, hitTestResult);
                    // Objects that edit a single item consume the press completely: it is neither
                    // recorded nor used for selection.
                    if (hitTestResult.DisplayObject.InlineEditSingleItem)
                    {
                        // Don't record the action as a mouse down if we just toggled superscript or subscript
                        doSetMouseDown = false;
                        doFindObject = false;
                    }
                }
                else
                {
                    FinishInlineEditing(false);
                }
            }
            else
            {
                FinishInlineEditing(false);
            }
        }

        internal void FinishInlineEditing(bool cancel)
        {
            // Does nothing when no object is being edited, or after Dispose.
            if (_inlineEditObject != null && !AlreadyDisposed)
            {
                _inlineEditObject.IsInlineEditing = false;
                _inlineEditObject = null;
                // An undo command left open by FinishCreatingObject is completed now with undo
                // recording turned back on. If cancel is true, as when the edited object is
                // deleted, it is dropped.
                if (_activeCommand != null)
                {
                    if (!cancel)
                    {
                        _mainGraph.AddCommandToUndo = true;
                        CompleteObjectsChange(_activeCommand);
                    }
                    _activeCommand = null;
                }
            }
        }

        private bool MouseDownSelectionRectangle(MouseEventArgs e, HitTestResult hitTestResult, out bool doFindObject)
        {
            if (!AlreadyDisposed)       // After dispose, this can cause error on mouse messages
            {
                bool doSetMouseDown = true;
                // A press inside the rubber-band selection records no drag. A right press does
                // nothing more; any other press zooms to the rectangle when the selected axes
                // allow zooming, or else removes the rectangle.
                if (hitTestResult.DisplayObject is SelectionRectangleDisplay)
                {
                    if (e.Button == MouseButtons.Right)
                    {
                        doFindObject = false;
                        doSetMouseDown = false;
                    }
                    else
                    {
                        doFindObject = false;
                        doSetMouseDown = false;

                        // Zoom into this area if zooming is allowed for the axes
                        if (_mainGraph.ZoomHandler.ZoomingAllowedSelectedAxes)
                        {
                            _mainGraph.ZoomSelection();
                        }
                        else
                        {
                            _mainGraph.RemoveSelectionRectangle();
                        }
                    }
                }
                else
                {
                    // A press outside the rectangle removes it and lets normal selection pick what
                    // was hit.
                    _mainGraph.RemoveSelectionRectangle();
                    doFindObject = true;
                    
                }
                return doSetMouseDown;
            }
            doFindObject = false;
            return false;
        }

        private bool MouseDownCurveSelected(MouseEventArgs e, GraphCurveSelection curveSelection, HitTestResult hitTestResult, out bool doFindObject)
        {
            if (!AlreadyDisposed)       // After dispose, this can cause error on mouse messages
            {
                CheckParameter.ForNull(curveSelection, "curveSelection");
                // By default the press goes on to normal selection afterwards.
                doFindObject = true;
                if (hitTestResult.DisplayObject != null)
                {
                    GraphCurveDisplay graphCurveDisplay = hitTestResult.DisplayObject as GraphCurveDisplay;
                    if (graphCurveDisplay != null)
                    {
                        // Only a press on a data point of the curve that is already selected
                        // selects that point. Control.ModifierKeys lets the curve display extend
                        // or toggle the point selection.
                        if (graphCurveDisplay.GraphCurve == (GraphCurve)curveSelection.Curve && hitTestResult.SubSelection != null)
                        {
                            // Make it the only one selected
                            if (graphCurveDisplay.SelectPoint(hitTestResult.SubSelection as DataPointDistance, Control.ModifierKeys))
                            {
                                _mainGraph.UpdateWindow();
                                OnSelectionChanged(new GraphSelectionEventArgs(GraphSelectionChangeType.SelectedPointsChanged));
                            }
                            // Stop further hit testing here: don't allow other single points to be selected!
                            doFindObject = false;
                        }
                    }

                    // After a point press, the secondary selection follows the hit result without
                    // being recorded for undo.
                    if (!doFindObject)
                    {
                        // Select the new secondary object if appropriate
                        if (hitTestResult.SecondarySelectionObject != _selection.SecondarySelection)
                        {
                            // Non-undoable actions
                            _selection.SelectSecondaryObject(hitTestResult.SecondarySelectionObject);    // Doesn't get sent by default
                        }
                    }
                }
                else
                {
                    // Deselect the point if one was selected
                    if (e.Button == MouseButtons.Right)
                    {
                        doFindObject = false;
                        return false;
                    }
                }
                return true;
            }
            doFindObject = false;
            return false;
        }

        private bool MouseDownOtherObjectSelected(MouseEventArgs e, HitTestResult hitTestResult, out bool doFindObject)
        {
            if (!AlreadyDisposed)       // After dispose, this can cause error on mouse messages
            {
                CheckParameter.ForNull(_selection, "_selection");
                // This method always asks for the normal selection pass that follows, and always
                // records the press, unless the display is disposed.
                doFindObject = true;
                // Only objects that can be selected, and whose drawing part the parent control
                // allows selecting, are handled here.
                if (hitTestResult.DisplayObject != null && hitTestResult.DisplayObject.CanSelect
                        && _mainGraph.ParentControl.WhatCanBeSelected.Enabled(hitTestResult.DisplayObject.ObjectDrawingPart))
                {
                    bool firstSelectionChanged = false;
                    bool wasSelected = hitTestResult.DisplayObject.IsSelected;
                    // Control.ModifierKeys reads the current keyboard state, not the state stored
                    // in the event.
                    if (((Control.ModifierKeys & Keys.Control) == Keys.Control || (Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                        && hitTestResult.DisplayObject.CanMultiSelect)
                    {
                        // Ctrl or shift key is down
                        // Handles changes to marked area
                        // We must allow the hit test to operate, so localSizingAction etc. are updated
                        if (hitTestResult.DisplayObject.OnMouseDown(e, this, hitTestResult))
                        {
                            firstSelectionChanged = true;
                        } 
                        
                        // With Ctrl or Shift held over a multi-selectable object, the object is
                        // added to the selection instead of replacing it.
                        if (_selection.AddObjectToSelection(hitTestResult.SelectionObject))
                        {
                            firstSelectionChanged = true;
                        }
                    }
                    else
                    {
                        if (hitTestResult.DisplayObject.OnMouseDown(e, this, hitTestResult))
                        {
                            firstSelectionChanged = true;
                        }
                       
                        IGraphObject selectionObject = hitTestResult.SelectionObject;
                        if (selectionObject != null)
                        {
                            IGraphObject secondarySelectionObject = hitTestResult.SecondarySelectionObject;
                            if (!_selection.Contains(selectionObject) || (secondarySelectionObject != null && !_selection.Contains(secondarySelectionObject)))
                            {
                                // Make it the only one selected
                                ObjectSelectionType selectionType = Selection.Contains(selectionObject) ? ObjectSelectionType.AppendIfCanMoveAndDock : ObjectSelectionType.Clear;
                                firstSelectionChanged = SelectObject(selectionObject, secondarySelectionObject, selectionType);
                            }
                            else
                            {
                                // When the object was already selected and its own handler
                                // reported a change, listeners are told that the object changed.
                                if (firstSelectionChanged && wasSelected)
                                {
                                    OnSelectionChanged(new GraphSelectionEventArgs(GraphSelectionChangeType.ObjectChanged));
                                }
                            }

                            if (hitTestResult.DisplayObject.OnMouseDownAfterSelect(e, this, hitTestResult))
                            {
                                if (firstSelectionChanged && wasSelected)
                                {
                                    OnSelectionChanged(new GraphSelectionEventArgs(GraphSelectionChangeType.ObjectChanged));
                                }
                            }
                        }
                    }

                    // Repaints only when something actually changed.
                    if (firstSelectionChanged)
                    {
                        _mainGraph.UpdateWindow();
                    }
                }
                return true;
            }
            else
            {
                doFindObject = false;
                return false;
            }
        }

        private void MouseDownSelectObject(MouseEventArgs e, HitTestResult hitTestResult)
        {
            if (!AlreadyDisposed)       // After dispose, this can cause error on mouse messages
            {
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                CheckParameter.ForNull(_selection, "_selection");
                
                // Search for an object to select
                if (hitTestResult.DisplayObject != null && _mainGraph.ParentControl != null)
                {
                    bool firstSelectionChanged = false;
                    // Final selection step. Objects that cannot be selected, or whose part the
                    // parent control excludes, change nothing here.
                    if (hitTestResult.DisplayObject.CanSelect && _mainGraph.ParentControl.WhatCanBeSelected.Enabled(hitTestResult.DisplayObject.ObjectDrawingPart))
                    {
                        bool wasSelected = hitTestResult.DisplayObject.IsSelected;
                        bool isNormal = true;
                        if ((Control.ModifierKeys & Keys.Control) == Keys.Control || (Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                        {
                            // Ctrl or shift key pressed
                            bool isMultiselect = hitTestResult.DisplayObject.CanMultiSelect;
                            if (isMultiselect) 
                            { 
                                // Multi-select needs both the clicked object and the current first
                                // selection to allow it; otherwise the click is treated as a plain
                                // click.
                                isMultiselect = _selection.AnySelected && _selection[0].CanMultiSelect; 
                            }
                            if (isMultiselect)
                            {
                                hitTestResult.DisplayObject.OnMouseDown(e, this, hitTestResult);
                                firstSelectionChanged = _selection.AddObjectToSelection(hitTestResult.SelectionObject);
                                isNormal = false;
                            }
                        }
                        if (isNormal)
                        {   
                            if (hitTestResult.DisplayObject.OnMouseDown(e, this, hitTestResult))
                            {
                                firstSelectionChanged = true;
                            }
                            IGraphObject selectionObject = hitTestResult.SelectionObject;
                            if (selectionObject != null)
                            {
                                IGraphObject secondarySelectionObject = hitTestResult.SecondarySelectionObject;
                                if (!_selection.Contains(selectionObject) || (secondarySelectionObject != null && !_selection.Contains(secondarySelectionObject)))
                                {
                                    // Make it the only one selected
                                    ObjectSelectionType selectionType = Selection.Contains(selectionObject) ? ObjectSelectionType.AppendIfCanMoveAndDock : ObjectSelectionType.Clear;
                                    // Same rule as in MouseDownOtherObjectSelected: append when
                                    // only the secondary object is new, otherwise restart the
                                    // selection with this object.
                                    firstSelectionChanged = SelectObject(selectionObject, secondarySelectionObject, selectionType);
                                }
                                else
                                {
                                    // A curve selection always reports a change when its handler
                                    // changed something, even if it was not already selected.
                                    if (firstSelectionChanged && (wasSelected || selectionObject is GraphCurveSelection))
                                    {
                                        OnSelectionChanged(new GraphSelectionEventArgs(GraphSelectionChangeType.ObjectChanged));
                                    }
                                }
                                // When the new first selection is not a curve, any curve selection
                                // left on the plot is cleared. When it is a curve, the curve
                                // bitmap is marked for regeneration.
                                GraphCurveSelection selectedCurve = _selection[0] as GraphCurveSelection;
                                if (selectedCurve == null)
                                {
                                    // deselect the data curve object if it is selected in the main graph, but only fire the option
                                    // if the graph curve handling hadn't already done it.
                                    if (_graphCurvesDisplay.SelectionObject != null)
                                    {
                                        _graphCurvesDisplay.ClearSelection();
                                        if (firstSelectionChanged)
                                        {
                                            OnSelectionChanged(new GraphSelectionEventArgs(GraphSelectionChangeType.ObjectChanged));
                                        }
                                    }
                                }
                                else
                                {
                                    // Make sure the curves are properly drawn with the selected curve in the foreground
                                    _graphCurvesDisplay.RequireClearBitmap = true;
                                }

                                // The object gets its after-select callback once the selection is
                                // settled.
                                hitTestResult.DisplayObject.OnMouseDownAfterSelect(e, this, hitTestResult);
                            }
                        }
                        if (firstSelectionChanged)
                        {
                            _mainGraph.UpdateWindow();
                        }
                    }
                }
                else
                {
                    // Only do this when we are really deselecting all objects
                    _graphCurvesDisplay.ClearSelection();
                    // A press on nothing, or with no parent control, clears the curve and object
                    // selections and then selects the background.
                    _selection.ClearSelectedObjects(true, false);
                    // Always select the background region
                    _selection.AddObjectToSelection(_overallGraphObject);
                }
            }
        }

        internal void OnSelectionChanged(GraphSelectionEventArgs e)
        {
            if (!AlreadyDisposed)       // After dispose, this can cause error on mouse messages
            {
                CheckParameter.ForNull(_selection, "_selection");
                // ObjectRemoved clears the whole selection. Every other change type is passed to
                // the collection.
                if (e.ChangeType == GraphSelectionChangeType.ObjectRemoved)
                {
                    _selection.ClearSelectedObjects(true, false);
                }
                else
                {
                    _selection.OnSelectionChanged(e);
                }
            }
        }

        public bool SelectObject(IGraphObject selectionObject, IGraphObject secondarySelectionObject = null, ObjectSelectionType selectionType = ObjectSelectionType.Clear)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_selection, "_selection");
                // The default Clear type replaces the selection. Returns whatever the collection
                // reports, or false after Dispose.
                return _selection.AddObjectToSelectionInternal(selectionObject, selectionType, secondarySelectionObject);
            }
            return false;
        }

        public void SelectObjects(List<IGraphObject> objectsToSelect)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(objectsToSelect, "objectsToSelect");
                CheckParameter.ForNull(_selection, "_selection");
                // Replaces the selection with the given objects in one call.
                _selection.AddObjectsToSelection(objectsToSelect, ObjectSelectionType.Clear);
            }
        }

        #endregion
        #region Other mouse event handling methods

        /// <summary>
        /// Handler for mouse up events in the main graph control for the particular action required
        /// </summary>
        public void OnMouseUp(MouseEventArgs e)
        {
            // Ends whatever the press started, under the lock with redraw suspended. It finishes
            // object creation, or completes a rubber band with size in both directions, or
            // finishes a left-button move. Panning returns to Normal. Sizing and pan direction are
            // then reset, and the background is selected again if the selection ended up empty.
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_overallGraphObject, "_overallGraphObject");
                CheckParameter.ForNull(_selection, "_selection");
                IGraphLock graphLock = null;
                try
                {
                    graphLock = MainGraph.LockResults(10000, GraphSuspendRedraw.Yes);
                    if (graphLock != null)
                    {
                        MainGraph.SuspendRedraw();
                        try
                        {
                            // Cleared before anything else, so hover handling resumes on the next
                            // move even if finishing throws.
                            _mouseDown = false;
                            
                            DraggingSelectionRectangle = false;

                            if (ObjectBeingCreated != null)
                            {
                                // We are creating an object, so continue the creation
                                FinishCreatingObject(e);
                            }
                            else
                            {
                                // A click without dragging leaves zero width or height, and so
                                // does a purely horizontal or vertical drag. Example: a drag of
                                // 40×0 is not treated as a rubber band.
                                if (_selectionRectangle.Width != 0 && _selectionRectangle.Height != 0)
                                {
                                    FinishDragSelection();
                                }
                                else
                                {
                                    // Only left-button releases finish a move.
                                    // FinishMoveSelectedObjects only repaints when no mover was
                                    // ever created.
                                    if (_selection.Count > 0 && e.Button == MouseButtons.Left)
                                    {
                                        // We are moving the selected object, so finish the moving operation
                                        FinishMoveSelectedObjects(e);
                                    }
                                }

                                if (IsPanning)
                                {
                                    _graphMode = GraphMode.Normal;
                                    // The repaint removes the pan anchor drawn by DrawPanAnchor.
                                    _mainGraph.Invalidate(ForceUpdate.No);
                                }
                            }

                            _sizingAction = SizingAction.None;
                            _lastPanDirection = SizingAction.None;

                            // Just another check: if nothing is selected, then we must automatically reselect
                            // the complete background object
                            if (!Selection.AnySelected)
                            {
                                SelectObject(_overallGraphObject.DisplayObject.SelectionObject);
                            }
                        }
                        finally
                        {
                            // The pen is released on every mouse-up, and GetSelectionRectanglePen
                            // creates a new one on the next drag.
                            DisposeSelectionRectanglePen();

                            MainGraph.ResumeRedraw();
                        }
                    }
                }
                finally
                {
                    _mainGraph.UnlockResults(graphLock);
                }
            }
        }

        /// <summary>
        /// Handler for all mouse movements when working with the main graph control
        /// </summary>
        public void OnMouseMove(MouseEventArgs e)
        {
            if (!AlreadyDisposed)   // Mouse messages can cause errors after dispose.
            {
                IGraphLock graphLock = null;
                try
                {
                    graphLock = MainGraph.LockResults(10000, GraphSuspendRedraw.Yes);
                    if (graphLock != null)
                    {
                        MainGraph.SuspendRedraw();
                        try
                        {
                            // A press only counts as a drag when a parent control exists;
                            // otherwise moves are treated as hovering.
                            if (_mouseDown && _mainGraph.ParentControl != null)
                            {
                                MouseMoveWhenButtonDown(e);
                            }
                            else
                            {
                                MouseMoveWhenButtonUp(e);
                            }

                            // Updated after handling, so hover handling compares against the
                            // previous event's position.
                            _lastMousePosition = e.Location;
                        }
                        finally
                        {
                            MainGraph.ResumeRedraw();
                        }
                    }
                }
                finally
                {
                    _mainGraph.UnlockResults(graphLock);
                }
            }
        }

        private void MouseMoveWhenButtonDown(MouseEventArgs e)
        {
            if (!AlreadyDisposed)   // Mouse messages can cause errors after dispose.
            {
                CheckParameter.ForNull(_selection, "_selection");
                // Nothing is dragged while the parent control is in its error state.
                if (_mainGraph.ParentControl != null && !_mainGraph.ParentControl.InErrorState)
                {
                    if (ObjectBeingCreated != null)
                    {
                        // The object is being drawn; continue the drawing
                        ContinueCreatingObject(e);
                    }
                    else
                    {
                        // Drag the selection rectangle if nothing is being selected
                        if (_inlineEditObject == null)
                        {
                            if (e.Button == MouseButtons.Middle)  // middle button pressed
                            {
                                // Panning
                                if (_mainGraph.CommandAllowed("GraphZoom"))
                                {
                                    // Each move event takes a pan step, so holding the mouse away
                                    // from the anchor keeps panning as the mouse moves.
                                    Pan(e);
                                    _currentPosition = e.Location;
                                }
                            }
                            else
                            {
                                // Move the selected object
                                bool doDragSelectionRectangle = true;

                                if (_selection.Count > 0 && e.Button == MouseButtons.Left)
                                {
                                    // A left drag moves the selection when it holds several
                                    // objects, a movable object or a curve. Otherwise the drag
                                    // becomes a rubber band.
                                    if (_selection.Count > 1 || (_selection[0].CanMove || _selection[0].ObjectType == GraphObjectType.GraphCurveDisplay))
                                    {
                                        MoveSelectedObjects(e);
                                        doDragSelectionRectangle = false;
                                    }
                                }
                                // Right drags also reach here, so they can only draw a rubber
                                // band. That needs the SelectionRectangle part, a defined graph
                                // and the GraphZoom command.
                                if (doDragSelectionRectangle && _mainGraph.WhatToDraw.Enabled(DrawingPart.SelectionRectangle) && _mainGraph.IsGraphDefined && _mainGraph.CommandAllowed("GraphZoom"))
                                {
                                    DragSelectionRectangle(e);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void MouseMoveWhenButtonUp(MouseEventArgs e)
        {
            if (!AlreadyDisposed)   // Mouse messages can cause errors after dispose.
            {
                CheckParameter.ForNull(_selection, "_selection");
                bool doTestMouseOver = true;
                bool returnHandled = false;
                // An object being edited gets the move first. If it handles the move and is under
                // the mouse, it decides the cursor and sizing.
                if (_inlineEditObject != null)
                {
                    returnHandled = _inlineEditObject.OnMouseMove(e, this);
                    if (returnHandled)
                    {
                        HitTestResult hitTestResult = _inlineEditObject.DisplayObject.TestMouseOver(e.Location, _mainGraph, _sizingAction);
                        if (hitTestResult.DisplayObject != null)
                        {
                            UpdateCursor(hitTestResult.DisplayObject, hitTestResult.SizingAction, hitTestResult.OtherAction);
                            _sizingAction = hitTestResult.SizingAction;
                            doTestMouseOver = false;
                        }
                    }
                }
                if (!returnHandled)
                {
                    if (_selection.AnySelected)
                    {
                        // A single selected object is tested before the general hit test, so its
                        // sizing handles win over anything painted on top of it.
                        if (_selection.Count == 1)
                        {
                            GraphBaseObject graphObject = Selection[0] as GraphBaseObject;
                            if (graphObject != null)
                            {
                                // A selected object without a display shows the default cursor and
                                // cannot be sized.
                                if (graphObject.DisplayObject == null)
                                {
                                    UpdateCursor(null, SizingAction.None, 0);
                                    _sizingAction = SizingAction.None;
                                    doTestMouseOver = false;
                                }
                                else
                                {
                                    HitTestResult hitTestResult = graphObject.DisplayObject.TestMouseOver(e.Location, _mainGraph, _sizingAction);
                                    if (hitTestResult.DisplayObject != null)
                                    {
                                        UpdateCursor(hitTestResult.DisplayObject, hitTestResult.SizingAction, hitTestResult.OtherAction);
                                        _sizingAction = hitTestResult.SizingAction;
                                        doTestMouseOver = false;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Multiple selection
                            doTestMouseOver = false;
                            _sizingAction = SizingAction.None;
                        }
                    }
                }
                // Only when nothing above claimed the mouse, and it really moved, is the general
                // hit test run to set the cursor, tooltip and sizing action.
                if (doTestMouseOver && _lastMousePosition != e.Location)
                {
                    HitTestResult hitTestResult = FindObjectAt2(e.Location);
                    UpdateCursor(hitTestResult.DisplayObject, hitTestResult.SizingAction, hitTestResult.OtherAction);
                    _mainGraph.ParentControl.SetToolTipInformation(hitTestResult.DisplayObject, new MousePosition(e.Location));
                    _sizingAction = hitTestResult.SizingAction;
                }
            }
        }

        private void Pan(MouseEventArgs e)
        {
            if (!AlreadyDisposed)   // Mouse messages can cause errors after dispose.
            {
                if (_mainGraph.ParentControl != null)
                {
                    SizingAction localSizingAction = SizingAction.None;
                    // The previous direction is kept while the mouse stays on its side of the
                    // anchor and within PanThreshold of the anchor's line. Otherwise a new
                    // direction is chosen below.
                    if (_lastPanDirection != SizingAction.None)
                    {
                        // Prevent erratic changes in panning direction
                        switch (_lastPanDirection)
                        {
                            case SizingAction.Left:
                                // For example, with Left kept, a mouse 30 px left of the anchor
                                // and 10 px below it still pans left, since 10 < 20.
                                if (e.Location.X <= _startPanPosition.X && Math.Abs(e.Location.Y - _startPanPosition.Y) < PanThreshold)
                                {
                                    localSizingAction = _lastPanDirection;
                                }
                                break;
                            case SizingAction.Right:
                                if (e.Location.X >= _startPanPosition.X && Math.Abs(e.Location.Y - _startPanPosition.Y) < PanThreshold)
                                {
                                    localSizingAction = _lastPanDirection;
                                }
                                break;
                            case SizingAction.Top:
                                if (e.Location.Y <= _startPanPosition.Y && Math.Abs(e.Location.X - _startPanPosition.X) < PanThreshold)
                                {
                                    localSizingAction = _lastPanDirection;
                                }
                                break;
                            case SizingAction.Bottom:
                                if (e.Location.Y >= _startPanPosition.Y && Math.Abs(e.Location.X - _startPanPosition.X) < PanThreshold)
                                {
                                    localSizingAction = _lastPanDirection;
                                }
                                break;
                        }
                    }
                    if (localSizingAction == SizingAction.None)
                    {
                        // When no direction is kept, any vertical offset wins over horizontal,
                        // even 1 px. From the anchor, an offset of (+50, −1) pans Top.
                        if (e.Location.Y < _startPanPosition.Y)
                        {
                            localSizingAction = SizingAction.Top;
                        }
                        else if (e.Location.Y > _startPanPosition.Y)
                        {
                            localSizingAction = SizingAction.Bottom;
                        }
                        else if (e.Location.X < _startPanPosition.X)
                        {
                            localSizingAction = SizingAction.Left;
                        }
                        else if (e.Location.X > _startPanPosition.X)
                        {
                            localSizingAction = SizingAction.Right;
                        }
                    }
                    if (localSizingAction != SizingAction.None)
                    {
                        int adjustment;
                        // The step count follows the distance along the chosen axis only. 130 px
                        // left of the anchor gives 130 / 100 = 1, so Pan is called with 2.
                        if (localSizingAction == SizingAction.Left || localSizingAction == SizingAction.Right)
                        {
                            adjustment = Math.Abs(e.Location.X - _startPanPosition.X) / PanAdjustment;
                        }
                        else
                        {
                            adjustment = Math.Abs(e.Location.Y - _startPanPosition.Y) / PanAdjustment;
                        }
                        _mainGraph.Pan(localSizingAction, adjustment + 1);
                    }
                    // With the mouse exactly on the anchor no direction is found, nothing pans,
                    // and the default cursor is shown.
                    UpdateCursor(null, localSizingAction, 0);
                    _lastPanDirection = localSizingAction;
                }
            }
        }

        public void OnMouseEnter(EventArgs e)
        {
        }

        public void OnMouseLeave(EventArgs e)
        {
            // Clears the sizing action, so a drag starting after the mouse comes back does not
            // reuse a stale edge.
            _sizingAction = SizingAction.None;
        }

        public void OnMouseWheel(MouseEventArgs e)
        {
            if (!AlreadyDisposed)
            {
                IGraphLock graphLock = null;
                try
                {
                    graphLock = MainGraph.LockResults(10000, GraphSuspendRedraw.Yes);
                    if (graphLock != null)
                    {
                        // One zoom step per wheel event, whatever the size of Delta. Positive
                        // zooms in, negative zooms out, and zero does nothing.
                        if (_mainGraph.CommandAllowed("GraphZoom"))
                        {
                            if (e.Delta > 0)
                            {
                                _mainGraph.ZoomIn();
                            }
                            else if (e.Delta < 0)
                            {
                                _mainGraph.ZoomOut();
                            }
                        }
                    }
                }
                finally
                {
                    _mainGraph.UnlockResults(graphLock);
                }
            }
        }

        public void OnMouseDoubleClick(MouseEventArgs e)
        {
            // Nothing happens unless the parent control allows double clicks.
            if (!AlreadyDisposed && _mainGraph.ParentControl.WhatCanBeSelected.Enabled(DrawingPart.AllowDoubleClick))
            {
                bool doShowVariableDialog = false;
                object objectToEdit = null;
                GraphBaseObject graphBaseObject = null;
                CheckParameter.ForNull(_selection, "_selection");
                IGraphLock graphLock = null;
                try
                {
                    // Takes the lock through the overload without a wait argument. The chosen
                    // action runs only after the lock is released, below.
                    graphLock = MainGraph.LockResults(GraphSuspendRedraw.Yes);
                    if (graphLock != null)
                    {
                        // A double click during object creation does nothing.
                        if (!IsCreatingObject)
                        {
                            if (_selection.Count > 0)
                            {
                                // When double-clicking on the plot area, then we just show the main graph variables
                                // dialog, but only if the plot area is already selected (otherwise the plot area is
                                // automatically selected if it is not...
                                if (Selection[0] is OverallGraphObject)
                                {
                                    // The background opens the variables setup, but only when
                                    // there are curves and curves may be selected.
                                    if (_mainGraph.Curves.Count > 0 && _mainGraph.ParentControl.WhatCanBeSelected.Enabled(DrawingPart.Curves))
                                    {
                                        doShowVariableDialog = true;
                                    }
                                }
                                else
                                {
                                    if (Selection[0] is GraphCurveSelection)
                                    {
                                        if (IsLegendVisible)
                                        {
                                            LegendDefinition legend = _mainGraph.Legend as LegendDefinition;
                                            if (legend != null)
                                            {
                                                // With a curve selected and the legend visible, a
                                                // double click on the legend edits the legend item
                                                // under the mouse; anywhere else opens the variables
                                                // setup.
                                                if (legend.DisplayObject.TestMouseOver(e.Location, _mainGraph, _sizingAction).DisplayObject != null)
                                                {
                                                    legend.OnMouseDoubleClick(e, this, out objectToEdit);
                                                    if (objectToEdit != null)
                                                    {
                                                        graphBaseObject = legend;
                                                    }
                                                }
                                                else
                                                {
                                                    doShowVariableDialog = true;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            doShowVariableDialog = true;
                                        }
                                    }
                                    else
                                    {
                                        // Otherwise display a general objectToEdit dialog
                                        GraphBaseObject selectedObject = Selection[0] as GraphBaseObject;
                                        if (selectedObject != null)
                                        {
                                            // Any other selected object decides through
                                            // objectToEdit what to edit. A null result means
                                            // nothing opens.
                                            selectedObject.OnMouseDoubleClick(e, this, out objectToEdit);
                                            if (objectToEdit != null)
                                            {
                                                graphBaseObject = selectedObject;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    if (_mainGraph != null)
                    {
                        _mainGraph.UnlockResults(graphLock);
                    }
                }

                if (_mainGraph != null)
                {
                    if (doShowVariableDialog)
                    {
                        _mainGraph.VariablesSetup();
                    }
                    else if (objectToEdit != null)
                    {
                        // graphBaseObject is set together with objectToEdit on every path above,
                        // so it is never null here.
                        graphBaseObject.ActionMouseDoubleClick(objectToEdit);
                    }
                }
            }
        }

        #endregion
        #region Methods to delete object

        /// <summary>
        /// Handler for key down events
        /// </summary>
        /// <param name="e">KeyEventArgs containing event data</param>
        /// <returns>True if handled, otherwise false</returns>
        public bool OnKeyDown(KeyEventArgs e)
        {
            // Ctrl+C, Ctrl+V and Ctrl+X go through the application's command handler; paste and
            // cut also need GraphObjectManipulate. Escape abandons the current action, Tab and
            // Shift+Tab cycle the selection, and Delete removes the selection. Arrow keys then
            // move a movable selection unless it is being edited in place. Any other key,
            // including keys handled above, is also offered to each selected object that handles
            // keyboard input.
            bool returnHandled = false;
            if (!AlreadyDisposed)   // Mouse messages can cause errors after dispose.
            {
                CheckParameter.ForNull(_selection, "_selection");
                switch (e.KeyCode)
                {
                    case Keys.C:
                        if (e.Control && _mainGraph.ParentControl != null && !_mainGraph.ParentControl.InErrorState)
                        {
                            // Only an application that implements ICmdConsumer receives the
                            // command; otherwise the key is left unhandled.
                            if (MainApp.App is ICmdConsumer)
                            {
                                (MainApp.App as ICmdConsumer).HandleCmd(new MenuItemWrapper("EditCopy"));
                                returnHandled = true;
                            }
                        }
                        break;
                    case Keys.V:
                        if (e.Control && _mainGraph.ParentControl != null && !_mainGraph.ParentControl.InErrorState && _mainGraph.CommandAllowed("GraphObjectManipulate"))
                        {
                            if (MainApp.App is ICmdConsumer)
                            {
                                (MainApp.App as ICmdConsumer).HandleCmd(new MenuItemWrapper("EditPaste"));
                                returnHandled = true;
                            }
                        }
                        break;
                    case Keys.X:
                        if (e.Control && _mainGraph.ParentControl != null && !_mainGraph.ParentControl.InErrorState && _mainGraph.CommandAllowed("GraphObjectManipulate"))
                        {
                            if (MainApp.App is ICmdConsumer)
                            {
                                (MainApp.App as ICmdConsumer).HandleCmd(new MenuItemWrapper("EditCut"));
                                returnHandled = true;
                            }
                        }
                        break;
                    case Keys.Escape:
                        AbandonAction();
                        // Escape always counts as handled, even when there was nothing to abandon.
                        returnHandled = true;
                        break;
                    case Keys.Tab:
                        if (_mainGraph.ParentControl != null && !_mainGraph.ParentControl.InErrorState)
                        {
                            // Shift+Tab goes backwards through the selectable objects, and plain
                            // Tab goes forwards.
                            if ((e.Modifiers & Keys.Shift) == Keys.Shift)
                            {
                                _selection.SelectPreviousObject();
                            }
                            else
                            {
                                _selection.SelectNextObject();
                            }
                            returnHandled = true;
                        }
                        break;
                    case Keys.Delete:
                        if (_mainGraph.ParentControl != null && !_mainGraph.ParentControl.InErrorState && _mainGraph.CommandAllowed("GraphObjectManipulate"))
                        {
                            Delete();
                            returnHandled = true;
                        }
                        break;
                }

                // Arrow keys move the selection only when some selected object can move and none
                // is being edited in place.
                if (_selection.AnyCanMove &&
                    (e.KeyCode == Keys.Right || e.KeyCode == Keys.Left || e.KeyCode == Keys.Up || e.KeyCode == Keys.Down) &&
                    !_selection.AnyInlineEditing)
                {
                    // A short-lived mover that starts at the last press position, with no sizing,
                    // handles the arrow key.
                    ObjectMover objectMover = new ObjectMover(this, _selection, _currentPosition, SizingAction.None);
                    returnHandled = objectMover.MoveSelectedObjects(e.KeyCode);
                }
                else
                {
                    #region Handle the key down event from the selection collections

                    // Every selected object that handles keyboard input gets the key. The result
                    // is handled if any of them reports handling it.
                    foreach (IGraphObject graphObject in _selection)
                    {
                        IKeyboardHandling keyboardObject = graphObject as IKeyboardHandling;
                        if (keyboardObject != null)
                        {
                            if (keyboardObject.OnKeyDown(e, this))
                            {
                                returnHandled = true;
                            }
                        }
                    }

                    #endregion
                }
            }
            return returnHandled;
        }

        private void AbandonAction()
        {
            if (!AlreadyDisposed)   // Mouse messages can cause errors after dispose.
            {
                // Escape cancels one thing, in this order: a move in progress, then object
                // creation, then inline editing (which keeps its changes), and otherwise any
                // rubber-band selection.
                if (_objectMover != null)
                {
                    AbandonMove();
                }
                else if (ObjectBeingCreated != null)    // Cancel the creation of a new object
                {
                    _mainGraph.AbandonCreateObject();
                }
                else if (_inlineEditObject != null)
                {
                    FinishInlineEditing(false);
                }
                else
                {
                    MainGraph.RemoveSelectionRectangle();   // If there is any selection rectangle, then simply delete it
                }
            }
        }

        public bool Paste()
        {
            bool ret = false;
            if (!AlreadyDisposed)   // Mouse messages can cause errors after dispose.
            {
                try
                {
                    // Read once and used for every format check below.
                    IDataObject dataObject = Clipboard.GetDataObject();

                    // Handle inline edit first
                    GraphBaseObject selectedObject = _selection[0] as GraphBaseObject;
                    if (selectedObject != null)
                    {
                        if (selectedObject.IsInlineEditing)
                        {
                            _mainGraph.GraphRichTextHandler.InlineEditControl.Paste();
                            ret = true;
                        }
                    }
                    else
                    {
                        IGraphCurveSelection legendObject = Selection[0] as IGraphCurveSelection;
                        if (legendObject != null)
                        {
                            if (IsLegendInlineEditing)
                            {
                                _mainGraph.GraphRichTextHandler.InlineEditControl.Paste();
                                ret = true;
                            }
                        }
                    }

                    if (dataObject != null)
                    {
                        // Formats are tried in order, rich text, plain text, then copied graph
                        // objects, and the first that succeeds wins.
                        if (!ret && dataObject.GetDataPresent(DataFormats.Rtf))
                        {
                            ret = PasteRichText(dataObject);
                        }
                        if (!ret && dataObject.GetDataPresent(DataFormats.Text))
                        {
                            ret = PasteText(dataObject);
                        }
                        if (!ret && dataObject.GetDataPresent(ClipboardObjects.ClipboardFormat))
                        {
                            ret = PasteGraphObjects(dataObject);
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Failures are reported as a debug notification without a dialog, and the
                    // method returns false.
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, GraphNotificationNumber.NotifyPasteFailed, Resources.NotifyPasteFailed, exception, false);
                }
            }
            return ret;
        }

        internal bool CanPaste
        {
            get
            {
                bool ret = false;
                if (!AlreadyDisposed)   // Mouse messages can cause errors after dispose.
                {
                    CheckParameter.ForNull(_selection, "_selection");
                    // Nothing can be pasted without a selection.
                    if (_selection.AnySelected)
                    {
                        GraphBaseObject selectedObject = _selection[0] as GraphBaseObject;
                        if (selectedObject != null)
                        {
                            if (selectedObject.IsInlineEditing)
                            {
                                // During inline editing, only text formats the editor accepts
                                // count.
                                ret = CanPasteInlineEdit();
                            }
                            else
                            {
                                try
                                {
                                    IDataObject dataObject = Clipboard.GetDataObject();
                                    if (dataObject != null)
                                    {
                                        // Outside inline editing, any of the three formats Paste
                                        // understands makes paste available.
                                        ret = dataObject.GetDataPresent(DataFormats.Rtf) || dataObject.GetDataPresent(DataFormats.Text)
                                                  || dataObject.GetDataPresent(ClipboardObjects.ClipboardFormat);
                                    }
                                }
                                catch (Exception exception)
                                {
                                    // Clipboard access errors show a debug dialog and leave the
                                    // answer false.
                                    MainAppNotify.NotifyDialog(NotificationLevel.Debug, GraphNotificationNumber.NotifyClipboardAccessFailed, Resources.NotifyClipboardAccessFailed, exception, false, false);
                                }
                            }
                        }
                        else
                        {
                            IGraphCurveSelection legendObject = Selection[0] as IGraphCurveSelection;
                            if (legendObject != null)
                            {
                                if (IsLegendInlineEditing)
                                {
                                    ret = CanPasteInlineEdit();
                                }

                            }
                        }
                    }
                }
                return ret;
            }
        }

        private bool CanPasteInlineEdit()
        {
            bool ret = false;
            if (!AlreadyDisposed)   // Mouse messages can cause errors after dispose.
            {
                IDataObject dataObject = Clipboard.GetDataObject();
                if (dataObject != null)
                {
                    string[] formats = dataObject.GetFormats();
                    foreach (string format in formats)
                    {
                        // Only Text, Rtf and UnicodeText are considered, and the inline edit
                        // control must accept the format.
                        if ((format == DataFormats.Text || format == DataFormats.Rtf || format == DataFormats.UnicodeText)
                            && _mainGraph.GraphRichTextHandler.InlineEditControl.CanPaste(DataFormats.GetFormat(format)))
                        {
                            ret = true;
                            break;
                        }
                    }
                }
            }
            return ret;
        }

        private bool PasteText(IDataObject iData)
        {
            if (!AlreadyDisposed)   // Mouse messages can cause errors after dispose.
            {
                string text = (string)iData.GetData(DataFormats.Text);
                // An empty string adds nothing and returns false, so Paste goes on to the next
                // format.
                if (text.Length > 0)
                {
                    // The text becomes a new annotation at the last press position, converted to
                    // logical coordinates.
                    _mainGraph.Annotations.AddAnnotation(text, _mainGraph.ClientToLogical(_currentPosition), 0, true, false);
                }
                return text.Length > 0;
            }
            return false;
        }

        private bool PasteRichText(IDataObject iData)
        {
            if (!AlreadyDisposed)   // Mouse messages can cause errors after dispose.
            {
                string doc = (string)iData.GetData(DataFormats.Rtf);
                // Same as PasteText, with the RTF document as the annotation text.
                if (doc.Length > 0)
                {
                    _mainGraph.Annotations.AddAnnotation(doc, _mainGraph.ClientToLogical(_currentPosition), 0, true, false);
                }
                return doc.Length > 0;
            }
            return false;
        }

        private bool PasteGraphObjects(IDataObject iData)
        {
            if (!AlreadyDisposed)   // Mouse messages can cause errors after dispose.
            {
                bool ret = true;
                // An empty or null error message means the paste succeeded.
                string errorMessage = ClipboardObjects.PasteFromClipboard(_mainGraph);
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    ret = false;
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Information, GraphNotificationNumber.NotifyPasteFailed,
                                                 errorMessage, null, false);
                }
                return ret;
            }
            return false;
        }

        /// <summary>
        /// Copies the graph to the clipboard
        /// </summary>
        public bool Copy(
            int imageSizeWidth = -1, int imageSizeHeight = -1)
        {
            // Copies either the selected objects or a picture of the whole graph. Inline editing
            // copies the edited text instead.
            if (!AlreadyDisposed)   // Mouse messages can cause errors after dispose.
            {
                try
                {
                    bool allowCopyAsObject = true;
                    CheckParameter.ForNull(_selection, "_selection");
                    GraphBaseObject selectedObject = _selection[0] as GraphBaseObject;
                    if (selectedObject != null)
                    {
                        if (selectedObject.IsInlineEditing)
                        {
                            _mainGraph.GraphRichTextHandler.InlineEditControl.Copy();
                            return true;
                        }
                        // If any selected object reports CanCopy, the objects are copied in the
                        // graph's own clipboard format; otherwise a picture of the graph is
                        // copied.
                        foreach (IGraphObject graphObject in _selection)
                        {
                            if (graphObject.CanCopy)
                            {
                                allowCopyAsObject = false;
                            }
                        }
                    }
                    else
                    {
                        // A selected curve copies the legend text when the legend is being edited,
                        // and otherwise falls through to the picture.
                        IGraphCurveSelection legendObject = Selection[0] as IGraphCurveSelection;
                        if (legendObject != null)
                        {
                            if (IsLegendInlineEditing)
                            {
                                _mainGraph.GraphRichTextHandler.InlineEditControl.Copy();
                                return true;
                            }
                        }
                    }

                    if (!allowCopyAsObject)
                    {
                        ClipboardObjects.CopyToClipboard(_mainGraph);
                    }
                    else
                    {
                        Metafile mf = null;
                        try
                        {
                            // Sizes of −1 mean the visible control size is used; see
                            // GraphToMetafile.
                            mf = GraphToMetafile(imageSizeWidth, imageSizeHeight);
                        }
                        catch (Exception exception)
                        {
                            MainAppNotify.NotifyDialog(NotificationLevel.Debug, GraphNotificationNumber.NotifyConvertToMetafileFailed, Resources.NotifyConvertToMetafileFailed, exception, false, false);
                        }
                        // If the metafile could not be made, nothing is placed on the clipboard
                        // and the method returns false.
                        if (mf != null)
                        {
                            // The metafile is put on the clipboard in enhanced metafile format,
                            // using the parent control's window handle.
                            ClipboardMetafileHelper.PutEnhMetafileOnClipboard(_mainGraph.ParentControl.Handle, mf);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Any other error shows a debug dialog and returns false.
                    MainAppNotify.NotifyDialog(NotificationLevel.Debug, GraphNotificationNumber.NotifyCopyFailed, Resources.NotifyCopyFailed, exception, false, false);
                    return false;
                }
                return true;

            }
            return false;
        }

        private Metafile GraphToMetafile(int imageSizeWidth = -1, int imageSizeHeight = -1)
        {
            Metafile metafile = null;
            if (!AlreadyDisposed)   // Mouse messages can cause errors after dispose.
            {
                if (_mainGraph.ParentControl != null)
                {
                    // Provide a memory stream
                    if (imageSizeWidth == -1 || imageSizeHeight == -1)
                    {
                        // Allow for scroll bars
                        SizeF visibleScrollBarSize = _mainGraph.GetVisibleScrollBarSize();

                        // The default size is the control size minus the
                        // visible scroll bars. Example: a 800 × 600 control at (0,0) with a 17 px
                        // vertical bar gives 783 × 600.
                        imageSizeHeight = _mainGraph.ParentControl.Bounds.Height
                            - (int)Math.Round(visibleScrollBarSize.Height);
                        // Scroll bar sizes are rounded to whole pixels before they are subtracted.
                        imageSizeWidth = _mainGraph.ParentControl.Bounds.Width
                            - (int)Math.Round(visibleScrollBarSize.Width);
                    }

                    // The metafile is recorded into this memory stream rather than a file.
                    MemoryStream memoryStream = new MemoryStream();
                    using (Graphics graphics = _mainGraph.ParentControl.CreateGraphics())
                    {
                        // The screen device context is the metafile's reference device. It must be
                        // released with ReleaseHdc before this Graphics is used again or disposed,
                        // which the finally block does.
                        IntPtr hdc = graphics.GetHdc();
                        try
                        {
                            try
                            {
                                // EmfPlusDual records both EMF+ and plain EMF records, so programs
                                // that only read EMF can still show the picture.
                                metafile = new Metafile(memoryStream, hdc, new RectangleF(0, 0, imageSizeWidth, imageSizeHeight),
                                                            MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
                            }
                            catch (Exception exception)
                            {
                                TAMessageBox.Show(MainApp.App.MainForm, Resources.MainGraphDisplay_GraphToMetafile_Exception, exception.Message, MessageBoxIcon.Error);
                                // The return still runs the finally block, so the device context
                                // is released.
                                return null;
                            }

                            using (Graphics mfGr = Graphics.FromImage(metafile))
                            {
                                // The parent control draws the graph into the metafile's Graphics
                                // at the requested size.
                                _mainGraph.ParentControl.GraphToMetafile(mfGr, imageSizeWidth, imageSizeHeight, false, false, false, true, true);
                            }
                        }
                        finally
                        {
                            graphics.ReleaseHdc(hdc);
                        }
                    }
                }
            }
            return metafile;
        }

        /// <summary>
        /// Returns true if the cut command can be executed
        /// </summary>
        internal bool CanCutSelected
        {
            // Cut is offered exactly when Delete is.
            get { return CanDeleteSelected; }
        }

        /// <summary>
        /// Cuts the selected object to the clipboard
        /// </summary>
        internal void Cut()
        {
            if (!AlreadyDisposed)       // After dispose, this can cause error on mouse messages
            {
                if (CanCutSelected)
                {
                    GraphBaseObject selectedObject = _selection[0] as GraphBaseObject;
                    if (selectedObject != null)
                    {
                        if (selectedObject.IsInlineEditing)
                        {
                            _mainGraph.GraphRichTextHandler.InlineEditControl.Cut();
                        }
                        else
                        {
                            // The objects are deleted only if the copy succeeded, so a failed copy
                            // never removes them.
                            if (Copy())
                            {
                                DeleteSelectedObjects();
                            }
                        }
                    }
                    else
                    {
                        // A selected curve can only cut legend text while the legend is being
                        // edited.
                        IGraphCurveSelection legendObject = Selection[0] as IGraphCurveSelection;
                        if (legendObject != null)
                        {
                            if (IsLegendInlineEditing)
                            {
                                _mainGraph.GraphRichTextHandler.InlineEditControl.Cut();
                            }

                        }
                    }
                }
            }
        }

        internal bool CanDeleteSelected
        {
            get
            {
                if (!AlreadyDisposed)   // Mouse messages can cause errors after dispose.
                {
                    CheckParameter.ForNull(_selection, "_selection");
                    // The decision rests on the first selected object. Inline editing always
                    // allows deleting text; otherwise the object's own CanDelete decides.
                    if (_selection.Count > 0)
                    {
                        GraphBaseObject selectedObject = _selection[0] as GraphBaseObject;
                        if (selectedObject != null)
                        {
                            return selectedObject.IsInlineEditing || _selection[0].CanDelete;   // A single object may know better if it can be deleted
                        }
                        // A selected curve allows delete only while the legend is being edited.
                        IGraphCurveSelection legendObject = Selection[0] as IGraphCurveSelection;
                        if (legendObject != null)
                        {
                            if (IsLegendInlineEditing)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }

        internal void Delete()
        {
            if (!AlreadyDisposed && CanDeleteSelected)
            {
                // Inline editing deletes text; otherwise the selected objects themselves are
                // removed.
                GraphBaseObject selectedObject = _selection[0] as GraphBaseObject;
                if (selectedObject != null)
                {
                    if (selectedObject.IsInlineEditing)
                    {
                        DeleteFromInlineEdit();
                    }
                    else
                    {
                        DeleteSelectedObjects();
                    }
                }
                else
                {
                    IGraphCurveSelection legendObject = Selection[0] as IGraphCurveSelection;
                    if (legendObject != null)
                    {
                        if (IsLegendInlineEditing)
                        {
                            DeleteFromInlineEdit();
                        }
                    }
                }
            }
        }

        internal void DeleteFromInlineEdit()
        {
            if (!AlreadyDisposed)   // Mouse messages can cause errors after dispose.
            {
                int startPosition = _mainGraph.GraphRichTextHandler.InlineEditControl.SelectionStart;
                // Works like the Delete key in the editor: selected text is removed, or with only
                // a caret, the single character after it. Example: in "abc" with the caret at 1,
                // "b" is removed.
                if (startPosition >= 0)
                {
                    if (_mainGraph.GraphRichTextHandler.InlineEditControl.SelectionLength > 0)
                    {
                        _mainGraph.GraphRichTextHandler.InlineEditControl.SelectedText = string.Empty;
                    }
                    else 
                    {
                       // With the caret at the end there is nothing after it, so nothing is
                       // removed.
                       if (_mainGraph.GraphRichTextHandler.InlineEditControl.Text.Length > startPosition)
                       {
                           _mainGraph.GraphRichTextHandler.InlineEditControl.SelectionLength = 1;
                           _mainGraph.GraphRichTextHandler.InlineEditControl.SelectedText = string.Empty;
                       }
                    }
                }
            }
        }

        private void StartCreatingObject(MouseEventArgs e)
        {
            if (!AlreadyDisposed)   // Mouse messages can cause errors after dispose.
            {
                // The main graph places the new object at the press point and shows it.
                _mainGraph.ShowObjectBeingCreated(new PointF(e.X, e.Y));
            }
        }

        private void ContinueCreatingObject(MouseEventArgs e)
        {
            if (ObjectBeingCreated != null)
            {
                // The move is measured from the previous event. Example: from (10, 10) to (15, 8)
                // gives (5, −2).
                _lastPosition = _currentPosition;
                _currentPosition = new Point(e.X, e.Y);
                SizeF distance = new SizeF(
                                    _currentPosition.X - _lastPosition.X,
                                    _currentPosition.Y - _lastPosition.Y);
                // Handle the creation ourselves, since we have the real time information
                ObjectBeingCreatedDisplay.OnMouseMove(e, distance, this, SizingAction.None);
            }
        }

        /// <summary>
        /// Ends the drawing phase for the current object
        /// </summary>
        private void FinishCreatingObject(MouseEventArgs e)
        {
            if (!AlreadyDisposed)   // Mouse messages can cause errors after dispose.
            {
                if (ObjectBeingCreated != null)
                {
                    // The undo command is opened before the object handles the release, so it
                    // exists before the new object changes the graph. It is named from the
                    // object's own add-undo text.
                    ObjectsCommand command = StartObjectsChange(GraphAction.ObjectsDeleted, ObjectBeingCreated.GetAddUndoName());
                    // Handle the creation ourselves, since we have the real time information
                    ObjectBeingCreatedDisplay.OnMouseUp(e, this);
                    
                    // We received the mouse up message, even though the calling control
                    // did not. 
                    // Therefore this creation finishing action must handle the mouse up message.
                    
                    _mainGraph.FinishCreatingObject();
                    // If the new object went straight into inline editing, the command is kept
                    // open with undo recording off, and FinishInlineEditing completes it.
                    // Otherwise it is completed now.
                    if (_inlineEditObject != null)
                    {
                        _activeCommand = command;
                        _mainGraph.AddCommandToUndo = false;
                    }
                    else
                    {
                        CompleteObjectsChange(command);
                    }
                }
            }
        }

        /// <summary>
        /// Moves the selected objects with the mouse point always being within the object
        /// </summary>
        public void MoveSelectedObjects(MouseEventArgs e)
        {
            bool doMove = true;
            if (!AlreadyDisposed)   // Mouse messages can cause errors after dispose.
            {
                // The mover is created on the first move of a drag and reused until the drag is
                // finished or abandoned.
                if (_objectMover == null)
                {
                    // Starting moving the selection, which must be a single object
                    SelectionCollection selection = _selection;
                    if (selection.Count > 0)
                    {
                        // Determine the secondary object to move, since it now has to be user-selected again to move.
                        IGraphCurveSelection curveObject = selection[0] as IGraphCurveSelection;
                        // When a curve is selected and its secondary object is under the mouse,
                        // only that secondary object is moved, through a temporary selection that
                        // holds just it.
                        if (curveObject != null)
                        {
                            GraphBaseObject secondarySelectionObject = selection.SecondarySelection as GraphBaseObject;
                            if (secondarySelectionObject != null)
                            {
                                // See if hit-test can return true with the mouse down position and the main object itself!
                                HitTestResult hitTestResult = secondarySelectionObject.DisplayObject.TestMouseOver(e.Location, _mainGraph, _sizingAction);
                                if (hitTestResult.DisplayObject != null)
                                {
                                    if (hitTestResult.DisplayObject.CanSelect
                                        && _mainGraph.ParentControl.WhatCanBeSelected.Enabled(hitTestResult.DisplayObject.ObjectDrawingPart))
                                    {
                                        selection = new SelectionCollection(this);
                                        selection.AddObjectToSelection(secondarySelectionObject);
                                    }
                                    else
                                    {
                                        // The secondary object is under the mouse but cannot be
                                        // selected, so nothing moves. This is checked again on
                                        // every move, since no mover is stored.
                                        doMove = false;
                                    }
                                }
                            }
                        }
                    }
                    if (doMove && selection.Count > 0)
                    {
                        // The mover starts from the press position and the sizing edge found while
                        // hovering, so a drag that starts on an edge resizes.
                        _objectMover = new ObjectMover(this, selection, _currentPosition, _sizingAction);
                    }
                }
                if (_objectMover != null && doMove)
                {
                    // Moves are limited by the stored docking bounds, which stay empty until the
                    // first layout.
                    _objectMover.MoveSelectedObjects(e, _dockingBounds);
                }
            }
        }

        private void FinishMoveSelectedObjects(MouseEventArgs e)
        {
            if (_objectMover != null)
            {
                // The mover completes the move; clearing it lets the next drag start fresh.
                _objectMover.FinishMoveSelectedObjects(e);
                _objectMover = null;
            }
            else
            {
                // The move was the same position as the mouse down; simply "finish" it
                _mainGraph.Invalidate(ForceUpdate.No);
            }
        }

        private void AbandonMove()
        {
            if (_objectMover != null)
            {
                // The mover puts the objects back; clearing it ends the drag.
                _objectMover.AbandonMove();
                _objectMover = null;
            }
        }

        public void OnObjectsMoving(SizingAction localSizingAction)
        {
            if (MainGraph.ParentControl != null)
            {
                // Plain moves of a dockable selection enter the dockable-moving mode, and the
                // control is updated straight away so the moved objects show at once.
                StartMovingDockableObjects(localSizingAction);
                MainGraph.ParentControl.Update();
                // No sizing means a move; any sizing action reports a resize to the parent
                // control.
                if (localSizingAction == SizingAction.None)
                {
                    MainGraph.ParentControl.OnObjectsMoving(_selection);
                }
                else
                {
                    MainGraph.ParentControl.OnObjectsSizing(_selection, localSizingAction);
                }
            }
        }

        public void OnFinishObjectsMoved(GraphCommand command, SizingAction sizingAction)
        {
            if (MainGraph.ParentControl != null)
            {
                // Order matters: the graph updates its objects, listeners get the command, the
                // parent control is told, contents change, and finally dockable mode ends with a
                // curve redraw and a forced reposition.
                MainGraph.OnObjectsMovedOrSized(_selection);

                MainGraph.OnActionOccurred(new GraphCommandEventArgs(command));
                if (sizingAction == SizingAction.None)
                {
                    MainGraph.ParentControl.OnObjectsMoved(_selection);
                }
                else
                {
                    MainGraph.ParentControl.OnObjectsSized(_selection, sizingAction);
                }

                MainGraph.ParentControl.OnGraphContentsChanged();
                StopMovingDockableObjects();
            }
        }

        public void OnMoveAbandonned(SizingAction sizingAction)
        {
            // Dockable mode ends before the parent control is told, and even when there is no
            // parent control.
            StopMovingDockableObjects();

            if (MainGraph.ParentControl != null)
            {
                if (sizingAction == SizingAction.None)
                {
                    MainGraph.ParentControl.OnObjectMoveAbandonned(_selection);
                }
                else
                {
                    MainGraph.ParentControl.OnObjectSizeAbandonned(_selection);
                }
            }
        }

        /// <summary>
        /// Deletes the currently selected objects
        /// </summary>
        public void DeleteSelectedObjects()
        {
            CheckParameter.ForNull(_selection, "_selection");

            ObjectsCommand command = StartObjectsChange(GraphAction.ObjectsDeleted, "DeleteObjects");
            // The selection is copied to an array, so the loop does not walk the live collection
            // while objects are removed.
            IGraphObject[] objectsToDelete = new IGraphObject[_selection.Count];
            _selection.CopyTo(objectsToDelete);
            bool changedSomething = DeleteObjects(objectsToDelete, false);
            // The undo command is completed only when something was actually deleted. Objects
            // whose CanDelete is false are skipped.
            if (changedSomething)
            {
                CompleteObjectsChange(command);
            }
        }

        public bool DeleteObjects(IGraphObject[] objectsToDelete, bool ignoreCanDelete)
        {
            bool changedSomething = false;
            if (!AlreadyDisposed)   // Mouse messages can cause errors after dispose.
            {
                // Settings-changed handling is switched off on the graph while objects are
                // removed, and switched back on afterwards.
                _mainGraph.IgnoreSettingsChanged = true;
                foreach (IGraphObject objectToDelete in objectsToDelete)
                {
                    // ignoreCanDelete lets a caller remove objects that would normally refuse to
                    // be deleted.
                    if (ignoreCanDelete || objectToDelete.CanDelete)
                    {
                        GraphBaseObject selectedObject = objectToDelete as GraphBaseObject;
                        if (selectedObject != null)
                        {
                            selectedObject.IgnoreSettingsChanged = true;
                            // Each object is hidden first, with its own settings-changed handling
                            // switched off.
                            selectedObject.Visible = false;
                            if (_inlineEditObject == selectedObject)
                            {
                                // An object being edited has its edit cancelled, and the open
                                // creation command is dropped.
                                FinishInlineEditing(true);
                            }

                            Annotation annotation = objectToDelete as Annotation;
                            if (annotation != null)
                            {
                                // Make sure the annotation is deleted, but not the change, which would be recorded by the command
                                _mainGraph.RemoveAnnotationNoCommand(annotation);
                                changedSomething = true;
                            }
                            else
                            {
                                DrawingObject drawingObject = objectToDelete as DrawingObject;
                                if (drawingObject != null)
                                {
                                    _mainGraph.RemoveDrawingObject(drawingObject);
                                    changedSomething = true;
                                }
                                else 
                                {
                                    ShadingObject shadingObject = objectToDelete as ShadingObject;
                                    if (shadingObject != null)
                                    {
                                        _mainGraph.RemoveShading(shadingObject, ForceUpdate.No);
                                        changedSomething = true;
                                    }
                                    else
                                    {
                                        GraphCursor graphCursor = objectToDelete as GraphCursor;
                                        if (graphCursor != null)
                                        {
                                            _mainGraph.RemoveCursor(graphCursor);
                                            changedSomething = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                _mainGraph.IgnoreSettingsChanged = false;
                // Listeners are told and a full reposition forced only if something was actually
                // removed.
                if (changedSomething)
                {
                    _mainGraph.OnAvailableObjectsChanged();
                    _mainGraph.ForceReposition();
                }
            }
            return changedSomething;
        }

        public void DragSelectionRectangle(MouseEventArgs e)
        {
            if (!AlreadyDisposed && _mainGraph.ParentControl != null)
            {
                if (_mainGraph.ParentControl.WhatCanBeSelected.Enabled(DrawingPart.SelectionRectangle))
                {
                    // The old and new rectangles are both worked out in client coordinates and
                    // normalized. The anchor stays fixed in screen coordinates and only the size
                    // changes.
                    RectangleF oldSelectionRectangle = FixSelectionRectangle(_mainGraph.ParentControl.RectangleToClient(_selectionRectangle));
                    Point screenPoint = _mainGraph.ParentControl.PointToScreen(new Point(e.X, e.Y));
                    // The size can go negative. Example: anchor at screen (500, 300) and mouse at
                    // (450, 320) give −50 × 20, normalized to a 50 × 20 rectangle to the left of
                    // the anchor.
                    int width = screenPoint.X - _selectionRectangle.X;
                    int height = screenPoint.Y - _selectionRectangle.Y;
                    Rectangle rect2 = new Rectangle(_selectionRectangle.X, _selectionRectangle.Y, width, height);
                    RectangleF movedSelectionRectangle = FixSelectionRectangle(_mainGraph.ParentControl.RectangleToClient(rect2));

                    // The rubber band is drawn straight on the control rather than through a
                    // repaint, and only when the rectangle changed.
                    if (movedSelectionRectangle != oldSelectionRectangle)
                    {
                        using (Graphics graphics = _mainGraph.ParentControl.CreateGraphics())
                        {
                            // The old rectangle is grown by 1 before the background is repainted
                            // over it, so its outline's edge pixels are covered.
                            oldSelectionRectangle.Inflate(1, 1);

                            _mainGraph.ParentControl.DrawBackground(graphics, oldSelectionRectangle);

                            graphics.DrawRectangle(GetSelectionRectanglePen(), movedSelectionRectangle.Left, movedSelectionRectangle.Top,
                                movedSelectionRectangle.Width, movedSelectionRectangle.Height);
                        }

                        _selectionRectangle = rect2;
                    }
                }
            }
        }

        private Pen GetSelectionRectanglePen()
        {
            // Created on first use and kept until mouse-up or the end of the drag selection.
            return _selectionRectanglePen ?? (_selectionRectanglePen = SelectionRectangleDisplay.GetSelectionRectanglePen());
        }

        private RectangleF FixSelectionRectangle(RectangleF rect)
        {
            // Turns a rectangle with negative width or height into the same area with positive
            // size. Example: (100, 100, −40, 20) becomes (60, 100, 40, 20).
            return new RectangleF(
                Math.Min(rect.Left, rect.Right),
                Math.Min(rect.Top, rect.Bottom),
                Math.Abs(rect.Width),
                Math.Abs(rect.Height));
        }

        private void DrawSelectionRectangle(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            // Draws the band during full paints too, so a repaint in the middle of a drag does not
            // erase it.
            if (whatToDraw.Enabled(DrawingPart.SelectionRectangle) && DraggingSelectionRectangle)
            {
                RectangleF selectionRectangle = FixSelectionRectangle(_mainGraph.ParentControl.RectangleToClient(_selectionRectangle));

                graphics.DrawRectangle(GetSelectionRectanglePen(), selectionRectangle.Left, selectionRectangle.Top,
                    selectionRectangle.Width, selectionRectangle.Height);
            }
        }

        private void FinishDragSelection()
        {
            // Cleared even when disposed, so Draw stops painting the band.
            DraggingSelectionRectangle = false;

            if (!AlreadyDisposed && _mainGraph.ParentControl != null)
            {
                if (_mainGraph.ParentControl.WhatCanBeSelected.Enabled(DrawingPart.SelectionRectangle))
                {
                    RectangleF selectionRectangle = FixSelectionRectangle(_mainGraph.ParentControl.RectangleToClient(_selectionRectangle));
                    // The normalized client rectangle becomes a selection rectangle object on the
                    // graph. MouseDownSelectionRectangle then zooms to it or removes it.
                    _mainGraph.AddSelectionRectangle(selectionRectangle);
                }
                // Reset to empty so the next click starts a new band.
                _selectionRectangle = Rectangle.Empty;
            }
            DisposeSelectionRectanglePen();
        }

        /// <summary>
        /// Set the cursor to the desired sizing action, or to its default sizing cursor
        /// if the action is none
        /// </summary>
        /// <param name="displayObject"></param>
        /// <param name="sizingAction"></param>
        /// <param name="otherAction">1 - over inline edit text, 2 - over superscript edit</param>
        private void UpdateCursor(GraphDisplayObject displayObject, SizingAction sizingAction, int otherAction)
        {
            if (!AlreadyDisposed)       // Mouse messages can cause error after dispose
            {
                System.Windows.Forms.Cursor cursor;
                // During object creation the cross cursor always wins.
                if (IsCreatingObject)
                {
                    cursor = Cursors.Cross;
                }
                else
                {
                    if (displayObject != null)
                    {
                        // Objects whose drawing part the parent control excludes from selection
                        // show the default cursor.
                        if (_mainGraph.ParentControl.WhatCanBeSelected.Enabled(displayObject.ObjectDrawingPart))
                        {
                            if (displayObject.CanSize)
                            {
                                // When inline editing is not allowed, the "over inline edit text"
                                // hint is dropped, so a sizable object shows its normal sizing
                                // cursor.
                                if (otherAction == 1 && !_mainGraph.ParentControl.WhatCanBeSelected.Enabled(DrawingPart.AllowInlineEdit))
                                {
                                    otherAction = 0;
                                }
                                cursor = ObjectMover.GetCursorSizingAllowed(displayObject, sizingAction, otherAction);
                            }
                            else
                            {
                                cursor = displayObject.GetCursor(otherAction);
                            }
                        }
                        else
                        {
                            cursor = Cursors.Default;
                        }
                    }
                    else
                    {
                        // Over nothing, the sizing action chooses a pan cursor; this is how Pan
                        // shows its direction.
                        cursor = GetCursorNoSelection(sizingAction);
                    }
                }
                if (_mainGraph.ParentControl != null)
                {
                    _mainGraph.ParentControl.Cursor = cursor;
                }
            }
        }

        private static System.Windows.Forms.Cursor GetCursorNoSelection(SizingAction sizingAction)
        {
            System.Windows.Forms.Cursor cursor = Cursors.Default;
            // Maps each pan direction to its cursor, Left to PanWest and so on. Any other action
            // gives the default cursor.
            switch (sizingAction)
            {
                case SizingAction.Left:
                    cursor = Cursors.PanWest;
                    break;
                case SizingAction.Right:
                    cursor = Cursors.PanEast;
                    break;
                case SizingAction.Top:
                    cursor = Cursors.PanNorth;
                    break;
                case SizingAction.Bottom:
                    cursor = Cursors.PanSouth;
                    break;
            }
            return cursor;
        }

        /// <summary>
        /// Tidy up the resources we have been using
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (AlreadyDisposed)
            {
                return;
            }

            if (isDisposing)
            {
                // Marked disposed first, so any mouse or paint call that arrives during teardown
                // returns early.
                AlreadyDisposed = true;
                if (_graphDisplayObjects != null)
                {
                    // Each listed display object is disposed, with null entries skipped.
                    foreach (IDisposable displayObject in _graphDisplayObjects)
                    {
                        if (displayObject != null)
                        {
                            displayObject.Dispose();
                        }
                    }
                }
                if (_graphCurvesDisplay != null)
                {
                    _graphCurvesDisplay.Dispose();
                }
                ShadingHandler.Dispose();
                ShadingHandler = null;
                _graphDisplayObjects = null;
                // The main graph reference is only cleared here; the main graph is not disposed by
                // this class.
                _mainGraph = null;
                _graphCurvesDisplay = null;
                if (_overallGraphObject != null)
                {
                    _overallGraphObject.Dispose();
                    _overallGraphObject = null;
                }
                DisposeSelectionRectanglePen();
                // The selection is released, not disposed, so later reads of Selection give null.
                _selection = null;
            }
            base.Dispose(isDisposing);
        }

        private void DisposeSelectionRectanglePen()
        {
            if (_selectionRectanglePen != null)
            {
                _selectionRectanglePen.Dispose();
                _selectionRectanglePen = null;
            }
        }
        #endregion
        #region Annotation methods

        public void StampSelectedPoints(IGraphCurveSelection graphDataSelection, string stampCommand)
        {
            if (graphDataSelection != null)
            {
                bool changed = false;
                // All stamps in one call form a single undo step named PointStampAdded.
                ObjectsCommand command = StartObjectsChange(GraphAction.PointStampAdded, "PointStampAdded");

                SelectedPointRangeCollection pointSelection = graphDataSelection.SelectedPointRanges;
                int firstPoint, lastPoint;
                // A negative first index means no points are selected, and nothing is stamped.
                pointSelection.GetFirstAndLast(out firstPoint, out lastPoint);
                if (firstPoint >= 0)
                {
                    GraphCurve curve = (GraphCurve)graphDataSelection.Curve;
                    if (StampPointCommand(curve, firstPoint, stampCommand) != null)
                    {
                        changed = true;
                    }
                    // The first and last selected points are stamped. A single selected point is
                    // stamped only once.
                    if (firstPoint != lastPoint)
                    {
                        if (StampPointCommand(curve, lastPoint, stampCommand) != null)
                        {
                            changed = true;
                        }
                    }

                }

                // The command is completed only if at least one stamp was created.
                if (changed)
                {
                    CompleteObjectsChange(command);
                }
            }
        }

        public void StampFirstSelectedPoint(IGraphCurveSelection graphDataSelection, string text)
        {
            if (graphDataSelection != null)
            {
                bool changed = false;
                ObjectsCommand command = StartObjectsChange(GraphAction.PointStampAdded, "PointStampAdded");

                SelectedPointRangeCollection pointSelection = graphDataSelection.SelectedPointRanges;
                int firstPoint = -1;
                // Finds the lowest start among the selected ranges. Ranges starting at 12, 5 and
                // 30 give 5.
                foreach (PointSelection point in pointSelection)
                {
                    if (firstPoint == -1 || point.Start < firstPoint)
                    {
                        firstPoint = point.Start;
                    }
                }
                if (firstPoint >= 0)
                {
                    if (StampPointText((GraphCurve)graphDataSelection.Curve, firstPoint, text, MainGraph.PointStampContents) != null)
                    {
                        changed = true;
                    }
                }

                if (changed)
                {
                    CompleteObjectsChange(command);
                }
            }

        }

        protected IAnnotation StampPointCommand(GraphCurve curve, int pointIndex, string command)
        {
            // An undefined curve gives no stamp. Otherwise the text is built by the curve from the
            // command for that point.
            if (!curve.IsDefined)
            {
                return null;
            }

            return StampPointText(curve, pointIndex, curve.FormatPointStamp(pointIndex, command), MainGraph.PointStampContents);
        }

        protected IAnnotation StampPointText(GraphCurve curve, int pointIndex, string text, PointStampContents stampContents)
        {
            if (!AlreadyDisposed)   // Mouse messages can cause errors after dispose.
            {
                if (!curve.IsDefined)
                {
                    return null;
                }

                Annotation annotation = null;
                IGraphLock graphLock = null;
                try
                {
                    // Takes the lock through the overload without a wait argument. Null is
                    // returned when the lock is not obtained.
                    graphLock = _mainGraph.LockResults(GraphSuspendRedraw.Yes);
                    if (graphLock != null)
                    {
                        bool oldAddCommandToUndo = _mainGraph.AddCommandToUndo;
                        // Undo recording is off while the annotation is added and then restored,
                        // so only the caller's surrounding command records the change.
                        _mainGraph.AddCommandToUndo = false;
                        try
                        {
                            int indexX = curve.XAxis.ColumnIndex;
                            int indexY = curve.YAxis.ColumnIndex;
                            // A negative column index means the curve has no data column, and no
                            // annotation is made.
                            if (indexX >= 0 && indexY >= 0)
                            {
                                annotation = new Annotation(_mainGraph, curve, (stampContents & PointStampContents.DrawArrow) == 0 ? DrawArrowLine.No : DrawArrowLine.Yes,
                                                        ArrowheadStyle.None, pointIndex, true);
                                // Defaults are copied from the default annotation, then the arrow
                                // setting is applied again from stampContents.
                                annotation.CopyDefaults(_mainGraph.DefaultAnnotation as Annotation);
                                annotation.AnnotationDoDrawArrow = (stampContents & PointStampContents.DrawArrow) == 0 ? DrawArrowLine.No : DrawArrowLine.Yes;

                                double x = curve.XAxis.ResultsMatrix.GetNumericValue(indexX, pointIndex);
                                double y = curve.YAxis.ResultsMatrix.GetNumericValue(indexY, pointIndex);
                                // The text is wrapped as rich text with the annotation's font, and
                                // a colour table built from the text colour and white.
                                annotation.Text = RichTextHandler.MakeRichTextPackage(text, annotation.Font,
                                        VariablesFontHelper.GetVariableFontTable(annotation.Font),
                                        RichTextHandler.MakeColorTableString(new Color[] { annotation.TextColor, Color.White }, AddInitialBlackEntry.Yes));

                                AxisDefinition axisX = curve.XAxis.Axis as AxisDefinition;
                                AxisDefinition axisY = curve.YAxis.Axis as AxisDefinition;
                                if (axisX != null && axisY != null)
                                {
                                    // The point's data values are turned into display positions on
                                    // each axis. That point becomes the annotation's initial
                                    // position.
                                    float xx = axisX.BaseValueToDisplayPosition(x, curve.XAxis.Variable);
                                    float yy = axisY.BaseValueToDisplayPosition(y, curve.YAxis.Variable);
                                    annotation.InitialPosition = new PointF(xx, yy);

                                    annotation.Visible = true;
                                    // The annotation is added only when both axes are
                                    // AxisDefinition instances. Otherwise it is returned but never
                                    // added to the graph.
                                    _mainGraph.AddAnnotation(annotation);
                                }
                            }
                        }
                        finally
                        {
                            _mainGraph.AddCommandToUndo = oldAddCommandToUndo;
                        }
                    }
                }
                finally
                {
                    _mainGraph.UnlockResults(graphLock);
                }
                return annotation;
            }
            return null;
        }

        #region Methods to handle annotation dropping

        internal void FindSpaceForAnnotation(Annotation annotation, ref float displayPositionX, ref float displayPositionY, out SizeF nonRichTextSize, out SizeF nonRichTextBorderSize)
        {
            nonRichTextSize = SizeF.Empty;
            nonRichTextBorderSize = SizeF.Empty;
            if (!AlreadyDisposed)   // Mouse messages can cause errors after dispose.
            {
                // The space finder is disposed when placement is done.
                using (SpaceFinder spaceFinder = new SpaceFinder(_mainGraph))
                {
                    using (Graphics graphics = _mainGraph.ParentControl.CreateGraphics())
                    {
                        // Text is cached first, so measuring below uses the annotation's current
                        // font and content.
                        annotation.CacheTextFromUiThread(graphics, new GraphObjectsEnabled());
                        SizeF textSize;
                        // Plain text is measured with its border reported separately, and both
                        // sizes are returned through the out arguments. Rich text is measured with
                        // the border size added.
                        if (annotation.TextIsNotRichText)
                        {
                            textSize = spaceFinder.GetTextSize(annotation.Text, annotation.Font, annotation.BorderSettings, out nonRichTextBorderSize);
                            nonRichTextSize = textSize;
                            textSize += nonRichTextBorderSize;
                        }
                        else
                        {
                            textSize = RichTextHandler.Measure(graphics, annotation.Text, annotation.TextAngle, new Rectangle(0, 0, _mainGraph.ParentControl.Width, _mainGraph.ParentControl.Height), RichTextProcessingStates.None)
                                .NonRotatedSize + Border.GetBorderSize(graphics, annotation.BorderSettings, FontRatio);
                        }
                        
                        // Check that this position is not simply the reference point - if it is change the reference point instead.
                        PointF referencePt = new PointF(displayPositionX, displayPositionY);

                        XDirection finalHorizontal;
                        YDirection finalVertical;
                        // The first search looks for free room around the drop point.
                        PointF point = spaceFinder.FindRoom(FindRoomMode.FindNewPosition, PointF.Empty, referencePt, textSize, XDirection.Center, YDirection.Center , out finalHorizontal, out finalVertical);

                        // Make the offset a little further if the box is too close to the reference point
                        if (annotation.AnnotationDoDrawArrow == DrawArrowLine.Yes)
                        {
                            PointF closestBoxPoint = GraphDisplayObject.FindNearestEdgePoint(referencePt, new RectangleF(point, textSize));
                            // With an arrow, a box whose nearest edge lies within 5% of the plot's
                            // width and height from the point is pushed further away. A 400×300
                            // plot gives 20 px and 15 px.
                            if (Math.Abs(closestBoxPoint.X - referencePt.X) < GraphRectangle.Width * 0.05 && Math.Abs(closestBoxPoint.Y - referencePt.Y) < GraphRectangle.Height * 0.05)
                            {
                                XDirection effectiveHorizontal = finalHorizontal;
                                YDirection effectiveVertical = finalVertical;
                                // A box centred horizontally is pushed left, and one centred
                                // vertically is pushed down.
                                if (effectiveHorizontal == XDirection.Center)
                                {
                                    effectiveHorizontal = XDirection.Left;
                                }
                                float x = point.X;
                                float y = point.Y;
                                if (effectiveHorizontal == XDirection.Right)
                                {
                                    x += (float)(GraphRectangle.Width * 0.05);
                                }
                                else
                                {
                                    x -= (float)(GraphRectangle.Width * 0.05);
                                }

                                if (effectiveVertical == YDirection.Center)
                                {
                                    effectiveVertical = YDirection.Down;
                                }
                                if (effectiveVertical == YDirection.Up)
                                {
                                    y -= (float)(GraphRectangle.Height * 0.05);
                                }
                                else
                                {
                                    y += (float)(GraphRectangle.Height * 0.05);
                                }
                                // After the push, a second search looks for room from the new
                                // point, then the box is adjusted back toward the reference point.
                                point = spaceFinder.FindRoom(FindRoomMode.FindNewPosition, PointF.Empty, point, textSize, effectiveHorizontal, effectiveVertical, out finalHorizontal, out finalVertical);
                                point = spaceFinder.FindRoom(FindRoomMode.AdjustToReference, referencePt, point, textSize, finalHorizontal, finalVertical, out finalHorizontal, out finalVertical);
                            }
                        }

                        point = SpaceFinder.GetCenter(point, textSize, finalHorizontal, finalVertical);
                        RectangleF rectangle = new RectangleF(point.X - textSize.Width / 2, point.Y - textSize.Height / 2, textSize.Width, textSize.Height);
                        // The final box is kept fully inside the plot area, and its centre is
                        // returned through the ref arguments.
                        RectangleF limitWithin = LimitObjectWithinPlotArea(rectangle, LimitWithinFlags.AllInside);
                        displayPositionX = limitWithin.X + limitWithin.Width / 2;
                        displayPositionY = limitWithin.Y + limitWithin.Height / 2;
                    }
                }

            }
        }
        #endregion
        #region Points

        public bool IsPointVisible(GraphCurve curve, int pointIndex)
        {
            // An undefined curve, an index outside the X matrix's points, a matrix of another
            // type, a negative column or a non-AxisDefinition axis all give false.
            if (!curve.IsDefined)
            {
                return false;
            }
            
            if (pointIndex >= 0 && pointIndex < curve.XAxis.ResultsMatrix.NumberOfPoints)
            {
                GraphResultsMatrix graphResultsMatrix = curve.GraphResultsMatrix as GraphResultsMatrix;
                if (graphResultsMatrix != null)
                {
                    int indexX = curve.XAxis.ColumnIndex;
                    int indexY = curve.YAxis.ColumnIndex;
                    if (indexX >= 0 && indexY >= 0)
                    {
                        double x = graphResultsMatrix.GetNumericValue(indexX, pointIndex);
                        double y = graphResultsMatrix.GetNumericValue(indexY, pointIndex);
                
                        AxisDefinition axisX = curve.XAxis.Axis as AxisDefinition;
                        AxisDefinition axisY = curve.YAxis.Axis as AxisDefinition;
                        if (axisX != null && axisY != null)
                        {
                            float xx = axisX.BaseValueToDisplayPosition(x, curve.XAxis.Variable);
                            float yy = axisY.BaseValueToDisplayPosition(y, curve.YAxis.Variable);

                            // One extra pixel on the right and bottom lets points on those edges
                            // count. A plot at (50, 20) of size 300×200 accepts x from 50 up to,
                            // but not including, 351.
                            RectangleF visible = new RectangleF(
                                GraphRectangle.Left,
                                GraphRectangle.Top,
                                GraphRectangle.Width + 1,
                                GraphRectangle.Height + 1);

                            return visible.Contains(xx, yy);
                        }
                    }
                }
            }
            
            return false;
        }

        public void InvalidatePoints(Graphics graphics, GraphResultsMatrix graphResultsMatrix, int startPoint, int endPoint, RequireRegenerateBitmap regenerateBitmap)
        {
            CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
            // Null graphics or a null matrix means nothing is invalidated.
            if (graphics != null && graphResultsMatrix != null)
            {
                _graphCurvesDisplay.InvalidatePoints(graphics, graphResultsMatrix, startPoint, endPoint, regenerateBitmap);
            }
        }
        #endregion

        #endregion

        public override void OnDisplaySettingsChanged()
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphDisplayObjects, "_graphDisplayObjects");
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");

                IGraphLock graphLock = null;
                try
                {
                    // Waits with 500 and no redraw suspension. If the lock is not obtained,
                    // nothing is refreshed.
                    graphLock = MainGraph.LockResults(500, GraphSuspendRedraw.No);
                    if (graphLock != null)
                    {
                        foreach (GraphDisplayObject graphDisplayObject in _graphDisplayObjects)
                        {
                            graphDisplayObject.OnDisplaySettingsChanged();
                        }

                        // Clear individual axis caches so that numbers re-appear correctly
                        foreach (AxisDefinition axis in _mainGraph.AxesX)
                        {
                            // Axis caches are cleared, so axis numbers are worked out again with
                            // the new settings.
                            axis.ClearCache();
                        }
                        foreach (AxisDefinition axis in _mainGraph.AxesY)
                        {
                            axis.ClearCache();
                        }

                        _graphCurvesDisplay.ClearCache();
                        _graphCurvesDisplay.OnDisplaySettingsChanged();
                    }
                }
                finally
                {
                    _mainGraph.UnlockResults(graphLock);
                }
            }
        }

        #region Object limiting methods

        public RectangleF LimitObjectWithin(RectangleF rectangle)
        {
            // Keeps an object partly visible inside the client area. After Dispose, or without a
            // parent control, the rectangle is returned unchanged.
            return (!AlreadyDisposed && _mainGraph.ParentControl != null) ? LimitWithin(rectangle, _mainGraph.ParentControl.ClientRectangle) : rectangle;
        }

        public RectangleF LimitObjectWithinPlotArea(RectangleF rectangle, LimitWithinFlags limitWithin)
        {
            // Keeps an object inside the plot rectangle according to the given flags.
            return ForceWithin(rectangle, GraphRectangle, limitWithin);
        }

        public RectangleF LimitObjectWithinClientExcludingFixed(RectangleF rectangle, LimitWithinFlags limitWithin)
        {
            if (!AlreadyDisposed && _mainGraph.ParentControl != null)
            {
                // Limits to the area left after the header was docked. That is the client area
                // until the first layout has run.
                return ForceWithin(rectangle, DockingBounds, limitWithin);
            }
            return rectangle;
        }

        public RectangleF ForceWithin(RectangleF rectangle, RectangleF boundingRectangle, LimitWithinFlags limitWithin)
        {
            // Moves a rectangle, without resizing it, so the sides named in the flags lie inside
            // the bounds. Empty bounds leave it unchanged.
            if (boundingRectangle.IsEmpty)
            {
                return rectangle;   // Bounding rectangle not defined
            }

            float newLeft = rectangle.Left;
            float newTop = rectangle.Top;

            // Left takes priority: a rectangle that sticks out on the left is aligned to the left
            // edge even if it is too wide to fit.
            if (rectangle.Left < boundingRectangle.Left && (limitWithin & LimitWithinFlags.LeftInside) != 0)
            {
                newLeft = boundingRectangle.Left;
            }
            else if (rectangle.Width < boundingRectangle.Width && rectangle.Right > boundingRectangle.Right 
                && (limitWithin & LimitWithinFlags.RightInside) != 0)
            {
                // A rectangle that sticks out on the right is pulled in only if it is narrower
                // than the bounds. Example: bounds 0..100 and a rectangle at x 80, width 40, give
                // x = 60.
                newLeft = boundingRectangle.Right - rectangle.Width;
            }

            // Vertical sides follow the same rules, with the top taking priority over the bottom.
            if (rectangle.Top < boundingRectangle.Top && (limitWithin & LimitWithinFlags.TopInside) != 0)
            {
                newTop = boundingRectangle.Top;
            }
            else if (rectangle.Height < boundingRectangle.Height && rectangle.Bottom > boundingRectangle.Bottom 
                && (limitWithin & LimitWithinFlags.BottomInside) != 0)
            {
                newTop = boundingRectangle.Bottom - rectangle.Height;
            }

            return new RectangleF(newLeft, newTop, rectangle.Width, rectangle.Height);
        }

        public RectangleF LimitWithin(RectangleF rectangle, Rectangle boundingRectangle)
        {
            RectangleF rect = rectangle;
            // The overlap with the bounds shows how much of the rectangle is still visible.
            rect.Intersect(boundingRectangle);
            // Acts only when less than EdgeLimit of the rectangle is visible in either direction,
            // and the rectangle is larger than EdgeLimit in that direction.
            if ((rect.Width < EdgeLimit && rectangle.Width > EdgeLimit) || (rect.Height < EdgeLimit && rectangle.Height > EdgeLimit))
            {
                float leftPos = rectangle.Left;
                float topPos = rectangle.Top;
                if (rectangle.Left + rectangle.Width < boundingRectangle.Left + EdgeLimit)
                {
                    // The rectangle is shifted so EdgeLimit pixels remain inside on the side it
                    // left. Example: bounds starting at 0 and a 100-wide rectangle at x −98 give x
                    // = 0 + 5 − 100 = −95.
                    leftPos = boundingRectangle.Left + EdgeLimit - rectangle.Width;
                }
                else if (rectangle.Right > boundingRectangle.Right - EdgeLimit)
                {
                    leftPos = boundingRectangle.Right - EdgeLimit;
                }
                if (rectangle.Top + rectangle.Height < boundingRectangle.Top + EdgeLimit)
                {
                    topPos = boundingRectangle.Top + EdgeLimit - rectangle.Height;
                }
                else if (rectangle.Bottom > boundingRectangle.Bottom - EdgeLimit)
                {
                    topPos = boundingRectangle.Bottom - EdgeLimit;
                }
                return new RectangleF(leftPos, topPos, rectangle.Width, rectangle.Height);
            }
            return rectangle;
        }

        public virtual Rectangle BoundingRectangle
        {
            get
            {
                // The parent control's client area, or empty after Dispose or without a parent
                // control.
                return (!AlreadyDisposed && _mainGraph.ParentControl != null) 
                       ? _mainGraph.ParentControl.ClientRectangle : Rectangle.Empty;
            }
        }
        #endregion
        #region GraphCurves control implementation

        #region Methods to control curve selection

        /// <summary>
        /// Selects a curve on a results matrix for a variable
        /// </summary>
        /// <param name="variableId">The Id of the variable</param>
        /// <param name="resultsMatrix">The ResultsMatrix</param>
        /// <param name="doSelectEntireCurve"></param>
        /// <returns>True if the curve was actually selected, false otherwise</returns>
        public bool SelectCurve(Guid variableId, ResultsMatrix resultsMatrix, bool doSelectEntireCurve = false)
        {
            bool retVal = false;
            // Selects the curve that shows the given variable on the given matrix. Any failure,
            // such as a null matrix, an empty id, a matrix not on this graph, a non-selectable
            // matrix or missing axes, clears the whole selection, curve included, and returns
            // false.
            if (resultsMatrix != null && variableId != Guid.Empty)
            {
                GraphResultsMatrix graphResultsMatrix = MainGraph.Curves.Find(resultsMatrix) as GraphResultsMatrix;
                if (graphResultsMatrix != null)
                {
                    if (graphResultsMatrix.ContainsVariable(variableId) && graphResultsMatrix.CanSelect)
                    {
                        IVariableDisplay variableY;
                        AxisDefinition axisX;
                        AxisDefinition axisY;
                        // The pair of axes comes from FindXAndYAxes: a variable on an X axis is
                        // paired with the matrix's first displayed Y variable, and a variable on a
                        // Y axis with the first X axis that shows a variable of the matrix.
                        FindXAndYAxes(variableId, graphResultsMatrix, out variableY, out axisX, out axisY);
                        if (axisX != null && axisY != null)
                        {
                            // The curve always uses the first variable displayed on the chosen X
                            // axis.
                            IGraphCurve curve = new GraphCurve(graphResultsMatrix, axisX, axisX.GetDisplayedVariableWithOverride(0), axisY,
                                                                                    variableY);

                            retVal = SelectCurve(curve, doSelectEntireCurve);
                        }
                    }
                }
            }
            if (!retVal)
            {
                ClearSelectionIncludingCurve();
            }
            return retVal;
        }

        public bool SelectCurve(IGraphCurve graphCurve, bool doSelectEntireCurve)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                CheckParameter.ForNull(_selection, "_selection");
                // Any non-curve selection is cleared first. If a curve is already selected, only
                // the plot display changes, and the selection collection keeps its entry.
                bool selectCurveToo = Selection.Count == 0;
                if (Selection.Count > 0 && !(Selection[0] is GraphCurveSelection))
                {
                    // Make sure we are only selecting a curve
                    Selection.ClearSelectedObjects(false, false);
                    selectCurveToo = true;
                }

                // Returns true even when the matrix cannot be selected and nothing changed. False
                // is returned only after Dispose.
                if (graphCurve.GraphResultsMatrix.CanSelect)
                {
                    _graphCurvesDisplay.SelectCurve(graphCurve, doSelectEntireCurve);
                    if (selectCurveToo)
                    {
                        _selection.AddObjectToSelectionInternal(_graphCurvesDisplay.GraphResultsMatrixSelection, ObjectSelectionType.Clear);
                    }
                }
                return true;
            }
            return false;
        }

        public IGraphCurve SelectZone(IGraphResultsMatrix resultsMatrix)
        {
            IGraphCurve curve = GraphCurve.Undefined;
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                CheckParameter.ForNull(_selection, "_selection");

                // When the zone is not already selected, the selection is cleared and the first
                // curve of the zone's original matrix is selected whole.
                if (!IsZoneSelected(resultsMatrix))
                {
                    Selection.ClearSelectedObjects(false, false);
                    if (resultsMatrix.CanSelect)
                    {
                        SelectFirstCurve(resultsMatrix.OriginalResultsMatrix, true);

                        // Check the correct item was selected: this is still not a very good hit test
                        IGraphCurveSelection curveSelection = Selection[0] as IGraphCurveSelection;
                        if (curveSelection != null)
                        {
                            // The selected curve is returned, or GraphCurve.Undefined when nothing
                            // was selected.
                            curve = curveSelection.Curve;
                        }
                    }
                }
                else
                {
                    if (CurveSelection != null)
                    {
                        // Already selected: the current curve is selected whole again.
                        _graphCurvesDisplay.SelectCurve(CurveSelection.Curve, true);

                        // Check the correct item was selected: this is still not a very good hit test
                        curve = CurveSelection.Curve;
                    }
                }
            }
            return curve;
        }

        public IGraphCurve SelectFile(IGraphResultsMatrix resultsMatrix)
        {
            IGraphCurve curve = GraphCurve.Undefined;
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                CheckParameter.ForNull(_selection, "_selection");

                if (!IsFileSelected(resultsMatrix))
                {
                    Selection.ClearSelectedObjects(false, false);
                    if (resultsMatrix.CanSelect)
                    {
                        // Picks the first displayed curve whose matrix has the same file id,
                        // selects it whole, and makes the plot's matrix selection the current
                        // selection.
                        for (int i = 0; i < _graphCurvesDisplay.Count; i++)
                        {
                            GraphCurve c = _graphCurvesDisplay.GetGraphCurve(i);
                            if (c.GraphResultsMatrix.FileId == resultsMatrix.FileId)
                            {
                                _graphCurvesDisplay.SelectCurve(c, true);
                                _selection.AddObjectToSelectionInternal(_graphCurvesDisplay.GraphResultsMatrixSelection, ObjectSelectionType.Clear);
                                curve = c;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    if (CurveSelection != null)
                    {
                        _graphCurvesDisplay.SelectCurve(CurveSelection.Curve, true);

                        // Check the correct item was selected: this is still not a very good hit test
                        curve = CurveSelection.Curve;
                    }
                }
            }
            return curve;
        }

        /// <summary>
        /// Determines whether the curve is selected
        /// </summary>
        /// <param name="graphCurve">Curve to check</param>
        /// <returns>True when the curve is selected, otherwise false</returns>
        public bool IsCurveSelected(IGraphCurve graphCurve)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                // The answer comes from the plot display's own selection, not from the selection
                // collection.
                return _graphCurvesDisplay.IsCurveSelected(graphCurve);
            }
            return false;
        }

        public bool IsZoneSelected(IGraphResultsMatrix resultsMatrix)
        {
            CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
            // The plot display decides whether the zone is selected.
            return _graphCurvesDisplay.IsZoneSelected(resultsMatrix);
        }

        public bool IsFileSelected(IGraphResultsMatrix resultsMatrix)
        {
            CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
            // The plot display decides whether the file is selected.
            return _graphCurvesDisplay.IsFileSelected(resultsMatrix);
        }

        /// <summary>
        /// Selects the first curve on a results matrix, by finding a visible variable with a curve and selecting it
        /// </summary>
        /// <param name="resultsMatrix">The results matrix to select</param>
        /// <returns>True if the curve was actually selected, false otherwise</returns>
        public bool SelectFirstCurve(ResultsMatrix resultsMatrix, bool doSelectEntireCurve = false)
        {
            bool retVal = false;
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                CheckParameter.ForNull(_selection, "_selection");
                if (resultsMatrix != null)
                {
                    GraphResultsMatrix graphResultsMatrix = MainGraph.Curves.Find(resultsMatrix) as GraphResultsMatrix;
                    if (graphResultsMatrix != null)
                    {
                        IVariableDisplay variableY;
                        AxisDefinition axisX;
                        AxisDefinition axisY;
                        // Pairs the first X and first Y variables found in the matrix, scanning
                        // axes and their variables in order.
                        FindXAndYAxes(graphResultsMatrix, out variableY, out axisX, out axisY);
                        if (axisX != null && axisY != null)
                        {
                            IGraphCurve curve = new GraphCurve(graphResultsMatrix, axisX,
                                axisX.GetDisplayedVariableWithOverride(0), axisY,
                                                                                    variableY);
                            Selection.ClearSelectedObjects(false, false);
                            // The selection is always cleared, but the curve is selected only when
                            // any of its points can be selected.
                            if (graphResultsMatrix.CanSelectAnyPoints)
                            {
                                _graphCurvesDisplay.SelectCurve(curve, doSelectEntireCurve);
                            }
                            // True once axes were found, even if no points could be selected.
                            // Otherwise everything is cleared and false is returned.
                            retVal = true;
                        }
                    }
                }
                if (!retVal)
                {
                    ClearSelectionIncludingCurve();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Selects a point on the first displayed curve of a results matrix
        /// </summary>
        /// <param name="pointIndex">The index of the point to select</param>
        /// <param name="resultsMatrix">The results matrix to select</param>
        /// <returns>True if the point was actually selected, false otherwise</returns>
        public bool SelectPoint(int pointIndex, ResultsMatrix resultsMatrix)
        {
            bool retVal = false;
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                CheckParameter.ForNull(_selection, "_selection");
                if (resultsMatrix != null)
                {
                    GraphResultsMatrix graphResultsMatrix = MainGraph.Curves.Find(resultsMatrix) as GraphResultsMatrix;
                    if (graphResultsMatrix != null)
                    {
                        IVariableDisplay variableY;
                        AxisDefinition axisX;
                        AxisDefinition axisY;
                        FindXAndYAxes(graphResultsMatrix, out variableY, out axisX, out axisY);
                        
                        if (axisX != null && axisY != null)
                        {
                            // The index counts points in the full matrix and must be within
                            // PointCount.
                            if (pointIndex >= 0 && pointIndex < resultsMatrix.PointCount)
                            {
                                IGraphCurve graphCurve = new GraphCurve(graphResultsMatrix, axisX,
                                                                    axisX.GetDisplayedVariableWithOverride(0), axisY, variableY);
                                if (graphResultsMatrix.CanSelectAnyPoints)
                                {
                                    // The matrix index is turned into the curve's cached point
                                    // index. A negative result means the point cannot be selected.
                                    int cachedPointIndex = graphCurve.GetCachedPointIndex(pointIndex);
                                    if (cachedPointIndex >= 0)
                                    {
                                        // A selected curve for another matrix or variable is
                                        // cleared first. Then an empty selection makes this point
                                        // the new selection; otherwise the point is added when the
                                        // plot display allows it.
                                        ClearSelectionIfDifferent(graphResultsMatrix, variableY);
                                        if (!Selection.AnySelected)
                                        {
                                            _graphCurvesDisplay.SelectPoint(graphCurve, cachedPointIndex, pointIndex);
                                            SelectObject(_graphCurvesDisplay.SelectionObject);
                                        }
                                        else
                                        {
                                            if (_graphCurvesDisplay.CanSelectPoint(graphCurve, cachedPointIndex))
                                            {
                                                _graphCurvesDisplay.AddSelectedPoint(graphCurve, cachedPointIndex, pointIndex);
                                            }
                                        }
                                        retVal = true;
                                    }
                                }
                            }
                        }
                    }
                }
                if (!retVal)
                {
                    ClearSelectionIncludingCurve();
                }
            }
            return retVal;
        }

        public bool SelectPoint(int pointIndex, Guid variableId, ResultsMatrix resultsMatrix)
        {
            bool retVal = false;
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                CheckParameter.ForNull(_selection, "_selection");
                if (resultsMatrix != null && variableId != Guid.Empty)
                {
                    GraphResultsMatrix graphResultsMatrix = MainGraph.Curves.Find(resultsMatrix) as GraphResultsMatrix;
                    if (graphResultsMatrix != null)
                    {
                        // Needs a matrix that contains the variable, has selectable points and an
                        // index within PointCount.
                        if (graphResultsMatrix.ContainsVariable(variableId) && graphResultsMatrix.CanSelectAnyPoints
                            && (pointIndex >= 0 && pointIndex < resultsMatrix.PointCount))
                        {
                            IVariableDisplay variableY;
                            AxisDefinition axisX, axisY;
                            FindXAndYAxes(variableId, graphResultsMatrix, out variableY, out axisX, out axisY);

                            if (axisX != null && axisY != null)
                            {
                                IGraphCurve graphCurve = new GraphCurve(graphResultsMatrix, axisX, axisX.GetDisplayedVariableWithOverride(0), axisY,
                                                                                        variableY);
                                int cachedPointIndex = graphCurve.GetCachedPointIndex(pointIndex);
                                if (cachedPointIndex >= 0)
                                {
                                    ClearSelectionIfDifferent(graphResultsMatrix, variableY);
                                    if (!Selection.AnySelected)
                                    {
                                        // Make sure any variable selection before is destroyed so that the Selection will be changed during this method call
                                        // and a single change event will occur - otherwise the foreground curves won't be regenerated.
                                        bool clearedSelection = false;
                                        if (_graphCurvesDisplay.SelectionObject != null)
                                        {
                                            // On this path SelectObject runs exactly once: before
                                            // the point is selected when the plot display already
                                            // holds a selection object, and after it otherwise.
                                            SelectObject(_graphCurvesDisplay.SelectionObject, null, ObjectSelectionType.Clear);
                                            clearedSelection = true;
                                        }

                                        _graphCurvesDisplay.SelectPoint(graphCurve, cachedPointIndex, pointIndex);

                                        if (!clearedSelection)
                                        {
                                            SelectObject(_graphCurvesDisplay.SelectionObject, null, ObjectSelectionType.Clear);
                                        }
                                    }
                                    else
                                    {
                                        // Otherwise the point is added to the existing curve
                                        // selection.
                                        _graphCurvesDisplay.AddSelectedPoint(graphCurve, cachedPointIndex, pointIndex);
                                    }

                                    retVal = true;
                                }
                            }
                        }
                    }
                }
                if (!retVal)
                {
                    ClearSelectionIncludingCurve();
                }
            }
            return retVal;
        }

        private void FindXAndYAxes(Guid variableId, IGraphResultsMatrix resultsMatrix, out IVariableDisplay variableY, out AxisDefinition axisX, out AxisDefinition axisY)
        {
            // The variable is looked up on both axis directions.
            axisX = MainGraph.FindXAxisDisplaying(variableId);
            axisY = MainGraph.FindYAxisDisplaying(variableId);
            variableY = null;
            if (axisX != null || axisY != null)
            {
                if (axisX != null)
                {
                    // If the variable is on an X axis, that X axis is kept and the Y side becomes
                    // the first Y axis showing a variable of the matrix, even when the variable is
                    // also on a Y axis.
                    axisY = FindFirstDisplayedYVariable(resultsMatrix, out variableY);
                }
                else
                {
                    IVariableDisplay variableX;
                    // If it is only on a Y axis, the matching Y variable is kept and the X side
                    // becomes the first X axis showing a variable of the matrix. If it is on
                    // neither, both axes come back null.
                    axisX = FindFirstDisplayedXVariable(resultsMatrix, out variableX);
                    variableY = axisY.FindVariable(variableId);
                }
            }
        }

        private void FindXAndYAxes(IGraphResultsMatrix resultsMatrix, out IVariableDisplay variableY, out AxisDefinition axisX, out AxisDefinition axisY)
        {
            IVariableDisplay variableX;
            // Both sides are the first displayed match for the matrix, scanning axes in order.
            axisX = FindFirstDisplayedXVariable(resultsMatrix, out variableX);
            axisY = FindFirstDisplayedYVariable(resultsMatrix, out variableY);
        }

        private void ClearSelectionIfDifferent(IGraphResultsMatrix resultsMatrix, IVariableDisplay variableY)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_selection, "_selection");
                if (Selection.AnySelected)
                {
                    bool doClearSelection = false;
                    // Only a curve selection for another matrix or variable is cleared. A selected
                    // object that is not a curve is left in place.
                    IGraphCurveSelection graphCurveSelection = Selection[0] as IGraphCurveSelection;
                    if (graphCurveSelection != null)
                    {
                        doClearSelection = !graphCurveSelection.IsResultsMatrixSelected(resultsMatrix, variableY.Id);
                    }

                    if (doClearSelection)
                    {
                        Selection.ClearSelectedObjects(false, false);
                    }
                }
            }
        }

        private void ClearSelectionIncludingCurve()
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                CheckParameter.ForNull(_selection, "_selection");
                // Clears both the selection collection and the plot display's curve selection.
                Selection.ClearSelectedObjects(false, false);
                _graphCurvesDisplay.ClearSelection();
            }
        }

        /// <summary>
        /// Find the first displayed variable on the Y axis and the Y axis in which it is displayed
        /// </summary>
        /// <param name="resultsMatrix">Results matrix to look for</param>
        /// <param name="variableY">Variable being displayed</param>
        /// <returns>Axis in which variable is displayed</returns>
        private AxisDefinition FindFirstDisplayedYVariable(IGraphResultsMatrix resultsMatrix, out IVariableDisplay variableY)
        {
            AxisDefinition axisY = null;
            variableY = null;
            // Scans Y axes in order, and each axis's displayed variables in order, stopping at the
            // first one the matrix contains. Returns null, with a null variable, when nothing
            // matches.
            foreach (IAxis axis in MainGraph.YAxes)
            {
                for (int i = 0; i < axis.DisplayedVariablesCount; i++)
                {
                    if (resultsMatrix.ContainsVariable(axis.DisplayedVariables[i].Id))
                    {
                        // The match is tested on the displayed variable's id, but the variable
                        // returned is that slot's version with any override applied.
                        variableY = axis.GetDisplayedVariableWithOverride(i);
                        axisY = axis as AxisDefinition;
                        break;
                    }
                }

                if (axisY != null)
                {
                    break;
                }
            }
            return axisY;
        }

        private AxisDefinition FindFirstDisplayedXVariable(IGraphResultsMatrix resultsMatrix, out IVariableDisplay xVariable)
        {
            AxisDefinition axisX = null;
            xVariable = null;
            foreach (IAxis axis in MainGraph.XAxes)
            {
                for (int i = 0; i < axis.DisplayedVariablesCount; i++)
                {
                    // Unlike the Y search, the X search tests the version with overrides applied
                    // and skips null slots.
                    IVariableDisplay variableX = axis.GetDisplayedVariableWithOverride(i);
                    if (variableX != null)
                    {
                        if (resultsMatrix.ContainsVariable(variableX.Id))
                        {
                            xVariable = variableX;
                            axisX = axis as AxisDefinition;
                            break;
                        }
                    }
                }

                if (axisX != null)
                {
                    break;
                }
            }
            return axisX;
        }

        /// <summary>
        /// Selects the range of points on a results matrix for the particular variable
        /// </summary>
        /// <param name="pointStart">The starting point to select</param>
        /// <param name="pointEnd">The ending point (inclusive) to select</param>
        /// <param name="resultsMatrix">The results matrix</param>
        /// <param name="variableId">The start and end points being considered in terms of the trace of this variable</param>
        /// <returns>True when the operation succeeded, otherwise false</returns>
        public bool SelectPoints(int pointStart, int pointEnd, Guid variableId, ResultsMatrix resultsMatrix)
        {
            bool retVal = false;
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                CheckParameter.ForNull(_selection, "_selection");
                // An empty variable id falls back to the first displayed Y variable. If there is
                // none, the method returns false at once.
                if (variableId == Guid.Empty)
                {
                    variableId = GetFirstYVariable();
                }
                if (variableId == Guid.Empty)
                {
                    return false;
                }
                if (resultsMatrix != null)
                {
                    GraphResultsMatrix graphResultsMatrix = MainGraph.Curves.Find(resultsMatrix) as GraphResultsMatrix;
                    if (graphResultsMatrix != null)
                    {
                        // Both ends must lie within the matrix's points. The range is inclusive
                        // and counts points of the full matrix.
                        if (graphResultsMatrix.ContainsVariable(variableId)
                            && (pointStart >= 0 && pointStart < resultsMatrix.PointCount)
                            && (pointEnd >= 0 && pointEnd < resultsMatrix.PointCount))
                        {
                            IVariableDisplay variableY;
                            AxisDefinition axisX, axisY;
                            FindXAndYAxes(variableId, graphResultsMatrix, out variableY, out axisX, out axisY);

                            if (axisX != null && axisY != null)
                            {
                                ClearSelectionIfDifferent(graphResultsMatrix, variableY);
                                IGraphCurve graphCurve = new GraphCurve(graphResultsMatrix, axisX, axisX.GetDisplayedVariableWithOverride(0), axisY,
                                                                                        variableY);
                                if (graphResultsMatrix.CanSelect)
                                {
                                    // When pointEnd is below pointStart, the capacity is 0 and the
                                    // loop does not run. The method then returns true with nothing
                                    // selected.
                                    List<int> originalSelectedPoints = new List<int>(Math.Max(0, pointEnd - pointStart + 1));
                                    int lastCachedPointIndex = -1;
                                    for (int originalPointIndex = pointStart; originalPointIndex <= pointEnd; originalPointIndex++)
                                    {
                                        int cachedPointIndex = graphCurve.GetCachedPointIndex(originalPointIndex);

                                        // Each index is turned into a cached index. Negative
                                        // results and repeats next to each other are dropped.
                                        if (cachedPointIndex >= 0 && cachedPointIndex != lastCachedPointIndex)
                                        {
                                            originalSelectedPoints.Add(cachedPointIndex);
                                            lastCachedPointIndex = cachedPointIndex;
                                        }
                                    }
                                    if (originalSelectedPoints.Count > 0)
                                    {
                                        // Sorted, then grouped into runs of consecutive indexes.
                                        // Example: 3, 4, 5, 9, 10, 12 become the ranges 3–5, 9–10
                                        // and 12.
                                        originalSelectedPoints.Sort();
                                        PointSelectionCollection pointSelectionCollection = new PointSelectionCollection();
                                        int start = originalSelectedPoints[0];
                                        int end = -1;
                                        for (int i = 1; i < originalSelectedPoints.Count; i++)
                                        {
                                            if (originalSelectedPoints[i] != originalSelectedPoints[i - 1] + 1)
                                            {
                                                // A gap closes the current run. A run of one point
                                                // is stored as a single-point selection.
                                                pointSelectionCollection.Add(end == -1 ? new PointSelection(start) : new PointSelection(start, end));

                                                end = -1;
                                                start = originalSelectedPoints[i];
                                            }
                                            else
                                            {
                                                end = originalSelectedPoints[i];
                                            }
                                        }
                                        // The last run is added after the loop.
                                        pointSelectionCollection.Add(end == -1 ? new PointSelection(start) : new PointSelection(start, end));

                                        ClearSelectionIfDifferent(graphResultsMatrix, variableY);
                                        if (!Selection.AnySelected)
                                        {
                                            // Make sure any variable selection before is destroyed so that the Selection will be changed during this method call
                                            // and a single change event will occur - otherwise the foreground curves won't be regenerated.
                                            bool clearedSelection = false;
                                            if (_graphCurvesDisplay.SelectionObject != null)
                                            {
                                                SelectObject(_graphCurvesDisplay.SelectionObject, null, ObjectSelectionType.Clear);
                                                clearedSelection = true;
                                            }

                                            _graphCurvesDisplay.SelectPoints(graphCurve, pointSelectionCollection, pointStart, pointEnd);

                                            if (!clearedSelection)
                                            {
                                                SelectObject(_graphCurvesDisplay.SelectionObject, null, ObjectSelectionType.Clear);
                                            }
                                        }
                                        else
                                        {
                                            // Points are added to an existing curve selection only
                                            // when the plot display allows the first of them.
                                            if (_graphCurvesDisplay.CanSelectPoint(graphCurve, originalSelectedPoints[0]))
                                            {
                                                _graphCurvesDisplay.AddSelectedPoints(graphCurve, pointSelectionCollection, pointStart, pointEnd);
                                            }
                                        }
                                    }
                                }
                                // True once axes were found, even when the matrix is not
                                // selectable or no point mapped.
                                retVal = true;
                            }
                        }
                    }
                }
                if (!retVal)
                {
                    ClearSelectionIncludingCurve();
                }
            }
            return retVal;
        }

        public void AddAnnotation(DrawingObjectDisplay draggedObject)
        {
            if (!AlreadyDisposed && _mainGraph.ParentControl != null)
            {
                // The whole drop forms one undo step, AnnotationAdded.
                ObjectsCommand command = StartObjectsChange(GraphAction.AnnotationAdded, "AnnotationAdded");

                // Starts as an empty annotation with the default text colour. The font and border
                // defaults are copied next.
                IAnnotation annotation = _mainGraph.AddAnnotationNoCommand(string.Empty,
                    _mainGraph.DefaultAnnotation.TextColor, new PointF(0, 0), 0, true);
                // The logical location is converted from the drop position, and the display
                // location is set to the drop position itself, so both agree from the start.
                annotation.Location = _mainGraph.ClientToLogical(draggedObject.Location);

                // Start with the font button current defaults
                annotation.Font = _mainGraph.DefaultAnnotation.Font;

                // Start with border settings defaults
                annotation.BorderSettings = _mainGraph.DefaultAnnotation.BorderSettings;

                Annotation realAnnotation = annotation as Annotation;
                if (realAnnotation != null)
                {
                    realAnnotation.DisplayObject.Location = draggedObject.Location;
                    // The command is completed before inline editing starts, so the user's typing
                    // is not part of the add step.
                    CompleteObjectsChange(command);
                    realAnnotation.StartInlineEdit();
                }
            }
        }
        #endregion
        #region Methods to handle results being added, removed or changed

        public override void OnInsertedPoints(GraphResultsMatrix graphResultsMatrix, InsertedPointsEventArgs e)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphDisplayObjects, "_graphDisplayObjects");
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                // The plot display is updated first, then every registered display object.
                _graphCurvesDisplay.OnInsertedPoints(graphResultsMatrix, e);
                foreach (GraphDisplayObject displayObject in _graphDisplayObjects)
                {
                    displayObject.OnInsertedPoints(graphResultsMatrix, e);
                }
            }
        }

        public override void OnRemovedPoints(GraphResultsMatrix graphResultsMatrix, RemovedPointsEventArgs e, int originalSelectedIndex)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphDisplayObjects, "_graphDisplayObjects");
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                // The plot display gets the removed points first, then every registered object,
                // each with the original selected index.
                _graphCurvesDisplay.OnRemovedPoints(graphResultsMatrix, e, originalSelectedIndex);
                foreach (GraphDisplayObject displayObject in _graphDisplayObjects)
                {
                    displayObject.OnRemovedPoints(graphResultsMatrix, e, originalSelectedIndex);
                }
            }
        }

        public int OnBeforeRemovePoints(GraphResultsMatrix graphResultsMatrix, RemovedPointsEventArgs e)
        {
            CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
            // Lets the plot display prepare before points are removed, and returns its result.
            return _graphCurvesDisplay.OnBeforeRemovePoints(graphResultsMatrix, e);
        }

        public void OnInsertedVariables(GraphResultsMatrix graphResultsMatrix, InsertedVariablesEventArgs e)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphDisplayObjects, "_graphDisplayObjects");
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                _graphCurvesDisplay.OnInsertedVariables(graphResultsMatrix, e);
                foreach (GraphDisplayObject displayObject in _graphDisplayObjects)
                {
                    // Registered objects only get the general results-changed notification, not
                    // the variable details.
                    displayObject.OnResultsAddedOrRemoved();
                }
            }
        }

        public void OnRemovedVariables(GraphResultsMatrix graphResultsMatrix, RemovedVariablesEventArgs e)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphDisplayObjects, "_graphDisplayObjects");
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                _graphCurvesDisplay.OnRemovedVariables(graphResultsMatrix, e);
                foreach (GraphDisplayObject displayObject in _graphDisplayObjects)
                {
                    // Same as for inserted variables: only the general notification reaches
                    // registered objects.
                    displayObject.OnResultsAddedOrRemoved();
                }
            }
        }

        public override void OnModifiedPointValues(GraphResultsMatrix graphResultsMatrix, List<PointRange> pointRanges, Guid variableId)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphDisplayObjects, "_graphDisplayObjects");
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                // Point value changes go to the plot display first, then to each registered
                // object.
                _graphCurvesDisplay.OnModifiedPointValues(graphResultsMatrix, pointRanges, variableId);
                foreach (GraphDisplayObject displayObject in _graphDisplayObjects)
                {
                    displayObject.OnModifiedPointValues(graphResultsMatrix, pointRanges, variableId);
                }
            }
        }

        public override void OnModifiedPointFlags(GraphResultsMatrix graphResultsMatrix, List<PointRange> pointRanges)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphDisplayObjects, "_graphDisplayObjects");
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                // Point flag changes go to the plot display first, then to each registered object.
                _graphCurvesDisplay.OnModifiedPointFlags(graphResultsMatrix, pointRanges);
                foreach (GraphDisplayObject displayObject in _graphDisplayObjects)
                {
                    displayObject.OnModifiedPointFlags(graphResultsMatrix, pointRanges);
                }
            }
        }

        public void OnMatrixCleared(GraphResultsMatrix graphResultsMatrix)
        {
            // Clears cached positions for every object, not only those that use the given matrix.
            ClearCachedPositions();
        }

        public override void ClearCachedPositions()
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphDisplayObjects, "_graphDisplayObjects");
                foreach (GraphDisplayObject displayObject in _graphDisplayObjects)
                {
                    // Every registered object drops its cached positions, then the plot display
                    // does.
                    displayObject.ClearCachedPositions();
                }
                _graphCurvesDisplay.ClearCachedPositions();
            }
        }
        
        public override void ClearCachedPositions(AxisDefinition axis)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphDisplayObjects, "_graphDisplayObjects");
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                // For a single axis, the plot display only regenerates its bitmap, while
                // registered objects clear positions that depend on that axis.
                _graphCurvesDisplay.RequireClearBitmap = true;
                foreach (GraphDisplayObject displayObject in _graphDisplayObjects)
                {
                    displayObject.ClearCachedPositions(axis);
                }
            }
        }

        public override void OnSizeChanged()
        {
            CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
            // The plot display is told first, then every registered object.
            _graphCurvesDisplay.OnSizeChanged();
            foreach (GraphDisplayObject displayObject in _graphDisplayObjects)
            {
                displayObject.OnSizeChanged();
            }
        }

        public override void OffsetDisplay(IAxis axis, double offset)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphDisplayObjects, "_graphDisplayObjects");
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                foreach (GraphDisplayObject displayObject in _graphDisplayObjects)
                {
                    // Every registered object is offset along the axis, then the curve bitmap is
                    // marked for regeneration.
                    displayObject.OffsetDisplay(axis, offset);
                }
                _graphCurvesDisplay.RequireClearBitmap = true;
            }
        }

        public void RedrawCurveDisplay(GraphResultsMatrix graphResultsMatrix, Guid variableId)
        {
            CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
            // Redraws only the curve for that matrix and variable, without forcing an update.
            _graphCurvesDisplay.Redraw(graphResultsMatrix, variableId, ForceUpdate.No);
        }
        
        public void RedrawCurveDisplay()
        {
            CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
            // Redraws all curves and regenerates the curve bitmap, without forcing an update.
            _graphCurvesDisplay.Redraw(ForceUpdate.No, RequireRegenerateBitmap.Yes);
        }
        #endregion

        /// <summary>
        /// Attaches the data object currently selected to the property grid object given
        /// </summary>
        /// <param name="propertyGrid">The PropertyGrid object</param>
        public void AttachProperties(PropertyGrid propertyGrid)
        {
            CheckParameter.ForNull(_selection, "_selection");
            // No selection clears the grid. One selected object shows it, or null if it is not a
            // GraphBaseObject. Several selected objects leave the grid unchanged.
            if (_selection.Count == 0)
            {
                propertyGrid.SelectedObject = null;
            }
            else
            {
                if (_selection.Count == 1)
                {
                    propertyGrid.SelectedObject = _selection[0] as GraphBaseObject;
                }
            }
        }
        #endregion
        #region Command support

        /// <summary>
        /// Starts objects changed
        /// </summary>
        public ObjectsCommand StartObjectsChange(GraphAction action, [Localizable(false)]string actionStringName)
        {
            ObjectsCommand objectsCommand = null;
            // Returns null when undo recording is off or the display is disposed.
            // CompleteObjectsChange ignores null, so callers can pair the two calls without
            // checking.
            if (!AlreadyDisposed && _mainGraph.AddCommandToUndo)
            {
                // The undo text is looked up in the string pool from the action name.
                objectsCommand = new ObjectsCommand(_mainGraph, action, GraphStringPool.Instance.GetUndoString(actionStringName));
            }
            return objectsCommand;
        }

        public void CompleteObjectsChange(ObjectsCommand command)
        {
            if (!AlreadyDisposed && command != null)
            {
                // The state after the change is stored before listeners hear of the command.
                command.StoreMementoNew();
                _mainGraph.OnActionOccurred(new GraphCommandEventArgs(command));
            }
        }
        #endregion
        #region Methods for GraphCommand interface

        internal IGraphObject[] GetAvailableObjects(IncludeHiddenObjects includeHiddenObjects, List<IGraphObject> includeTheseObjects = null, List<IGraphObject> excludeTheseObjects = null)
        {
            if (!AlreadyDisposed)   // Mouse messages can cause errors after dispose.
            {
                IGraphLock graphLock = null;
                try
                {
                    // An empty array is returned after Dispose or when the lock is not obtained.
                    graphLock = _mainGraph.LockResults(GraphSuspendRedraw.Yes);
                    if (graphLock != null)
                    {
                        List<IGraphObject> selectableObjects = GetSelectableObjects(includeHiddenObjects, includeTheseObjects, excludeTheseObjects);
                        IGraphObject[] availableObjects = new IGraphObject[selectableObjects.Count];
                        // The result is a new array, separate from the list built inside.
                        selectableObjects.CopyTo(availableObjects);
                        return availableObjects;
                    }
                }
                finally
                {
                    _mainGraph.UnlockResults(graphLock);
                }
            }
            return new IGraphObject[0];
        }

        public List<IGraphObject> SelectableTextObjects
        {
            get
            {
                List<IGraphObject> selectableObjects = new List<IGraphObject>();
                if (!AlreadyDisposed && _mainGraph.ParentControl != null)
                {
                    // Lists the first horizontal axis and every vertical axis, then the graph's
                    // selectable objects without hidden ones.
                    foreach (IAxis axis in _mainGraph.AllAxes)
                    {
                        if ((axis.Horizontal && axis.Index == 0) || axis.Vertical)
                        {
                            selectableObjects.Add(axis as AxisDefinition);
                        }
                    }
                    _mainGraph.AddSelectableGraphObjects(IncludeHiddenObjects.No, new List<IGraphObject>(), selectableObjects);
                }
                return selectableObjects;
            }
        }

        private List<IGraphObject> GetSelectableObjects(IncludeHiddenObjects includeHiddenObjects, List<IGraphObject> includeTheseObjects, IEnumerable<IGraphObject> excludeTheseObjects = null)
        {
            List<IGraphObject> selectableObjects = new List<IGraphObject>();
            // Builds the order used by GetNextSelectableObject and GetPreviousSelectableObject.
            // The list is empty after Dispose, without a parent control, or when GraphObjectEdit
            // is not allowed.
            if (!AlreadyDisposed && _mainGraph.ParentControl != null && _mainGraph.ParentControl.CommandAllowed("GraphObjectEdit"))
            {
                CheckParameter.ForNull(_overallGraphObject, "_overallGraphObject");

                // First add the background object that doesn't need to be in the Objects collection
                selectableObjects.Add(_overallGraphObject);

                foreach (IAxis axis in _mainGraph.AllAxes)
                {
                    // Only the X axis with index 0 is listed, while every vertical axis is listed.
                    if ((axis.Horizontal && axis.Index == 0) || axis.Vertical)
                    {
                        selectableObjects.Add(axis as AxisDefinition);
                    }
                }
                
                // Secondly, add each object in the Objects collection, which must be all selectable object types
                _mainGraph.AddSelectableGraphObjects(includeHiddenObjects, includeTheseObjects, selectableObjects);
                

                // Now since we only know here about curves, add any curves that are available since we don't
                // know all the potential selectable object types available in the Objects collection, and have
                // not split it into vertical and horizontal linear arrays.
                // We will add all curves which we can select.  We cannot order this by access order in the undo
                // stack because this tells only what was selected before, and not whether any new objects
                // were added since, which would have to be in the original list because no undo has yet occured.

                GraphCurvesCollection graphCurvesCollection = _mainGraph.Curves as GraphCurvesCollection;
                if (graphCurvesCollection != null)
                {
                    // Curves come after all other objects, and only those whose properties can be
                    // shown.
                    List<IGraphCurveSelection> curves = graphCurvesCollection.GetCurves(true, _graphCurvesDisplay);
                    if (curves != null)
                    {
                        foreach (IGraphCurveSelection curve in curves)
                        {
                            if (curve.DoShowProperties)
                            {
                                selectableObjects.Add(curve as IGraphObject);
                            }
                        }
                    }
                }

                // If we need to exclude specific objects, do it here...
                if (excludeTheseObjects != null)
                {
                    // Excluded objects are removed last, after every other object has been added.
                    foreach (IGraphObject graphObject in excludeTheseObjects)
                    {
                        if (selectableObjects.Contains(graphObject))
                        {
                            selectableObjects.Remove(graphObject);
                        }
                    }
                }

            }
            return selectableObjects;
        }

        internal bool IsGraphObject(IGraphObject graphObject)
        {
            List<IGraphObject> objects = GetSelectableObjects(IncludeHiddenObjects.Yes, null);
            foreach (IGraphObject graphObject2 in objects)
            {
                // Curve selections are matched by their curves, since separate selection objects
                // can wrap the same curve; see FindCurveDisplay. Everything else is matched by
                // reference.
                if (graphObject is GraphCurveSelection && graphObject2 is GraphCurveSelection)
                {
                    GraphCurve curve1 = (GraphCurve)((GraphCurveSelection)graphObject).Curve;
                    GraphCurve curve2 = (GraphCurve)((GraphCurveSelection)graphObject2).Curve;
                    if (curve1 == curve2)
                    {
                        return true;
                    }
                }
                else if (graphObject == graphObject2)
                {
                    return true;
                }
            }
            return false;
        }

        public IGraphObject GetNextSelectableObject(IGraphObject startObject)
        {
            List<IGraphObject> objects = new List<IGraphObject>() { startObject };
            // The start object is passed as the include list. With fewer than two objects, or when
            // the start object is not found, null is returned.
            IGraphObject[] availableObjects = GetAvailableObjects(IncludeHiddenObjects.No, objects);
            if (availableObjects.Length > 1)
            {
                for (int i = 0; i < availableObjects.Length; i++)
                {
                    if (startObject.SameGraphObject(availableObjects[i]))
                    {
                        // Wraps from the last object to the first. For the list background, X1,
                        // Y1, the object after Y1 is the background.
                        if (i == availableObjects.Length - 1)
                        {
                            return availableObjects[0];
                        }
                        return availableObjects[i + 1];
                    }
                }
            }
            return null;
        }

        public IGraphObject GetPreviousSelectableObject(IGraphObject startObject)
        {
            List<IGraphObject> objects = new List<IGraphObject>() { startObject };
            // This direction lists hidden objects too, and wraps from the first object to the
            // last.
            IGraphObject[] availableObjects = GetAvailableObjects(IncludeHiddenObjects.Yes, objects);
            if (availableObjects.Length > 1)
            {
                for (int i = 0; i < availableObjects.Length; i++)
                {
                    if (startObject.SameGraphObject(availableObjects[i]))
                    {
                        if (i == 0)
                        {
                            return availableObjects[availableObjects.Length - 1];
                        }
                        return availableObjects[i - 1];
                    }
                }
            }
            return null;
        }

        #endregion
        #region Methods from events

        public void OnResultsAdded(ResultsEventArgs e)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphDisplayObjects, "_graphDisplayObjects");
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                foreach (GraphDisplayObject displayObject in _graphDisplayObjects)
                {
                    // Registered objects are told before the plot display, the reverse of the
                    // point-change handlers.
                    displayObject.OnResultsAddedOrRemoved();
                }
                _graphCurvesDisplay.ResultsAdded(e);
            }
        }

        public void OnResultsRemoved(ResultsEventArgs e)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphDisplayObjects, "_graphDisplayObjects");
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                foreach (GraphDisplayObject displayObject in _graphDisplayObjects)
                {
                    displayObject.OnResultsAddedOrRemoved();
                }
                // Same order as OnResultsAdded: registered objects first, then the plot display.
                _graphCurvesDisplay.ResultsRemoved(e);
            }
        }

        public void OnLegendContentsChanged()
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphDisplayObjects, "_graphDisplayObjects");
                foreach (GraphDisplayObject displayObject in _graphDisplayObjects)
                {
                    LegendDisplay legend = displayObject as LegendDisplay;
                    if (legend != null)
                    {
                        // Only legend displays react to legend content changes.
                        legend.OnContentsChanged();
                    }
                }
            }
        }

        public void OnHeaderContentsChanged()
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphDisplayObjects, "_graphDisplayObjects");
                foreach (GraphDisplayObject displayObject in _graphDisplayObjects)
                {
                    HeaderDisplay header = displayObject as HeaderDisplay;
                    if (header != null)
                    {
                        // Only header displays react to header content changes.
                        header.OnContentsChanged();
                    }
                }
            }
        }

        public void OnInformationTextChanged()
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphDisplayObjects, "_graphDisplayObjects");
                foreach (GraphDisplayObject displayObject in _graphDisplayObjects)
                {
                    InformationTextDisplay infoText = displayObject as InformationTextDisplay;
                    if (infoText != null)
                    {
                        // Only information text displays clear their caches.
                        infoText.ClearCache();
                    }
                }
            }
        }

        internal void OnResultsRemoving(ResultsEventArgs e)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                CheckParameter.ForNull(_selection, "_selection");
                if (e.ResultsMatrix != null)
                {
                    // Walks the selection backwards, so removing an entry does not shift entries
                    // not yet visited. Each curve selection on the departing matrix is removed,
                    // the plot's curve selection is cleared, and SelectedPointsChanged is raised
                    // once per removed entry.
                    for (int i = Selection.Count - 1; i >= 0; i--)
                    {
                        GraphCurveSelection graphCurveSelected = Selection[i] as GraphCurveSelection;
                        if (graphCurveSelected != null)
                        {
                            if (graphCurveSelected.Curve.GraphResultsMatrix == e.ResultsMatrix)
                            {
                                Selection.RemoveObjectFromSelection(Selection[i]);
                                _graphCurvesDisplay.ClearSelection();
                                MainGraph.OnSelectionChanged(new GraphSelectionEventArgs(GraphSelectionChangeType.SelectedPointsChanged));
                            }
                        }
                    }
                }
            }
        }

        public override void OnDisplayedVariablesChanged(AxisVariablesEventArgs e)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphDisplayObjects, "_graphDisplayObjects");
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                foreach (GraphDisplayObject displayObject in _graphDisplayObjects)
                {
                    // Registered objects are told first, then the plot display.
                    displayObject.OnDisplayedVariablesChanged(e);
                }
                _graphCurvesDisplay.DisplayedVariablesChanged(e);
            }
        }

        public override void UpdateCurves()
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphDisplayObjects, "_graphDisplayObjects");
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                CheckParameter.ForNull(_selection, "_selection");
                // The plot display rebuilds its curves before the registered objects are told.
                _graphCurvesDisplay.UpdateCurves();
                foreach (GraphDisplayObject displayObject in _graphDisplayObjects)
                {
                    displayObject.UpdateCurves();
                }
                _graphCurvesDisplay.ClearCache();
                if (Selection != null && Selection.Count > 0)
                {
                    // Make sure existing selection is still valid
                    IGraphCurveSelection graphCurveSelected = Selection[0] as IGraphCurveSelection;
                    if (graphCurveSelected != null)
                    {
                        // When a curve is selected but the plot display no longer holds a curve
                        // selection, the stale entry is cleared from the collection.
                        if (CurveSelection == null)
                        {
                            // Clear the selected object
                            _selection.ClearSelectedObjects(false, false);
                        }
                    }
                }
            }
        }

        public int GetCurveCountUpToAxis(IGraphResultsMatrix resultsMatrix, int lastYAxisIndex)
        {
            // Counts are taken from the plot display.
            return _graphCurvesDisplay.GetCurveCountUpToAxis(resultsMatrix, lastYAxisIndex);
        }

        public int GetCurveCountUpToVariableOnAxis(IGraphResultsMatrix resultsMatrix, IAxis yAxis, int yVariableIndex)
        {
            return _graphCurvesDisplay.GetCurveCountUpToVariableOnAxis(resultsMatrix, yAxis, yVariableIndex);
        }

        public List<GraphCurveDisplaySettings> GetCurveDisplaySettingsForFileOrZone(Guid fileOrZoneId, bool isFile)
        {
            // Display settings come from the plot display for the given file or zone id.
            return _graphCurvesDisplay.GetCurveDisplaySettingsForFileOrZone(fileOrZoneId, isFile);
        }

        internal void OnAxisUnitsOverrideChanged(AxisDefinition axis)
        {
            if (!AlreadyDisposed)
            {
                // Any change to an axis's unit override rebuilds all curves through the main
                // graph.
                _mainGraph.UpdateCurves();
            }
        }

        public GraphCurve FindActualCurve(GraphResultsMatrix graphResultsMatrix, CurveAxis xCurve, CurveAxis yCurve)
        {
            CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
            // Looks the curve up in the plot display.
            return _graphCurvesDisplay.FindActualCurve(graphResultsMatrix, xCurve, yCurve);
        }

        public GraphCurve FindActualCurve(GraphResultsMatrix graphResultsMatrix, IAxis axisX, IAxis axisY, int variableYIndex)
        {
            CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
            return _graphCurvesDisplay.FindActualCurve(graphResultsMatrix, axisX, axisY, variableYIndex);
        }

        public GraphCurve FindActualCurve(GraphCurveDefinition curveDefinition)
        {
            CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
            return _graphCurvesDisplay.FindActualCurve(curveDefinition);
        }

        internal GraphCurveDisplaySettings GetCachedCurveDisplaySettings(IAxis axisX, IAxis axisY, int variableYIndex, IGraphResultsMatrix graphResultsMatrix,
            LegendImageContents imageContents)
        {
            CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
            // Cached settings come from the plot display.
            return _graphCurvesDisplay.GetCachedCurveDisplaySettings(axisX, axisY, variableYIndex, graphResultsMatrix, imageContents);
        }

        internal List<IGraphCurve> GetGraphCurves()
        {
            CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
            List<IGraphCurve> curves = new List<IGraphCurve>();
            // Returns a new list holding the plot display's curves, in their order.
            for (int i = 0; i < _graphCurvesDisplay.Count; i++)
            {
                curves.Add(_graphCurvesDisplay.GetGraphCurve(i));
            }
            return curves;
        }

        public override void OnDataReloaded(GraphResultsMatrix graphResultsMatrix)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphDisplayObjects, "_graphDisplayObjects");
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                CheckParameter.ForNull(_selection, "_selection");

                // Update any matrix selection
                if (_graphCurvesDisplay.GraphResultsMatrixSelection.IsResultsMatrixSelected(graphResultsMatrix))
                {
                    bool selectFirstDisplayedPointInstead = true;
                    SelectedPointRangeCollection selectedPointRanges = _graphCurvesDisplay.GraphResultsMatrixSelection.SelectedPointRanges;
                    if (selectedPointRanges.Count > 0)
                    {
                        foreach (PointSelection range in selectedPointRanges)
                        {
                            // The selection is kept if at least one range still lies fully inside
                            // the new point count. Example: after a reload to 50 points, ranges
                            // 10–20 and 60–70 are kept; if 60–70 is the only range, the first
                            // displayed point is selected instead.
                            if (range.Start < graphResultsMatrix.NumberOfPoints && range.End < graphResultsMatrix.NumberOfPoints)
                            {
                                selectFirstDisplayedPointInstead = false;
                                break;
                            }
                        }
                    }
                    // Also applies when there were no ranges at all.
                    if (selectFirstDisplayedPointInstead)
                    {
                        _graphCurvesDisplay.GraphResultsMatrixSelection.SelectFirstDisplayedPoint();
                    }
                }

                foreach (GraphDisplayObject displayObject in _graphDisplayObjects)
                {
                    displayObject.OnDataReloaded(graphResultsMatrix);
                }
            }
        }

        public GraphCurveSelection FirstCurve
        {
            get
            {
                CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
                // The first curve comes from the plot display.
                return _graphCurvesDisplay.FirstCurve;
            }
        }

        internal void DeletePoints()
        {
            ICmdConsumer consumer = MainApp.App as ICmdConsumer;
            if (consumer != null)
            {
                // Point deletion runs as the application's DeleteRow command. Applications that
                // are not ICmdConsumer ignore it.
                consumer.HandleCmd(new MenuItemWrapper("DeleteRow"));
            }
        }

        #endregion 

        public Point MouseDownPosition
        {
            // The position of the last press. Panning and object creation also update it.
            get { return _currentPosition; }
        }

        internal GraphCurveSelection FindCurveDisplay(GraphCurve curveToFind)
        {
            // Reuses the current selection when it is for the curve asked about.
            GraphCurveSelection graphCurveSelection = _selection[0] as GraphCurveSelection;
            if (graphCurveSelection != null)
            {
                if ((GraphCurve)graphCurveSelection.Curve == curveToFind)
                {
                    return graphCurveSelection;
                }
            }
            
            // Otherwise we have to create a new one
            graphCurveSelection = new GraphCurveSelection(_graphCurvesDisplay);
            // Otherwise a new curve selection over a copy of the curve is returned. It is not
            // added to the selection collection.
            graphCurveSelection.SelectCurve(new GraphCurve(curveToFind.GraphResultsMatrix, (CurveAxis)curveToFind.XAxis, (CurveAxis)curveToFind.YAxis), false);
            return graphCurveSelection;
        }

        /// <summary>
        /// Returns a copy of the list of display objects
        /// </summary>
        /// <returns>List of all available GraphDisplayObjects</returns>
        internal List<GraphDisplayObject> GetDisplayObjects()
        {
            List<GraphDisplayObject> displayObjects = new List<GraphDisplayObject>();
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphDisplayObjects, "_graphDisplayObjects");
                // A new list with the same objects in paint order, so callers can walk it while
                // the internal list changes.
                foreach (GraphDisplayObject displayObject in _graphDisplayObjects)
                {
                    displayObjects.Add(displayObject);
                }
            }
            return displayObjects;
        }

        public void ReinstateShading(List<IShading> shadingObjects, bool makeShadingVisible)
        {
            if (ShadingHandler != null)
            {
                // Does nothing after Dispose, when the helper has been cleared.
                ShadingHandler.ReinstateShading(shadingObjects, makeShadingVisible);
            }
        }

        public void OnDelayedUpdateStateChanged()
        {
            CheckParameter.ForNull(_graphCurvesDisplay, "_graphCurvesDisplay");
            // Passes the change on to the plot display.
            _graphCurvesDisplay.OnDelayedUpdateStateChanged();
        }

        private Guid GetFirstYVariable()
        {
            Guid variableId = Guid.Empty;
            if (!AlreadyDisposed)
            {
                IAxisCollection yAxes = _mainGraph.YAxes;
                for (int i = 0; i < yAxes.Count; i++)
                {
                    // Returns the first displayed variable of the first Y axis that shows any
                    // variable, or Guid.Empty if there is none.
                    if (yAxes[i].DisplayedVariablesCount > 0)
                    {
                        variableId = yAxes[i].DisplayedVariables[0].Id;
                        break;
                    }
                }
            }
            return variableId;
        }

        public void FixManualCurveSettings(List<Guid> originalVariables, List<Guid> newVariables)
        {
            // Passes the variable mapping to the plot display.
            _graphCurvesDisplay.FixManualCurveSettings(originalVariables, newVariables);
        }

        #region Printing support


        internal override void BeforePrint(RectangleUnits rectangleUnits)
        {
            // The plot rectangle is saved before anything changes for printing, so AfterPrint can
            // put it back.
            GraphRectangleBeforePrinting = GraphRectangle;
            foreach (GraphDisplayObject graphDisplayObject in _graphDisplayObjects)
            {
                graphDisplayObject.BeforePrint(rectangleUnits);
            }
            // Registered objects are prepared first, then the main graph.
            _mainGraph.BeforePrint(rectangleUnits);
        }

        internal override void AfterPrint()
        {
            // The rectangle is restored first, then the registered objects and the main graph undo
            // their own print changes, in the same order as BeforePrint.
            GraphRectangle = GraphRectangleBeforePrinting;
            foreach (GraphDisplayObject graphDisplayObject in _graphDisplayObjects)
            {
                graphDisplayObject.AfterPrint();
            }
            _mainGraph.AfterPrint();
        }

        #endregion

        private void StartMovingDockableObjects(SizingAction localSizingAction)
        {
            // Only plain moves (not resizes) of a selection with a dockable object enter
            // dockable-moving mode.
            if (_selection.AnyCanMoveAndDock && localSizingAction == SizingAction.None)
            {
                MainGraph.ParentControl.StartMovingDockableObjects();
            }
        }

        private void StopMovingDockableObjects()
        {
            // Leaving the mode also redraws the curves and forces a full reposition with an
            // immediate update.
            MainGraph.ParentControl.StopMovingDockableObjects();
            RedrawCurveDisplay();
            ForceReposition(ForceUpdate.Yes);
        }

        internal void ForceRegenerateCurvesBitmap()
        {
            if (_graphCurvesDisplay != null)
            {
                // Does nothing once the plot display has been released.
                _graphCurvesDisplay.RequireClearBitmap = true;
            }
        }

        public void ShowOrHideCurve(Guid matrixId, bool visible)
        {
            // Shows or hides the curves of the given matrix id through the plot display.
            _graphCurvesDisplay.ShowOrHideCurve(matrixId, visible);
        }
    }
}

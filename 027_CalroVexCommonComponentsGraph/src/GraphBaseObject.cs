using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Immutable2;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.Graph.Other;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Utils;
using Fields=CalroVex.Common.LegacyTriFileFormat.Fields;
using LegacyXPosition = CalroVex.Common.LegacyTriFileFormat.XDisplayPosition;
using LegacyYPosition = CalroVex.Common.LegacyTriFileFormat.YDisplayPosition;
using LegacyAutoSizeType = CalroVex.Common.LegacyTriFileFormat.AutoSizeType;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// The object which all others inherit from
    /// </summary>
    public abstract class GraphBaseObject :
        IGraphBaseObject, IGraphObject, IMouseHandling,
        IWritable, ILegacyFormatReadable, IVersionable,
        IGraphObjectMenu,
        IKeyboardHandling, IGraphObjectUndo,
        IPropertiesEdit, IDisposable, IGraphObjectDefaults,
        IGraphBaseObjectIdentifier
    {
        /// <summary>
        /// The number of objects in totals
        /// </summary>
        private static int _objectCount;

        /// <summary>
        /// Cached copies of the parameters for the plot area
        /// </summary>
        private LimitWithinFlags _limitWithinPlotArea;

        /// <summary>
        /// Field for the <see cref="Visible"/> property.
        /// </summary>
        private bool _visible;

        /// <summary>
        /// The type of actions available
        /// </summary>
        private GraphObjectActions _actionType;

        /// <summary>
        /// Does the object support properties editing
        /// </summary>
        private bool _hasProperties = true;

        /// <summary>
        /// Whether the object can auto size
        /// </summary>
        private AutoSizeType _autoSize = AutoSizeType.Both;

        /// <summary>
        /// Field for the <see cref="Group"/> property.
        /// </summary>
        private IGroupGraphObject _group;

        /// <summary>
        /// The group
        /// </summary>
        private Guid _groupId;

        /// <summary>
        /// Field for the <see cref="State"/> property.
        /// </summary>
        private GraphObjectState _state;

        /// <summary>
        /// The start position of the object
        /// </summary>
        private TaPointF _startPosition;

        /// <summary>
        /// The end position of the object to be drawn or where we last clicked
        /// point of the object to drawn or length/width of object
        /// </summary>
        private TaPointF _endPosition;

        /// <summary>
        /// The corner of the rectangle that the end position is in.
        /// </summary>
        private WhichCorner _endCorner;

        /// <summary>
        /// The horizontal of the object on the graph
        /// </summary>
        private XDisplayPosition _xPosition;

        /// <summary>
        /// The vertical of the object on the graph
        /// </summary>
        private YDisplayPosition _yPosition;

        /// <summary>
        /// The center of the object
        /// </summary>
        private PointF _center;

        /// <summary>
        /// The pixel position on this graph in logical coordinates.
        /// NOTE: Must always be width and height given as there is no declaration
        /// that this rectangle is not empty.
        /// </summary>
        private RectangleF _location;

        /// <summary>
        /// Position expressed relative to the main graph as a percentage/100
        /// </summary>
        private RectangleF _relativePosition;

        /// <summary>
        /// Whether the relative positions were supplied to us or not.
        /// </summary>
        private bool _relativePositionSet;

        /// <summary>
        /// Reference to the main graph
        /// </summary>
        private MainGraph _parent;

        /// <summary>
        /// Abstracted display and mouse handling object
        /// </summary>
        private GraphDisplayObject _displayObject;

        /// <summary>
        /// Flag indicating that there is no point in sending settings chanegd events
        /// since we are being constructed or loaded.
        /// </summary>
        private bool _ignoreSettingsChanged;

        /// <summary>
        /// Flag used for preventing Dispose being called multiple times
        /// unnecessarily.
        /// </summary>
        private bool _alreadyDisposed;

        /// <summary>
        /// Calculates nested calls to <see cref="OnBeforeResetToDefaults(GraphObjectResetEventArgs, GraphAction, string)"/> to ensure that
        /// sub objects reset statements do not recursively call <see cref="OnSettingsChanged"/> multiple times.
        /// This is reduced to 0 or less again by <see cref="OnAfterResetToDefaults"/>
        /// </summary>
        private int _resetToDefaultsCount;

        /// <summary>
        /// Flag to determine whether to add an undo operation before a reset or after
        /// </summary>
        private bool _previousAddCommandToUndo;

        /// <summary>
        /// Flag indicating that the object has moved (not since load)
        /// </summary>
        private bool _hasMoved;

        /// <summary>
        /// Flag that gets set when loading and resets only after the first position request
        /// </summary>
        protected bool _firstPositionAfterLoad;

        /// <summary>
        /// Command used to reset the original object.
        /// </summary>
        private GraphCommand _resetCommand;

        #region Constants

        /// <summary>
        /// value to indicate that the object should be visible
        /// </summary>
        protected const bool ObjectIsVisible = true;

        /// <summary>
        /// value to indicate that the object should be hidden
        /// </summary>
        protected const bool ObjectNotVisible = false;

        /// <summary>
        /// Version to be serialized to disk
        /// NOTE: If you change this afterwards, you will have to add to the Fast Reading method
        /// a then section to read the new information.
        /// </summary>
        private const int SerializationVersion = 9;

        #endregion

        #region Constructors

        /// <summary>
        /// The protected constructor used by all other objects
        /// </summary>
        /// <param name="actionType"> Type of action </param>
        protected GraphBaseObject(GraphObjectActions actionType) : this(null, actionType)
        {
        }

        /// <summary>
        /// The protected constructor used by all other objects
        /// </summary>
        /// <param name="parent"> Holds the value of the parent graph </param>
        /// <param name="actionType"> Type of action </param>
        protected GraphBaseObject(MainGraph parent, GraphObjectActions actionType)
        {
            _parent = parent;
            _actionType = actionType;

            // The index is taken before the shared static counter is incremented, so the first
            // object gets 0. The counter never decreases.
            ThisObjectIndex = _objectCount;
            ++_objectCount;
            InternalId = Guid.NewGuid();
        }

        /// <summary>
        /// The protected constructor used by all other objects
        /// </summary>
        /// <param name="parent">The parent for this graph object</param>
        /// <param name="actionType">What object can do</param>
        /// <param name="visible">Whether object can be seen</param>
        protected GraphBaseObject(MainGraph parent, GraphObjectActions actionType, bool visible)
        {
            _parent = parent;
            _actionType = actionType;
            // Assigned to the field, so construction raises no SettingsChanged. The two-argument
            // constructors leave the object hidden.
            _visible = visible;

            ThisObjectIndex = _objectCount;
            ++_objectCount;
            InternalId = Guid.NewGuid();
        }

        #endregion

        #region Properties

        #region IGraphObjectCommon Members

        /// <summary>
        /// Gets the type of object
        /// </summary>
        /// <remarks>
        /// Must be supplied as a new object appears to the editor s 
        /// </remarks>
        public abstract GraphObjectType ObjectType
        {
            get;
        }

        /// <summary>
        /// Calculates the size the object requires to be drawn.
        /// </summary>
        /// <param name="graphics">The graphics object used for measuring</param>
        /// <param name="whatToDraw">The parts of the graph to draw</param>
        /// <returns>The required size of the object</returns>
        public abstract SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw);

        /// <summary>
        /// Gets the drawing part this object belongs to
        /// </summary>
        public abstract DrawingPart ObjectDrawingPart
        {
            get;
        }

        /// <summary>
        /// Gets the shallow index of this object - where it appears in the list case the original is only searched on
        /// when all else fails.
        /// </summary>
        [Browsable(false)]
        public int ThisObjectIndex { get; private set; }

        /// <summary>
        /// Gets or sets whether the object is visible. This is set for most but some
        /// default objects are hidden objects.
        /// </summary>
        [Browsable(false)]
        public virtual bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                if (_visible != value)
                {
                    // If hiding, remember the size
                    if (!value)
                    {
                        // Only hiding records the size, taken before the flag changes. Showing the
                        // object again does not restore it here.
                        SizeBeforeHiding = Location.Size;
                    }

                    _visible = value;
                    // SettingsChanged is raised before OnVisibilityChanged, and without resizing.
                    OnSettingsChanged(new ObjectSettingsEventArgs(ObjectNeedsResizing.No, ObjectVisibilityChanged.Yes));
                    OnVisibilityChanged();
                }
            }
        }

        /// <summary>
        /// Whether the object should be displayed on the UI or not.
        /// Used for Reports in the Test Method Setup dialog
        /// </summary>
        [Browsable(false)]
        public virtual bool Displayed
        {
            get
            {
                return _visible;
            }
        }

        /// <summary>
        /// Gets or sets the decision point for whether this point object is selected
        /// </summary>
        [Browsable(false)]
        public bool IsSelected
        {
            get
            {
                return (_state & GraphObjectState.Selected) != 0;
            }
            set
            {
                if (IsSelected != value)
                {
                    if (value)
                    {
                        _state |= GraphObjectState.Selected;
                    }
                    else
                    {
                        _state &= ~GraphObjectState.Selected;
                    }

                    OnSelectionStateChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the object is moving
        /// </summary>
        [Browsable(false)]
        public bool IsMoving
        {
            get
            {
                return (_state & GraphObjectState.Moving) != 0;
            }
            set
            {
                if (value)
                {
                    // FirstMove is set only on the change from not moving to moving; setting true
                    // again while already moving leaves it as it is. Clearing IsMoving always
                    // clears FirstMove.
                    if (value != IsMoving)
                    {
                        FirstMove = true;
                    }
                    _state |= GraphObjectState.Moving;
                }
                else
                {
                    _state &= ~GraphObjectState.Moving;
                    FirstMove = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether this is the first move of the mouse
        /// </summary>
        [Browsable(false)]
        public bool FirstMove { get; set; }

        /// <summary>
        /// Gets or sets whether the object has been moved
        /// </summary>
        [Browsable(false)]
        public bool HasMoved
        {
            get
            {
                return _hasMoved;
            }
            set
            {
                // Only update if not previously set
                if (HasMoved != value && value)
                {
                    OnFirstMove();
                }

                _hasMoved = value;
            }
        }

        /// <summary>
        /// Gets or sets the sizing state of this graphical object
        /// </summary>
        [Browsable(false)]
        public bool IsSizing
        {
            get
            {
                return (_state & GraphObjectState.Sizing) != 0;
            }
            set
            {
                if (value)
                {
                    _state |= GraphObjectState.Sizing;
                }
                else
                {
                    _state &= ~GraphObjectState.Sizing;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the object is switching to inline edit state
        /// </summary>
        [Browsable(false)]
        public bool IsInlineEditing
        {
            get
            {
                return (_state & GraphObjectState.InlineEditing) != 0;
            }
            set
            {
                bool change = IsInlineEditing;
                if (change != value)
                {
                    if (value)
                    {
                        _state |= GraphObjectState.InlineEditing;
                    }
                    else
                    {
                        _state &= ~GraphObjectState.InlineEditing;

                        // Leaving inline editing clears the parent's inline-edit object, whichever
                        // object it refers to.
                        if (Parent != null)
                        {
                            Parent.InlineEditObject = null; // Forget which object we are editing
                        }
                    }

                    OnInlineEditingStateChanged();
                }
            }
        }

        /// <summary>
        /// This is true if the object is created or about to be created and should not require resizing
        /// </summary>
        [Browsable(false)]
        public bool IsBeingCreated
        {
            get
            {
                return (_state & GraphObjectState.BeingCreated) != 0;
            }
            set
            {
                bool change = IsBeingCreated;
                if (change != value)
                {
                    // The flag is toggled with XOR, which relies on the change test above.
                    // OnFinishCreation runs only when creation ends.
                    _state ^= GraphObjectState.BeingCreated;
                    if (!value)
                    {
                        OnFinishCreation();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the identifier of the object (if set) guid style
        /// </summary>
        [Browsable(false)]
        public Guid Id
        {
            get;
            set;
        }

        /// <inheritdoc />
        [Browsable(false)]
        public virtual bool ShowPropertiesIfHidden
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the state of this graph object (ie, is it selected or being moved)
        /// </summary>
        [Browsable(false)]
        public GraphObjectState ObjectState
        {
            get
            {
                return _state;
            }
        }

        /// <summary>
        /// Used to set both X and Y positions on one operation
        /// </summary>
        /// <param name="_xPosition">The x position.</param>
        /// <param name="_yPosition">The y position.</param>
        [Browsable(false)]
        public void SetLegendPosition(XDisplayPosition _xPosition, YDisplayPosition _yPosition)
        {
            XPosition = _xPosition;
            YPosition = _yPosition;
        }

        /// <summary>
        /// Gets or sets horizontal position
        /// </summary>
        [Browsable(false)]
        public XDisplayPosition XPosition
        {
            get
            {
                return _xPosition;
            }
            set
            {
                // Values outside the five listed, such as an integer cast from a file, throw
                // before any change is made.
                if (!(value == XDisplayPosition.Center || 
                    value == XDisplayPosition.Explicit || 
                    value == XDisplayPosition.Left || 
                    value == XDisplayPosition.Right || 
                    value == XDisplayPosition.FullWidth))
                {
                    throw new ArgumentOutOfRangeException(
                        "value", value, string.Format(Resources.GraphObjectFailure, "Invalid X relative position."));
                }
                if (_xPosition != value)
                {
                    _xPosition = value;
                    OnSettingsChanged(new ObjectSettingsEventArgs(ObjectNeedsResizing.No));
                }
            }
        }

        /// <summary>
        /// Gets or sets vertical position
        /// </summary>
        [Browsable(false)]
        public YDisplayPosition YPosition
        {
            get
            {
                return _yPosition;
            }
            set
            {
                if (!(value == YDisplayPosition.Center || 
                    value == YDisplayPosition.Explicit || 
                    value == YDisplayPosition.Top || 
                    value == YDisplayPosition.Bottom))
                {
                    throw new ArgumentOutOfRangeException(
                        "value", value, string.Format(Resources.GraphObjectFailure, "Invalid Y relative position."));
                }
                if (_yPosition != value)
                {
                    _yPosition = value;
                    OnSettingsChanged(new ObjectSettingsEventArgs(ObjectNeedsResizing.No));
                }
            }
        }


        /// <summary>
        /// Gets whether this object is in a docked state.
        /// </summary>
        [Browsable(false)]
        public bool IsDocked
        {
            get
            {
                // FullWidth counts as docked on both the left and the right. Center and Explicit
                // are not docked.
                return XPosition == XDisplayPosition.Left ||
                    XPosition == XDisplayPosition.Right ||
                    XPosition == XDisplayPosition.FullWidth ||
                    YPosition == YDisplayPosition.Top ||
                    YPosition == YDisplayPosition.Bottom;
            }
        }

        /// <summary>
        /// Gets whether this object is in a docked left state.
        /// </summary>
        [Browsable(false)]
        public bool IsDockedLeft
        {
            get
            {
                return XPosition == XDisplayPosition.Left || XPosition == XDisplayPosition.FullWidth;
            }
        }

        /// <summary>
        /// Gets whether this object is in a docked right state.
        /// </summary>
        [Browsable(false)]
        public bool IsDockedRight
        {
            get
            {
                return XPosition == XDisplayPosition.Right || XPosition == XDisplayPosition.FullWidth;
            }
        }

        /// <summary>
        /// Gets whether this object is in a docked top state.
        /// </summary>
        [Browsable(false)]
        public bool IsDockedTop
        {
            get
            {
                return YPosition == YDisplayPosition.Top;
            }
        }

        /// <summary>
        /// Gets whether this object is in a docked bottom state.
        /// </summary>
        [Browsable(false)]
        public bool IsDockedBottom
        {
            get
            {
                return YPosition == YDisplayPosition.Bottom;
            }
        }

        /// <summary>
        /// Gets or sets the center of the object
        /// </summary>
        [Browsable(false)]
        public PointF Center
        {
            get
            {
                return _center;
            }
            set
            {
                if (_center != value)
                {
                    _center = value;
                    OnSettingsChanged(new ObjectSettingsEventArgs(ObjectNeedsResizing.No));
                }
            }
        }

        /// <summary>
        /// Gets or sets the position of the object in logical coordinates
        /// </summary>
        /// <remarks>This may not be visible but still specifies how the object is positioned and
        /// sized relative to other positions when displayed again.</remarks>
        [Browsable(false)]
        public RectangleF Location
        {
            get
            {
                return _location;
            }
            set
            {
                // There is no equality test here. Every assignment, even of the same rectangle,
                // runs OnLocationChanged and recomputes the relative position.
                _location = value;
                OnLocationChanged();
            }
        }

        /// <summary>
        /// Gets the position of the object relative to the graph position as a percentage.
        /// </summary>
        [Browsable(false)]
        public RectangleF RelativePosition
        {
            get
            {
                return _relativePosition;
            }
        }

        /// <summary>
        /// Gets whether the object is positioned relative to the graph position.
        /// </summary>
        [Browsable(false)]
        public bool RelativePositionSet
        {
            get
            {
                return _relativePositionSet;
            }
        }

        /// <summary>
        /// Gets the redraw bounds for the object based on it's current position
        /// </summary>
        [Browsable(false)]
        public RectangleF RedrawBounds
        {
            get
            {
                return DisplayObject?.RedrawBounds ?? RectangleF.Empty;
            }
        }

        /// <inheritdoc />
        [Browsable(false)]
        public MainGraph Parent
        {
            get
            {
                return _parent;
            }
            internal set
            {
                _parent = value;
            }
        }

        /// <summary>
        /// Gets or sets the position associated with the start of an edit
        /// </summary>
        [Browsable(false)]
        public PointF InlineEditStartPosition { get; set; }
        #endregion IGraphObjectCommon Members

        #region IGraphObjectActions Members

        /// <summary>
        /// Gets or sets a value of actions available for this object type
        /// </summary>
        [Browsable(false)]
        protected GraphObjectActions ActionType
        {
            get
            {
                return _actionType;
            }
            set
            {
                _actionType = value;
            }
        }

        /// <summary>
        /// Gets or sets whether this object can be selected
        /// </summary>
        [Browsable(false)]
        public bool CanSelect
        {
            get
            {
                return (_actionType & GraphObjectActions.Select) == GraphObjectActions.Select;
            }
            set
            {
                if (value)
                {
                    _actionType |= GraphObjectActions.Select;
                }
                else
                {
                    _actionType &= ~GraphObjectActions.Select;
                }
            }
        }

        /// <summary>
        /// Gets whether this object can be multiselected
        /// </summary>
        [Browsable(false)]
        public bool CanMultiSelect
        {
            get
            {
                return (_actionType & GraphObjectActions.SelectMultiple) == GraphObjectActions.SelectMultiple;
            }
        }

        /// <summary>
        /// Gets or sets whether this object can be moved
        /// </summary>
        [Browsable(false)]
        public bool CanMove
        {
            get
            {
                return (_actionType & GraphObjectActions.Move) == GraphObjectActions.Move;
            }
            set
            {
                if (value)
                {
                    _actionType |= GraphObjectActions.Move;
                }
                else
                {
                    _actionType &= ~GraphObjectActions.Move;
                }
            }
        }

        /// <summary>
        /// Gets whether this object can be sized
        /// </summary>
        [Browsable(false)]
        public bool CanSize
        {
            get
            {
                return (_actionType & GraphObjectActions.Size) == GraphObjectActions.Size;
            }
        }

        /// <summary>
        /// Gets whether this object can be deleted
        /// </summary>
        [Browsable(false)]
        public bool CanDelete
        {
            get
            {
                return (_actionType & GraphObjectActions.Delete) == GraphObjectActions.Delete;
            }
        }

        /// <summary>
        /// Gets whether this object can be edited
        /// </summary>
        [Browsable(false)]
        public bool CanEdit
        {
            get
            {
                return (_actionType & GraphObjectActions.Edit) == GraphObjectActions.Edit;
            }
        }

        /// <summary>
        /// Gets whether an object can be copied
        /// </summary>
        [Browsable(false)]
        public bool CanCopy
        {
            get
            {
                return (_actionType & GraphObjectActions.Copy) == GraphObjectActions.Copy;
            }
        }

        /// <summary>
        /// Gets whether an object is allowed to group
        /// </summary>
        [Browsable(false)]
        public bool CanGroup
        {
            get
            {
                return (_actionType & GraphObjectActions.Group) == GraphObjectActions.Group;
            }
        }

        /// <summary>
        /// Gets or sets whether this object can be docked to a part of the screen rather than
        /// anywhere
        /// </summary>
        [Browsable(false)]
        public bool CanDock
        {
            get
            {
                return (_actionType & GraphObjectActions.Dock) == GraphObjectActions.Dock;
            }
            set
            {
                if (value)
                {
                    _actionType |= GraphObjectActions.Dock;
                }
                else
                {
                    _actionType &= ~GraphObjectActions.Dock;
                }
            }
        }

        /// <summary>
        /// Gets whether this value allows inline editing of information
        /// </summary>
        [Browsable(false)]
        public bool CanInlineEdit
        {
            get
            {
                return (_actionType & GraphObjectActions.InlineEdit) == GraphObjectActions.InlineEdit;
            }
        }

        /// <summary>
        /// Gets or sets whether this object can be edited/supports properties editing
        /// </summary>
        [Browsable(false)]
        public bool HasProperties
        {
            get
            {
                return _hasProperties;
            }
            protected set
            {
                _hasProperties = value;
            }
        }

        /// <summary>
        /// Gets or sets the group object
        /// </summary>
        [Browsable(false)]
        public IGroupGraphObject Group
        {
            get { return _group; }
            set
            {
                _group = value;
                // Assigning a group, null included, discards the group id read from a file.
                _groupId = Guid.Empty;
            }
        }

        /// <summary>
        /// Gets the identifier of the group.
        /// </summary>
        [Browsable(false)]
        public Guid GroupId
        {
            get { return _groupId; }
        }
        #endregion IGraphObjectActions Members


        /// <summary>
        /// Returns the display object for this.
        /// </summary>
        [Browsable(false)]
        public virtual GraphDisplayObject DisplayObject
        {
            get
            {
                // Created on first read, with the parent known at that moment; setting Parent
                // afterwards does not replace it. As a result, every member that reads
                // DisplayObject, including the null tests in Redraw and ClearCache, creates the
                // display if it does not exist yet.
                if (_displayObject == null)
                {
                    _displayObject = DisplayFactory.CreateDisplay(this, _parent);
                }
                return _displayObject;
            }
            protected set
            {
                _displayObject = value;
            }
        }

        #endregion

        #region Exposed Members

        #region IGraphBaseObject Members

        /// <summary>
        /// Gets or sets the flags for which axis's the object should remain within the graph and not go outside
        /// </summary>
        [Browsable(false)]
        public LimitWithinFlags LimitWithinPlotArea
        {
            get
            {
                return _limitWithinPlotArea;
            }
            set
            {
                if (_limitWithinPlotArea != value)
                {
                    _limitWithinPlotArea = value;
                    OnSettingsChanged(new ObjectSettingsEventArgs(ObjectNeedsResizing.No));
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to prevent restricting the object from being dragged out
        /// of the graph area.
        /// </summary>
        [Browsable(false)]
        public bool DockWithinArea { get; protected set; }

        /// <summary>
        /// Gets or sets whether the X axis is displayed in full along edge
        /// </summary>
        [Browsable(false)]
        public bool FullyDockedX { get; set; }

        /// <summary>
        /// Gets or sets whether the Y axis is displayed in full along edge
        /// </summary>
        [Browsable(false)]
        public bool FullyDockedY { get; set; }

        /// <summary>
        /// Gets or sets the width of the X axis
        /// </summary>
        [Browsable(false)]
        public float DockWidth { get; set; }

        /// <summary>
        /// Gets or sets the height of the Y axis
        /// </summary>
        [Browsable(false)]
        public float DockHeight { get; set; }
        
        /// <summary>
        /// Gets whether this object should be tested to keep it within the graph area
        /// </summary>
        [Browsable(false)]
        public virtual bool LimitMoveToMouseWithin
        {
            get { return true; }
        }

        /// <summary>
        /// Gets or sets whether this object should swallow settings changed events
        /// </summary>
        [Browsable(false)]
        public bool IgnoreSettingsChanged
        {
            get { return _ignoreSettingsChanged; }
            set { _ignoreSettingsChanged = value; }
        }

        /// <summary>
        /// Gets or sets whether this is the default object that the user can change to set parameters for undone objects
        /// </summary>
        [Browsable(false)]
        public bool DefaultObject { get; set; }

        /// <summary>
        /// Gets or sets the start point of the object
        /// </summary>
        [Browsable(false)]
        public PointF StartPosition
        {
            get
            {
                return _startPosition.PointF;
            }
            set
            {
                // PositionChanged is raised only when the point differs.
                if (_startPosition.PointF != value)
                {
                    _startPosition = new TaPointF(value);
                    OnPositionChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the end point of the object
        /// </summary>
        [Browsable(false)]
        public PointF EndPosition
        {
            get
            {
                return _endPosition.PointF;
            }
            set
            {
                if (_endPosition.PointF != value)
                {
                    _endPosition = new TaPointF(value);
                    // _endPosition must be stored before the corner is tested. The test is against
                    // the display's client location, and the previous corner is kept unless the
                    // point exactly matches one.
                    EndCorner = TestWhichCorner(EndPosition, DisplayObject.Location, EndCorner);
                    OnPositionChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets which corner of the rectangle the end position is in.
        /// </summary>
        [Browsable(false)]
        public WhichCorner EndCorner
        {
            get { return _endCorner; }
            protected set { _endCorner = value; }
        }

        /// <summary>
        /// Gets or sets whether the object can auto size
        /// </summary>
        [Browsable(false)]
        public AutoSizeType AutoSize
        {
            get
            {
                return _autoSize;
            }
            set
            {
                _autoSize = value;
            }
        }

        /// <summary>
        /// Getsz whether this item allows undo/redo during positioning
        /// </summary>
        [Browsable(false)]
        public virtual bool AllowUndoMove
        {
            get { return true; }
        }

        /// <summary>
        /// Gets whether the object should be drawn in the forground or not
        /// </summary>
        [Browsable(false)]
        public virtual bool IsForegroundObject
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Whether the object requires resize when added to the list of objects
        /// </summary>
        [Browsable(false)]
        public virtual bool RequiresResize { get; set; }

        /// <summary>
        /// The edge of the graph to prefer to dock to - if possible
        /// </summary>
        [Browsable(false)]
        public virtual PreferredDockingEdge PreferredDockingEdge
        {
            get { return PreferredDockingEdge.None; }
        }

        /// <summary>
        /// Remembered size from when we are hidden so we can go back to the size we were when hidden.
        /// </summary>
        [Browsable(false)]
        public SizeF SizeBeforeHiding { get; set; }

        /// <summary>
        /// Gets the font ratio from the parent
        /// </summary>
        protected float FontRatio
        {
            get
            {
                // Falls back to 1 when there is no parent or parent control.
                return Parent?.ParentControl?.FontRatio ?? 1.0f;
            }
        }


        /// <summary>
        /// Gets or sets whether the graph is currently undoing the previous operation.
        /// </summary>
        [Browsable(false)]
        public bool Undoing
        {
            get
            {
                return Parent != null && Parent.Undoing;
            }
            set
            {
                // Without a parent the value is ignored, and Undoing reads false.
                if (Parent != null)
                {
                    Parent.Undoing = value;
                }
            }
        }
        #endregion

        #region IGraphObjectActions Members

        /// <summary>
        /// Override this function in your class to toe the line on a straight load
        /// </summary>
        /// <param name="stream"> The source stream to use </param>
        public virtual void LoadMemento(Stream stream)
        {
            GraphCommand.LoadMemento(stream, this, GraphPartsToStore.DefaultSettingsOnly);
            DisplayObject.ResetLocation();
        }

        /// <summary>
        /// Call this if you change any of the properties in this class that might tie in with other items
        /// of like nature
        /// </summary>
        public virtual void OnPropertiesChanged()
        {
            // Not forwarded while IgnoreSettingsChanged is set, or when there is no parent.
            if (Parent != null && !IgnoreSettingsChanged)
            {
                Parent.OnPropertiesChanged();
            }
        }

        /// <summary>
        /// Whether the enclosing graph allows undo operations.
        /// </summary>
        [Browsable(false)]
        public virtual bool CanUndo
        {
            get
            {
                return _parent != null && Parent.CanUndo;
            }
        }

        /// <summary>
        /// Gets the element to load for edit undo/redo operations.
        /// Set undo name before using.
        /// </summary>
        protected virtual object EditCommandWhatToLoad
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the element to store for edit undo/redo operations.
        /// Set undo name before using.
        /// </summary>
        protected virtual object EditCommandWhatToStore
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The internal identifier for this object that does not serialize and is created on construction.
        /// </summary>
        [Browsable(false)]
        public Guid InternalId { get; private set; }

        #endregion IGraphObjectActions Members

        #endregion

        #region IGraphBaseObject Members

        /// <summary>
        /// Updates the position and font for position objects and those that are linked up to objects that don't
        /// hold those values
        /// </summary>
        /// <param name="sourceObject">The object that is to be copied from</param>
        /// <param name="initialUpdate">Whether this is the initial update - resets settings in some objects like Data Strips</param>
        /// <returns>
        /// <c>true</c> if the position changed, <c>false</c> otherwise.
        /// </returns>
        public virtual bool UpdatePositionAndFont(IGraphBaseObject sourceObject, bool initialUpdate)
        {
            bool changed = false;
            GraphBaseObject source = sourceObject as GraphBaseObject;
            if (source != null)
            {
                // The values are compared before copying, because the assignments below make the
                // two objects match and the comparison would then always be false.
                changed =
                    Center != source.Center ||
                    Location != source.Location ||
                    DockHeight != source.DockHeight ||
                    DockWidth != source.DockWidth ||
                    EndCorner != source.EndCorner ||
                    EndPosition != source.EndPosition ||
                    StartPosition != source.StartPosition ||
                    FullyDockedX != source.FullyDockedX ||
                    FullyDockedY != source.FullyDockedY ||
                    _relativePosition != source.RelativePosition ||
                    _relativePositionSet != source.RelativePositionSet ||
                    XPosition != source.XPosition ||
                    YPosition != source.YPosition;
                
                {
                    // The copy runs even when nothing differs, and each setter in this list may
                    // raise its own events.
                    Center = source.Center;
                    Location = source.Location;
                    DockHeight = source.DockHeight;
                    DockWidth = source.DockWidth;
                    EndCorner = source.EndCorner;
                    // EndPosition is assigned after EndCorner. Its setter re-tests the corner
                    // against this object's display location, so the copied corner is kept unless
                    // the point lies exactly on a different corner.
                    EndPosition = source.EndPosition;
                    StartPosition = source.StartPosition;
                    FullyDockedX = source.FullyDockedX;
                    FullyDockedY = source.FullyDockedY;
                    // Copied after Location, because assigning Location recomputes these two
                    // fields from this object's own plot area.
                    _relativePosition = source.RelativePosition;
                    _relativePositionSet = source.RelativePositionSet;
                    XPosition = source.XPosition;
                    YPosition = source.YPosition;
                }
            }
            return changed;
        }

        #endregion

        #region Protected Members

        /// <summary>
        /// Gets or sets whether this is the first position calculation following a load
        /// </summary>
        [Browsable(false)]
        protected bool FirstPositionAfterLoad { get { return _firstPositionAfterLoad; } set { _firstPositionAfterLoad = value; } }

        /// <summary>
        /// Gets or sets the value to indicate whether we are currently in relative position mode
        /// </summary>
        protected bool InRelativePosition { get; set; }

        /// <summary>
        /// Calls the parent to redraw the objects
        /// </summary>
        /// <param name="forceUpdate">Whether the update should be forced (no page flipping) or occur automatically</param>
        public virtual void Invalidate(ForceUpdate forceUpdate)
        {
            if (_parent != null)
            {
                _parent.Invalidate(forceUpdate);
            }
        }
        /// <summary>
        /// Calls the parent to redraw the objects
        /// </summary>
        /// <param name="forceUpdate">Whether the update should be forced (no page flipping) or occur automatically</param>
        /// <param name="regenerateBitmap">Whether the underlying bitmap is regenerated - required if updates are
        /// required.</param>
        public virtual void Invalidate(ForceUpdate forceUpdate, RequireRegenerateBitmap regenerateBitmap)
        {
            if (_parent != null)
            {
                _parent.Invalidate(forceUpdate, regenerateBitmap);
            }
        }

        /// <summary>
        /// Calls the parent to redraw the objects
        /// </summary>
        /// <param name="rectangle">The rectangle the objects should be drawn into</param>
        /// <param name="forceUpdate">Whether the update should be forced (no page flipping) or occur automatically</param>
        public virtual void Invalidate(RectangleF rectangle, ForceUpdate forceUpdate)
        {
            if (_parent != null)
            {
                _parent.Invalidate(rectangle, forceUpdate);
            }
        }

        /// <summary>
        /// Calls the parent to redraw the objects
        /// </summary>
        /// <param name="rectangle">The rectangle the objects should be drawn into</param>
        /// <param name="forceUpdate">Whether the update should be forced (no page flipping) or occur automatically</param>
        /// <param name="regenerateBitmap">Whether the underlying bitmap is regenerated - required if updates are
        /// required.</param>
        public virtual void Invalidate(RectangleF rectangle, ForceUpdate forceUpdate, RequireRegenerateBitmap regenerateBitmap)
        {
            if (_parent != null)
            {
                _parent.Invalidate(rectangle, forceUpdate, regenerateBitmap);
            }
        }

        /// <summary>
        /// Calls the parent to update the window/content
        /// </summary>
        public virtual void UpdateWindow()
        {
            if (_parent != null)
            {
                _parent.UpdateWindow();
            }
        }

        /// <summary>
        /// Calls the parent to reposition all the objects currently in
        /// the display area.
        /// </summary>
        /// <param name="forceUpdate">
        /// Whether to force an update</param>
        public virtual void ForceReposition(ForceUpdate forceUpdate)
        {
            if (_parent != null)
            {
                _parent.ForceReposition(forceUpdate);
            }
        }

        /// <summary>
        /// Calls the parent to reposition all the objects currently in
        /// the display area.
        /// </summary>
        public virtual void ForceReposition()
        {
            if (_parent != null)
            {
                _parent.ForceReposition(ForceUpdate.No);	// Changed from Yes, as recalc was causing undo problems
            }
        }

        /// <summary>
        /// Returns the undo string to display for when the undo command is applied with this object.
        /// </summary>
        /// <returns>The default string to display to the user - it will have "undo " added in front of it</returns>
        public virtual string GetAddUndoName()
        {
            return string.Empty;
        }

        /// <summary>
        /// Base method to return a string of the type of object - useful for debugging.
        /// </summary>
        /// <returns>String identifying this object.</returns>
        public override string ToString()
        {
            return "GraphBaseObject - type" + ObjectType;
        }

        /// <summary>
        /// Gets the default size of the handles for an object
        /// </summary>
        /// <returns>The required size of the handle</returns>
        public SizeF GetHandleSize()
        {
            // Fixed at 2 x 2, regardless of font ratio or object size.
            return new SizeF(2, 2);
        }

        /// <summary>
        /// Position the object in relation to the data and the graph it is to be displayed on
        /// </summary>
        /// <param name="graphics">The graphics object used for measuring </param>
        /// <param name="bounds">The sizes the object should be positioned within</param>
        /// <param name="mainGraphDisplay">The display the Main Graph is displayed within - can be the Main Graph itself</param>
        /// <param name="limitToClient">What axis to limit an object to - used just so that an object does not go off the screen
        /// - if this has no value than the object can be left hidden</param>
        /// <param name="whatToDraw">The parts of the screen to actually draw, eg, legend, titles, plot area, background</param>
        /// <param name="ignoreWidthAndHeight"> Whether to ignore the width and height of item - used with graph preview dialog</param>
        /// <returns>The remaining part of the bounds after the object is positioned</returns>
        public virtual RectangleF Position(Graphics graphics, RectangleF bounds, MainGraphDisplay mainGraphDisplay, LimitWithinFlags limitToClient, IGraphObjectsEnabled whatToDraw, bool ignoreWidthAndHeight = false)
        {
            CheckParameter.ForNull(graphics, null);
            CheckParameter.ForNull(mainGraphDisplay, null);
            // A disposed display gives an empty rectangle, not the incoming bounds.
            if (mainGraphDisplay.AlreadyDisposed)
            {
                return RectangleF.Empty;
            }
            
            // For now, call the 'with non-explicit values test' version
            // ticket #5916
            if (RelativePositionSet && Parent != null && ! FirstPositionAfterLoad )
            {
                return PositionRelativeToGraph(graphics, bounds, mainGraphDisplay, limitToClient);
            }

            FirstPositionAfterLoad = false;

            RectangleF objectPosition = bounds;
            
            // Size calculations are carried out in a this step and the next to make sure that if 
            // any part requires the size, it is only generated once per call
            SizeF size;
            SizeF existingSize = DisplayObject.Location.Size;

            // The existing size is reused only when width and height are to be ignored and the
            // display already has a size other than 0 x 0; otherwise the object is measured again.
            if (!ignoreWidthAndHeight || existingSize.IsEmpty)
            {
                size = GetRequiredSize(graphics, new GraphObjectsEnabled());
            }
            else
            {
                size = existingSize;
            }

            // First up, if the X position is not explicit, give details of where it should be on X.
            objectPosition = PositionXNotExplicit(objectPosition, size, ref bounds);

            // Else if the position is explicit then base the position on the logical X position and where it is
            // in the display
            // use title as an example.
            if (XPosition == XDisplayPosition.Explicit)
            {
                // Calculate where the position should be in client space from logical values
                objectPosition.X = mainGraphDisplay.MainGraph.XLogicalToClient(Location.X);
                objectPosition.Width = size.Width;
            }

            // Now ditto for the Y axis
            
            objectPosition = PositionYNotExplicit(objectPosition, size, ref bounds);
            
            if (YPosition == YDisplayPosition.Explicit)
            {
                // Calculate where the position should be in client space from logical values
                objectPosition.Y = mainGraphDisplay.MainGraph.YLogicalToClient(Location.Y);
                objectPosition.Height = size.Height;
            }
            
            // Generate the display rectangle from the calculated position
            DisplayObject.Location = new Rectangle((int)objectPosition.X, (int)objectPosition.Y, (int)Math.Ceiling(objectPosition.Width), (int)Math.Ceiling(objectPosition.Height));
            // Assigning Location runs OnLocationChanged, which stores this rectangle as fractions
            // of the plot area and sets RelativePositionSet when the plot area has a positive
            // size. Later calls to Position then take the relative branch above, unless a load has
            // just set FirstPositionAfterLoad.
            Location = mainGraphDisplay.MainGraph.ClientToLogical(DisplayObject.Location);

            // If we have to make sure that the object is within the client rectangle, go off and
            // save that position
            if (limitToClient != 0 )
            {
                LimitObjectToClient(mainGraphDisplay, limitToClient);
            }

            // ticket 8184 - Offer whether object must remain within plot area when moved
            if (LimitWithinPlotArea != 0)
            {
                // Runs after the client clamp, so its rectangle is final. The Location assignment
                // that follows refreshes the relative fractions from the limited rectangle.
                DisplayObject.Location = mainGraphDisplay.LimitObjectWithinPlotArea(DisplayObject.Location, LimitWithinPlotArea);
                Location = mainGraphDisplay.MainGraph.ClientToLogical(DisplayObject.Location);
            }

            // Only Left, Right, Top and Bottom reduce bounds. Center, FullWidth and Explicit leave
            // bounds as received.
            return bounds;
        }

        /// <summary>
        /// Position the object immediately after a resize
        /// </summary>
        /// <param name="graphics">The graphics object used for measuring </param>
        /// <param name="bounds">The sizes the object should be positioned within</param>
        /// <param name="mainGraphDisplay">The display the Main Graph is displayed within - can be the Main Graph itself</param>
        /// <param name="limitToClient">If this object should be limited by the client rectangle</param>
        /// <returns>The remaining part of the bounds after the object is positioned</returns>
        public virtual RectangleF PositionAfterResize(Graphics graphics, RectangleF bounds, MainGraphDisplay mainGraphDisplay, LimitWithinFlags limitToClient)
        {
            return Position(graphics, bounds, mainGraphDisplay, limitToClient, new GraphObjectsEnabled());
        }

        /// <summary>
        /// Calculates the position of the object in the display derived from the relative to numbers expressed
        /// in logical co-ordinates
        /// </summary>
        /// <param name="objectPosition">The position of the object up until now, x dimensions calculated</param>
        /// <param name="size">The size of the object</param>
        /// <param name="bounds">The bounding rectangle for all objects</param>
        /// <returns>The calculated position of the object in the display based on drawing position</returns>
        protected RectangleF PositionXNotExplicit(RectangleF objectPosition, SizeF size, ref RectangleF bounds)
        {
            objectPosition.Width = size.Width;
            // Docked objects cut their strip out of bounds for the objects positioned after them.
            // With bounds X = 0, width 500 and an object width of 100: Left leaves the object at X
            // = 0 and bounds at X = 100, width 400. Right gives bounds width 400 and the object at
            // X = 400. Center puts it at 0 + 250 - 50 = 200 and leaves bounds unchanged. FullWidth
            // stretches the object to 500 without consuming bounds. Explicit leaves X for the
            // caller to replace.
            switch (XPosition)
            {
                case XDisplayPosition.Left:
                    bounds.X = bounds.X + size.Width;
                    bounds.Width = bounds.Width - size.Width;
                    break;

                case XDisplayPosition.Right:
                    bounds.Width = bounds.Width - size.Width;
                    objectPosition.X = (float) bounds.Right;
                    break;

                case XDisplayPosition.Center:
                    objectPosition.X = bounds.Left + (bounds.Width / 2) - (objectPosition.Width / 2);
                    break;

                case XDisplayPosition.FullWidth:
                    objectPosition.Width = bounds.Width;
                    break;
                default:
                    break;
            }

            return objectPosition;
        }

        /// <summary>
        /// Calculates the position of the object in the display derived from the relative to numbers expressed
        /// in logical co-ordinates
        /// </summary>
        /// <param name="objectPosition">The position of the object up until now, x dimensions calculated</param>
        /// <param name="size">The size of the object</param>
        /// <param name="bounds">The bounding rectangle for all objects</param>
        /// <returns>The calculated position of the object in the display based on drawing position</returns>
        protected RectangleF PositionYNotExplicit(RectangleF objectPosition, SizeF size, ref RectangleF bounds)
        {
            // Same rule as PositionXNotExplicit on the vertical axis. With bounds Y = 0, height
            // 300 and an object height of 40, Bottom gives bounds height 260 and the object Y =
            // 260. Explicit leaves Y for the caller.
            objectPosition.Height = size.Height;
            if (YPosition == YDisplayPosition.Top)
            {
                bounds.Y = bounds.Y + size.Height;
                bounds.Height = bounds.Height - size.Height;
            } 
            else if (YPosition == YDisplayPosition.Bottom)
            {
                bounds.Height = bounds.Height - size.Height;
                objectPosition.Y = (float) bounds.Bottom;
            } 
            else if (YPosition == YDisplayPosition.Center)
            {
                objectPosition.Y = bounds.Top + (bounds.Height / 2) - (objectPosition .Height / 2);
            }

            return objectPosition;
        }

        /// <summary>
        /// Positions the graph based on the original position of the object using relative coordinates - a percentage of the
        /// original graph size will be used to position the object and its size in relation to the graph.
        /// This ensures that the object appears in the same place as the original when a graph is resized.
        /// </summary>
        /// <param name="graphics">The graphics object used for measuring </param>
        /// <param name="bounds">The sizes the object should be positioned within</param>
        /// <param name="mainGraphDisplay">The display the Main Graph is displayed within - can be the Main Graph itself</param>
        /// <param name="limitToClient">Which parts to limit to the client area</param>
        /// <returns>The remaining part of the bounds after the object is positioned</returns>
        public virtual RectangleF PositionRelativeToGraph(Graphics graphics, RectangleF bounds, MainGraphDisplay mainGraphDisplay, LimitWithinFlags limitToClient)
        {
            CheckParameter.ForNull(graphics, null);
            CheckParameter.ForNull(mainGraphDisplay, null);
            if (mainGraphDisplay.AlreadyDisposed)
            {
                return RectangleF.Empty;
            }
            if (RelativePositionSet && Parent != null)
            {
                try
                {
                    // While this flag is set, OnLocationChanged leaves the stored fractions alone.
                    // The Location assignments below, including the clamped ones, therefore do not
                    // feed rounding or limiting back into RelativePosition. The finally block
                    // clears the flag even if positioning throws.
                    InRelativePosition = true;
                    RectangleF graphRectangle = Parent.ClientToLogical( Parent.GraphRectangle);
                    // With a plot area of zero width or height nothing is moved, and bounds come
                    // back unchanged.
                    if (graphRectangle.Width > 0 && graphRectangle.Height > 0)
                    {
                        // The fractions are scaled back to logical units. With the plot area at X
                        // = 100, width 2000, a relative X of 0.25 gives 0.25 x 2000 + 100 = 600,
                        // and a relative width of 0.1 gives 200.
                        PointF relativePosition = new PointF(RelativePosition.X * graphRectangle.Width + graphRectangle.X,
                            RelativePosition.Y * graphRectangle.Height + graphRectangle.Y);

						
                        SizeF relativeSize = new SizeF(RelativePosition.Width * graphRectangle.Width,
                                                       RelativePosition.Height * graphRectangle.Height);
						
                        RectangleF relativeRectangle = new RectangleF(relativePosition, relativeSize);
                        // The start point is the diagonal opposite of EndCorner. Both points are
                        // taken from the client rectangle, not the logical one.
                        WhichCorner startCorner = GetOppositeCorner(EndCorner);

						DisplayObject.Location = mainGraphDisplay.MainGraph.LogicalToClient(relativeRectangle);
						Location = relativeRectangle;
                        StartPosition = GetCorner(startCorner, DisplayObject.Location);
                        EndPosition = GetCorner(EndCorner, DisplayObject.Location);

                        // If we have to make sure that the object is within the client rectangle, go off and
                        // save that position
                        if (limitToClient != 0)
                        {
                            LimitObjectToClient(mainGraphDisplay, limitToClient);
                        }

                        // ticket 8184 - Put the limiting back in
                        if (LimitWithinPlotArea != 0)
                        {
                            DisplayObject.Location = mainGraphDisplay.LimitObjectWithinPlotArea(DisplayObject.Location, LimitWithinPlotArea);
                            Location = mainGraphDisplay.MainGraph.ClientToLogical(DisplayObject.Location);
                        }
                    }
                }
                finally
                {
                    InRelativePosition = false;
                }
            }
            // Relatively positioned objects take no space from bounds, so the same rectangle is
            // passed on to the next object.
            return bounds;
        }

        /// <summary>
        /// Positions the graph based on the original position of the object using relative coordinates - a percentage of the
        /// original graph size will be used to position the object and its size in relation to the graph.
        /// This ensures that the object appears in the same place as the original when a graph is resized.
        /// </summary>
        /// <param name="graphics">The graphics object used for measuring </param>
        /// <param name="bounds">The sizes the object should be positioned within</param>
        /// <param name="mainGraphDisplay">The display the Main Graph is displayed within - can be the Main Graph itself</param>
        /// <param name="limitToClient">Which parts to limit to the client area</param>
        /// <param name="whatToDraw">The parts of the graph to draw</param>
        /// <returns>The remaining part of the bounds after the object is positioned</returns>
        public RectangleF PositionRelativeToGraphCheckSize(Graphics graphics, RectangleF bounds, MainGraphDisplay mainGraphDisplay, LimitWithinFlags limitToClient, IGraphObjectsEnabled whatToDraw)
        {
            CheckParameter.ForNull(graphics, null);
            CheckParameter.ForNull(mainGraphDisplay, null);
            if (mainGraphDisplay.AlreadyDisposed)
            {
                return RectangleF.Empty;
            }
            if (RelativePositionSet && Parent != null)
            {
                try
                {
                    InRelativePosition = true;
                    RectangleF graphRectangle = Parent.ClientToLogical(Parent.GraphRectangle);
                    if (graphRectangle.Width > 0 && graphRectangle.Height > 0)
                    {
                        PointF relativePosition = new PointF(RelativePosition.X * graphRectangle.Width + graphRectangle.X,
                            RelativePosition.Y * graphRectangle.Height + graphRectangle.Y);

                        SizeF relativeSize = new SizeF(RelativePosition.Width * graphRectangle.Width,
                                                       RelativePosition.Height * graphRectangle.Height);

                        RectangleF relativeRectangle = new RectangleF(relativePosition, relativeSize);

                        if (!DisplayObject.PreventClearLocationForRelativePosition)
                        {
                            DisplayObject.Location = RectangleF.Empty;
                        }
                        SizeF requiredSize = GetRequiredSize(graphics, whatToDraw);

                        // We need to find the center of the graph then adjust any width/height outwards
                        RectangleF resultantClientRectangle = mainGraphDisplay.MainGraph.LogicalToClient(relativeRectangle);

                        float top = resultantClientRectangle.Top;
                        float left = resultantClientRectangle.Left;
                        float height = resultantClientRectangle.Height;
                        float width = resultantClientRectangle.Width;
                        float centerX = (resultantClientRectangle.Right - resultantClientRectangle.Left) / 2;
                        float centerY = (resultantClientRectangle.Bottom - resultantClientRectangle.Top) / 2;

                        // ticket 8245 - Correct the precentage of measured text vertically and horizontally
                        if (requiredSize.Height > height)
                        {
                            float extension = requiredSize.Height - height;
                            top = top - extension / 2;
                            height = height + extension;
                        }
                        if (requiredSize.Width > width)
                        {
                            float extension = requiredSize.Width - width;
                            left = left - extension / 2;
                            width = width + extension;
                        }

                        resultantClientRectangle = new RectangleF(left, top, width, height);

                        DisplayObject.Location = resultantClientRectangle;
                        // InRelativePosition is still set, so the stored fractions keep the size
                        // before enlargement.
                        Location = mainGraphDisplay.MainGraph.ClientToLogical(resultantClientRectangle);

                        // If we have to make sure that the object is within the client rectangle, go off and
                        // save that position
                        if (limitToClient != 0)
                        {
                            LimitObjectToClient(mainGraphDisplay, limitToClient);
                        }

                        // ticket 8184 - Put the limiting back in
                        if (LimitWithinPlotArea != 0)
                        {
                            DisplayObject.Location = mainGraphDisplay.LimitObjectWithinPlotArea(DisplayObject.Location, LimitWithinPlotArea);
                            Location = mainGraphDisplay.MainGraph.ClientToLogical(DisplayObject.Location);
                        }
                    }
                }
                finally
                {
                    InRelativePosition = false;
                }
            }
            return bounds;
        }

        #endregion

        #region Private Members


        #region Relative Positioning Members

        /// <summary>
        /// Tests which corner the end position is in. This could be either for tracking moves or base on
        /// initialization.
        /// </summary>
        /// <param name="point">The point in client coordinates the end position starts from.</param>
        /// <param name="rectangle">The rectangle the corners are tested against - Location for this object</param>
        /// <param name="initialCorner">If supplied, indicates what direction the corner is initially in if the point
        /// is not conclusive.
        /// Example: If we want to track bottom corners when we pass the middle line.</param>
        /// <returns></returns>
        private WhichCorner TestWhichCorner(PointF point, RectangleF rectangle, WhichCorner initialCorner)
        {
            WhichCorner corner = initialCorner;
            {
                // Exact float equality is required. Only bottom-left, bottom-right and top-right
                // are matched; any other point, the top-left corner among them, leaves
                // initialCorner as it is. For a zero-size rectangle every corner is the same
                // point, so BottomLeft is chosen.
                if (point == new PointF(rectangle.Left, rectangle.Bottom))
                {
                    corner = WhichCorner.BottomLeft;
                }
                else if (point == new PointF(rectangle.Right, rectangle.Bottom))
                {
                    corner = WhichCorner.BottomRight;
                }
                else if (point == new PointF(rectangle.Right, rectangle.Top))
                {
                    corner = WhichCorner.TopRight;
                }
            }
            return corner;
        }

        /// <summary>
        /// Using a rectangle, supply the corners as points.
        /// </summary>
        /// <param name="corner"></param>
        /// <param name="rectangle"></param>
        /// <returns></returns>
        /// <remarks>Used for global conversion</remarks>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Conform to existing enumerations")]
        private PointF GetCorner(WhichCorner corner, RectangleF rectangle)
        {
            PointF point;

            switch (corner)
            {
                case WhichCorner.BottomLeft:
                    point = new PointF(rectangle.Left, rectangle.Bottom);
                    break;
                case WhichCorner.BottomRight:
                    point = new PointF(rectangle.Right, rectangle.Bottom);
                    break;
                case WhichCorner.TopRight:
                    point = new PointF(rectangle.Right, rectangle.Top);
                    break;
                default:
                    point = new PointF(rectangle.Left, rectangle.Top);
                    break;
            }

            return point;
        }

        /// <summary>
        /// Gets the opposite corner of a rectangle. This is used when loading to find where the other
        /// side of the object is positioned.
        /// </summary>
        /// <param name="corner">The corner to get the opposite to.</param>
        /// <returns>The opposite corner</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Conform to existing enumerations")]
        private WhichCorner GetOppositeCorner(WhichCorner corner)
        {
            WhichCorner oppositeCorner;

            switch (corner)
            {
                case WhichCorner.BottomLeft:
                    oppositeCorner = WhichCorner.TopRight;
                    break;
                case WhichCorner.BottomRight:
                    oppositeCorner = WhichCorner.TopLeft;
                    break;
                case WhichCorner.TopRight:
                    oppositeCorner = WhichCorner.BottomLeft;
                    break;
                default:
                    // TopLeft and any unlisted value map to BottomRight.
                    oppositeCorner = WhichCorner.BottomRight;
                    break;
            }

            return oppositeCorner;
        }

		/// <summary>
		/// Limits the object to the client area.
		/// </summary>
		/// <param name="mainGraphDisplay">The main graph display.</param>
		/// <param name="limitToClient">The limit to client.</param>
		public virtual void LimitObjectToClient(MainGraphDisplay mainGraphDisplay, LimitWithinFlags limitToClient) 
        {
            CheckParameter.ForNull(mainGraphDisplay, null);
            if (mainGraphDisplay.AlreadyDisposed)
            {
                return;
            }
            // Keep the object within bounds
            // See if the object is outside the bounds
            if (_location.Right > 10000)
            {
                _location.Offset(10000 - _location.Right, 0);
            }

            if (_location.Left < 0)
            {
                _location.Offset(-_location.Left, 0);
            }

            if (_location.Bottom > 10000)
            {
                _location.Offset(0, 10000 - _location.Bottom);
            }

            if (_location.Top < 0)
            {
                _location.Offset(0, -_location.Top);
            }

            DisplayObject.Location = mainGraphDisplay.MainGraph.LogicalToClient(_location);
        }

        #endregion

        #endregion

        #region IGraphObjectPosition Members

        /// <summary>
        /// Context Menu Name that is displayed for this object
        /// </summary>
        [Localizable(false)]
        [Browsable(false)]
        public virtual string MenuName
        {
            get
            {
                return "GraphTab";
            }
        }

        /// <summary>
        /// Function to return whether the graph should draw this item or not
        /// </summary>
        /// <param name="whatToDraw">Option settings for what to draw</param>
        /// <returns></returns>
        public virtual bool ShouldDraw(IGraphObjectsEnabled whatToDraw)
        {
            // This reads as (whatToDraw != null && Visible) ? Enabled(...) : Visible. A hidden
            // object is never drawn, and a null whatToDraw draws any visible object.
            return whatToDraw != null && Visible ? whatToDraw.Enabled(ObjectDrawingPart) : Visible;
        }

        /// <summary>
        /// Function to return whether the graph should draw this item for the given drawing part or not
        /// </summary>
        /// <param name="whatToDraw">Option settings for what to draw</param>
        /// <param name="drawingPart">The drawing part to test</param>
        /// <returns></returns>
        public bool ShouldDraw(IGraphObjectsEnabled whatToDraw, DrawingPart drawingPart)
        {
            return whatToDraw != null && Visible ? whatToDraw.Enabled(drawingPart) : Visible;
        }
        #endregion IGraphObjectPosition Members

        #region Display Members

        /// <summary>
        /// Sets the location of the object in both client and logical coordinates
        /// </summary>
        /// <param name="locationClient">The location in client coordinates</param>
        /// <param name="locationLogical">The location in logical coordinates</param>
        public void SetDisplayLocation(RectangleF locationClient, RectangleF locationLogical)
        {
            // Both values are written directly, so OnLocationChanged does not run and the relative
            // position keeps its previous value.
            _location = locationLogical;
            DisplayObject.Location = locationClient;
        }

        /// <summary>
        /// Redraws the object
        /// </summary>
        public void Redraw()
        {
            if (DisplayObject != null)
            {
                DisplayObject.Redraw(ForceUpdate.No, RequireRegenerateBitmap.Yes);
            }
        }

        /// <summary>
        /// Redraws the object
        /// </summary>
        /// <param name="forceUpdate">Whether the update should be forced or occur automatically</param>
        public void Redraw(ForceUpdate forceUpdate)
        {
            if (DisplayObject != null)
            {
                DisplayObject.Redraw(forceUpdate, RequireRegenerateBitmap.Yes);
            }
        }

        /// <summary>
        /// Redraws the object
        /// </summary>
        /// <param name="forceUpdate">Whether the update should be forced or occur automatically</param>
        /// <param name="regenerateBitmap">Whether the underlying bitmap is regenerated</param>
        public void Redraw(ForceUpdate forceUpdate, RequireRegenerateBitmap regenerateBitmap)
        {
            if (DisplayObject != null)
            {
                DisplayObject.Redraw(forceUpdate, regenerateBitmap);
            }
        }

        /// <summary>
        /// Tests whether the supplied object is this object
        /// </summary>
        /// <param name="graphObject">The object to test</param>
        /// <returns>True if the object is this object</returns>
        public virtual bool SameGraphObject(IGraphObject graphObject)
        {
            // Reference identity only; an equal copy counts as a different object.
            return graphObject != null && ReferenceEquals(graphObject, this);
        }

        /// <summary>
        /// Notifies the display that the context menu has changed
        /// </summary>
        public virtual void OnContextMenuChanged()
        {
            if (DisplayObject != null)
            {
                DisplayObject.OnContextMenuChanged();
            }
        }

        #endregion

        #region Mouse and keyboard handling

        /// <summary>
        /// Handles the mouse down event
        /// </summary>
        public bool OnMouseDown(MouseEventArgs e, MainGraphDisplay mainGraphDisplay, HitTestResult hitTestResult)
        {
            return DisplayObject.OnMouseDown(e, mainGraphDisplay, hitTestResult);
        }

        /// <summary>
        /// Handles the mouse down event after the object has been selected
        /// </summary>
        public bool OnMouseDownAfterSelect(MouseEventArgs e, MainGraphDisplay mainGraphDisplay, HitTestResult hitTestResult)
        {
            return DisplayObject.OnMouseDownAfterSelect(e, mainGraphDisplay, hitTestResult);
        }

        /// <summary>
        /// Handles the mouse double click event
        /// </summary>
        public void OnMouseDoubleClick(MouseEventArgs e, MainGraphDisplay mainGraphDisplay, out object actionRequired)
        {
            DisplayObject.OnMouseDoubleClick(e, mainGraphDisplay, out actionRequired);
        }

        /// <summary>
        /// Carries out the action required by a double click
        /// </summary>
        /// <param name="actionRequired">The action returned from <see cref="OnMouseDoubleClick"/></param>
        public virtual void ActionMouseDoubleClick(object actionRequired)
        {
            DisplayObject.ActionMouseDoubleClick(actionRequired);
        }

        /// <summary>
        /// Handles the mouse enter event
        /// </summary>
        public bool OnMouseEnter(EventArgs e, MainGraphDisplay mainGraphDisplay)
        {
            return DisplayObject.OnMouseEnter(e, mainGraphDisplay);
        }

        /// <summary>
        /// Handles the mouse hover event
        /// </summary>
        public bool OnMouseHover(EventArgs e, MainGraphDisplay mainGraphDisplay)
        {
            return DisplayObject.OnMouseHover(e, mainGraphDisplay);
        }

        /// <summary>
        /// Handles the mouse leave event
        /// </summary>
        public bool OnMouseLeave(EventArgs e, MainGraphDisplay mainGraphDisplay)
        {
            return DisplayObject.OnMouseLeave(e, mainGraphDisplay);
        }

        /// <summary>
        /// Handles the mouse move event - not handled without a move amount
        /// </summary>
        public bool OnMouseMove(MouseEventArgs e, MainGraphDisplay mainGraphDisplay)
        {
            // Always false. Moves are handled only by the overload that carries the distance
            // moved.
            return false;
        }

        /// <summary>
        /// Handles the mouse move event
        /// </summary>
        public bool OnMouseMove(MouseEventArgs e, SizeF moveBy, MainGraphDisplay mainGraphDisplay, SizingAction sizingAction)
        {
            return DisplayObject.OnMouseMove(e, moveBy, mainGraphDisplay, sizingAction);
        }

        /// <summary>
        /// Handles the mouse up event
        /// </summary>
        public void OnMouseUp(MouseEventArgs e, MainGraphDisplay mainGraphDisplay)
        {
            DisplayObject.OnMouseUp(e, mainGraphDisplay);
        }

        /// <summary>
        /// Handles the mouse wheel event
        /// </summary>
        public bool OnMouseWheel(MouseEventArgs e, MainGraphDisplay mainGraphDisplay)
        {
            return DisplayObject.OnMouseWheel(e, mainGraphDisplay);
        }

        /// <summary>
        /// Handles the key down event
        /// </summary>
        public bool OnKeyDown(KeyEventArgs e, MainGraphDisplay mainGraphDisplay)
        {
            return DisplayObject.OnKeyDown(e, mainGraphDisplay);
        }

        #endregion

        #region IGraphObjectSerialization Members

        #region FastSerialization members

        /// <summary>
        /// Gets the type identifier used when serializing this object.
        /// </summary>
        [Browsable(false)]
        public short ObjectTypeId
        {
            // The same id is passed to the read and write helpers, so changing it changes both
            // what Write stores and what Read expects.
            get { return 8723; }
        }

        /// <summary>
        /// Reads this object's contents from the provided reader.
        /// </summary>
        /// <param name="reader">The reader to read the values from.</param>
        /// <param name="log">The log to log any errors in.</param>
        /// <param name="thisVersion">The version of the stored content.</param>
        /// <param name="o">An additional information parameter. For GraphPresentationLoadInformation objects, this is a special case.</param>
        /// <returns>True if the content was read, false otherwise.</returns>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            // The field order must stay identical to FastWriteContent. Visible goes through its
            // setter, so loading a hidden object over a visible one records SizeBeforeHiding and
            // raises SettingsChanged, unless IgnoreSettingsChanged is set.
            Visible = reader.ReadBoolean();
            // Pairs with the zero written by WriteLegacyFormatOnly in FastWriteContent. The value
            // is read and discarded.
            reader.ReadInt32();
            // This slot holds the legacy X value, in which FullWidth is written as 2; from version
            // 6 the full value is read again further on. A value outside the five accepted
            // positions makes the setter throw ArgumentOutOfRangeException.
            XPosition = (XDisplayPosition)reader.ReadInt32();
            // Values other than Center, Explicit, Top or Bottom make the setter throw.
            YPosition = (YDisplayPosition)reader.ReadInt32();
            TaPointF taCenter = new TaPointF(PointF.Empty);
            // Each nested read reports success. Once one fails, the remaining blocks are skipped
            // and false is returned, but values assigned before the failure stay in place.
            bool read = taCenter.Read(reader, log, o);
            if (read)
            {
                Center = taCenter.PointF;
                TaRectangleF taLocation = new TaRectangleF(Rectangle.Empty);
                read = taLocation.Read(reader, log, o);
                if (read)
                {
                    Location = taLocation.Rectangle;
                }
            }
            // Each thisVersion > n block reads the fields first written by version n + 1, in the
            // order they were added.
            if (read && thisVersion > 1)
            {
                AutoSizeType autoSize = AutoSizeType.Both;
                bool hasMoved = false;
                // Read straight into the fields, so no PositionChanged is raised and EndCorner is
                // not re-tested.
                read = _startPosition.Read(reader, log, o);
                if (read)
                {
                    read = _endPosition.Read(reader, log, o);
                }
                if (read && thisVersion > 2)
                {
                    _relativePositionSet = reader.ReadBoolean();
                    TaRectangleF taLocation = new TaRectangleF(Rectangle.Empty);
                    read = taLocation.Read(reader, log, o);
                    if (read)
                    {
                        _relativePosition = taLocation.Rectangle;
                    }
                }
				if(read && thisVersion > 3)
				{
					_endCorner = (WhichCorner) reader.ReadInt32();
				}
                if (read && thisVersion > 4)
                {
                    // Each identifier is 16 raw bytes. A truncated stream returns fewer bytes, and
                    // the Guid constructor then throws ArgumentException.
                    Id = new Guid(reader.ReadBytes(16));
                    _groupId = new Guid(reader.ReadBytes(16));
                }
                if (read && thisVersion > 5)
                {
                    // From version 6 the X position is stored a second time, able to hold
                    // FullWidth. It replaces the legacy value read above.
                    XPosition = (XDisplayPosition) reader.ReadInt32();
                }
                if (read && thisVersion > 6)
                {
                    // When the load information marks a default object, the reader expects no
                    // auto-size or has-moved values at this point, and AutoSize becomes Both.
                    GraphPresentationLoadInformation info = o as GraphPresentationLoadInformation;
                    bool isDefault = false;
                    if (info != null)
                    {
                        isDefault = info.IsDefault;
                    }
                    if (!isDefault)
                    {
                        autoSize = (AutoSizeType) reader.ReadInt32();
                        hasMoved = reader.ReadBoolean();
                    }
                    else
                    {
                        autoSize = AutoSizeType.Both;
                    }
                }
                // Set before the version test, so files older than version 8 load with zero dock
                // sizes and fully docked on both axes.
                DockWidth = 0;
                DockHeight = 0;
                FullyDockedX = true;
                FullyDockedY = true;
                if (read && thisVersion > 7)
                {
                    DockWidth = (float) reader.ReadDouble();
                    DockHeight = (float) reader.ReadDouble();
                    FullyDockedX = reader.ReadBoolean();
                    FullyDockedY = reader.ReadBoolean();
                }
                if(read && thisVersion > 8)
                {
                    // From version 9 the stored InternalId replaces the one generated in the
                    // constructor. Older files keep the newly generated one.
                    InternalId = new Guid(reader.ReadBytes(16));
                }
                if (read)
                {
                    // Applied only after a complete read. _hasMoved is set on the field, so
                    // loading does not run OnFirstMove. FirstPositionAfterLoad makes the next
                    // Position call lay the object out without its relative fractions.
                    AutoSize = autoSize;
                    _hasMoved = hasMoved;
                    FirstPositionAfterLoad = true;
                }
            }
            return read;
        }

        /// <summary>
        /// Serializes this object's contents to the provided writer.
        /// </summary>
        /// <param name="writer">The writer to write the values to.</param>
        /// <param name="entityId">The existing entity ID of this object's node.</param>
        /// <param name="context">The experiment this object is being written for.</param>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // The write order must match the read order in FastReadContent.
            writer.WriteField(entityId, Fields.Visible, _visible, TargetFormatFlags.Any);
            writer.WriteLegacyFormatOnly((int) 0);
            int xPosition = (int) _xPosition;
            if (_xPosition == XDisplayPosition.FullWidth)
            {
                xPosition = 2; // Maps to 'right' in old file format
            }
            // This is a legacy-only copy of the X position. The full value, FullWidth included, is
            // written again as an enum field further down.
            writer.WriteLegacyFormatOnly((int) xPosition);

            writer.WriteEnumField(entityId, Fields.YDisplayPosition, typeof(YDisplayPosition), 
                typeof(LegacyYPosition), (int)_yPosition, TargetFormatFlags.Any); 
            TaPointF taCenter = new TaPointF(_center);
            EntityId? centerId = taCenter.Write(writer, context);
            writer.WriteField(entityId, Fields.CenterCoordinates, centerId);
            TaRectangleF taLocation = new TaRectangleF(_location);
            EntityId? locationId = taLocation.Write(writer, context);
            writer.WriteField(entityId, Fields.LocationRectangle, locationId);
            EntityId? startId = _startPosition.Write(writer, context);
            writer.WriteField(entityId, Fields.StartPositionCoordinates, startId);
            EntityId? endId = _endPosition.Write(writer, context);
            writer.WriteField(entityId, Fields.EndPositionCoordinates, endId);
            writer.WriteField(entityId, Fields.RelativePositionSet, _relativePositionSet, TargetFormatFlags.Any);
            taLocation = new TaRectangleF(_relativePosition);
            EntityId? relativeRectangleId = taLocation.Write(writer, context);
            writer.WriteField(entityId, Fields.RelativePositionRectangle, relativeRectangleId);

            writer.WriteEnumField(entityId, Fields.EndCorner, typeof(WhichCorner), typeof(RectangleCorner), (int)_endCorner, TargetFormatFlags.Any);
            writer.WriteField(entityId, Fields.GraphicsObjectId, Id, TargetFormatFlags.Any);
            // The group identifier comes from the Group object, not from the id read at load, so
            // an object without a Group stores Guid.Empty.
            Guid groupId = Guid.Empty;
            if (_group != null)
            {
                groupId = _group.Id;
            }
            writer.WriteField(entityId, Fields.GraphicsGroupId, groupId, TargetFormatFlags.Any);
            writer.WriteEnumField(entityId, Fields.XDisplayPosition, typeof(XDisplayPosition), typeof(LegacyXPosition), 
                (int) _xPosition, TargetFormatFlags.Any); 
            writer.WriteEnumField(entityId, Fields.AutoSizeType, typeof(AutoSizeType), typeof(LegacyAutoSizeType), (int)AutoSize, TargetFormatFlags.Any); 
            writer.WriteField(entityId, Fields.HasMoved, HasMoved, TargetFormatFlags.Any);
            // Dock sizes are stored as double and narrowed back to float on reading.
            writer.WriteField(entityId, Fields.DockWidth, (double)DockWidth, TargetFormatFlags.Any);
            writer.WriteField(entityId, Fields.DockHeight, (double)DockHeight, TargetFormatFlags.Any);
            writer.WriteField(entityId, Fields.FullyDockedX, FullyDockedX, TargetFormatFlags.Any);
            writer.WriteField(entityId, Fields.FullyDockedY, FullyDockedY, TargetFormatFlags.Any);
            writer.WriteField(entityId, Fields.InternalId, InternalId, TargetFormatFlags.Any);
        }

        /// <summary>
        /// Gets the current version for this object.
        /// </summary>
        [Browsable(false)]
        public byte Version { get { return SerializationVersion; } }

        /// <summary>
        /// Reads the object's data from the old binary format.
        /// </summary>
        /// <param name="reader">The reader to read from.</param>
        /// <param name="log">The error log to log any problems in.</param>
        /// <param name="o">An additional information parameter. For GraphPresentationLoadInformation objects, this is a special case.</param>
        /// <returns>True if the read succeeded, false otherwise.</returns>
        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper =
                new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int contentSize;

            // PostRead runs whenever PreRead succeeded, even if reading the content failed.
            bool read = helper.PreRead(out thisVersion, out contentSize);
            if (read)
            {
                read = FastReadContent(reader, log, thisVersion, o);
                helper.PostRead();
            }
            return read;
        }

        /// <summary>
        /// Writes the object's data to the provided writer.
        /// </summary>
        /// <param name="writer">The writer to write into.</param>
        /// <param name="context">The experiment being saved.</param>
        /// <param name="entityIdToUse">An existing entity ID to use. If used, then the hierarchy is preserved regardless of the parentId provided.</param>
        /// <param name="elementKeyword">A keyword to use for the element instead of the normal keyword used for this object.</param>
        /// <returns>The entity ID of the node for this object.</returns>
        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, new WriteContentHandler(FastWriteContent), context);

            return entityId;
        }
        #endregion

        #endregion

        #region SettingsChanged handling

        /// <summary>
        /// A setting related to this object has changed. Notify the parent.
        /// </summary>
        public event EventHandler<ObjectSettingsEventArgs> SettingsChanged;

        /// <summary>
        /// Raises the <see cref="GraphBaseObject.SettingsChanged"/> event.
        /// </summary>
        /// <param name="e">The parameters that were supplied to the event.</param>
        protected virtual void OnSettingsChanged(ObjectSettingsEventArgs e)
        {
            // Check whether the object requires resizing as a result of the changes. Some changes are cosmetic only.
            if (e.NeedsResizing == ObjectNeedsResizing.Yes)
            {
                // If the size changes, clear the cache to generate it again
                ClearCache();
            }

            // The cache is cleared even while settings changes are ignored; only notification is
            // suppressed. A default object raises SettingsChanged but does not report to the
            // parent's OnActionOccurred.
            if (!_ignoreSettingsChanged)
            {
                // Copied to a local, so a handler that unsubscribes between the null test and the
                // call cannot cause a NullReferenceException.
                EventHandler<ObjectSettingsEventArgs> emh = SettingsChanged;
                if (emh != null)
                {
                    emh(this, e);
                }
                if (Parent != null && !DefaultObject)
                {
                    Parent.OnActionOccurred(e);
                }
            }
        }

        #endregion

        #region Selection and InlineEdit states handling

        /// <summary>
        /// Selection state of the point object has changed
        /// </summary>
        protected virtual void OnSelectionStateChanged()
        {
        }

        /// <summary>
        /// Inline editing state has changed
        /// </summary>
        protected virtual void OnInlineEditingStateChanged()
        {
        }

        #endregion

        #region Member Functions
        /// <summary>
        /// Handle moving the object for the first time
        /// </summary>
        protected virtual void OnFirstMove()
        {
        }

        /// <summary>
        /// Clears any cache objects the display has created and resets this object
        /// </summary>
        public virtual void ClearCache()
        {
            if (DisplayObject != null)
            {
                DisplayObject.ClearCache();
            }
        }

        /// <summary>
        /// Records the current position of the object
        /// </summary>
        /// <returns>The position</returns>
        public virtual GraphObjectPosition RememberPosition()
        {
            return new GraphObjectPosition(this);
        }

        /// <summary>
        /// Restores a stored position of an object
        /// </summary>
        /// <param name="position">The stored position</param>
        public virtual void ReinstatePosition(GraphObjectPosition position)
        {
            // Center and Location are restored through their fields, which raises no events and
            // leaves the relative position untouched. The display is restored only when the stored
            // display location is non-empty.
            _center = position.Center;
            _location = position.Location;
            if (DisplayObject != null && !position.DisplayLocation.IsEmpty)
            {
                DisplayObject.ReinstatePosition(position);
            }
        }

        #endregion

        #region Data Selection Interface Members

        /// <summary>
        /// Requests the object manipulate the context menu prior to it being displayed
        /// </summary>
        /// <param name="mi">The menu</param>
        /// <param name="selection">The selection object - usually the data point object</param>
        /// <returns>True if the object manipulated the context menu through this operation.</returns>
        public virtual bool TweakMenuItem(MenuItemWrapper mi, IGraphSelectionCollection selection)
        {
            return false;
        }

        /// <summary>
        /// Requests the command support in <see cref="TweakMenuItem"/> is supported.
        /// </summary>
        /// <param name="command">The command to handle.</param>
        /// <param name="selection">The selection object - usually the data point object</param>
        /// <returns>True if the object manipulated the context menu through this operation.</returns>
        public virtual bool IsCommandSupported(string command, IGraphSelectionCollection selection)
        {
            return false;
        }

        /// <summary>
        /// Is the command supplied in parameter 1 able to be previewed?
        /// </summary>
        /// <param name="command">The command to handle.</param>
        /// <param name="selection">The selection to operate on.</param>
        /// <returns>True if the command is supported.</returns>
        public virtual bool IsCommandPreviewable(string command, IGraphSelectionCollection selection)
        {
            return false;
        }

        /// <summary>
        /// Handles a command for a menu item when it is selected
        /// </summary>
        /// <param name="mi">The menu item</param>
        /// <param name="selection">The item to apply the command to - usually a data point object</param>
        /// <returns>True when the object handled this action</returns>
        public virtual bool HandleCommand(MenuItemWrapper mi, IGraphSelectionCollection selection)
        {
            return false;
        }

        /// <summary>
        /// When a color is picked, notify the item
        /// </summary>
        /// <param name="mi"></param>
        /// <param name="color"></param>
        /// <param name="selection"> The item to apply the command to - usually a data point object </param>
        /// <returns> True when the object handled this action </returns>
        public virtual bool ColorPicked(MenuItemWrapper mi, Color color, IGraphSelectionCollection selection)
        {
            return false;
        }

        /// <summary>
        /// When the select item in a dropdown is changed, notify the object
        /// </summary>
        /// <param name="mi"></param>
        /// <param name="selection"> The item to apply the command to - usually a data point object </param>
        /// <returns> True when the object handled this action </returns>
        public virtual bool SelectedItemChanged(MenuItemWrapper mi, IGraphSelectionCollection selection)
        {
            return false;
        }
        #endregion

        /// <summary>
        /// Gets the object name format. This should be overridden in derived classes.
        /// </summary>
        /// <value>The object name format.</value>
        [Browsable(false)]
        public virtual string ObjectName
        {
            get
            {
                return Resources.UnknownObject;
            }
        }

        /// <summary>
        /// Copy a setting used for all objects static methods are in object derived classes
        /// </summary>
        /// <param name="defaultObject">Description </param>
        public virtual void CopyDefaults(GraphBaseObject defaultObject)
        {
        }

        /// <summary>
        /// <see cref="IDisposable.Dispose"/> the object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this); // Prevent finalisation as the object will be in a disposed state.
        }

        /// <summary>
        /// <see cref="IDisposable.Dispose"/> the object.
        /// </summary>
        /// <param name="isDisposing">
        /// <c>True</c> if the object needs to be explicitly disposed of. If <c>false</c>, only unmanaged resources
        /// are disposed of. This is usually the case from a destructor (aka finalizer, aka ~class).
        /// </param>
        protected virtual void Dispose(bool isDisposing)
        {
            // Repeat calls do nothing.
            if (!_alreadyDisposed)
            {
                if (isDisposing)
                {
                    // Only the references are dropped here. The display object is disposed by
                    // DisposeDisplayObject.
                    _parent = null;
                    _group = null;
                    _displayObject = null;
                }
                _alreadyDisposed = true;
            }
        }

        /// <summary>
        /// Disposes of the underlying display object if it is set.
        /// </summary>
        protected void DisposeDisplayObject()
        {
            if (_displayObject != null)
            {
                _displayObject.Dispose();
                _displayObject = null;
            }

        }

        /// <summary>
        /// Resets the object's values to defaults
        /// </summary>
        public virtual void ResetToDefaults()
        {
        }

        /// <summary>
        /// Determines default before a reset to defaults command.
        /// </summary>
        public event EventHandler<GraphObjectResetEventArgs> BeforeResetToDefaults;

        /// <summary>
        /// Called just before the properties are reset
        /// </summary>
        /// <param name="e">Arguments to this reset event</param>
        /// <param name="action">What action to take to identify the reset action</param>
        /// 
        /// <param name="undoName">The string to use when storing the undo information (will be shown on the undo list)</param>
        protected void OnBeforeResetToDefaults(GraphObjectResetEventArgs e, GraphAction action, [Localizable(false)] string undoName)
        {
            // Calls to OnBeforeResetToDefaults and OnAfterResetToDefaults must be paired. Only the
            // outermost call turns off the parent's undo recording, starts the reset command and
            // raises BeforeResetToDefaults. Nested calls from sub-objects only count, so the
            // closing work happens once. A count at or below zero means no reset is in progress.
            if (_resetToDefaultsCount <= 0)
            {
                ClearAddCommandToUndo();
                _resetCommand = StartResetToDefaults(undoName, action);
                EventHandler<GraphObjectResetEventArgs> emh = BeforeResetToDefaults;
                if (emh != null)
                {
                    emh(this, e);
                }
                _resetToDefaultsCount = 1;
            }
            else
            {
                ++_resetToDefaultsCount;
            }
        }

        /// <summary>
        /// Clear the add command to undo (without implementing the restore one)
        /// </summary>
        protected virtual void ClearAddCommandToUndo()
        {
            if (_parent != null)
            {
                // Remembered so that CompleteResetToDefaults can put the parent's value back.
                // Without a parent, the previously remembered value is left as it was.
                _previousAddCommandToUndo = Parent.AddCommandToUndo;
                Parent.AddCommandToUndo = false;
            }
        }

        /// <summary>
        /// Complete the reset to defaults
        /// </summary>
        protected virtual void CompleteResetToDefaults()
        {
            if (_parent != null)
            {
                Parent.ForceReposition();
                Parent.OnPropertiesChanged();
                Parent.AddCommandToUndo = _previousAddCommandToUndo;
            }
        }

        /// <summary>
        /// Determines default before a reset to defaults command.
        /// </summary>
        public event EventHandler<GraphObjectResetEventArgs> AfterResetToDefaults;

        /// <summary>
        /// Called after the properties have been reset
        /// </summary>
        /// <param name="e">Arguments to this reset event</param>
        protected void OnAfterResetToDefaults(GraphObjectResetEventArgs e)
        {
            // When the count returns to zero, the reset completes in this order:
            // AfterResetToDefaults is raised, the parent repositions and gets its undo flag back,
            // the command stores the new state, and one SettingsChanged with resizing is raised.
            // An unmatched call also completes, with no command, and the count is held at zero.
            --_resetToDefaultsCount;
            if (_resetToDefaultsCount <= 0)
            {
                EventHandler<GraphObjectResetEventArgs> emh = AfterResetToDefaults;
                if (emh != null)
                {
                    emh(this, e);
                }
                _resetToDefaultsCount = 0;
                // The parent's AddCommandToUndo is restored here, before the overload below stores
                // the memento and raises SettingsChanged.
                CompleteResetToDefaults();
                CompleteResetToDefaults(_resetCommand);
                _resetCommand = null;
            }
        }

        /// <summary>
        /// Stores the beginning state of a reset to defaults operation.
        /// </summary>
        /// <param name="propertyName">Then name of the property (if only one being reset - blank otherwise)</param>
        /// <param name="action">The kind of reset to operation to perform - one per action type is usually defined.</param>
        /// <returns>The command stored. Complete using <see cref="CompleteResetToDefaults(GraphCommand)"/>.</returns>
        private GraphCommand StartResetToDefaults(string propertyName, GraphAction action)
        {
            // No command is built without a parent, or while the parent is not adding commands to
            // undo. Completion then only raises SettingsChanged.
            if (Parent != null && Parent.AddCommandToUndo)
            {
                GraphCommand resetCommand = new GraphCommandAutoStore(this,
                    GraphPartsToStore.DefaultSettingsOnly,
                    action,
                    GraphStringPool.Instance.GetUndoString(propertyName));
                return resetCommand;
            }

            return null;
        }

        /// <summary>
        /// Complete the reset to defaults undo command.
        /// </summary>
        /// <param name="command">The command with beginning settings that has been stored in <see cref="GraphBaseObject.StartResetToDefaults"/>.</param>
        private void CompleteResetToDefaults(GraphCommand command)
        {
            if (command != null)
            {
                command.StoreMementoNew(this, GraphPartsToStore.DefaultSettingsOnly);
            }
            // Raised even when there is no command. NeedsResizing.Yes makes OnSettingsChanged
            // clear the cache.
            OnSettingsChanged(new ObjectSettingsEventArgs(ObjectNeedsResizing.Yes, command));

        }

        /// <summary>
        /// Gets or sets the remembered add command to undo value
        /// </summary>
        protected bool PreviousAddCommandToUndo
        {
            get
            {
                return _previousAddCommandToUndo;
            }
            set
            {
                _previousAddCommandToUndo = value;
            }
        }


        /// <summary>
        /// Selects an object on the graph
        /// </summary>
        /// <param name="objectToSelect">The object to select - this might be a child object - in which case the whole path needs to be tested.</param>
        public virtual void SelectObject(IGraphObject objectToSelect)
        {

            if (_parent != null)
            {
                Parent.SelectObject(objectToSelect);
            }
        }

        /// <summary>
        /// Gets the object to select bearing in mind groups of child objects. This should return the parent of the 
        /// group. e.g. in a Data Strip, you may not want the individual areas selected just the <see cref="GraphDataStrip"/>.
        /// You test using the selectedObject or sub 'insert objects' etc.
        /// </summary>
        /// <returns>The object to select</returns>
        public virtual GraphBaseObject GetObjectToSelect()
        {
            return this;
        }

        /// <summary>
        /// Sets the details of this object to the source objects.
        /// </summary>
        /// <param name="source">Object to copy from.</param>
        protected virtual void Set(GraphBaseObject source)
        {
            // Fields are copied directly and no events are raised. _groupId is copied after
            // _group, because going through the Group setter would clear it.
            _visible = source._visible;
            _group = source._group;
            _groupId = source.GroupId;
            _xPosition = source._xPosition;
            _yPosition = source._yPosition;
            _center = source._center;
            _location = source._location;
            _startPosition = source._startPosition;
            _endPosition = source._endPosition;
            _relativePositionSet = source._relativePositionSet;
            _relativePosition = source._relativePosition;
            EndCorner = source.EndCorner;
            Id = source.Id;
        }

        /// <summary>
        /// Gets the tool tip text used by this object.
        /// This allows objects to have more complex text and
        /// is used for data points on a curve to display several
        /// pieces of information as one tool tip.
        /// </summary>
        /// <param name="subSelection">SubSelection item. This may or may not be supported by any particular object.</param>
        /// <returns>The tool tip for this particular object. The default is the object name at this point.</returns>
        public virtual string GetToolTipText(ISubSelection subSelection)
        {
            return ObjectName;
        }

        /// <summary>
        /// Handles when the location of the object has changed - calculates positioning information as to
        /// where it is relative to the given graph
        /// </summary>
        protected virtual void OnLocationChanged()
        {
            if (Parent != null)
            {
                // ticket 8245
                RectangleF plotAreaPosition = Parent.GraphRectangle;
	            RectangleF logicalPosition = Parent.ClientToLogical(plotAreaPosition);
                // This is the inverse of the scaling in PositionRelativeToGraph. A Location at X =
                // 600, width 200, against a plot area at X = 100, width 2000, stores X = (600 -
                // 100) / 2000 = 0.25 and width 0.1. The step is skipped while InRelativePosition
                // is set, and also when the plot area has no width or height; in both cases the
                // previous fractions are kept.
                if (!InRelativePosition && logicalPosition.Width > 0 && logicalPosition.Height > 0)
                {
                    PointF relativePosition = new PointF(
                        (Location.X - logicalPosition.X) / logicalPosition.Width,
                        (Location.Y - logicalPosition.Y) / logicalPosition.Height);
                    SizeF relativeSize = new SizeF(
                        Location.Width / logicalPosition.Width,
                        Location.Height / logicalPosition.Height);
                    _relativePosition = new RectangleF(relativePosition, relativeSize);
                    _relativePositionSet = true;
                }
            }
        }

        /// <summary>
        /// Start creating this object
        /// </summary>
        /// <param name="newStartPosition">The new start position.</param>
        internal virtual void StartCreating(PointF newStartPosition)
        {
            // The start point is stored in the field, so only the EndPosition setter below raises
            // PositionChanged. Parent must be set, since it converts the zero-size client
            // rectangle to logical units. Location is written to the field, so no relative
            // position is computed yet.
            _startPosition = new TaPointF(newStartPosition);
            EndPosition = newStartPosition;
            _location = Parent.ClientToLogical(new RectangleF(newStartPosition, SizeF.Empty));
            // Set last, so its SettingsChanged sees the new position.
            Visible = true;
        }

        /// <summary>
        /// Moves the start and the end position by supplied amount
        /// </summary>
        /// <param name="moveBy">The move by.</param>
        internal void MoveStartAndEndPosition(SizeF moveBy)
        {
            // The start setter raises PositionChanged before the end point moves, so handlers see
            // the old end position. The end is written to the field, so EndCorner is not
            // re-tested.
            StartPosition = new PointF(StartPosition.X + moveBy.Width,
                StartPosition.Y + moveBy.Height);
            _endPosition = new TaPointF(new PointF(EndPosition.X + moveBy.Width,
                 EndPosition.Y + moveBy.Height));
        }

        /// <summary>
        /// Finish creating this object
        /// </summary>
        protected virtual void OnFinishCreation()
        {
        }

        /// <summary>
        /// Handles when the visibility has changed so the position can be updated
        /// if the object has a start position that it will use.
        /// </summary>
        protected virtual void OnVisibilityChanged()
        {
        }

        /// <summary>
        /// An event that handles when the position changed so other objects can know about it
        /// </summary>
        public event EventHandler PositionChanged;

        /// <summary>
        /// Handles the position changed event - this needs manually calling from properties that change these positions.
        /// </summary>
        private void OnPositionChanged()
        {
            EventHandler emh = PositionChanged;
            if (emh != null)
            {
                emh(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// This item will return the ability to preview one of it's properties to a specified level
        /// </summary>
        /// <param name="action">The action for which we can generate a preview</param>
        /// <param name="propertyName">The name of the property to preview</param>
        /// <returns>A <c>GraphCommandPreviewable</c> command used to preview properties</returns>
        /// <remarks>
        /// This is used by the main graph when previewing several properties of a  single object.
        /// It must dereference each property to this level. All previews are stored in <see cref="MainGraph.CurvePreviewOperation"/>.
        /// When <see cref="MainGraph.Invalidate(ForceUpdate)"/> is called with <c>ForceUpdate.Yes</c>, the preview will be displayed while the mouse button is down.
        /// When the mouse button is released, the preview is applied.
        /// The naming standard for a preview secondary command is the name of property calling it followed by 'Preview'.
        /// </remarks>
        public virtual GraphPreviewOperation GetPreviewIfMatches(GraphAction action, string propertyName)
        {
            if (Parent != null)
            {
                GraphPreviewOperation preview = Parent.GetPreviewIfMatches(action, propertyName);
                // A preview without a command counts as no match.
                if (preview != null && preview.Command != null)
                {
                    return preview;
                }
            }
            return null;
        }

        /// <summary>
        /// Extends the docking area by the amount determined in the parameters.
        /// </summary>
        /// <param name="movedX">The x value to move by.</param>
        /// <param name="movedY">The y value to move by.</param>
        /// <returns><c>True</c> if the docking area was extended.</returns>
        public bool ExtendDocking(float movedX, float movedY)
        {
            bool extended = false;
            // A FullWidth object is docked both left and right, and passes through this branch
            // once. The dock size is clamped to 0..Location size and stored even when unchanged;
            // the result reports only changes that FloatRange does not treat as equal. DockWidth
            // 50, movedX 30 and a location width of 60 give 80, clamped to 60, which also makes
            // FullyDockedX true.
            if (IsDockedLeft || IsDockedRight)
            {
                float newDockWidth = UpdateDockedWidth(movedX);
                if (!FloatRange.AreValuesEqual(DockWidth, newDockWidth))
                {
                    extended = true;
                }
                SetDockWidth(newDockWidth);
            }
            if (IsDockedTop || IsDockedBottom)
            {
                float newDockHeight = UpdateDockedHeight(movedY);
                if (!FloatRange.AreValuesEqual(DockHeight, newDockHeight))
                {
                    extended = true;
                }
                SetDockHeight(newDockHeight);
            }
            return extended;
        }

        /// <summary>
        /// Updates the docked height by checking where the entry is positioned relative to the graph rectangle and updates the 
        /// height accordingly.
        /// </summary>
        /// <param name="movedY">The amount the mouse has moved in the Y direction.</param>
        /// <returns>The new height for <see cref="DockHeight"/>.</returns>
        private float UpdateDockedHeight(float movedY)
        {
            // Clamped to 0..Location.Height. The value is only returned; callers store it.
            float newDockHeight = DockHeight + movedY;
            if (newDockHeight < 0)
            {
                newDockHeight = 0;
            }
            else if (newDockHeight > Location.Height)
            {
                newDockHeight = Location.Height;
            }
            return newDockHeight;
        }

        /// <summary>
        /// Updates the docked width by checking where the entry is positioned relative to the graph rectangle and updates the 
        /// width accordingly.
        /// </summary>
        /// <param name="movedX">The amount the mouse has moved in the X direction.</param>
        /// <returns>The new width for <see cref="DockWidth"/>.</returns>
        private float UpdateDockedWidth(float movedX)
        {
            float newDockWidth = DockWidth + movedX;
            if (newDockWidth < 0)
            {
                newDockWidth = 0;
            }
            else if (newDockWidth > Location.Width)
            {
                newDockWidth = Location.Width;
            }

            return newDockWidth;
        }

        /// <summary>
        /// Shrink the docking if the dock size is larger than the location.
        /// </summary>
        /// <param name="movedX">The amount the mouse has moved in the X direction.</param>
        /// <param name="movedY">The amount the mouse has moved in the Y direction.</param>
        /// <returns><c>True</c> if the docking area was shrunk.</returns>
        public bool ShrinkDockingIfRequired(float movedX, float movedY)
        {
            bool retracted = false;
            if (IsDockedLeft || IsDockedRight)
            {
                retracted = ShrinkDockingIfRequiredX(movedX);
            }
            if (IsDockedTop || IsDockedBottom)
            {
                // Y is tested even when X already shrank, so both axes are updated in one call.
                bool retractedY = ShrinkDockingIfRequiredY(movedY);
                if (!retracted && retractedY)
                {
                    retracted = true;
                }
            }
            return retracted;
        }

        /// <summary>
        /// Shrinks the docking in the Y direction.
        /// </summary>
        /// <param name="movedY">The amount the mouse has moved in the Y direction.</param>
        /// <returns><c>True</c> if the docking area was shrunk.</returns>
        private bool ShrinkDockingIfRequiredY(float movedY)
        {
            bool retracted = false;
            if (IsDockedTop)
            {
                // A top-docked area shrinks by the distance moved when the mouse moves down, and a
                // bottom-docked one when it moves up. The height is stored even when unchanged.
                if (movedY > 0)
                {
                    float newDockHeight = UpdateDockedHeight(-movedY);

                    if (!FloatRange.AreValuesEqual(DockHeight, newDockHeight))
                    {
                        retracted = true;
                    }
                    SetDockHeight(newDockHeight);
                }
            }
            else if (IsDockedBottom)
            {
                if (movedY < 0)
                {
                    float newDockHeight = UpdateDockedHeight(movedY);

                    if (!FloatRange.AreValuesEqual(DockHeight, newDockHeight))
                    {
                        retracted = true;
                    }
                    SetDockHeight(newDockHeight);
                }
            }
            return retracted;
        }

        /// <summary>
        /// Shrinks the docking in the X direction.
        /// </summary>
        /// <param name="movedX">The amount the mouse has moved in the X direction.</param>
        /// <returns><c>True</c> if the docking area was shrunk.</returns>
        private bool ShrinkDockingIfRequiredX(float movedX)
        {
            bool retracted = false;
            if (IsDockedLeft)
            {
                // A left-docked area shrinks when the mouse moves right, and a right-docked one
                // when it moves left. Unlike the Y case, the width is stored only when it changed.
                if (movedX > 0)
                {
                    float newDockWidth = UpdateDockedWidth(-movedX);
                    if (!FloatRange.AreValuesEqual(DockWidth, newDockWidth))
                    {
                        retracted = true;
                        SetDockWidth(newDockWidth);
                    }
                }
            }
            else if (IsDockedRight)
            {
                if (movedX < 0)
                {
                    float newDockWidth = UpdateDockedWidth(movedX);
                    if (!FloatRange.AreValuesEqual(DockWidth, newDockWidth))
                    {
                        retracted = true;
                        SetDockWidth(newDockWidth);
                    }
                }
            }
            return retracted;
        }

        /// <summary>
        /// Sets the width of the docking area and is it fully docked in the X?
        /// </summary>
        /// <param name="dockWidth">The width of the docking area.</param>
        private void SetDockWidth(float dockWidth)
        {
            DockWidth = dockWidth;
            // FullyDockedX becomes true once the dock width reaches the location width.
            FullyDockedX = FloatRange.ValueGreaterThanOrEqual(dockWidth, Location.Width);
        }

        /// <summary>
        /// Sets the height of the docking area and is it fully docked in the Y?
        /// </summary>
        /// <param name="dockHeight">The width of the docking area.</param>
        private void SetDockHeight(float dockHeight)
        {
            DockHeight = dockHeight;
            FullyDockedY = FloatRange.ValueGreaterThanOrEqual(dockHeight,Location.Height);
        }

        /// <summary>
        /// Gets the size of the object taking the dock size into account if this object is being docked
        /// and <paramref name="withinPlotArea"/> is <c>false</c>.
        /// </summary>
        /// <param name="objectSize">The current size of the object.</param>
        /// <param name="withinPlotArea">True if the object is being displayed within the plot area, <c>False</c> for around it.</param>
        /// <returns>The size of the object accounting for dock size.</returns>
        public SizeF GetDockSize(SizeF objectSize, bool withinPlotArea)
        {
            float width = objectSize.Width;
            float height = objectSize.Height;

            // Note.. if the dock width / height is in the defined data range, we need to convert that back to a client
            // size in the display. 

            if (!withinPlotArea)
            {
                // Inside the plot area the size passes through unchanged. Dock sizes are logical;
                // they are converted to client units by mapping a rectangle at the origin through
                // Parent, which must be set. An axis that is fully docked has its dock value reset
                // to the location size as a side effect, so it follows the object as it grows.
                if (IsDockedLeft || IsDockedRight)
                {
                    if (IsDockedTop || IsDockedBottom)
                    {
                        width = DockWidth;
                        height = DockHeight;
                        SizeF newSize = Parent.LogicalToClient(new RectangleF(0, 0, width, height)).Size;
                        if (!FullyDockedX)
                        {
                            width = newSize.Width;
                        }
                        else
                        {
                            DockWidth = Location.Width;
                        }

                        if (!FullyDockedY)
                        {
                            height = newSize.Height;
                        }
                        else
                        {
                            DockHeight = Location.Height;
                        }
                    }
                    else
                    {
                        if (!FullyDockedX)
                        {
                            width = DockWidth;
                            width = Parent.LogicalToClient(new RectangleF(0, 0, width, height)).Size.Width;
                        }
                        else
                        {
                            DockWidth = Location.Width;
                        }
                    }
                }
                else if (IsDockedTop || IsDockedBottom)
                {
                    if (!FullyDockedY)
                    {
                        height = DockHeight;
                        height = Parent.LogicalToClient(new RectangleF(0, 0, width, height)).Size.Height;
                    }
                    else
                    {
                        DockHeight = Location.Height;
                    }
                }
            
            }

            return new SizeF(width, height);
        }

        /// <summary>
        /// This call fixes the docking with both the height and the width in horizontal or vertical docking.
        /// </summary>
        public void FixDockSize()
        {
            DockWidth = UpdateDockedWidth(0);
            DockHeight = UpdateDockedHeight(0);
        }

        #region Enumerations
        /// <summary>
        /// Possible source corners of the end position
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = "Not flags")]
        public enum WhichCorner
        {
            /// <summary>
            /// Top left corner
            /// </summary>
            TopLeft,

            /// <summary>
            /// Top right corner
            /// </summary>
            TopRight,

            /// <summary>
            /// Bottom left corner.
            /// </summary>
            BottomLeft,

            /// <summary>
            /// Bottom right corner.
            /// </summary>
            BottomRight
        }
        #endregion
    }
}

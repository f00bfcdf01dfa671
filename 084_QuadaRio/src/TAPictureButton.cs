/*
 * A PictureBox-derived button that draws its images double-buffered into a paint rectangle. That
 * rectangle grows from the minimum size to the full client size when the mouse enters and shrinks
 * back when it leaves, anchored by a grow direction. With dragging allowed, the left button moves
 * the control, and after a move it copies the screen pixels behind itself to paint as its
 * backdrop. Named hot-spot rectangles map to arrays of other buttons: mouse moves over them raise
 * enter and leave events, and ShowObjects and ShowAObject animate those buttons, or a child-object
 * set, open or closed frame by frame on the calling thread. Painting reads the selection and hot
 * state from the shared viewForm, and paintLocation is rewritten by the mouse, drag and animation
 * code alike.
 */
namespace QuadaRio
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;

    #endregion

    /// <summary>
    /// Picture button of current instrument
    /// </summary>
    [System.ComponentModel.Category("Common Controls")]
    public sealed class TAPictureButton : PictureBox
    {
        #region Constructors and Destructors

        /// <summary>
        /// Sets up owner-drawn painting and starts paintLocation as a square as wide as the client
        /// area; OnPaint replaces it on the first paint because initialed starts false.
        /// </summary>
        public TAPictureButton()
        {
            // AllPaintingInWmPaint together with UserPaint routes all drawing through OnPaint;
            // ResizeRedraw repaints the whole control whenever it is resized.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            InitializeComponent();
            
            // GetThumbnailImage requires an abort delegate, so it is created once here and reused
            // by every paint.
            this.myCallback = this.ThumbnailCallback;
            this.paintLocation = ClientRectangle;
            // A client rectangle of 80x50, for example, becomes 80x80 here.
            paintLocation.Height = paintLocation.Width;
        }

        #endregion

        #region Public Enums

        public enum ImageGrowDirection
        {
            center, 

            leftToRight, 

            rightToLeft, 

            topToBottom, 

            BottomToTop, 

            upleftToDownright, 

            DownRightToUpleft, 

            uprightToDownleft, 

            downleftToUpright
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised with the hot spot's object array when the cursor enters a hot rectangle, and with
        /// a null array when the cursor first enters the control.
        /// </summary>
        [System.ComponentModel.Category("TA Pictrue Button Settings")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.EditorBrowsable]
        [System.ComponentModel.Description("Occurs whenever the mouse enter the hotspot of the image")]
        public event EventHandler<HotSpotEventArg> MouseEnterHotSpot;

        /// <summary>
        /// Raised with the active hot spot's object array while the cursor is outside that
        /// rectangle.
        /// </summary>
        [System.ComponentModel.Category("TA Pictrue Button Settings")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.EditorBrowsable]
        [System.ComponentModel.Description("Occurs whenever the mouse leaves the hotspot of the image")]
        public event EventHandler<HotSpotEventArg> MouseLeaveHotSpot;

        /// <summary>
        /// Raised once per entry into the client area, before the grow animation starts.
        /// </summary>
        [System.ComponentModel.Category("TA Pictrue Button Settings")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.EditorBrowsable]
        [System.ComponentModel.Description("Occurs whenever the mouse is enter this component client area")]
        public event EventHandler<System.EventArgs> MouseInClient;

        #endregion

        #region Properties

        /// <summary>
        /// True after the last ShowHotSpotObjects call asked to show; it is set even when no hot
        /// spot was active to show.
        /// </summary>
        public bool HotObjectsVisible
        {
            get
            {
                return hotObjectsVisible;
            }
        }

        public bool Dragging
        {
            get
            {
                return dragging;
            }

            set
            {
                dragging = value;
            }
        }

        /// <summary>
        /// Control location recorded when the current or last drag began; setEndDragging compares
        /// it with the new location.
        /// </summary>
        public Point DragLocation
        {
            get
            {
                return dragLocation;
            }
        }

        /// <summary>
        /// Key of the hot spot the cursor last entered, or an empty string when none is active;
        /// hiding an object array clears it.
        /// </summary>
        public string ActivatedHotKey
        {
            get
            {
                return activatedHotKey;
            }

            set
            {
                activatedHotKey = value;
            }
        }

        [System.ComponentModel.Category("TA Pictrue Button Settings")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("The embedded label for picture display name")]
        public Label EmbeddedLabel
        {
            get
            {
                return embeddedLabel;
            }

            set
            {
                embeddedLabel = value;
            }
        }

        /// <summary>
        /// When true, a left mouse down shrinks the paint rectangle by 2 pixels on each side and
        /// mouse up restores it, giving a pressed look.
        /// </summary>
        [System.ComponentModel.Category("TA Pictrue Button Settings")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.EditorBrowsable]
        [System.ComponentModel.Description("The visual effect when click the picture botton")]
        [System.ComponentModel.DefaultValue(true)]
        public bool ClickEffect
        {
            get
            {
                return clickEffect;
            }

            set
            {
                clickEffect = value;
            }
        }

        /// <summary>
        /// Chooses which edge or corner of the client area the paint rectangle stays anchored to
        /// while it grows or shrinks; see GetPaintLocation.
        /// </summary>
        [System.ComponentModel.Category("TA Pictrue Button Settings")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.EditorBrowsable]
        [System.ComponentModel.Description("Specify the direction to which the image will grow")]
        [System.ComponentModel.DefaultValue(ImageGrowDirection.center)]
        public ImageGrowDirection PopupDirection
        {
            get
            {
                return popupDirection;
            }

            set
            {
                popupDirection = value;
            }
        }

        [System.ComponentModel.Category("TA Pictrue Button Settings")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.EditorBrowsable]
        [System.ComponentModel.Description("Position offset to show the title")]
        public Point TitleLocationOffset
        {
            get
            {
                return titleLocationOffset;
            }

            set
            {
                titleLocationOffset = value;
            }
        }

        [System.ComponentModel.Category("TA Pictrue Button Settings")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.EditorBrowsable]
        [System.ComponentModel.Description("Determine the title of the pictrue button should be displayed all the time")]
        [System.ComponentModel.DefaultValue(false)]
        public bool TitleAlwaysOn
        {
            get
            {
                return titleAlwaysOn;
            }

            set
            {
                titleAlwaysOn = value;
            }
        }

        /// <summary>
        /// Going by the code, when true the control is brought to the front of its siblings on both
        /// mouse enter and mouse leave.
        /// </summary>
        [System.ComponentModel.Category("TA Pictrue Button Settings")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.EditorBrowsable]
        [System.ComponentModel.Description("the switch to allow change location ar run thim by drag it")]
        [System.ComponentModel.DefaultValue(true)]
        public bool BringToTop
        {
            get
            {
                return bringToTop;
            }

            set
            {
                bringToTop = value;
            }
        }

        [System.ComponentModel.Category("TA Pictrue Button Settings")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.EditorBrowsable]
        [System.ComponentModel.Description("the switch to allow change location ar run thim by drag it")]
        [System.ComponentModel.DefaultValue(false)]
        public bool AllowDragToNewPosition
        {
            get
            {
                return allowDragToNewPosition;
            }

            set
            {
                allowDragToNewPosition = value;
            }
        }

        [System.ComponentModel.Category("TA Pictrue Button Settings")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.EditorBrowsable]
        [System.ComponentModel.Description("Location of the title around the pictrue button")]
        [System.ComponentModel.DefaultValue(TitleLocations.hide)]
        public TitleLocations TitleLocation
        {
            get
            {
                return titleLocation;
            }

            set
            {
                titleLocation = value;
            }
        }

        [System.ComponentModel.Category("TA Pictrue Button Settings")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.EditorBrowsable]
        [System.ComponentModel.Description("String used to display as title of the pictrue button")]
        public string Title
        {
            get
            {
                return title;
            }

            set
            {
                if (title != value)
                {
                    title = value;
                    // Updates the embedded label only when the text actually changes; ShowTitle
                    // does nothing while the control is hidden or has no Tag.
                    ShowTitle(titleLocation);
                }
            }
        }

        /// <summary>
        /// Gets or sets VisualPopup.
        /// Determinate if all child object will stay displayed as long as one of them catches the focuse
        /// </summary>
        [System.ComponentModel.Category("TA Pictrue Button Settings")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.EditorBrowsable]
        [System.ComponentModel.Description("Determine if all child object will stay displayed as long as one of them catches the focuse")]
        [System.ComponentModel.DefaultValue(true)]
        public bool VisualPopup
        {
            get
            {
                return visualPopup;
            }

            set
            {
                visualPopup = value;
            }
        }

        [System.ComponentModel.Category("TA Pictrue Button Settings")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.EditorBrowsable]
        [System.ComponentModel.Description("Determine if all child object will stay displayed as long as one of them catches the focuse")]
        [System.ComponentModel.DefaultValue(true)]
        public bool ChildrenObjectWillStay
        {
            get
            {
                return childrenObjectWillStay;
            }

            set
            {
                childrenObjectWillStay = value;
            }
        }

        [System.ComponentModel.Category("TA Pictrue Button Settings")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.EditorBrowsable]
        [System.ComponentModel.Description("Determine if hot objects will stay displayed as long as one of them catches the focuse")]
        [System.ComponentModel.DefaultValue(true)]
        public bool HotObjectWillStay
        {
            get
            {
                return hotObjectWillStay;
            }

            set
            {
                hotObjectWillStay = value;
            }
        }

        /// <summary>
        /// Gets or sets HotSpotObjects.
        /// Collection of rectangles that once mouse moved in the area, it trigger the named object in the child object colection
        /// </summary>
        public Dictionary<string, HotSpotObj> HotSpotObjects
        {
            get
            {
                return hotSpotObjects;
            }

            set
            {
                hotSpotObjects = value;
            }
        }

        /// <summary>
        /// Gates CheckMouseInHotSpots; with this false, mouse moves raise no hot-spot events.
        /// </summary>
        [System.ComponentModel.Category("TA Pictrue Button Settings")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.EditorBrowsable]
        [System.ComponentModel.Description("Collection of rectangles that once mouse moved in the area, it trigger the named object in the child object colection")]
        [System.ComponentModel.DefaultValue(false)]
        public bool EnableHostSpots
        {
            get
            {
                return enableHostSpots;
            }

            set
            {
                enableHostSpots = value;
            }
        }

        /// <summary>
        /// Gets or sets ChildObjects.
        /// </summary>
        public Dictionary<string, object> ChildObjects
        {
            get
            {
                return childObjects;
            }

            set
            {
                childObjects = value;
            }
        }

        [System.ComponentModel.Category("TA Pictrue Button Settings")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.EditorBrowsable]
        [System.ComponentModel.Description("The time interval of displaying each individual object in the child object collection")]
        [System.ComponentModel.DefaultValue(100)]
        public int ShowChildObjectInterval
        {
            get
            {
                return showChildObjectInterval;
            }

            set
            {
                showChildObjectInterval = value;
            }
        }

        [System.ComponentModel.Category("TA Pictrue Button Settings")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.EditorBrowsable]
        [System.ComponentModel.Description("The steps of resize and displaying each individual object in the child object collection")]
        [System.ComponentModel.DefaultValue(15)]
        public int ShowChildObjectSteps
        {
            get
            {
                return showChildObjectSteps;
            }

            set
            {
                showChildObjectSteps = value;
            }
        }

        [System.ComponentModel.Category("TA Pictrue Button Settings")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.EditorBrowsable]
        [System.ComponentModel.Description("The root form that holds all objects")]
        public Form MainForm { get; set; }

        /// <summary>
        /// While true and the cursor is still inside the client area, OnMouseLeave skips the shrink
        /// animation.
        /// </summary>
        public bool BlockRedraw { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Returning false tells GetThumbnailImage never to abort.
        /// </summary>
        public bool ThumbnailCallback()
        {
            return false;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only checks that both arguments are non-null, throwing ArgumentNullException otherwise;
        /// it changes no state.
        /// </summary>
        private void ParentInvalid(object sender, EventArgs e)
        {
            if (sender == null)
            {
                throw new ArgumentNullException("sender");
            }

            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
        }

        //Drag and drop support

        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            // The first left-button move with dragging allowed starts a drag, and the same call
            // already moves the control. Hot spots are then checked on every move, dragging or
            // not.
            base.OnMouseMove(e);
            if (allowDragToNewPosition && e.Button == MouseButtons.Left)
            {
                if (!dragging)
                {
                    setBeginDragging(e);
                }

                if (dragging)
                {
                    SetDragMoving(e);
                }
            }

            this.CheckMouseInHotSpots(e);
        }

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // A right click hides the title label unless the title is meant to stay visible.
            if (embeddedLabel != null && e.Button == System.Windows.Forms.MouseButtons.Right
                && !titleAlwaysOn)
            {
                embeddedLabel.Visible = false;
            }

            if (clickEffect && e.Button == MouseButtons.Left)
            {
                // Shrinks the paint rectangle by 2 pixels on each side, for example from
                // (0,0,60,60) to (2,2,56,56); OnMouseUp grows it back.
                paintLocation.Inflate(-2, -2);
                this.Invalidate();
            }
        }

        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // At the end of a drag the pressed-look shrink is not undone by inflating; the paint
            // rectangle is reset to the full client area instead.
            if (allowDragToNewPosition && dragging)
            {
                setEndDragging(e);

                paintLocation = this.ClientRectangle;
                this.Invalidate();
                
            }
            else
                if (clickEffect && e.Button == MouseButtons.Left)
                {
                    paintLocation.Inflate(2, 2);
                    this.Invalidate();
                }
        }

        /// <summary>
        /// Set on entry and cleared in OnMouseLeave; it suppresses repeated enter handling and is
        /// required for hot-spot tracking and the focused fill in OnPaint.
        /// </summary>
        internal bool mouseEntered = false;

        protected override void OnMouseEnter(System.EventArgs e)
        {
            // A second enter without a leave in between is ignored, so the events and the grow
            // animation run once per visit.
            if (mouseEntered)
            {
                System.Diagnostics.Trace.WriteLine("TAPictureButton Mouse entering but skipped");
                return;
            }

            mouseEntered = true;

            System.Diagnostics.Trace.WriteLine("TAPictureButton Mouse entering " + this.Name);
            base.OnMouseEnter(e);
            if (this.MouseInClient != null)
            {
                MouseInClient(this, e);
            }

            if (MouseEnterHotSpot != null)
            {
                // The null array lets MouseEnterHotSpot handlers tell a whole-control entry apart
                // from a hot-rectangle entry.
                MouseEnterHotSpot(this, new HotSpotEventArg(null));
            }

            if (this.bringToTop)
            {
                this.BringToFront();
            }

            if (visualPopup)
            {
                // Grows from the current paint size to the full client size in 10 frames.
                MultipleDraw(10, true, ClientSize, paintLocation.Size);
            }

            ShowTitle(titleLocation);
        }

        /// <summary>
        /// Runs the leave handling directly. If BlockRedraw is set and the cursor is inside the
        /// control, the call returns without shrinking.
        /// </summary>
        public void RestoreButtonMinmized()
        {
            this.OnMouseLeave(System.EventArgs.Empty);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            // PointToClient gives client coordinates, tested against ClientRectangle; when the
            // point is not in it the redraw block is cleared so the leave animation runs.
            Point cp = this.PointToClient(Cursor.Position);
            if (!this.ClientRectangle.Contains(cp))
            {
                BlockRedraw = false;
            }

            // A MouseLeave handler raised by this base call can clear BlockRedraw; only when it is
            // still set is the rest of the leave handling skipped.
            if (this.BlockRedraw)
            {
                base.OnMouseLeave(e);
                if (BlockRedraw)
                {
                    return;
                }
            }

            System.Diagnostics.Trace.WriteLine("TAPictureButton Mouse leaving " + this.Name);
            base.OnMouseLeave(e);

            if (this.bringToTop)
            {
                this.BringToFront();
            }

            // Cleared before the shrink so the focused fill in OnPaint stops during the animation.
            this.mouseEntered = false;

            if (visualPopup)
            {
                // Shrinks from the client size down to MinimumSize in 10 frames.
                MultipleDraw(10, false, ClientSize, MinimumSize);
            }

            if (embeddedLabel != null && !titleAlwaysOn)
            {
                embeddedLabel.Visible = false;
            }
        }

        private Point dragLocation = new Point(0, 0);
        private string activatedHotKey = "";

        private ImageGrowDirection popupDirection = ImageGrowDirection.center;
        private bool bringToTop = true;

        /// <summary>
        /// Rectangle inside the client area where the background and foreground images are drawn.
        /// Click effects, grow and shrink animations, drags and ShowAObject all rewrite it.
        /// </summary>
        private Rectangle paintLocation;

        private System.Drawing.Image _backWindowImage = null;
        /// <summary>
        /// Off-screen buffer shared by OnPaint and CaptureBackScreen; offScreenDC always draws into
        /// it.
        /// </summary>
        private Bitmap offScreenBmp = null;
        private Graphics offScreenDC = null;
        /// <summary>
        /// Texture of the screen pixels captured behind the control, painted under the images in
        /// OnPaint.
        /// </summary>
        private TextureBrush backImageBrush = null;
        /// <summary>
        /// These fill brushes are internal and may be null; OnPaint skips each fill whose brush is
        /// missing.
        /// </summary>
        internal SolidBrush backBrush = null;
        internal SolidBrush selectedBrush = null;
        internal SolidBrush focusedBrush = null;

        private readonly Image.GetThumbnailImageAbort myCallback;

        /// <summary>
        /// Builds each frame in offScreenBmp in a fixed order: state fill, captured backdrop,
        /// BackgroundImage, then Image, each drawn over the one before. The finished buffer is then
        /// copied to the screen. viewForm must be set before the control is painted on a visible
        /// parent, since it is dereferenced here.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            if (Parent == null || !Parent.Visible)
            {
                base.OnPaint(pe);
            }
            else
            {
                // The first paint, or any paint with an empty rectangle, picks the starting
                // rectangle from GetMinimunImageLocation.
                if (paintLocation.Width == 0 || paintLocation.Height == 0 || !initialed)
                {
                    paintLocation = GetMinimunImageLocation();
                    initialed = true;
                }

                // Negative sizes are clamped to zero.
                paintLocation.Width = (paintLocation.Width >= 0) ? paintLocation.Width : (paintLocation.Width = 0);
                paintLocation.Height = (paintLocation.Height >= 0) ? paintLocation.Height : paintLocation.Height = 0;

                // The off-screen bitmap is made at the client size and made again when the client
                // size changes.
                if (offScreenBmp == null || offScreenBmp.Size != ClientSize)
                {
                    if (offScreenDC != null)
                    {
                        offScreenDC.Dispose();
                        offScreenDC = null;
                    }

                    offScreenBmp = new Bitmap(ClientSize.Width, ClientSize.Height);
                }

                if (offScreenDC == null)
                {
                    offScreenDC = Graphics.FromImage(offScreenBmp);
                }

                // Selection takes priority: the selected button gets the selection colour.
                // Otherwise the hot button gets the focused brush, but only while the mouse is
                // inside. Any other button gets the plain back brush.
                if (this.viewForm.SelectedInstPicButton == this && selectedBrush != null)
                {
                    selectedBrush.Color = InstrumentVeiw.selColor;
                    offScreenDC.FillRectangle(selectedBrush, 0, 0, offScreenBmp.Width, offScreenBmp.Height);
                }
                else
                    if (this.viewForm.HotInstPicButton == this && this.mouseEntered && focusedBrush != null)
                        offScreenDC.FillRectangle(focusedBrush, 0, 0, offScreenBmp.Width, offScreenBmp.Height);
                    else if (backBrush != null)
                        offScreenDC.FillRectangle(backBrush, 0, 0, offScreenBmp.Width, offScreenBmp.Height);

                // The captured backdrop is drawn at its own bitmap size from the top-left corner,
                // and not when BackColor is Transparent.
                if (backImageBrush != null && this.BackColor != Color.Transparent)
                {
                    offScreenDC.FillRectangle(backImageBrush, 0, 0, backImageBrush.Image.Width, backImageBrush.Image.Height);
               }

                if (this.BackgroundImage != null)
                {
                    // The background image is scaled to exactly the current paint rectangle, so it
                    // follows the grow and shrink animations.
                    Image newImage = this.BackgroundImage.GetThumbnailImage(paintLocation.Width, paintLocation.Height, myCallback, IntPtr.Zero);
                    offScreenDC.DrawImage(newImage, paintLocation);
                    newImage.Dispose();
                }

                if (Image != null)
                {
                    // The height expression multiplies and divides by the same image height, so it
                    // equals paintLocation.Width; a rectangle 40 wide gives a 40x40 thumbnail,
                    // which DrawImage then scales into paintLocation.
                    Image newImage = Image.GetThumbnailImage(paintLocation.Width, (paintLocation.Width * Image.Height) / Image.Height, myCallback, IntPtr.Zero);
                    offScreenDC.DrawImage(newImage, paintLocation);
                    newImage.Dispose();
                }

                pe.Graphics.DrawImage(offScreenBmp, this.ClientRectangle);
            }
        }

        /// <summary>
        /// Maps a connection state to one of the glass background images; the default branch covers
        /// values outside the named cases.
        /// </summary>
        public BackGroundTypeEnum BackGroundType
        {
            get { return _backGroundType; }
            set
            {
                // Setting the current value returns at once, so assigning PermanentOffline while
                // the field still holds its initial PermanentOffline value loads no image.
                if (_backGroundType == value)
                {
                    return;
                }
                _backGroundType = value;
                switch (_backGroundType)
                {
                    case BackGroundTypeEnum.Unknown:
                        this.BackgroundImage = Properties.Resources.GlassInitial;
                        break;

                    case BackGroundTypeEnum.Available:
                        this.BackgroundImage = Properties.Resources.GlassRun;
                        break;

                    case BackGroundTypeEnum.ConnectedAlready:
                        this.BackgroundImage = Properties.Resources.GlassUsed;
                        break;

                    case BackGroundTypeEnum.Disconnected:
                        this.BackgroundImage = Properties.Resources.GlassStop; 
                        break;

                    case BackGroundTypeEnum.PermanentOffline:
                        this.BackgroundImage = Properties.Resources.GlassI;
                        break;

                    default:
                        this.BackgroundImage = Properties.Resources.GlassI;
                        break;
                }
            }
        }

        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaintBackground(e);
        }

        protected override void OnSizeChanged(System.EventArgs e)
        {
            base.OnSizeChanged(e);
            // Update forces the repaint to happen now instead of waiting for the next paint
            // message.
            this.Invalidate();
            this.Update();
        }

        public System.Drawing.Image BackWindowImage
        {
            // Stores the image and schedules a repaint; the property has no getter.
            set
            {
                _backWindowImage = value;
                this.Invalidate();
              }
        }

        public void ShowChildObjects(bool show, bool fast)
        {
            // An empty or missing child set is a no-op.
            if (childObjects == null || childObjects.Count == 0)
            {
                return;
            }

            // Repeated requests for the current state return early, so the animation does not
            // replay.
            if (childObjectsVisible == show)
            {
                return;
            }

            // Values are copied in the dictionary's enumeration order, which ShowObjects walks
            // forward to show and backward to hide.
            object[] objs = new object[childObjects.Count];
            childObjects.Values.CopyTo(objs, 0);
            this.ShowObjects(objs, show, fast);
            childObjectsVisible = show;
        }

        public void ShowHotSpotObjects(bool show, bool fast)
        {
            if (hotSpotObjects == null || hotSpotObjects.Count == 0)
            {
                return;
            }

            if (hotObjectsVisible == show)
            {
                return;
            }

            // With no active hot key GetActiveHotObject returns null and nothing animates, yet
            // hotObjectsVisible is still set below.
            this.ShowObjects(GetActiveHotObject(), show, fast);
            hotObjectsVisible = show;
        }

        /// <summary>
        /// Show objects 
        /// </summary>
        /// <param name="obj">Object object</param>
        /// <param name="show">Show or Hide</param>
        /// <param name="fast">True if no animition when showing, otherwise false</param>
        private void ShowObjects(object obj, bool show, bool fast)
        {
            // Animated requests are dropped while this control is being dragged; fast requests
            // still run.
            if (obj == null || (dragging && !fast))
            {
                return;
            }

            // Only an array whose runtime type is exactly object[] is walked element by element;
            // anything else goes to ShowAObject as a single item.
            if (obj.GetType() == typeof(object[]))
            {
                object[] osToShow = (object[])obj;
                // Showing runs from the first element to the last and hiding runs from the last to
                // the first, so items close in reverse order. For three items, show visits 0,1,2
                // and hide visits 2,1,0.
                int i = show ? 0 : (osToShow.Length - 1);
                while (show ? (i < osToShow.Length) : i >= 0)
                {
                    // A drag starting during the loop stops the remaining items.
                    if (dragging)
                    {
                        break;
                    }

                    // The pause applies only after an item that actually changed, and it blocks
                    // the calling thread.
                    if (this.ShowAObject(osToShow[i], show, fast) && showChildObjectInterval > 0)
                    {
                        Thread.Sleep(showChildObjectInterval);
                    }

                    i += show ? 1 : -1;
                }

                if (!show)
                {
                    // A completed hide resets the active hot spot, so the next hot-rectangle entry
                    // is treated as new.
                    activatedHotKey = "";
                }
            }
            else
            {
                this.ShowAObject(obj, show, fast);
            }
        }

        /// <summary>
        /// Show or hide a single object
        /// </summary>
        /// <param name="item">Object object</param>
        /// <param name="show">Show or Hide</param>
        /// <param name="fast">True if no animition when showing, otherwise false</param>
        /// <returns>True if showing or hiding process, otherwise false</returns>
        private bool ShowAObject(object item, bool show, bool fast)
        {
            // Only TAPictureButton items are animated, and the result is false for any other item
            // or one already in the requested state. The target is brought to the front even when
            // no change follows.
            if (item == null || !(item is TAPictureButton))
            {
                return false;
            }

            TAPictureButton taItem = (TAPictureButton)item;
            taItem.BringToFront();
            
            if (taItem.Visible == show)
            {
                return false;
            }
            
            // The frame step is MinimumSize divided by the step count. For MinimumSize 60x60 and
            // 15 steps the step is 4x4, so showing draws 4, 8, up to 60 pixels.
            Size szStep = new Size(taItem.MinimumSize.Width / showChildObjectSteps, taItem.MinimumSize.Height / showChildObjectSteps);
            Size szMin = taItem.MinimumSize;
            if (show)
            {
                Size szCurrent = szStep;
                for (int j = 0; j < showChildObjectSteps; j++)
                {
                    taItem.paintLocation = taItem.GetPaintLocation(szCurrent);
                    taItem.Invalidate();
                    taItem.Update();

                    // The back screen is captured before the first Visible = true, while the
                    // control is still hidden, so the copied pixels are what lies behind it.
                    if (j == 0)
                    {
                        taItem.CaptureBackScreen();
                        taItem.Visible = true;
                    }

                    szCurrent += szStep;
                }

                // After the grow frames the item flashes at full client size for 80 ms, then
                // settles back to its minimum size.
                taItem.paintLocation = taItem.GetPaintLocation(taItem.ClientSize);
                taItem.Invalidate();
                taItem.Update();
                System.Threading.Thread.Sleep(80);

                taItem.paintLocation = taItem.GetPaintLocation(taItem.MinimumSize);
                taItem.Invalidate();
                taItem.Update();
            }
            else
            {
                // MinimumSize is cleared while hiding and restored from szMin at the end, so the
                // final frame below is computed for a 0x0 size.
                taItem.MinimumSize = new System.Drawing.Size(0, 0);
                if (!fast)
                {
                    Size szCurrent = taItem.ClientSize;
                    for (int j = 0; j < showChildObjectSteps; j++)
                    {
                        taItem.paintLocation = taItem.GetPaintLocation(szCurrent);
                        taItem.Invalidate();
                        taItem.Update();

                        szCurrent -= szStep;
                        // Only the first two shrink frames pause 10 ms; the rest run back to back.
                        if (j < 2)
                            Thread.Sleep(10);
                    }
                }

                // With MinimumSize at 0x0, GetPaintLocation clamps the result to at least 1x1.
                taItem.paintLocation = taItem.GetPaintLocation(taItem.MinimumSize);
                taItem.Invalidate();
                taItem.Update();

                taItem.Visible = false;
                taItem.MinimumSize = szMin; 
            }

            return true;
        }

        /// <summary>
        /// Creates the dictionary on first use and replaces an existing entry with the same name.
        /// As with any Dictionary, a null name throws ArgumentNullException.
        /// </summary>
        public void SetHotSpot(string NameIn, object[] obj, Rectangle hotRectangle)
        {
            if (hotSpotObjects == null)
            {
                hotSpotObjects = new Dictionary<string, HotSpotObj>();
            }

            if (hotSpotObjects.ContainsKey(NameIn))
            {
                hotSpotObjects[NameIn] = new HotSpotObj(obj, hotRectangle);
            }
            else
            {
                hotSpotObjects.Add(NameIn, new HotSpotObj(obj, hotRectangle));
            }
        }

        /// <summary>
        /// Same add-or-replace rule as SetHotSpot, keyed by the child's key.
        /// </summary>
        public void AddChildObject(string key, object obj)
        {
            if (childObjects == null)
            {
                childObjects = new Dictionary<string, object>();
            }

            if (childObjects.ContainsKey(key))
            {
                childObjects[key] = obj;
            }
            else
            {
                childObjects.Add(key, obj);
            }
        }

        /// <summary>
        /// Copies the screen area behind the control into offScreenBmp and wraps it in a texture
        /// brush for OnPaint. It needs the control placed on a shown parent, because it reads real
        /// screen pixels.
        /// </summary>
        public System.Drawing.Image CaptureBackScreen()
        {
            System.Diagnostics.Trace.WriteLine("Capture " + this.Name + "'s back screen image. " + this.Bounds.ToString());
            // The old brush is disposed and cleared; with no parent it returns null and no brush
            // remains.
            if (backImageBrush != null)
            {
                backImageBrush.Dispose();
                backImageBrush = null;
            }

            if (this.Parent == null)
                return null;

            if (offScreenBmp == null)
            {
                // The buffer is sized from Bounds only when none exists yet; an existing buffer
                // keeps its size.
                offScreenBmp = new Bitmap(Bounds.Width, Bounds.Height);
            }

            if (offScreenDC == null)
            {
                offScreenDC = Graphics.FromImage(offScreenBmp);
            }

            //screen coordinate
            System.Drawing.Rectangle rectangleInParent = Parent.RectangleToScreen(this.Bounds);

            // Hiding the control and forcing the parent to repaint that area synchronously leaves
            // the pixels behind it on screen for the copy; the earlier visibility is then
            // restored.
            bool vb = this.Visible;
            this.Visible = false;
            Parent.Invalidate(this.Bounds);
            Parent.Update();
            // Screen coordinates from RectangleToScreen are copied to the buffer's top-left
            // corner.
            offScreenDC.CopyFromScreen(rectangleInParent.Left, rectangleInParent.Top, 0, 0, rectangleInParent.Size,
                                       CopyPixelOperation.SourceCopy); 

            this.Visible = vb;

            this._backWindowImage = offScreenBmp;

            //set back wall backgroung image as brush
            this.backImageBrush = new TextureBrush(offScreenBmp);

            return _backWindowImage;
        }

        //get start point in which the image will grow to
        private Rectangle GetMinimunImageLocation()
        {
            // Without the popup effect the image fills the client area from the first paint;
            // otherwise it starts at MinimumSize.
            if (!visualPopup)
            {
                return ClientRectangle;
            }

            return this.GetPaintLocation(this.MinimumSize);
        }

        /// <summary>
        /// Centres a rectangle of the requested size in the client area by inflating by minus half
        /// the size difference, then moves it to the edge or corner named by popupDirection. For a
        /// 100x100 client and size 60x40 the centred result is (20,30,60,40), leftToRight moves it
        /// to X 0, and rightToLeft to X 40. Integer halving can leave one extra pixel: a width of
        /// 61 gives an inset of 19 and a width of 62.
        /// </summary>
        public Rectangle GetPaintLocation(Size szOfImage)
        {
            Rectangle paintRect = this.ClientRectangle;
            switch (popupDirection)
            {
                case ImageGrowDirection.center:
                    paintRect.Inflate(-((this.ClientRectangle.Width - szOfImage.Width) / 2), -((this.ClientRectangle.Height - szOfImage.Height) / 2));
                    break;
                case ImageGrowDirection.leftToRight:
                    paintRect.Inflate(-((this.ClientRectangle.Width - szOfImage.Width) / 2), -((this.ClientRectangle.Height - szOfImage.Height) / 2));
                    paintRect.Location = new Point(0, paintRect.Y);
                    break;
                case ImageGrowDirection.rightToLeft:
                    paintRect.Inflate(-((this.ClientRectangle.Width - szOfImage.Width) / 2), -((this.ClientRectangle.Height - szOfImage.Height) / 2));
                    // Right and bottom anchoring subtract the requested size, not the inflated
                    // one, so with the odd-size rounding the rectangle may extend one pixel past
                    // the edge.
                    paintRect.Location = new Point(this.ClientRectangle.Right - szOfImage.Width, paintRect.Y);
                    break;
                case ImageGrowDirection.topToBottom:
                    paintRect.Inflate(-((this.ClientRectangle.Width - szOfImage.Width) / 2), -((this.ClientRectangle.Height - szOfImage.Height) / 2));
                    paintRect.Location = new Point(paintRect.X, 0);
                    break;
                case ImageGrowDirection.BottomToTop:
                    paintRect.Inflate(-((this.ClientRectangle.Width - szOfImage.Width) / 2), -((this.ClientRectangle.Height - szOfImage.Height) / 2));
                    paintRect.Location = new Point(paintRect.X, this.ClientRectangle.Bottom - szOfImage.Height);
                    break;
                case ImageGrowDirection.upleftToDownright:
                    paintRect.Inflate(-((this.ClientRectangle.Width - szOfImage.Width) / 2), -((this.ClientRectangle.Height - szOfImage.Height) / 2));
                    paintRect.Location = new Point(0, 0);
                    break;
                case ImageGrowDirection.DownRightToUpleft:
                    paintRect.Inflate(-((this.ClientRectangle.Width - szOfImage.Width) / 2), -((this.ClientRectangle.Height - szOfImage.Height) / 2));
                    paintRect.Location = new Point(this.ClientRectangle.Right - szOfImage.Width, this.ClientRectangle.Bottom - szOfImage.Height);
                    break;
                case ImageGrowDirection.uprightToDownleft:
                    paintRect.Inflate(-((this.ClientRectangle.Width - szOfImage.Width) / 2), -((this.ClientRectangle.Height - szOfImage.Height) / 2));
                    paintRect.Location = new Point(this.ClientRectangle.Right - szOfImage.Width, 0);
                    break;
                case ImageGrowDirection.downleftToUpright:
                    paintRect.Inflate(-((this.ClientRectangle.Width - szOfImage.Width) / 2), -((this.ClientRectangle.Height - szOfImage.Height) / 2));
                    paintRect.Location = new Point(0, this.ClientRectangle.Bottom - szOfImage.Height);
                    break;

                default:
                    break;
            }

            // Width and height are clamped to at least 1, so a size at or above twice the client
            // gives a 1-pixel rectangle. A requested size larger than the client makes the inflate
            // positive, and the rectangle then extends past the client area.
            if (paintRect.Width <= 0)
            {
                paintRect.Width = 1;
            }

            if (paintRect.Height <= 0)
            {
                paintRect.Height = 1;
            }

            return paintRect;
        }

        //show title
        public void ShowTitle(TitleLocations located)
        {
            // Does nothing while hidden, and with no Tag it only records the location.
            if (!this.Visible)
                return;

            this.titleLocation = located;
            if (this.Tag == null)
            {
                return;
            }

            ShowTitle(title ?? string.Empty, located);
        }

        /// <summary>
        /// Ampersands are doubled so the Label shows them literally instead of treating them as
        /// mnemonic markers.
        /// </summary>
        public void ShowTitle(string titleIn, TitleLocations located)
        {
            titleIn = titleIn.Replace("&", "&&");
            // Hiding, having no parent, or dragging disposes the label unless the title stays on.
            // The field then stays null and later calls return early until EmbeddedLabel is set
            // again.
            if (located == TitleLocations.hide || this.Parent == null || dragging)
            {
                if (embeddedLabel != null && !titleAlwaysOn)
                {
                    embeddedLabel.Dispose();
                    embeddedLabel = null;
                }

                return;
            }

            if (embeddedLabel == null)
            {
                return;
            }

            // Leading and trailing '@' characters are stripped from the shown text.
            embeddedLabel.Text = titleIn.Trim(new char[] { '@' }); 
            embeddedLabel.BringToFront();
           }
 
        /// <summary>
        /// Animates paintLocation between two sizes in a given number of frames, repainting
        /// synchronously with Refresh. Only the width step is checked: below 4 pixels it jumps
        /// straight to the target. For max 100x100, min 60x60 and 10 steps the step is 4x4; growing
        /// starts at the current paint size plus 4, and at the second-to-last frame the size is
        /// forced to the target so the last frame lands exactly. With min 80 the step is 2, so it
        /// jumps.
        /// </summary>
        private void MultipleDraw(int steps, bool enlarge, Size maxSize, Size minSize)
        {
            Size szStep = new Size(((maxSize.Width - minSize.Width) / steps), ((maxSize.Height - minSize.Height) / steps));
            if (szStep.Width < 4)
            {
                paintLocation = this.GetPaintLocation(enlarge ? maxSize : minSize);
                this.Invalidate();
            }
            else
            {
                // Shrinking always starts one step below the full client size, whatever the
                // current paint size is.
                Size szCurrent = enlarge ? (szStep + paintLocation.Size) : (this.ClientSize) - szStep;
                for (int i = 0; i < steps; i++)
                {
                    paintLocation = this.GetPaintLocation(szCurrent);
                    this.Refresh();
                    szCurrent = enlarge ? (szCurrent + szStep) : (szCurrent - szStep);
                    if (i == steps - 2)
                    {
                        szCurrent = enlarge ? maxSize : minSize;
                    }
                }
            }
        }

        /// <summary>
        ///  Drag and Drop methods
        /// </summary>

        private void setBeginDragging(MouseEventArgs e)
        {
            // Hides any active hot objects at once before the drag, then records the start
            // location and the negated grab point for SetDragMoving.
            if (this.HotSpotObjects != null)
            {
                this.ShowObjects(GetActiveHotObject(), false, true);
            }

            dragging = true;
            mousePt.X = -e.Location.X;
            mousePt.Y = -e.Location.Y;
            dragLocation = this.Location;
        }

        private void setEndDragging(MouseEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            dragging = false;
            this.Cursor = Cursors.Default;
            // The backdrop is captured again only when the control actually moved.
            if (dragLocation != this.Location)
            {
                this.CaptureBackScreen();
            }
        }

        /// <summary>
        /// Expects a hot spot named taie_picbox to exist; without it, or without any hot-spot
        /// dictionary, this throws.
        /// </summary>
        public void fireHotspotEvent(bool enter)
        {
            if (enter && MouseEnterHotSpot != null)
            {
                MouseEnterHotSpot(this, new HotSpotEventArg(this.hotSpotObjects["taie_picbox"].ObjectsToActivate));
            }
            else if (!enter && MouseLeaveHotSpot != null)
            {
                MouseLeaveHotSpot(this, new HotSpotEventArg(this.hotSpotObjects["taie_picbox"].ObjectsToActivate));
            }
        }

        /// <summary>
        /// Entering a different hot rectangle first runs the animated hide for the previous hot
        /// spot's objects, then records the new key and raises MouseEnterHotSpot. The objects
        /// themselves are not shown here; that is left to the event's handlers.
        /// </summary>
        private void CheckMouseInHotSpots(MouseEventArgs e)
        {
            if (this.enableHostSpots && mouseEntered && hotSpotObjects != null && hotSpotObjects.Count > 0)
            {
                // When rectangles overlap, the dictionary's enumeration order decides which one
                // wins on a given move.
                foreach (KeyValuePair<string, HotSpotObj> h in hotSpotObjects)
                {
                    if (h.Value.HotRectangle.Contains(e.X, e.Y))
                    {
                        this.Cursor = Cursors.Hand;
                        if (activatedHotKey != h.Key)
                        {
                            if (activatedHotKey != "")
                            {
                                ShowObjects(hotSpotObjects[activatedHotKey].ObjectsToActivate, false, false);
                            }

                            activatedHotKey = h.Key;
                            object obj = hotSpotObjects[h.Key].ObjectsToActivate;
                            if (MouseEnterHotSpot != null)
                            {
                                MouseEnterHotSpot(this, new HotSpotEventArg(obj));
                            }
                        }
                    }
                    else
                    {
                        // activatedHotKey is not cleared on leaving, so MouseLeaveHotSpot is
                        // raised again on each later move outside the active rectangle.
                        if (activatedHotKey == h.Key)
                        {
                            this.Cursor = Cursors.Default;
                            object obj = hotSpotObjects[h.Key].ObjectsToActivate;
                            if (MouseLeaveHotSpot != null)
                            {
                                MouseLeaveHotSpot(this, new HotSpotEventArg(obj));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The new location is the cursor's client point plus the control's location minus the grab
        /// point. Grabbing at (10,5) with the control at (100,100) and then moving to client (15,8)
        /// gives (105,103), so the control follows the cursor by (5,3).
        /// </summary>
        private void SetDragMoving(MouseEventArgs e)
        {
            Point p = e.Location;

            p.Offset(this.Bounds.Location); //now, p is new location in parent form
            p.Offset(mousePt); //mousePt is the cursor relative position to image button
            if (!this.Location.Equals(p))
            {
                // The title label is hidden while moving unless the title stays on.
                if (embeddedLabel != null && !titleAlwaysOn)
                {
                    embeddedLabel.Visible = false;
                }

                this.Cursor = Cursors.SizeAll;
                this.Location = p;
            }
        }

        private System.Collections.Generic.Dictionary<string, HotSpotObj> hotSpotObjects = null;

        private System.Collections.Generic.Dictionary<string, object> childObjects = null;
        /// <summary>
        /// Form that owns the selection and hot-button state read by OnPaint; it must be assigned
        /// before painting.
        /// </summary>
        internal InstrumentVeiw viewForm = null;
        /// <summary>
        /// False until the first parented paint has chosen the starting paint rectangle.
        /// </summary>
        private bool initialed = false;
        private bool hotObjectsVisible = false;
        private bool childObjectsVisible = false;
        /// <summary>
        /// Negated grab point inside the control, set when a drag begins.
        /// </summary>
        private Point mousePt;
        private bool dragging = false;
        private bool allowDragToNewPosition = false;
        private string title = null;
        private Label embeddedLabel = null;

        private TitleLocations titleLocation = TitleLocations.hide;
        private Point titleLocationOffset = new Point(0, 0);
        private bool titleAlwaysOn = false;

        private int showChildObjectInterval = 100;
        private int showChildObjectSteps = 15;

        private bool childrenObjectWillStay = true;
        private bool hotObjectWillStay = true;
        private bool visualPopup = true;

        private bool enableHostSpots = false;

        private System.Windows.Forms.Timer PaintTimer;

        private bool clickEffect = true;
        private BackGroundTypeEnum _backGroundType = BackGroundTypeEnum.PermanentOffline;

        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null; //Required designer variable.

        /// <summary>
        /// Besides the designer container, releases the GDI+ brush, graphics and buffer created for
        /// painting.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            if (disposing)
            {
                if (backImageBrush != null)
                {
                    backImageBrush.Dispose();
                    backImageBrush = null;
                }

                if (offScreenDC != null)
                {
                    offScreenDC.Dispose();
                    offScreenDC = null;
                }

                if (offScreenBmp != null)
                {
                    offScreenBmp.Dispose();
                    offScreenBmp = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The container owns the timer, so disposing the control disposes the timer too.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.PaintTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            this.PaintTimer.Interval = 50;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Returns the object array of the active hot spot, or null when there is none. If the
        /// active key was removed from the dictionary, the lookup throws.
        /// </summary>
        public object[] GetActiveHotObject()
        {
            if ((hotSpotObjects == null) || activatedHotKey == "")
            {
                return null;
            }

            return (hotSpotObjects[activatedHotKey].ObjectsToActivate);
        }
    }
}

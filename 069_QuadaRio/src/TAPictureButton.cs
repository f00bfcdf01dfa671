using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using QuadaRio.Properties;

namespace QuadaRio
{
    /// <summary>
    /// A kind of Picture button with much more functions extended than the .NET Forms PictureButton
    /// </summary>
    [Category("Common Controls")]
    public sealed partial class TAPictureButton : PictureBox
    {
        #region Variables
        /// <summary>
        /// Direction to which the picturebutton grows when mouse enter
        /// </summary>
        public enum ImageGrowDirection
        {
            /// <summary>
            /// Grow from the central and diffuse left and right
            /// </summary>
            center,
            /// <summary>
            /// Grow from the left and diffuse to rihgt
            /// </summary>
            leftToRight,
            /// <summary>
            /// Grow from the right and diffuse to left
            /// </summary>
            rightToLeft,
            /// <summary>
            /// grow from the top and diffuse to botttom
            /// </summary>
            topToBottom,
            /// <summary>
            /// grow from the bottom and diffuse to top
            /// </summary>
            BottomToTop,
            /// <summary>
            /// grow from upleft and diffuse to downright
            /// </summary>
            upleftToDownright,
            /// <summary>
            /// grow from the downright and diffuse to upleft
            /// </summary>
            DownRightToUpleft,
            /// <summary>
            /// grow from upright and diffuse to the downleft
            /// </summary>
            uprightToDownleft,
            /// <summary>
            /// grow from the downleft and diffuse to the upright
            /// </summary>
            downleftToUpright
        }

        private bool hotObjectsVisible;

        private bool childObjectsVisible;

        private ImageGrowDirection popupDirection = ImageGrowDirection.center;

        //point used to record the moving distance of mouse for dragging to new position.
        private Point mousePt;

        private bool dragging;

        private Point dragLocation = new Point(0, 0);

        private string activatedHotKey = "";

        private bool allowDragToNewPosition;

        private bool bringToTop = true;

        internal bool mouseEntered;

        private Rectangle paintLocation;

        private Image _backWindowImage;

        private Bitmap offScreenBmp;

        private Graphics offScreenDC;

        private TextureBrush backImageBrush;

        internal SolidBrush backBrush;


        internal SolidBrush selectedBrush;

        internal SolidBrush focusedBrush;
        private Image.GetThumbnailImageAbort myCallback;
        internal InstrumentVeiw viewForm;
        private bool initialed;
        private string title;
        private Label embeddedLabel;

        private bool titleAlwaysOn;
        private TitleLocations titleLocation;
        private Point titleLocationOffset = new Point(0, 0);
        private Dictionary<string, HotSpotObj> hotSpotObjects;
        private Dictionary<string, object> childObjects;

        private int showChildObjectInterval = 100;
        private int showChildObjectSteps = 15;

        private bool childrenObjectWillStay = true;
        private bool hotObjectWillStay = true;

        private bool visualPopup = true;

        private bool clickEffect = true;

        private bool enableHostSpots;
        #endregion

        #region Properties
        public bool HotObjectsVisible
        {
            get { return hotObjectsVisible; }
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

        public Point DragLocation
        {
            get { return dragLocation; }
        }

        public string ActivatedHotKey
        {
            get { return activatedHotKey; }
            set { activatedHotKey = value; }
        }

        /// <summary>
        /// The embedded label for picture display name
        /// </summary>
        [Browsable(true)]
        [Description("The embedded label for picture display name")]
        [Category("TA Pictrue Button Settings")]
        public Label EmbeddedLabel
        {
            set { embeddedLabel = value; }
            get { return embeddedLabel; }
        }

        /// <summary>
        /// Determine whether do user-defined painting when the image button is clicked
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(true)]
        [Description("The visual effect when click the picture botton")]
        [Category("TA Pictrue Button Settings")]
        public bool ClickEffect
        {
            get { return clickEffect; }
            set { clickEffect = value; }
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(ImageGrowDirection.center)]
        [Description("Specify the direction to which the image will grow")]
        [Category("TA Pictrue Button Settings")]
        public ImageGrowDirection PopupDirection
        {
            get { return popupDirection; }
            set { popupDirection = value; }
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Position offset to show the title")]
        [Category("TA Pictrue Button Settings")]
        public Point TitleLocationOffset
        {
            set { titleLocationOffset = value; }
            get { return titleLocationOffset; }
        }

        /// <summary>
        /// Determine whether the title of the pictrue button should be displayed all the time
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(false)]
        [Description("Determine the title of the pictrue button should be displayed all the time")]
        [Category("TA Pictrue Button Settings")]
        public bool TitleAlwaysOn
        {
            get { return titleAlwaysOn; }
            set { titleAlwaysOn = value; }
        }

        /// <summary>
        /// Get or set the switch to bring this contorl to the front
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(true)]
        [Description("the switch to allow change location ar run thim by drag it")]
        [Category("TA Pictrue Button Settings")]
        public bool BringToTop
        {
            set { bringToTop = value;}
            get { return bringToTop; }
        }


        /// <summary>
        /// Get or set the switch to allow change location ar run thim by drag it
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(false)]
        [Description("the switch to allow change location ar run thim by drag it")]
        [Category("TA Pictrue Button Settings")]
        public bool AllowDragToNewPosition
        {
            get { return allowDragToNewPosition; }
            set { allowDragToNewPosition = value;}
        }

        /// <summary>
        /// Get or set the title located on the pictrue button
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(TitleLocations.hide)]
        [Description("Location of the title around the pictrue button")]
        [Category("TA Pictrue Button Settings")]
        public TitleLocations TitleLocation
        {
            set { titleLocation = value;}
            get { return titleLocation; }
        }

        /// <summary>
        /// Get or set the title displayed on the picturebutton
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("String used to display as title of the pictrue button")]
        [Category("TA Pictrue Button Settings")]
        public string Title
        {
            get { return title; }
            set
            {
                if (title != value)
                {
                    title = value;
                    ShowTitle(titleLocation);
                }
            }
        }

        /// <summary>
        /// Get or set the switch for visual effect of the pictrue button
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(true)]
        [Description("Determine if all child object will stay displayed as long as one of them catches the focuse")]
        [Category("TA Pictrue Button Settings")]
        public bool VisualPopup
        {
            set { visualPopup = value; }
            get { return visualPopup; }
        }

        /// <summary>
        /// Get or set the switch that user can drag the pictrue to desired location
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(true)]
        [Description("Determine if all child object will stay displayed as long as one of them catches the focuse")]
        [Category("TA Pictrue Button Settings")]
        public bool ChildrenObjectWillStay {
            set { childrenObjectWillStay = value; }
            get { return childrenObjectWillStay; }
        }

        /// <summary>
        /// Get or set the switch that user can drag the pictrue to desired location
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(true)]
        [Description("Determine if hot objects will stay displayed as long as one of them catches the focuse")]
        [Category("TA Pictrue Button Settings")]
        public bool HotObjectWillStay
        {
            set { hotObjectWillStay = value; }
            get { return hotObjectWillStay; }
        }


        /// <summary>
        /// Get/Set The collection of hotspot objects
        /// </summary>
        public Dictionary<string, HotSpotObj> HotSpotObjects
        {
            get { return hotSpotObjects; }
            set { hotSpotObjects = value; }
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(false)]
        [Description("Collection of rectangles that once mouse moved in the area, it trigger the named object in the child object colection")]
        [Category("TA Pictrue Button Settings")]
        public bool EnableHostSpots
        {
            get { return enableHostSpots; }
            set { enableHostSpots = value; }
            
        }

        /// <summary>
        /// Get/Set the dictionary of child object 
        /// </summary>
        public Dictionary<string, object> ChildObjects
        {
            get { return childObjects; }
            set { childObjects = value; }
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(100)]
        [Description("The time interval of displaying each individual object in the child object collection")]
        [Category("TA Pictrue Button Settings")]
        public int ShowChildObjectInterval
        {
            get { return showChildObjectInterval; }
            set { showChildObjectInterval = value; }
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(15)]
        [Description("The steps of resize and displaying each individual object in the child object collection")]
        [Category("TA Pictrue Button Settings")]
        public int ShowChildObjectSteps
        {
            get { return showChildObjectSteps; }
            set { showChildObjectSteps = value; }
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("The root form that holds all objects")]
        [Category("TA Pictrue Button Settings")]
        public Form MainForm {
            get; set; }

        /// <summary>
        /// set the background image
        /// </summary>
        public Image BackWindowImage
        {
            set
            {
                _backWindowImage = value;
                Invalidate();
            }
        }

        private BackGroundTypeEnum _backGroundType = BackGroundTypeEnum.PermanentOffline;

        public BackGroundTypeEnum BackGroundType
        {
            get
            {
                return _backGroundType;
            }
            set
            {
                // Assigning the current value is ignored, so the initial PermanentOffline state
                // does not load an image until the value changes.
                if (_backGroundType == value)
                    return; // nothing changed - nothing to do
                _backGroundType = value;
                Image previousImage = BackgroundImage;
                // swap the picture background icon
                switch (_backGroundType)
                {
                    case BackGroundTypeEnum.Unknown:
                        BackgroundImage = Resources.GlassInitial;
                        break;
                    case BackGroundTypeEnum.Available:
                        BackgroundImage = Resources.GlassRun;
                        break;
                    case BackGroundTypeEnum.ConnectedAlready:
                        BackgroundImage = Resources.GlassUsed;
                        break;
                    case BackGroundTypeEnum.Disconnected:
                        BackgroundImage = Resources.GlassStop;
                        break;
                    case BackGroundTypeEnum.PermanentOffline:
                        BackgroundImage = Resources.GlassI;
                        break;
                    default:
                        BackgroundImage = Resources.GlassI;
                        break;
                }
                if (previousImage != null)
                    previousImage.Dispose();
            }
        }

        #endregion
        #region Events
        /// <summary>
        /// Occurs whenever the mouse enter the hotspot of the image
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Occurs whenever the mouse enter the hotspot of the image")]
        [Category("TA Pictrue Button Settings")]
        public event EventHandler<HotSpotEventArg> MouseEnterHotSpot;

        /// <summary>
        /// Occurs whenever the mouse leaves the hotspot of the image
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Occurs whenever the mouse leaves the hotspot of the image")]
        [Category("TA Pictrue Button Settings")]
        public event EventHandler<HotSpotEventArg> MouseLeaveHotSpot;

        /// <summary>
        /// Occurs whenever the mouse is enter this component client area
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Occurs whenever the mouse is enter this component client area")]
        [Category("TA Pictrue Button Settings")]
        public event EventHandler<EventArgs> MouseInClient;
        #endregion

        #region Methods
        public bool ThumbnailCallback()
        {
            return false;
        }

        private void ParentInvalid(Object sender, EventArgs e)
        {
            if (sender == null) throw new ArgumentNullException("sender");
            if (e == null) throw new ArgumentNullException("e");
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public TAPictureButton()
        {
            // The control paints entirely by itself in OnPaint, with a transparent back colour
            // allowed and a repaint on every resize.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            //call the initial method on this instance.
            InitializeComponent();
            // GetThumbnailImage requires an abort callback. This one never aborts.
            myCallback = ThumbnailCallback;
            paintLocation = ClientRectangle;
            // The drawn area starts as a square as wide as the client. The first visible paint
            // replaces it.
            paintLocation.Height = paintLocation.Width;
        }

        /// <summary>
        /// Catch the mouse move event to move the pictrueButton around if dragging allowed.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)  
        {
            // Base handling runs first so MouseMove subscribers see the event before the control
            // moves or changes the cursor.
            base.OnMouseMove(e);
            // if drag allowed check the mouse left button 
            if (allowDragToNewPosition && e.Button == MouseButtons.Left)  
            {  
                if (!this.dragging)  
                    setBeginDragging(e);  
                if (dragging)  
                    SetDragMoving(e);  
            }
            CheckMouseInHotSpots(e);
        }

        private void SetDragMoving(MouseEventArgs e) {
            // mousePt holds the negated grab point, so the new Location is the mouse point in
            // parent coordinates minus the grab point. For example, grabbed at (10,5) on a control
            // at (100,100), a move to (15,8) gives (105,103).
            Point pt = e.Location;
            pt.Offset(this.Bounds.Location);
            pt.Offset(mousePt);
            // Moves that leave the position unchanged are ignored, so the title and cursor only
            // change once the control really moves.
            if (!this.Location.Equals(pt))      //try to find flick point
            {
                if (embeddedLabel != null && !titleAlwaysOn)
                    embeddedLabel.Visible = false;
                Cursor = Cursors.SizeAll;
                Location = pt;
            }
        }

        private void CheckMouseInHotSpots(MouseEventArgs e) {
            // Hot spots are only tested while the mouse is inside the client, and only when at
            // least one rectangle is registered.
            if (enableHostSpots && mouseEntered && (hotSpotObjects != null && hotSpotObjects.Count > 0))
            {
                foreach (KeyValuePair<string, HotSpotObj> item in hotSpotObjects)
                {
                    // The rectangles are in client coordinates, the same space as e.X and e.Y.
                    if (item.Value.HotRectangle.Contains(e.X, e.Y))
                    {
                        Cursor = Cursors.Hand;
                        // The enter event fires only when the hovered spot changes, not on every
                        // move inside the same rectangle.
                        if (activatedHotKey != item.Key)
                        {
                            // The objects of the previously active spot are hidden before the key
                            // moves on, so only one spot's objects are shown at a time.
                            if (activatedHotKey != "")
                                ShowObjects(hotSpotObjects[activatedHotKey].ObjectsToActivate, false, false);
                            activatedHotKey = item.Key;
                            object o = hotSpotObjects[item.Key].ObjectsToActivate;
                            if (this.MouseEnterHotSpot != null)
                                MouseEnterHotSpot(this, new HotSpotEventArg(o));
                        }
                    }
                    else if (activatedHotKey == item.Key)
                    {
                        // Leaving the active rectangle raises the leave event but keeps
                        // activatedHotKey. The key is cleared only when an object array is hidden
                        // in ShowObjects.
                        Cursor = Cursors.Default;
                        object activeObjs = hotSpotObjects[item.Key].ObjectsToActivate;
                        if (this.MouseLeaveHotSpot != null)
                            MouseLeaveHotSpot(this, new HotSpotEventArg(activeObjs));
                    }
                }
            }
        }

        /// <summary>
        /// Catch the mousedown envet to show the title in hide state
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // A right click hides the floating title unless the title is pinned with
            // TitleAlwaysOn.
            if (embeddedLabel != null && e.Button == MouseButtons.Right && !titleAlwaysOn)
                embeddedLabel.Visible = false;
            if (clickEffect && e.Button == MouseButtons.Left)
            {
                // The click effect shrinks the drawn rectangle by 2 pixels on each side. OnMouseUp
                // grows it back by the same amount, so down and up must stay paired.
                paintLocation.Inflate(-2, -2);
                Invalidate();
            }
        }

        /// <summary>
        /// Catch the mouse up event to redraw itself to normal size
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Ending a drag resets the drawn area to the full client rectangle instead of undoing
            // the 2-pixel click shrink.
            if (allowDragToNewPosition && dragging)
            {
                setEndDragging(e);
                paintLocation = ClientRectangle;
                Invalidate();
            }
            else
            {
                // This grows the rectangle back by the 2 pixels that OnMouseDown took off.
                if (clickEffect && e.Button == MouseButtons.Left)
                {
                    paintLocation.Inflate(2, 2);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Show the Title on this form and the visual effect
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseEnter(EventArgs e)
        {
            // The mouseEntered flag makes a second enter before a leave a no-op, so the enlarge
            // animation and the events run only once per hover.
            if (mouseEntered)
                return;
            else
                mouseEntered = true;

            base.OnMouseEnter(e);
            if (this.MouseInClient != null)
                MouseInClient(this, e);

            // A null payload tells MouseEnterHotSpot handlers that the client area was entered,
            // not a particular hot spot.
            if (this.MouseEnterHotSpot != null)
                MouseEnterHotSpot(this, new HotSpotEventArg(null));

            // The control is brought to the front before enlarging, so the grown image is drawn
            // over its neighbours.
            if (bringToTop)
                this.BringToFront();

            // This animates from the current drawn size up to the full client size in 10 frames.
            if (visualPopup)
                MultipleDraw(10, true, ClientSize, paintLocation.Size);

            ShowTitle(titleLocation);
        }

        /// <summary>
        /// Restore the size of button to its minimized size before it die
        /// </summary>
        public void RestoreButtonMinmized()
        {
            OnMouseLeave(EventArgs.Empty);
        }

        /// <summary>
        /// Show the PictrueButn with its original image and size.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(EventArgs e)
        {
            // BlockRedraw is lifted whenever the cursor is outside the client area, so a blocked button
            // still shrinks once the pointer has really gone.
            Point pOrg = PointToClient(Cursor.Position);
            if (!ClientRectangle.Contains(pOrg))
                BlockRedraw = false;

            if (BlockRedraw)
            {
                // MouseLeave handlers may clear BlockRedraw, so the flag is read again after they
                // run before the shrink is skipped.
                base.OnMouseLeave(e);
                if (BlockRedraw)
                    return;
            }

            base.OnMouseLeave(e);

            if (bringToTop)
                this.BringToFront();

            // The flag is cleared before shrinking so the next OnMouseEnter is accepted.
            mouseEntered = false;

            // This shrinks back to MinimumSize, the resting size of the image inside the larger
            // client area.
            if (visualPopup)
                MultipleDraw(10, false, ClientSize, MinimumSize);

            if (embeddedLabel != null && !titleAlwaysOn)
                embeddedLabel.Visible = false;
        }

        /// <summary>
        /// Paint the trimmed image if the button size is not equal to its orginal size
        /// </summary>
        /// <param name="pe"></param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // While there is no visible parent, only the default painting runs, and the lazy setup
            // below is deferred.
            if (Parent == null || !Parent.Visible)
            {
                base.OnPaint(pe);
                return;
            }

            // On the first paint, or when the rectangle is empty, the drawn area is set to the
            // resting size: MinimumSize, or the whole client when popups are off.
            if (paintLocation.Width == 0 || paintLocation.Height == 0 || !initialed)
            {
                paintLocation = GetMinimunImageLocation();
                initialed = true;
            }

            // Negative sizes are clamped to zero before they reach GetThumbnailImage.
            paintLocation.Width = paintLocation.Width >= 0 ? paintLocation.Width : paintLocation.Width = 0;
            paintLocation.Height = paintLocation.Height >= 0 ? paintLocation.Height : paintLocation.Height = 0;
            // The off-screen buffer is made at the client size, made again when the client size
            // changes, and reused by later paints and by CaptureBackScreen.
            if (offScreenBmp == null || offScreenBmp.Size != ClientSize)
            {
                offScreenDC?.Dispose();
                offScreenDC = null;
                offScreenBmp = new Bitmap(ClientSize.Width, ClientSize.Height);
            }
            if (offScreenDC == null)
                offScreenDC = Graphics.FromImage(offScreenBmp);
            // Fill priority is: selected colour, then the hover brush while this is the hot button
            // under the mouse, then the plain back brush. viewForm must be set before the first
            // visible paint.
            if (viewForm.SelectedInstPicButton == this && selectedBrush != null)
            {
                selectedBrush.Color = InstrumentVeiw.selColor;
                offScreenDC.FillRectangle(selectedBrush, 0, 0, offScreenBmp.Width, offScreenBmp.Height); //back color.
            }
            else if (viewForm.HotInstPicButton == this && mouseEntered && focusedBrush != null)
                offScreenDC.FillRectangle(focusedBrush, 0, 0, offScreenBmp.Width, offScreenBmp.Height); //back color.
            else if (backBrush != null)
                offScreenDC.FillRectangle(backBrush, 0, 0, offScreenBmp.Width, offScreenBmp.Height); //back color.
            // The captured screen behind the control is laid over the fill, so a
            // transparent-looking button shows what was beneath it.
            if (backImageBrush != null && BackColor != Color.Transparent)
                offScreenDC.FillRectangle(backImageBrush, 0, 0, backImageBrush.Image.Width, backImageBrush.Image.Height);

            if (BackgroundImage != null)
            {
                // The background and the image are scaled to the current animation rectangle, and
                // each temporary thumbnail is disposed after drawing.
                Image resizeImage = BackgroundImage.GetThumbnailImage(paintLocation.Width, paintLocation.Height, myCallback, (IntPtr)0);
                offScreenDC.DrawImage(resizeImage, paintLocation);
                resizeImage.Dispose();
            }

            if (Image != null)
            {
                Image img = Image.GetThumbnailImage(paintLocation.Width, paintLocation.Width * Image.Height / Image.Width, myCallback, (IntPtr)0);
                offScreenDC.DrawImage(img, paintLocation);
                img.Dispose();
            }

            pe.Graphics.DrawImage(offScreenBmp, ClientRectangle);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
        }

        /// <summary>
        /// Re-caculate the display region
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            Invalidate();
            // Update forces the repaint right away instead of waiting for the message queue.
            Update();
        }

        /// <summary>
        /// Bring out all the visible objects in the collection of childObjects
        /// </summary>
        /// <param name="show"></param>
        /// <param name="fast"></param>
        public void ShowChildObjects(bool show, bool fast)
        {
            // This is a no-op when there are no children or they are already in the requested
            // state, which avoids replaying the animation.
            if (childObjects == null || childObjects.Count == 0 || childObjectsVisible == show)
                return;
            object[] arr = new object[childObjects.Count];
            childObjects.Values.CopyTo(arr, 0);
            ShowObjects(arr, show, fast);
            childObjectsVisible = show;
        }

        public void ShowHotSpotObjects(bool show, bool fast)
        {
            // Only the objects of the active hot spot are shown or hidden. GetActiveHotObject
            // returns null when none is active, and ShowObjects ignores null.
            if (hotSpotObjects == null || hotSpotObjects.Count == 0 || hotObjectsVisible == show)
                return;
            ShowObjects(GetActiveHotObject(), show, fast);
            hotObjectsVisible = show;
        }

        private void ShowObjects(object obj, bool show, bool fast)
        {
            // While dragging, only fast (non-animated) hiding is allowed, so animations do not
            // fight the move.
            if (obj == null || (dragging && !fast)) return;
            // Any object array, such as an array of picture buttons, is treated as a list. Any
            // other object is shown as a single item.
            if (obj is object[])
            {
                object[] objs = (object[])obj;
                // Items are shown first-to-last and hidden last-to-first, so the collapse mirrors
                // the expand.
                for (int j = show ? 0 : objs.Length - 1; show ? j < objs.Length : j >= 0; j += show ? 1 : -1)
                {
                    // A drag starting mid-sequence stops the remaining items from being processed.
                    if (dragging)
                        break;
                    // The pause happens only after an item actually changed visibility, so items
                    // that are already in place cost no delay.
                    if (ShowAObject(objs[j], show, fast) && showChildObjectInterval > 0)
                        Thread.Sleep(showChildObjectInterval);
                }
                // After an array is hidden, no hot spot counts as active.
                if (!show)
                    activatedHotKey = "";
            }
            else
            {
                ShowAObject(obj, show, fast);
            }
        }

        private bool ShowAObject(object item, bool show, bool fast)
        {
            if (item == null) return false;
            // Only TAPictureButton children are animated. Other objects are skipped and report no
            // change.
            if (!(item is TAPictureButton)) return false;
            TAPictureButton childObj = (TAPictureButton)item;
            childObj.BringToFront();
            // Returning false here tells ShowObjects that no pause is needed.
            if (childObj.Visible == show)
                return false;
            //start to show the hotobject in a amination effect

            Size stepSize = new Size(childObj.MinimumSize.Width / showChildObjectSteps, childObj.MinimumSize.Height / showChildObjectSteps);
            Size suffixSize = childObj.MinimumSize;
            if (show)
            {
                Size curSize = stepSize;
                for (int i = 0; i < showChildObjectSteps; i++)
                {
                    childObj.paintLocation = childObj.GetPaintLocation(curSize);
                    childObj.Invalidate();
                    childObj.Update();
                    if (i == 0)
                    {
                        // On the first frame, the screen behind the child is captured while it is
                        // still hidden, then the child is made visible, so its backdrop excludes
                        // itself.
                        childObj.CaptureBackScreen();
                        childObj.Visible = true;
                    }
                    curSize += stepSize;
                }
                // The child flashes at full client size for 80 ms and then settles at its
                // MinimumSize resting size.
                childObj.paintLocation = childObj.GetPaintLocation(childObj.ClientSize);
                childObj.Invalidate();
                childObj.Update();
                Thread.Sleep(80);
                childObj.paintLocation = childObj.GetPaintLocation(childObj.MinimumSize);
                childObj.Invalidate();
                childObj.Update();
            }
            else
            {
                //start to hide the hostobject
                childObj.MinimumSize = new Size(0, 0);
                if (!fast)
                {
                    Size curSize = childObj.ClientSize;
                    for (int i = 0; i < showChildObjectSteps; i++)
                    {
                        childObj.paintLocation = childObj.GetPaintLocation(curSize); ;
                        childObj.Invalidate();
                        childObj.Update();
                        curSize -= stepSize;
                        // Only the first two hide frames are delayed, so the collapse runs faster
                        // than the expand.
                        if (i < 2)
                            System.Threading.Thread.Sleep(10);
                    }
                }
                childObj.paintLocation = childObj.GetPaintLocation(childObj.MinimumSize);
                childObj.Invalidate();
                childObj.Update();
                childObj.Visible = false;
                childObj.MinimumSize = suffixSize;
            }

            return true;
        }

        /// <summary>
        /// Add a hotpost object to the this button
        /// </summary>
        /// <remarks>
        /// By add a set of TAHotListView controls under the button
        /// </remarks>
        /// <param name="NameIn"></param>
        /// <param name="obj"></param>
        /// <param name="hotRectangle"></param>
        public void SetHotSpot(string NameIn, object[] obj, Rectangle hotRectangle)
        {
            // The dictionary is created on first use. A repeated name replaces the earlier spot
            // instead of throwing.
            if (hotSpotObjects == null)
                hotSpotObjects = new Dictionary<string, HotSpotObj>();
            if (hotSpotObjects.ContainsKey(NameIn))
                hotSpotObjects[NameIn] = new HotSpotObj(obj, hotRectangle);
            else
                hotSpotObjects.Add(NameIn, new HotSpotObj(obj, hotRectangle));
        }

        public void AddChildObject(string key, Object obj)
        {
            // The dictionary is created on first use. A repeated key replaces the earlier child.
            if (childObjects == null)
                childObjects = new Dictionary<string, object>();
            if (childObjects.ContainsKey(key))
                childObjects[key] = obj;
            else
                childObjects.Add(key, obj);
        }

        /// <summary>
        /// Copy the back-screen contents of this pictrueButton and its parent which is shown beneath it when it opened
        /// </summary>
        /// <returns>image instance of background copied </returns>
        public Image CaptureBackScreen()
        {
            Trace.WriteLine("Capture " + Name + "'s back screen image. " + Bounds.ToString());
            // The old brush is released before a new one replaces it. Without a parent, nothing is
            // captured.
            if (backImageBrush != null)
                backImageBrush.Dispose();
            backImageBrush = null;
            if (Parent == null) return null;
            if (offScreenBmp == null)
                offScreenBmp = new Bitmap(Bounds.Width, Bounds.Height);
            if (offScreenDC == null)
                offScreenDC = Graphics.FromImage(offScreenBmp);
            // Bounds is in parent coordinates, so it is converted to screen coordinates for
            // CopyFromScreen.
            Rectangle sr = Parent.RectangleToScreen(Bounds);
            bool previousState = Visible;
            // The control hides itself during the copy so the captured pixels are what lies
            // beneath it. Its visibility is then restored.
            Visible = false;
            Parent.Invalidate(Bounds);
            Parent.Update();
            offScreenDC.CopyFromScreen(sr.Left, sr.Top, 0, 0, sr.Size, CopyPixelOperation.SourceCopy);
            Visible = previousState;
            // The buffer becomes the backdrop that OnPaint tiles through backImageBrush.
            _backWindowImage = offScreenBmp;
            backImageBrush = new TextureBrush(offScreenBmp);
            return _backWindowImage;
        }

        private Rectangle GetMinimunImageLocation()
        {
            if (!visualPopup)
                return ClientRectangle;
            else
            {
                return GetPaintLocation(MinimumSize);
            }
        }

        /// <summary>
        /// A wrapper function to get the paint location
        /// </summary>
        /// <param name="szOfImage">the size of the image to develop</param>
        /// <returns></returns>
        public Rectangle GetPaintLocation(Size szOfImage)
        {
            // The image rectangle is the client rectangle shrunk to szOfImage, then moved to the
            // corner or edge the grow direction starts from.
            Rectangle location = ClientRectangle;
            switch (popupDirection)
            {
                case ImageGrowDirection.center:
                    //capture the upleft and downright
                    location.Inflate((-(ClientRectangle.Width - szOfImage.Width) / 2), (-(ClientRectangle.Height - szOfImage.Height) / 2));
                    break;
                case ImageGrowDirection.leftToRight:
                    location.Inflate((-(ClientRectangle.Width - szOfImage.Width) / 2), (-(ClientRectangle.Height - szOfImage.Height) / 2));
                    location.Location = new Point(0, location.Y);
                    break;
                case ImageGrowDirection.rightToLeft:
                    location.Inflate((-(ClientRectangle.Width - szOfImage.Width) / 2), (-(ClientRectangle.Height - szOfImage.Height) / 2));
                    location.Location = new Point(ClientRectangle.Right - szOfImage.Width, location.Y);
                    break;
                case ImageGrowDirection.topToBottom:
                    location.Inflate((-(ClientRectangle.Width - szOfImage.Width) / 2), (-(ClientRectangle.Height - szOfImage.Height) / 2));
                    location.Location = new Point(location.X, 0);
                    break;
                case ImageGrowDirection.BottomToTop:
                    location.Inflate((-(ClientRectangle.Width - szOfImage.Width) / 2), (-(ClientRectangle.Height - szOfImage.Height) / 2));
                    location.Location = new Point(location.X, ClientRectangle.Bottom - szOfImage.Height);
                    break;
                case ImageGrowDirection.upleftToDownright:
                    location.Inflate((-(ClientRectangle.Width - szOfImage.Width) / 2), (-(ClientRectangle.Height - szOfImage.Height) / 2));
                    location.Location = new Point(0, 0);
                    break;
                case ImageGrowDirection.DownRightToUpleft:
                    location.Inflate((-(ClientRectangle.Width - szOfImage.Width) / 2), (-(ClientRectangle.Height - szOfImage.Height) / 2));
                    location.Location = new Point(ClientRectangle.Right - szOfImage.Width, ClientRectangle.Bottom - szOfImage.Height);
                    break;
                case ImageGrowDirection.uprightToDownleft:
                    location.Inflate((-(ClientRectangle.Width - szOfImage.Width) / 2), (-(ClientRectangle.Height - szOfImage.Height) / 2));
                    location.Location = new Point(ClientRectangle.Right - szOfImage.Width, 0);
                    break;
                case ImageGrowDirection.downleftToUpright:
                    location.Inflate((-(ClientRectangle.Width - szOfImage.Width) / 2), (-(ClientRectangle.Height - szOfImage.Height) / 2));
                    location.Location = new Point(0, ClientRectangle.Bottom - szOfImage.Height);
                    break;
            }
            // Width and height never drop below 1, which keeps the GetThumbnailImage calls in
            // OnPaint valid.
            if (location.Width <= 0) location.Width = 1;
            if (location.Height <= 0) location.Height = 1;
            return location; 

        }

        /// <summary>
        /// A wrapper function: show title 
        /// Cache the current title so it can be shown after being hidden
        /// </summary>
        /// <param name="located"></param>
        public void ShowTitle(TitleLocations located)
        {
            // The title is only refreshed while the button is visible, and only when Tag is set.
            if (Visible)
            {
                titleLocation = located;
                if (Tag != null)
                    ShowTitle(title, located);
            }
        }

        /// <summary>
        /// Show the title on a location relative to the instruments picturebutton
        /// </summary>
        /// <param name="titleIn"></param>
        /// <param name="located"></param>
        public void ShowTitle(string titleIn, TitleLocations located)
        {
            // A single '&' would be taken by the Label as a mnemonic marker, so it is doubled to
            // display literally. Any '@' at either end is trimmed below.
            titleIn = (titleIn ?? string.Empty).Replace("&", "&&");
            // Hiding, having no parent, or dragging disposes the label unless it is pinned. Once
            // disposed, later calls show nothing until a new label is assigned.
            if (located == TitleLocations.hide || Parent == null || dragging)
            {
                if (embeddedLabel != null && !titleAlwaysOn)
                {
                    embeddedLabel.Dispose();
                    embeddedLabel = null;
                }
                return;//do not show the label
            }
            if (embeddedLabel == null)
                return;
            embeddedLabel.Text = titleIn.Trim(new char[] { '@' });
            embeddedLabel.BringToFront();
        }

      
        /// <summary>
        /// Method for the visual effect when mouse enter and moved out of this TAPictureButton instance
        /// </summary>
        /// <param name="steps">dividing are divided from big to/from the size to original to be minimun as the steps</param>
        /// <param name="enlarge">in or out / get bigger of get smaller</param>
        /// <param name="maxSize">the size to max</param>
        /// <param name="minSize">the size to restore to</param>
        private void MultipleDraw(int steps, bool enlarge, Size maxSize, Size minSize)
        {
            // The per-frame change is (max - min) / steps. For example, max 100 and min 60 over 10
            // steps gives 4 pixels per frame.
            Size wholeSize = new Size((maxSize.Width - minSize.Width) / steps, (maxSize.Height - minSize.Height) / steps);

            // When the change per frame is under 4 pixels, the animation is skipped and the final
            // size is set directly.
            if (wholeSize.Width < 4)
            {
                paintLocation = GetPaintLocation(enlarge ? maxSize : minSize);
                Invalidate();
                return;
            }

            // When shrinking, the animation starts one step below the full client size.
            Size factorSize = enlarge ? wholeSize + paintLocation.Size : ClientSize - wholeSize;

            for (int i = 0; i < steps; i++)
            {
                paintLocation = GetPaintLocation(factorSize);
                // Refresh paints each frame synchronously, so every intermediate size is drawn
                // before the next one.
                this.Refresh();
                factorSize = enlarge ? factorSize + wholeSize : factorSize - wholeSize;
                // On the next-to-last frame the size is snapped to the exact target, so integer
                // rounding cannot leave the last frame short.
                if (i == steps - 2)
                {
                    factorSize = enlarge ? maxSize : minSize;
                }
            }
        }

        /// <summary>
        /// Make sure the undraged images will be restore to its original place where it sits
        /// </summary>
        /// <param name="e"></param>
        private void setBeginDragging(MouseEventArgs e)
        {
            // Any open hot-spot objects are hidden at once before the drag starts.
            if (HotSpotObjects != null)
                ShowObjects(GetActiveHotObject(), false, true);
            this.dragging = true;
            // The grab point is stored negated so SetDragMoving can add it as an offset.
            mousePt.X = -e.Location.X;
            mousePt.Y = -e.Location.Y;
            // The start location is kept so the end of the drag can tell whether the control
            // actually moved.
            dragLocation = this.Location;
        }

        /// <summary>
        /// Revover the origin position of the control and restore the origin system menu 
        /// </summary>
        /// <param name="e"></param>
        private void setEndDragging(MouseEventArgs e)
        {
            if (e == null) throw new ArgumentNullException("e");
            this.dragging = false;
            Cursor = Cursors.Default;
            // The backdrop is recaptured only when the control ended up somewhere new.
            if (dragLocation != Location)
                CaptureBackScreen();
        }

        /// <summary>
        /// Fire the hot spot event for all child
        /// </summary>
        /// <param name="enter"></param>
        public void fireHotspotEvent(bool enter)
        {
            // This expects a hot spot registered under the key "taie_picbox". Without it, the
            // dictionary lookup throws KeyNotFoundException.
            if (enter && MouseEnterHotSpot != null)
                MouseEnterHotSpot(this, new HotSpotEventArg(hotSpotObjects["taie_picbox"].ObjectsToActivate));
            else if (!enter && MouseLeaveHotSpot != null)
                MouseLeaveHotSpot(this, new HotSpotEventArg(hotSpotObjects["taie_picbox"].ObjectsToActivate));
        }

        public object[] GetActiveHotObject()
        {
            // This returns null when no hot spot is active or none are registered.
            if (hotSpotObjects == null || activatedHotKey == "")
                return null;
            return hotSpotObjects[activatedHotKey].ObjectsToActivate;
        }
       #endregion

    }
}

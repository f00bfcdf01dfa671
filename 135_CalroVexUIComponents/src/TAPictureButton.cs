using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using TitleLocations = QuadaRio.TitleLocations;

namespace CalroVex.UIComponents
{
    /// <summary>
    /// It's amlot like a picture button except when mouse is on the button, it will bring it up to the front
    /// , pop out a bigger picture and show a helper text under the picture.
    /// You can also dynamically add the collection of fix sized rectangle info, for each time the mouse is moved
    /// in one of these areas, it will bring a up a number of controls you specified.
    /// </summary>
    [Category("Common Controls")]
    public class TAPictureButton : PictureBox
    {
        #region ***Enums*** ///
        /// <summary>
        /// Direction to display images
        /// </summary>
        public enum ImageGrowDirection
        {
            /// <summary>
            /// Growth in all directions
            /// </summary>
            center = 0,
            /// <summary>
            /// From left to right
            /// </summary>
            leftToRight,
            /// <summary>
            /// From right to left
            /// </summary>
            rightToLeft,
            /// <summary>
            /// From top to bottom
            /// </summary>
            topToBottom,
            /// <summary>
            /// From bottom to top
            /// </summary>
            BottomToTop,
            /// <summary>
            /// From up left to down right
            /// </summary>
            upleftToDownright,
            /// <summary>
            /// From down right to up left
            /// </summary>
            DownRightToUpleft,
            /// <summary>
            /// From up right to down left
            /// </summary>
            uprightToDownleft,
            /// <summary>
            /// From down left to up right
            /// </summary>
            downleftToUpright
        }

        #endregion
        #region ***Fields*** ///

        private bool hotObjectsVisible;
        private bool childObjectsVisible;
        private Point mousePt;
        private bool dragging;
        private bool allowDragToNewPosition;
        private Point dragLocation = new Point(0, 0);
        private string activatedHotKey = "";
        private bool mouseEntered;
        private Rectangle paintLocation;
        private ImageGrowDirection popupDirection = ImageGrowDirection.center;
        private bool bringToTop = true;
        private Image _backWindowImage;
        private Bitmap offScreenBmp;
        private Graphics offScreenDC;
        private TextureBrush backImageBrush;
        private readonly Image.GetThumbnailImageAbort myCallback;
        private bool initialed;
        private TitleLocations titleLocation = TitleLocations.hide;
        private string title;
        private TALabel embeddedLabel;
        private Point titleLocationOffset = new Point(0, 0);
        private bool titleAlwaysOn;
        private Dictionary <string,HotSpotObj> hotSpotObjects;
        private Dictionary<string, object> childObjects;
        private int showChildObjectInterval = 100;
        private int showChildObjectSteps = 15;
        private bool childrenObjectWillStay = true;
        private bool hotObjectWillStay = true;
        private bool enableHostSpots;
        private bool visualPopup = true;
        private System.Windows.Forms.Timer PaintTimer;

        private bool clickEffect = true;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion ***Fields***
        #region ***Event Handlers*** ///

        /// <summary>
        /// Occurs whenever the mouse enter the hotspot of the image
        /// </summary>
        [Category("TA Control Settings"),
        Browsable(true),
        EditorBrowsable(),
        Description("Occurs whenever the mouse enter the hotspot of the image")]
        public event EventHandler<HotSpotEventArg> MouseEnterHotSpot;
        /// <summary>
        /// Occurs whenever the mouse leaves the hotspot of the image
        /// </summary>
        [Category("TA Control Settings"),
        Browsable(true),
        EditorBrowsable(),
        Description("Occurs whenever the mouse leaves the hotspot of the image")]
        public event EventHandler<HotSpotEventArg> MouseLeaveHotSpot;
        /// <summary>
        /// Occurs whenever the mouse is enter this component client area
        /// </summary>
        [Category("TA Control Settings"),
        Browsable(true),
        EditorBrowsable(),
        Description("Occurs whenever the mouse is enter this component client area")]
        public event EventHandler<EventArgs> MouseInClient;
        /// <summary>
        /// Occurs whenever the picture button has been drawn in minimum size
        /// </summary>
        [Category("TA Control Settings"),
        Browsable(true),
        EditorBrowsable(),
        Description("Occurs whenever the picture button has been drawn in minimum size")]
        public event EventHandler<EventArgs> MultiDrawInMiniSize;
        /// <summary>
        /// Occurs whenever the picture button has been drawn in maximum size
        /// </summary>
        [Category("TA Control Settings"),
        Browsable(true),
        EditorBrowsable(),
        Description("Occurs whenever the picture button has been drawn in maximum size")]
        public event EventHandler<EventArgs> MultiDrawInMaxSize;
        /// <summary>
        /// Occurs whenever the picture button is started to be drawn
        /// </summary>
        [Category("TA Control Settings"),
        Browsable(true),
        EditorBrowsable(),
        Description("Occurs whenever the picture button is started to be drawn")]
        public event EventHandler<EventArgs> MultiDrawnStarted;
        /// <summary>
        /// Occurs whenever the picture button has completed drawing
        /// </summary>
        [Category("TA Control Settings"),
        Browsable(true),
        EditorBrowsable(),
        Description("Occurs whenever the picture button has completed drawing")]
        public event EventHandler<EventArgs> MultiDrawCompleted;
       
        #endregion ***Event Handlers***
        #region ***Public Properties*** ///

        /// <summary>
        /// Determines if all hotspot objects had been popped up
        /// </summary>
        public bool HotObjectsVisible
        {
            get { return hotObjectsVisible; }
        }
        /// <summary>
        /// If the control dragged
        /// </summary>
        public bool Dragging
        {
            get { return dragging; }
            set { dragging = value; }
        }
        /// <summary>
        /// The Location of the top left conner before dragging
        /// </summary>
        public Point DragLocation
        {
            get { return dragLocation; }
        }
        /// <summary>
        /// The Hotspot that catches the mouse at the moment
        /// </summary>
        public string ActivatedHotKey
        {
            get { return activatedHotKey; }
            set { activatedHotKey = value; }
        }
        /// <summary>
        /// The embedded label for picture display name
        /// </summary>
        [Browsable(true),
        Description("The embedded label for picture display name"),
        Category("TA Control Settings")]
        public TALabel EmbeddedLabel
        {
            get { return embeddedLabel; }
            set { embeddedLabel = value; }
        }
        /// <summary>
        /// The visual effect when click the picture botton
        /// </summary>
        [Browsable(true),
        EditorBrowsable(),
        DefaultValue(true),
        Description("The visual effect when click the picture botton"),
        Category("TA Control Settings")]
        public bool ClickEffect
        {
            get { return clickEffect; }
            set { clickEffect = value; }
        }
        /// <summary>
        /// Specify the direction to which the image will grow
        /// </summary>
        [Browsable(true),
        EditorBrowsable(),
        DefaultValue(ImageGrowDirection.center),
        Description("Specify the direction to which the image will grow"),
        Category("TA Control Settings")]
        public ImageGrowDirection PopupDirection
        {
            get { return popupDirection; }
            set { popupDirection = value; }
        }
        /// <summary>
        /// Posittion offset to show the title
        /// </summary>
        [Browsable(true),
        EditorBrowsable(),
        Description("Position offset to show the title"),
        Category("TA Control Settings")]
        public Point TitleLocationOffset
        {
            get { return titleLocationOffset; }
            set { titleLocationOffset = value; }
        }
        /// <summary>
        /// Determine the title of the pictrue button should be displayed all the time
        /// </summary>
        [Browsable(true),
        EditorBrowsable(),
        DefaultValue(false),
        Description("Determine the title of the pictrue button should be displayed all the time"),
        Category("TA Control Settings")]
        public bool TitleAlwaysOn
        {
            get { return titleAlwaysOn; }
            set { titleAlwaysOn = value; }
        }
        /// <summary>
        /// the switch to allow change location ar run thim by drag it
        /// </summary>
        [Browsable(true),
        EditorBrowsable(),
        DefaultValue(true),
        Description("the switch to allow change location ar run thim by drag it"),
        Category("TA Control Settings")]
        public bool BringToTop
        {
            get { return bringToTop; }
            set { bringToTop = value; }
        }
        /// <summary>
        /// the switch to allow change location ar run thim by drag it
        /// </summary>
        [Browsable(true),
        EditorBrowsable(),
        DefaultValue(false),
        Description("the switch to allow change location ar run thim by drag it"),
        Category("TA Control Settings")]
        public bool AllowDragToNewPosition
        {
            get { return allowDragToNewPosition; }
            set { allowDragToNewPosition = value; }
        }
       
        /// <summary>
        /// Location of the title around the pictrue button, user could do this by selecting it using Winform designer
        /// </summary>
        [Browsable(true),
        EditorBrowsable(),
        DefaultValue(TitleLocations.hide),
        Description("Location of the title around the pictrue button"),
        Category("TA Control Settings")]
        public TitleLocations TitleLocation
        {
            get { return titleLocation; }
            set { titleLocation = value; }
        }
        /// <summary>
        /// String used to display as title of the pictrue button, user could do this by editing it using Winform designer
        /// </summary>
        [Browsable(true),
        EditorBrowsable(),
        Description("String used to display as title of the pictrue button"),
        Category("TA Control Settings")]
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
            }
        }
        /// <summary>
        /// Determine if all child object will stay displayed as long as one of them catches the focuse
        /// </summary>
        [Browsable(true),
        EditorBrowsable(),
        DefaultValue(true),
        Description("Determine if all child object will stay displayed as long as one of them catches the focuse"),
        Category("TA Control Settings")]
        public bool VisualPopup
        {
            get { return visualPopup; }
            set { visualPopup = value; }
        }
        /// <summary>
        /// Determine if all child object will stay displayed as long as one of them catches the focuse
        /// </summary>
        [Browsable(true),
        EditorBrowsable(),
        DefaultValue(true),
        Description("Determine if all child object will stay displayed as long as one of them catches the focuse"),
        Category("TA Control Settings")]
        public bool ChildrenObjectWillStay
        {
            get { return childrenObjectWillStay; }
            set { childrenObjectWillStay = value; }
        }
        /// <summary>
        /// Determine if hot objects will stay displayed as long as one of them catches the focuse
        /// </summary>
        [Browsable(true),
        EditorBrowsable(),
        DefaultValue(true),
        Description("Determine if hot objects will stay displayed as long as one of them catches the focuse"),
        Category("TA Control Settings")]
        public bool HotObjectWillStay
        {
            get { return hotObjectWillStay; }
            set { hotObjectWillStay = value; }
        }
        /// <summary>
        /// Collection of rectangles that once mouse moved in the area, it trigger the named object in the child object colection
        /// </summary>
        public Dictionary<string,HotSpotObj> HotSpotObjects
        {
            get { return hotSpotObjects; }
            set{hotSpotObjects=value;}
        }
        /// <summary>
        /// Collection of rectangles that once mouse moved in the area, it trigger the named object in the child object colection
        /// </summary>
        [Browsable(true),
        EditorBrowsable(),
        DefaultValue(false),
        Description("Collection of rectangles that once mouse moved in the area, it trigger the named object in the child object colection"),
        Category("TA Control Settings")]
        public bool EnableHostSpots
        {
            get { return enableHostSpots; }
            set { enableHostSpots = value; }
        }
        /// <summary>
        /// Collection of objects, normally a collection of pictrue buttons
        /// </summary>
        public Dictionary<string, object> ChildObjects
        {
            get { return childObjects; }
            set { childObjects = value; }
        }
        /// <summary>
        /// The time interval of displaying each individual object in the child object collection
        /// </summary>
        [Browsable(true),
        EditorBrowsable(),
        DefaultValue(100),
        Description("The time interval of displaying each individual object in the child object collection"),
        Category("TA Control Settings")]
        public int ShowChildObjectInterval
        {
            get { return showChildObjectInterval; }
            set { showChildObjectInterval = value; }
        }
        /// <summary>
        /// The steps of resize and displaying each individual object in the child object collection
        /// </summary>
        [Browsable(true),
        EditorBrowsable(),
        DefaultValue(15),
        Description("The steps of resize and displaying each individual object in the child object collection"),
        Category("TA Control Settings")]
        public int ShowChildObjectSteps
        {
            get { return showChildObjectSteps; }
            set { showChildObjectSteps = value; }
        }
        /// <summary>
        /// The root form that holds all objects
        /// </summary>
        [Browsable(true),
        EditorBrowsable(),
        Description("The root form that holds all objects"),
        Category("TA Control Settings")]
        public Form MainForm { get; set; }
        /// <summary>
        /// The background image of the parent form.
        /// This is needed dependence for the childe button to draw itself approperiatly on the parent form background.
        /// </summary>
        public Image BackWindowImage
        {
            set
            {
                _backWindowImage = value;
                Invalidate();
            }
        }
        
        #endregion ***Public Properties***

        #region ***Constructors*** ///

        /// <summary>
        /// Default initializer
        /// </summary>
        public TAPictureButton()
        {
            //Double Buffering
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            InitializeComponent();
            #region Calback for getting back image
            myCallback = new Image.GetThumbnailImageAbort(ThumbnailCallback);
            #endregion

            paintLocation = ClientRectangle;
            // The starting painted area is made square, using the client width.
            paintLocation.Height = paintLocation.Width;
            if (embeddedLabel == null)
            {
                embeddedLabel = new TALabel
                {
                    AutoSize = true,
                    Font = new Font("Microsoft Sans Serif", 16F, FontStyle.Bold, GraphicsUnit.Point, (Byte)(0)),
                    ForeColor = SystemColors.HighlightText,
                    Name = "embeddedLabel",
                    TextAlign = ContentAlignment.TopCenter,
                    Visible = true
                };
            }
            // Clicks on the caption label are forwarded as clicks on the button.
            embeddedLabel.MouseClick += embeddedLabel_MouseClick;
        }
        void embeddedLabel_MouseClick(object sender, MouseEventArgs e)
        {
            OnMouseClick(e);
        }
        #endregion ***Constructors***

        #region ***Methods and Functions*** ///

        #region ***Overridden Methods*** ///

        /// <summary>
        /// dragging around the picture buuton
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (allowDragToNewPosition && (e.Button == MouseButtons.Left))
            {
                if (!dragging)
                    setBeginDragging(e);
                if (dragging)
                    SetDragMoving(e);
            }
            
            
            CheckMouseInHotSpots(e);
        }
        
        /// <summary>
        /// removes the controls embeddedLabel if user using the right click on mouse.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (embeddedLabel != null && (e.Button == MouseButtons.Right))
            {
                embeddedLabel.Visible = false;
            }
            if (clickEffect)
            {
                if(e.Button==MouseButtons.Left)
                {
                    // The pressed look shrinks the image by 2 pixels on each side. OnMouseUp grows
                    // it back by the same amount, so the two must stay paired.
                    paintLocation.Inflate(-2, -2);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// ends the dragging
        /// </summary>

        protected override void OnMouseUp(MouseEventArgs e)
        {
            
            base.OnMouseUp(e);
            // A drag ending resets the painted area to the full client area, which also undoes the
            // click shrink from OnMouseDown.
            if (allowDragToNewPosition && dragging)
            {
                setEndDragging(e);
                paintLocation = ClientRectangle;
                Invalidate();
            }
            else if (clickEffect)
            {
                if(e.Button==MouseButtons.Left)
                {
                    paintLocation.Inflate(2, 2);
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// mouse enter, bring the object up to the front, and in case visulaPopup is true
        /// the picture inside the object it self draw the image from it's MinimumSize to
        /// it's maximum size. At the same time, the HotSpot objects and other child objects
        /// should pop up if any.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            // The guard keeps repeated enter messages from running the grow animation and events
            // more than once before a leave.
            if (mouseEntered)
                return;
            mouseEntered = true;
            Trace.WriteLine("Mouse entering " + Name);
            base.OnMouseEnter(e);
            if (MouseInClient != null)
                MouseInClient(this, e);
            // Entering the client raises MouseEnterHotSpot with a null object list, before any
            // real hotspot is hit.
            if (MouseEnterHotSpot != null)
                MouseEnterHotSpot(this, new HotSpotEventArg(null));
            if (bringToTop)
                BringToFront();
            if (visualPopup)
                MultipleDraw(10, true, ClientSize, paintLocation.Size);
            ShowTitle(titleLocation);
        }
        /// <summary>
        /// The sequence of the mouse enter and leave has to be rearinged
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(EventArgs e)
        {
            Trace.WriteLine("Mouse leaving " + Name);
            mouseEntered = false;
            base.OnMouseLeave(e);

            if (bringToTop)
                BringToFront();
            if (visualPopup)
                MultipleDraw(10, false, ClientSize,MinimumSize);
            if (embeddedLabel != null && !titleAlwaysOn)
            {
                embeddedLabel.Visible = false;
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            if (this.Parent == null || !this.Parent.Visible)
            {
                base.OnPaint(pe);
                return;
            }
            #region NewCode
            //Use pe.Graphics in this code so all paints will happen
            //onto parent form, then they would be seen
            //problem when the background is not picture is solved in that way
            this.InvokePaintBackground(this,
                new PaintEventArgs(pe.Graphics, ClientRectangle));
            //Modified the logic of paintLocation setting
            if (paintLocation.Width == 0 || paintLocation.Height == 0 || !initialed)
            {
                paintLocation = GetMinimunImageLocation();
                initialed = true;
            }
            paintLocation.Width = paintLocation.Width >= 0 ? paintLocation.Width : paintLocation.Width = 0;
            paintLocation.Height = paintLocation.Height >= 0 ? paintLocation.Height : paintLocation.Height = 0;
            // The off-screen bitmap is recreated whenever the client size changes.
            if (offScreenBmp == null || offScreenBmp.Size != ClientSize)
            {
                if (offScreenDC != null)
                    offScreenDC.Dispose();
                offScreenDC = null;
                if (offScreenBmp != null)
                    offScreenBmp.Dispose();
                offScreenBmp = new Bitmap(ClientSize.Width,
                                      ClientSize.Height);
            }
            if (offScreenDC == null)
                offScreenDC = Graphics.FromImage(offScreenBmp);
            // The captured background is tiled first, so transparent parts of the image show what
            // lay behind the control.
            if (backImageBrush != null)
                offScreenDC.FillRectangle(backImageBrush, 0, 0, backImageBrush.Image.Width, backImageBrush.Image.Height);
            if (BackgroundImage != null)
            {
                // The image is scaled by thumbnail to the painted area and disposed straight after
                // drawing, so each frame allocates a new bitmap.
                Image img = BackgroundImage.GetThumbnailImage(paintLocation.Width, paintLocation.Height,
                                                              myCallback, IntPtr.Zero);
                offScreenDC.DrawImage(img, paintLocation);
                img.Dispose();
            }
            if (Image != null)
            {
                Image img = Image.GetThumbnailImage(paintLocation.Width, paintLocation.Height,
                                                                    myCallback, IntPtr.Zero);
                offScreenDC.DrawImage(img, paintLocation);
                img.Dispose();
            }
            // The off-screen bitmap reaches the screen when Image or BackgroundImage is set.
            if (Image != null || BackgroundImage != null)
                pe.Graphics.DrawImage(offScreenBmp, ClientRectangle);
            #endregion
        }
        
        
        
        /// <summary>
        /// it's such an agly design to paint on parent background and to redraw 
        /// this control in proper position
        /// </summary>
        /// <param name="e"></param>
        protected override void OnParentBackgroundImageChanged(EventArgs e)
        {
            CaptureBackScreen();
            base.OnParentBackgroundImageChanged(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Painting the background only captures the screen while no back image is held. When
            // one exists the background paint is left empty and OnPaint supplies it.
            if (_backWindowImage == null)
            {
                CaptureBackScreen();
                Invalidate();
                if (titleAlwaysOn)
                    ShowTitle(titleLocation);
            }
        }

        /// <summary>
        /// Not being used for now
        /// </summary>
        /// <param name="m"></param>
        protected override void OnNotifyMessage(Message m)
        {
            // Message 0x14 is filtered out here and every other notification is passed on.
            if (m.Msg != 0x14)
                base.OnNotifyMessage(m);

        }
        
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            Invalidate();
            // Update forces the pending repaint before the background is captured again, so the
            // capture sees the new size.
            Update();

            if (initialed)
                CaptureBackScreen();
        }


        #endregion ***Overridden Methods***
        #region ***Public Methods*** ///

        /// <summary>
        /// repaint the control to make sure it cleans it's image being captured from back
        /// </summary>
        public void RepaintPicButton()
        {
            if (!Visible)
                return;
            ShowHotSpotObjects(false, true);
            // Clearing the back image makes the next background paint capture the screen again.
            _backWindowImage = null;
            Update();
        }
        /// <summary>
        /// Display the child objects, normally a collection pictrue buttons
        /// </summary>
        /// <param name="show"></param>
        /// <param name="fast"></param>
        public void ShowChildObjects(bool show, bool fast)
        {
            // No work is done when the collection is empty or the children are already in the
            // requested state. The flag is updated only after ShowObjects returns.
            if (childObjects == null || childObjects.Count == 0 || childObjectsVisible == show)
                return;
            object[] objs = new object[childObjects.Count];
            childObjects.Values.CopyTo(objs,0);
            ShowObjects(objs, show, fast);
            childObjectsVisible = show;
        }
        /// <summary>
        /// Display the Hotspot objects, normally a collection pictrue buttons
        /// </summary>
        /// <param name="show"></param>
        public void ShowHotSpotObjects(bool show, bool fast)
        {
            // Shows or hides only the group of the currently activated hotspot. With no active
            // key, GetActiveHotObject returns null and ShowObjects does nothing.
            if (hotSpotObjects == null || hotSpotObjects.Count == 0 || hotObjectsVisible == show)
                return;
            ShowObjects(GetActiveHotObject(), show, fast);
            hotObjectsVisible = show;
        }
        #endregion ***Public Methods***
        #region ***Non-Public Methods*** ///

        #region /// Displaying child Objects

        /// <summary>
        /// Display an object
        /// </summary>
        /// <param name="obj"></param>
        private void ShowObjects(object obj, bool show, bool fast)
        {
            // While dragging, only fast (non-animated) changes are allowed.
            if (obj == null || (dragging && !fast))
                return;
            if (obj is object[])
            {
                object[] objects = (object[]) obj;
                // Objects are shown first to last and hidden last to first, so hiding reverses the
                // show order.
                for (int i = show ? 0 : objects.Length - 1; show ? i < objects.Length : i >= 0; i += (show ? 1 : -1))
                {
                    // Starting a drag stops the sequence partway through, leaving some objects
                    // shown and some not.
                    if (dragging) break;
                    if (ShowAObject(objects[i], show, fast))
                    {
                        if (showChildObjectInterval > 0)
                            Thread.Sleep(showChildObjectInterval);
                    }
                }
                // Hiding a whole group clears the active hotspot key, so the next hotspot hit
                // counts as a new entry.
                if (!show)
                    activatedHotKey = "";
            }
            else
            {
                ShowAObject(obj, show, fast);
            }
        }

        /// <summary>
        /// Display a single control object
        /// </summary>
        /// <param name="item"></param>
        /// <param name="show"></param>
        /// <param name="fast"></param>
        private bool ShowAObject(object item, bool show, bool fast)
        {

            // Anything that is not a TAPictureButton is ignored, so collections may hold other
            // objects without effect.
            if (item == null || !(item is TAPictureButton))
                return false;
            TAPictureButton pb = (TAPictureButton) item;
            pb.BringToFront();
            
            // Returns false when the child is already in the wanted state. The caller then skips
            // the sleep between objects, so only real changes are paced.
            if (pb.Visible == show)
                return false;
            // Per-step growth of a child is its MinimumSize divided by the step count, for example
            // 60/15 = 4. With showChildObjectSteps at zero this division throws.
            var szChanges = new Size(pb.MinimumSize.Width / showChildObjectSteps,
                pb.MinimumSize.Height / showChildObjectSteps);
            Size minDefault = pb.MinimumSize;
            if (show)
            {
                Size szCur = szChanges;
                // The child grows from one step up to MinimumSize. It is made visible only after
                // the first frame, once its back screen has been captured at its final location.
                for (int i = 0; i < showChildObjectSteps; i++)
                {
                    pb.paintLocation = pb.GetPaintLocation(szCur);
                    pb.Invalidate();
                    pb.Update();
                    if (i == 0)
                    {
                        //Moved to here to display it perferctly, it used to get the back image
                        //before we know where to place it.
                        pb.CaptureBackScreen();
                        pb.Visible = true;
                    }
                    szCur += szChanges;
                }
                // The child briefly pops to full client size for 80 ms, then settles back to
                // MinimumSize. This blocks the calling thread.
                pb.paintLocation = pb.GetPaintLocation(pb.ClientSize);
                pb.Invalidate();
                pb.Update();
                Thread.Sleep(80);
                pb.paintLocation = pb.GetPaintLocation(pb.MinimumSize);
                pb.Invalidate();
                pb.Update();
            }
            else
            {

                // MinimumSize is zeroed for the shrink and put back afterwards, so the hidden
                // child keeps its configured minimum for the next show.
                pb.MinimumSize = new Size(0, 0);
                if (!fast)
                {
                    // The shrink steps down from the full client size. Only the first two frames
                    // pause, so the rest of the shrink runs as fast as painting allows.
                    Size szCur = pb.ClientSize;
                    for (int i = 0; i < showChildObjectSteps; i++)
                    {
                        pb.paintLocation = pb.GetPaintLocation(szCur);
                        pb.Invalidate();
                        pb.Update();
                        szCur -= szChanges;

                        if (i < 2)
                            Thread.Sleep(10);
                    }
                }
                pb.paintLocation = pb.GetPaintLocation(pb.MinimumSize);
                pb.Invalidate();
                pb.Update();
                pb.Visible = false;
                pb.MinimumSize = minDefault;
            }
            return true;
        }


        #endregion

        #region /// HotObjectsWorld

        /// <summary>
        /// Sets a hotspot in the container
        /// </summary>
        /// <param name="NameIn"></param>
        /// <param name="obj"></param>
        /// <param name="hotRectangle"></param>
        public void SetHotSpot(string NameIn, object[] obj, Rectangle hotRectangle)
        {
            if (hotSpotObjects == null)
                hotSpotObjects = new Dictionary<string, HotSpotObj>();
            // Setting an existing name replaces its rectangle and objects.
            if (hotSpotObjects.ContainsKey(NameIn))
                hotSpotObjects[NameIn] = new HotSpotObj(obj, hotRectangle);
            else
                hotSpotObjects.Add(NameIn, new HotSpotObj(obj, hotRectangle));
        }
        #endregion

        #region /// Child Objects World
        /// <summary>
        /// Add Child Objects, Child Object will be poped up perhaps as many as you want
        /// </summary>
        /// <param name="key"></param>
        /// <param name="obj"></param>
        public void AddChildObject(string key,object obj)
        {
            if (childObjects == null)
                childObjects = new Dictionary<string, object>();
            if (childObjects.ContainsKey(key))
                childObjects[key] = obj;
            else
                childObjects.Add(key, obj);
        }
        #endregion

        /// <summary>
        /// Grabs the current back ground image
        /// </summary>
        /// <returns></returns>
        public Image CaptureBackScreen()
        {
            Trace.WriteLine("Capture "+Name+"'s back screen image. " + Bounds);
            // The old brush is disposed before the early return on a null parent, and the field
            // is cleared.
            if (backImageBrush != null)
                backImageBrush.Dispose();
            backImageBrush = null;
            if (Parent == null)
                return null;

            if (offScreenBmp == null)
                offScreenBmp = new Bitmap(Bounds.Width, Bounds.Height);
            if (offScreenDC == null)
                offScreenDC = Graphics.FromImage(offScreenBmp);

            Rectangle rcBounds = Parent.RectangleToScreen(Bounds);
            // The control is hidden while the screen is copied, so the capture holds what lies
            // behind it and not itself. Its previous visibility is then restored.
            bool temp = Visible;
            Visible = false;
            Parent.Invalidate(Bounds);
            Parent.Update();
            // CopyFromScreen reads the live desktop, so any window covering this area at that
            // moment ends up in the capture.
            offScreenDC.CopyFromScreen(rcBounds.Left, rcBounds.Top, 0, 0, rcBounds.Size, CopyPixelOperation.SourceCopy);
            Visible = temp;
            _backWindowImage = offScreenBmp;
            backImageBrush = new TextureBrush(offScreenBmp);
            return _backWindowImage;
        }

        /// <summary>
        /// Returning the original ImageSize in case visulaPopup set to false.
        /// </summary>
        /// <returns></returns>
        private Rectangle GetMinimunImageLocation()
        {
            if (!visualPopup)
                return ClientRectangle;
            return GetPaintLocation(MinimumSize);
        }
        /// <summary>
        /// Calculates the paint location depending on the growing direction
        /// Inflate the rectangle by the difference in the given size and the control client size.
        /// </summary>
        /// <param name="szOfImage"></param>
        /// <returns></returns>
        public Rectangle GetPaintLocation(Size szOfImage)
        {
            Rectangle rt = ClientRectangle;

            switch (popupDirection)
            {
                case ImageGrowDirection.center:
                    // Inflating by minus half the difference centres a rectangle of szOfImage
                    // inside the client area. For example, client 100x100 and image 60x60 inflate
                    // by -20 each way, giving (20,20,60,60). An odd difference loses one pixel to
                    // integer division.
                    rt.Inflate(-(ClientRectangle.Width - szOfImage.Width) / 2, -(ClientRectangle.Height - szOfImage.Height) / 2);
                    break;
                case ImageGrowDirection.leftToRight:
                    rt.Inflate(-(ClientRectangle.Width - szOfImage.Width) / 2, -(ClientRectangle.Height - szOfImage.Height) / 2);
                    // The other directions keep the inflated size and only move the rectangle,
                    // anchoring it to the named edge or corner so the image grows away from it.
                    rt.Location = new Point(0, rt.Y);
                    break;
                case ImageGrowDirection.rightToLeft:
                    rt.Inflate(-(ClientRectangle.Width - szOfImage.Width) / 2, -(ClientRectangle.Height - szOfImage.Height) / 2);
                    rt.Location = new Point(ClientRectangle.Right - szOfImage.Width, rt.Y);
                    break;
                case ImageGrowDirection.topToBottom:
                    rt.Inflate(-(ClientRectangle.Width - szOfImage.Width) / 2, -(ClientRectangle.Height - szOfImage.Height) / 2);
                    rt.Location = new Point(rt.X, 0);
                    break;
                case ImageGrowDirection.BottomToTop:
                    rt.Inflate(-(ClientRectangle.Width - szOfImage.Width) / 2, -(ClientRectangle.Height - szOfImage.Height) / 2);
                    rt.Location = new Point(rt.X, ClientRectangle.Bottom - szOfImage.Height);
                    break;
                case ImageGrowDirection.upleftToDownright:
                    rt.Inflate(-(ClientRectangle.Width - szOfImage.Width) / 2, -(ClientRectangle.Height - szOfImage.Height) / 2);
                    rt.Location = new Point(0, 0);
                    break;
                case ImageGrowDirection.DownRightToUpleft:
                    rt.Inflate(-(ClientRectangle.Width - szOfImage.Width) / 2, -(ClientRectangle.Height - szOfImage.Height) / 2);
                    rt.Location = new Point(ClientRectangle.Right - szOfImage.Width, ClientRectangle.Bottom - szOfImage.Height);
                    break;
                case ImageGrowDirection.uprightToDownleft:
                    rt.Inflate(-(ClientRectangle.Width - szOfImage.Width) / 2, -(ClientRectangle.Height - szOfImage.Height) / 2);
                    rt.Location = new Point(ClientRectangle.Right - szOfImage.Width, 0);
                    break;
                case ImageGrowDirection.downleftToUpright:
                    rt.Inflate(-(ClientRectangle.Width - szOfImage.Width) / 2, -(ClientRectangle.Height - szOfImage.Height) / 2);
                    rt.Location = new Point(0, ClientRectangle.Bottom - szOfImage.Height);
                    break;
            }

            // The size is clamped to at least 1x1. A requested size larger than the client gives a
            // negative inflate, so the rectangle extends past the client area.
            if (rt.Width <= 0)
                rt.Width = 1;
            if (rt.Height <= 0)
                rt.Height = 1;
            return rt;
        }

        /// <summary>
        /// displying title
        /// </summary>
        /// <param name="located"></param>
        public void ShowTitle(TitleLocations located)
        {
            if (Visible)
            {
                titleLocation = located;
                ShowTitle(title, located);
            }
        }
        /// <summary>
        /// display the title of the picture at a number of possible locations
        /// </summary>
        /// <param name="titleIn"></param>
        /// <param name="located"></param>
        public void ShowTitle(string titleIn, TitleLocations located)
        {

            // Hiding the title disposes the label unless TitleAlwaysOn is set. It is recreated on
            // the next ShowTitle.
            if (located == TitleLocations.hide || Parent == null || dragging)
            {
                if (embeddedLabel != null&&!titleAlwaysOn)
                {
                    embeddedLabel.Dispose();
                    embeddedLabel = null;
                }
                return;
            }

            if (embeddedLabel == null)
            {
                embeddedLabel = new TALabel
                {
                    AutoSize = true,
                    Font = new Font("Microsoft Sans Serif", 16F, FontStyle.Bold, GraphicsUnit.Point, (Byte)(0)),
                    ForeColor = SystemColors.HighlightText,
                    Name = "embeddedLabel",
                    TextAlign = ContentAlignment.TopCenter,
                    Visible = true
                };
                embeddedLabel.MouseClick += embeddedLabel_MouseClick;
            }
            embeddedLabel.Text = titleIn;
            // Every call multiplies the label width by 4 and the height by 1.5 before AutoSize
            // recalculates them.
            embeddedLabel.SetBounds(embeddedLabel.Left, embeddedLabel.Top, embeddedLabel.Width * 4, embeddedLabel.Height * 3 / 2);
            Parent.Controls.Add(embeddedLabel);
            embeddedLabel.BringToFront();
            embeddedLabel.CaptureBackScreen();
            var rcThisWorld = new Rectangle(Location, Size);
            RectangleToScreen(rcThisWorld);
            Point p = embeddedLabel.Location;

            // The switch uses the titleLocation field and not the parameter.
            switch (titleLocation)
            {
                case TitleLocations.left:
                    // Each case places the label 2 pixels outside the matching edge of the button
                    // and centres it on the other axis.
                    p.X = rcThisWorld.Left - 2 - embeddedLabel.Width;
                    p.Y = rcThisWorld.Top + (rcThisWorld.Height - embeddedLabel.Height) / 2;
                    break;
                case TitleLocations.top:
                    p.X = rcThisWorld.Left - (embeddedLabel.Width - rcThisWorld.Width) / 2;
                    p.Y = rcThisWorld.Top - 2 - embeddedLabel.Height;
                    break;
                case TitleLocations.right:
                    p.X = rcThisWorld.Left + rcThisWorld.Width + 2;
                    p.Y = rcThisWorld.Top + (rcThisWorld.Height - embeddedLabel.Height) / 2;
                    break;
                case TitleLocations.bottom:
                    p.X = rcThisWorld.Left - (embeddedLabel.Width - rcThisWorld.Width) / 2;
                    p.Y = rcThisWorld.Top + rcThisWorld.Height + 2;
                    break;
            }
            // The label is clamped into the parent's client area. The offset is applied after
            // clamping, so it can push the label back outside.
            if (p.X < 0)
                p.X = 0;
            if (p.Y < 0)
                p.Y = 0;
            //The top label cover something on the top
            if (p.X > Parent.Width - embeddedLabel.Width)
                p.X = Parent.Width - embeddedLabel.Width;
            if (p.Y > Parent.Height - embeddedLabel.Height)
                p.Y = Parent.Height - embeddedLabel.Height;
            p.Offset(titleLocationOffset);
            Parent.PointToClient(p);
            embeddedLabel.Location = p;
            Parent.Invalidate(new Rectangle(p, rcThisWorld.Size));
        }

        /// <summary>
        /// Performs the smooth transson at a number of “steps”
        /// </summary>
        /// <param name="steps"></param>
        private void MultipleDraw(int steps, bool enlarge, Size maxSize, Size minSize)
        {
            // Per-step size change. For example, growing from 40x40 to 100x100 in 10 steps gives
            // 6x6 per step; because of integer division, 40 to 65 gives 2x2, which falls below the
            // width threshold.
            var szChanges = new Size((maxSize.Width - minSize.Width) / steps, (maxSize.Height - minSize.Height) / steps);
            // When the width step would be under 4 pixels the animation is skipped and the final
            // size is set at once. Only the width is tested, so a change in height alone never
            // animates.
            if (szChanges.Width < 4)
            {
                paintLocation = GetPaintLocation(enlarge ? maxSize : minSize);
                Invalidate();
                return;
            }
            // Growing starts from the current painted size, so a grow that begins partway
            // continues from there. Shrinking always starts from the full client size, whatever is
            // painted now.
            Size szCur = enlarge ? szChanges + paintLocation.Size : ClientSize - szChanges;
            if (MultiDrawnStarted != null)
                MultiDrawnStarted(this, EventArgs.Empty);
            for (int i = 0; i < steps; i++)
            {
                paintLocation = GetPaintLocation(szCur);
                // Refresh paints synchronously, so each step is drawn before the loop goes on. The
                // whole animation blocks the UI thread until it ends.
                Refresh();
                szCur = enlarge ? szCur + szChanges : szCur - szChanges;
                // On the next-to-last pass the target is set to the exact end size, so the final
                // Refresh lands on maxSize or minSize and the rounding left over from the integer
                // step is dropped.
                if (i == steps - 2)
                    szCur = enlarge ? maxSize : minSize;
            }
            // Shrinking raises only MultiDrawInMiniSize. MultiDrawCompleted is raised only after a
            // grow, and neither is raised when the animation was skipped above.
            if (!enlarge && MultiDrawInMiniSize != null)
            {
                MultiDrawInMiniSize(this, EventArgs.Empty);
            }
            if (enlarge && MultiDrawInMaxSize != null)
            {
                MultiDrawInMaxSize(this, EventArgs.Empty);
            }
            if (enlarge && MultiDrawCompleted != null)
            {
                MultiDrawCompleted(this, EventArgs.Empty);
            }
        }
        #region  /// Dragging Event Handlers
        /// <summary>
        /// get called while a drag to new position started
        /// </summary>
        /// <param name="e"></param>
        private void setBeginDragging(MouseEventArgs e)
        {
            //Hide child objects immediately
            if (HotSpotObjects != null)
                ShowObjects(GetActiveHotObject(), false, true);
            dragging = true;
            // The negated press point is stored, so SetDragMoving can add it back and the grab
            // point stays under the cursor.
            mousePt.X = -e.Location.X;
            mousePt.Y = -e.Location.Y;
            // The location before the drag, compared in setEndDragging to decide whether the back
            // screen must be captured again.
            dragLocation = Location;
        }

        /// <summary>
        /// get called when drag to new position ended
        /// </summary>
        /// <param name="e"></param>
        private void setEndDragging(MouseEventArgs e) {
            if (e == null) {
                throw new ArgumentNullException("e");
            }
            dragging = false;
            Cursor = Cursors.Default;
            // The background is captured again only if the control actually moved, because the
            // pixels behind it have changed.
            if (dragLocation != Location)
                CaptureBackScreen();

        }

        #endregion
        #region ***Non_Public Methods*** ///
        /// <summary>
        /// Both directions look up the fixed key "taie_picbox", which must exist in HotSpotObjects
        /// or the lookup throws KeyNotFoundException.
        /// </summary>
        public void fireHotspotEvent(bool enter)
        {
            if (enter)
            {
                if (MouseEnterHotSpot != null)
                    MouseEnterHotSpot(this, new HotSpotEventArg(hotSpotObjects["taie_picbox"].ObjectsToActivate));
            }
            else
            {
                if (MouseLeaveHotSpot != null)
                    MouseLeaveHotSpot(this, new HotSpotEventArg(hotSpotObjects["taie_picbox"].ObjectsToActivate));
            }
        }
        /// <summary>
        /// Check if the mouse hits one of the hotspots
        /// </summary>
        /// <param name="e"></param>
        private void CheckMouseInHotSpots(MouseEventArgs e) {
            // Hotspots are checked only between OnMouseEnter and OnMouseLeave and only when
            // EnableHostSpots is set.
            if (enableHostSpots && mouseEntered && hotSpotObjects != null && hotSpotObjects.Count > 0) {
                foreach ( KeyValuePair<string, HotSpotObj > mySpot in hotSpotObjects ) {
                        
                    // Hotspot rectangles are tested in this control's client coordinates.
                    if ( mySpot.Value.HotRectangle.Contains( e.X, e.Y ) ) {
                        Cursor = Cursors.Hand;
                        // Entering a different hotspot first hides the previous hotspot's objects
                        // with animation, then raises MouseEnterHotSpot for the new one.
                        if ( activatedHotKey != mySpot.Key ) {
                            //Perform mouse enter events
                            if ( activatedHotKey != "" )
                                ShowObjects( hotSpotObjects[activatedHotKey].ObjectsToActivate, false, false );
                            activatedHotKey = mySpot.Key;
                            object hotObj = hotSpotObjects[mySpot.Key].ObjectsToActivate;
                            if ( MouseEnterHotSpot != null )
                                MouseEnterHotSpot( this, new HotSpotEventArg( hotObj ) );
                        }

                    }
                    else {
                        // Leaving a hotspot raises MouseLeaveHotSpot but does not clear
                        // activatedHotKey. Re-entering the same hotspot therefore raises no enter
                        // event until another one is activated or the group is hidden.
                        if ( activatedHotKey == mySpot.Key ) {
                            Cursor = Cursors.Default;
                            object hotObj = hotSpotObjects[mySpot.Key].ObjectsToActivate;
                            if ( MouseLeaveHotSpot != null )
                                MouseLeaveHotSpot( this, new HotSpotEventArg( hotObj ) );
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Set the new location while dragging to a new position
        /// </summary>
        /// <param name="e"></param>
        private void SetDragMoving(MouseEventArgs e)
        {
            Point pt = e.Location;
            // New location = mouse point in client coordinates + current location - original press
            // point. For example, a press at (10,10), a move to (15,12) and a location of
            // (100,100) give (105,102).
            pt.Offset(Bounds.Location);
            pt.Offset(mousePt);


            if (!Location.Equals(pt))
            {
                if (embeddedLabel != null && !titleAlwaysOn)
                {
                    embeddedLabel.Visible = false;
                }
                Cursor = Cursors.SizeAll;
                Location = pt;
            }
        }

        #endregion
        #region ***Get stuff*** ///
        /// <summary>
        /// Gets the complete activated object list
        /// </summary>
        /// <returns></returns>
        public object[] GetActiveHotObject()
        {
            if (hotSpotObjects == null || activatedHotKey == "")
                return null;
            // Throws KeyNotFoundException when activatedHotKey names no hotspot, for example after
            // HotSpotObjects has been replaced.
            return hotSpotObjects[activatedHotKey].ObjectsToActivate;
        }
        #endregion ***Get stuff***

        #endregion ***Non-Public Methods***
        #endregion ***Method and Functions***



        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Event subscribers are released on every Dispose call, whether or not disposing is
            // true.
            MouseEnterHotSpot =null ;
            MouseInClient =null ;
            MouseLeaveHotSpot =null; 
            MultiDrawCompleted=null ;
            MultiDrawInMaxSize=null ;
            MultiDrawInMiniSize =null;
            MultiDrawnStarted=null ;
            if (disposing && (components != null)) {
                components.Dispose();
            }
            if (disposing) {
                if (offScreenDC != null)
                    offScreenDC.Dispose();
                if (offScreenBmp != null)
                    offScreenBmp.Dispose();
                if (backImageBrush != null)
                    backImageBrush.Dispose();
                if (embeddedLabel != null) {
                    Font labelFont = embeddedLabel.Font;
                    embeddedLabel.Dispose();
                    if (labelFont != null)
                        labelFont.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.PaintTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // PaintTimer
            // 
            this.PaintTimer.Interval = 50;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Required by GetThumbnailImage. Returning false means the thumbnail is never aborted.
        /// </summary>
        public bool ThumbnailCallback()
        {
            return false;
        }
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
            CaptureBackScreen();
        }
        #endregion
    }
}

/*
 * Docked tool window that shows the instrument's live camera feed above the PNG image attached to
 * the selected data point, each under its own collapsible expander. It follows the application's
 * active document and that document's active view: a document switch moves the OnChanged
 * subscription, a view switch moves the SelectedPointChanged subscription, and these changes fetch
 * the selected point's PNG attachment again into the stored-image display. InitLayout builds both
 * image areas, using instrument-supplied controls when they exist, then loads brightness and
 * contrast, which SaveLayout writes back. A change in the live panel's height sets a flag, and an
 * idle tick then moves the stored-image area below the live panel. A menu command switches between
 * shrinking the main form to 1x1 and restoring its saved settings.
 */
using System;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentGeneralUI;
using CalroVex.Misc.CustomControls;
using CalroVex.Utils;
using CalroVex.VideoCapture;
using Trios.Properties;

namespace Trios.ToolWindows
{
    /// <summary>
    /// Tool window showing the live camera feed and the images stored with data points.
    /// </summary>
    public class CameraPanel : DockCntrlBase
    {
        #region Data Members
        /// <summary>
        /// View whose selected point supplies the stored image; assigned only through
        /// SetCurrentView, so the SelectedPointChanged handler moves with it.
        /// </summary>
        private IHasPointData _currentView;
        /// <summary>
        /// Document whose OnChanged event is subscribed while it is held here; it is null whenever
        /// the document has no active view.
        /// </summary>
        private IAppDoc _activeDocument;
        /// <summary>
        /// Stays null until InitLayout creates the stored control, so the ActiveDocument setter and
        /// ConnectStoredPointData skip the display before then.
        /// </summary>
        private IPointImageDisplayControl _pointImageDisplay;
        /// <summary>
        /// The same stored-image control as a Control, kept so DisposeMain can detach its
        /// SizeChanged handler.
        /// </summary>
        private Control _storedImageControl;
        /// <summary>
        /// True while MinimizeTrios has shrunk the main window; HandleCmd uses it to choose the
        /// direction of the toggle.
        /// </summary>
        private bool ManualMode
        {
            get;
            set;
        }
        /// <summary>
        /// Main-window settings captured by MinimizeTrios and put back by ReinstateTrios; they only
        /// hold real values after a minimize.
        /// </summary>
        private System.Drawing.Size MainWindowMinimumSize
        {
            get;
            set;
        }
        private System.Drawing.Size MainWindowSize
        {
            get;
            set;
        }
        private FormWindowState MainWindowState
        {
            get;
            set;
        }
        private SizeGripStyle MainWindowSizeGripStyle
        {
            get;
            set;
        }
        private bool MainWindowMinimizeBox
        {
            get;
            set;
        }
        private bool MainWindowMaximizeBox
        {
            get;
            set;
        }
        private bool MainWindowControlBox
        {
            get;
            set;
        }
        
        public const String KeyStr = "CameraPanel";
        /// <summary>
        /// Panel supplied by the instrument; it is kept even when null, so DisposeMain can look it
        /// up and take it out of livePanel.
        /// </summary>
        private Panel _liveCameraPanel;
        private Panel panel1;
        private Panel livePanel;
        private Panel storedPanel;
        private ControlExpander expanderLiveFeed;
        private ControlExpander expanderStoredImage;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Set when the live feed's height changes while visible; scheduler_OnIdleTick clears it
        /// and repositions the stored-image area.
        /// </summary>
        private bool _adjustBarsOnNextIdle;
        #endregion Data Members
        #region Ctor
        /// <summary>
        /// Constructor for CameraPanel.
        /// </summary>
        public CameraPanel() : base(KeyStr)
        {
            // Runs first because the lines below read and set the designer-created expanders.
            InitializeComponent();
            Title = Resources.CameraPanelImageTitle;
            ImageName = "surveillance_camera";

            // The callback runs on a 30 ms interval; DisconnectEvents removes it on dispose.
            EuphylliaAppWrap.Instance.IdleScheduler.AddClientForIdleProcessing(
                 5, new TimeSpan(0, 0, 0, 0, 30), scheduler_OnIdleTick);
            //hide expanders and stored panel at beginning
            expanderStoredImage.ExpandedState = expanderLiveFeed.ExpandedState = false;

            //set configuration for multiple expanders, manual setting needed for live and stored window
            //we choose to do exclusively open when multiple expander panels are required to use
            object storedSetting = EuphylliaAppWrap.Instance.Prefs.GetUserSetting("ExclusiveOpen");
            // Only the exact string "No" turns exclusive opening off; a missing or non-string
            // setting keeps the designer value of true.
            if (storedSetting != null)
            {
                var value = storedSetting as String;
                if (value == "No")
                {
                    this.expanderLiveFeed.ExclusiveOpen = this.expanderStoredImage.ExclusiveOpen = false;
                }
            }
            //live image preference setting
            object collapseSetting = EuphylliaAppWrap.Instance.Prefs.GetUserSetting("CollapseLiveView");
            // Only "Yes" collapses the live feed here; CreateLiveImagePanel reads the same setting
            // again once an instrument panel exists.
            if (collapseSetting != null)
            {
                var value = collapseSetting as String;
                if (value == "Yes")
                {
                    this.expanderLiveFeed.ExpandedState = false;
                }
            }
            // Takes the document already active when the panel is created, then follows later
            // switches through the event.
            ActiveDocument = ApplicationHelper.DocViewApp.ActiveDoc;
            ApplicationHelper.DocViewApp.ActiveDocumentChanged += theApp_ActiveDocumentChanged;
        }
        #endregion Ctor
        #region Public Properties

        /// <summary>
        /// Gets or sets the current view.
        /// </summary>
        /// <value>The current view.</value>
        public IHasPointData CurrentView
        {
            get { return _currentView; }
            protected set
            {
                // Assigning the same view again does nothing, so it does not fetch the image
                // again.
                if (!ReferenceEquals(_currentView, value))
                {
                    // Unlike the ActiveDocument setter, this path fetches the image right away.
                    SetCurrentView(value);
                    ConnectStoredPointData(); // We have a new view, so get that image
                }
            }
        }

        /// <summary>
        /// Gets or sets the active document.
        /// </summary>
        /// <value>The active document.</value>
        public IAppDoc ActiveDocument
        {
            get { return _activeDocument; }
            set
            {
                // Assigning the same document does nothing; otherwise the old document is
                // unsubscribed before it is replaced.
                if (!ReferenceEquals(_activeDocument, value))
                {
                    DisconnectDocumentEvents();

                    _activeDocument = value;

                    // A document with no active view is treated as no document: the field is
                    // cleared, no event is connected, and the getter returns null. A view that is
                    // not IHasPointData keeps the document but leaves the current view null.
                    if ((value != null) && (value.ActiveView != null))
                    {
                        SetCurrentView(value.ActiveView.PhysicalView as IHasPointData);
                    }
                    else
                    {
                        _activeDocument = null;
                        SetCurrentView(null);
                    }
                    ConnectDocumentEvents();

                    // Before InitLayout the display is null; CreateStoredImageControl passes the
                    // document on later.
                    if (_pointImageDisplay != null)
                    {
                        _pointImageDisplay.ActiveDocument = ActiveDocument;
                        ConnectStoredPointData(); // We have a new document so get that image
                    }
                }
            }
        }
        #endregion Public Properties
        #region Public Methods
        /// <summary>
        /// Finds the point data.
        /// </summary>
        /// <param name="pointDataType">Type of the point data.</param>
        /// <returns></returns>
        public object FindPointData(AttachmentType pointDataType)
        {
            // Returns the attachment object of the first entry of the requested type in the
            // selected point's list. For example, the list [Text, Png, Png] asked for Png gives
            // the first Png. It returns null when there is no view, no list or no match.
            object data = null;
            if (_currentView != null)
            {
                IInstrumentPointData curPoint;
                AttachmentList attachmentList = _currentView.GetSelectedPointData(out curPoint);
                if (attachmentList != null)
                {
                    for (int i = 0; i < attachmentList.Count; i++)
                    {
                        Attachment attachment = attachmentList[i];
                        if (attachment.Type == pointDataType)
                        {
                            data = attachment.TheAttachment;
                            break;
                        }
                    }
                }
            }
            return data;
        }
        /// <summary>
        /// Save layout
        /// </summary>
        public override void SaveLayout()
        {
            // Stored under the same keys that LoadLayout reads, with a default of 50.
            IPreferences prefs = MainApp.App.Prefs;

            if (_pointImageDisplay != null)
            {
                prefs.SetUserSetting("StoredImageBrightness", _pointImageDisplay.Brightness);
                prefs.SetUserSetting("StoredImageContrast", _pointImageDisplay.Contrast);
            }
        }
        /// <summary>
        /// Handles commands sent to the tool window.
        /// </summary>
        /// <param name="mi">The wrapped MenuItem.</param>
        /// <returns>True if command was handled.</returns>
        public override bool HandleCmd(MenuItemWrapper mi)
        {
            bool cmdSuccess;

            switch (mi.MenuCmd)      // Decode the command to see if you understand it.
            {
                // Each call flips ManualMode: from false it shrinks the main window, from true it
                // restores it.
                case "ToggleMinimizeTrios":
                    if (ManualMode)
                    {
                        ReinstateTrios();
                    }
                    else
                    {
                        MinimizeTrios();
                    }
                    cmdSuccess = true;  // I dealt with this cmd
                    break;
                default:
                    // Commands not matched here go to the base class, and its result is returned.
                    cmdSuccess = base.HandleCmd(mi);       // A cmd I don't understand; let default recursively look
                    break;
            }

            return cmdSuccess;
        }

        ///<summary>Creates the stored and live image controls, updates the titles
        ///and loads the stored image settings.</summary>
        protected override void InitLayout()
        {
            // The stored control must exist before LoadLayout, which sets its brightness and
            // contrast; the titles are set after both expanders have content.
            base.InitLayout();

            //create stored image control
            CreateStoredImageControl();

            //create live image panel
            CreateLiveImagePanel();

            //update titles
            UpdateTitles();

            // With no instrument or an offline one, the stored-image expander is opened.
            if (EuphylliaAppWrap.Instance.Instrument == null || !EuphylliaAppWrap.Instance.Instrument.IsOnline)
            {
                expanderStoredImage.ExpandedState = true;
            }

            LoadLayout();
        }
        /// <summary>
        /// Runs only for an instrument implementing IImageProviderExtended; a null title keeps the
        /// expander's existing text.
        /// </summary>
        private void UpdateTitles()
        {
            var instrument = EuphylliaAppWrap.Instance.Instrument as IImageProviderExtended;
            if (instrument != null)
            {
                String tmp = instrument.LiveViewTitle;
                if (tmp != null)
                {
                    this.expanderLiveFeed.ExpanderText = tmp;
                }

                tmp = instrument.StoredViewTitle;
                if (tmp != null)
                {
                    this.expanderStoredImage.ExpanderText = tmp;
                }
            }
        }
        /// <summary>
        /// Uses the instrument's control only when it exists and is also a Control; otherwise it
        /// builds the StoredImageControl. Either way _pointImageDisplay and _storedImageControl end
        /// up pointing at the same object.
        /// </summary>
        private void CreateStoredImageControl()
        {
            Control storedControl = null;
            IPointImageDisplayControl pointImageControl = null;
            var instrument = EuphylliaAppWrap.Instance.Instrument as IImageProviderExtended;
            if (instrument != null)
            {
                pointImageControl = instrument.StoredImageControl;
                if (pointImageControl != null)
                {
                    storedControl = pointImageControl as Control;
                }
            }
            if (storedControl == null)		//	not an IPointImageDisplayControl
            {
                StoredImageControl ctlStoredImage = new StoredImageControl();
                storedControl = ctlStoredImage;

                //	Set the stored image control's aspect ratio to
                //		match the camera image.
                float imageRatio = (float)storedControl.Height / (float)storedControl.Width;
                storedPanel.Size = new System.Drawing.Size(storedPanel.Size.Width, (int)(storedPanel.Size.Width * imageRatio));
                storedControl.Size = storedPanel.Size;


                pointImageControl = ctlStoredImage;
            }
            else
            {
                //make the storedPanel resizing with the inserted storedControl
                //so now we can insert instrument supplied stored image controls
                //besides existing StoredImageControl
                storedPanel.AutoSize = true;
                storedPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            }
            storedControl.Location = new System.Drawing.Point(0, 0);
            // Adds the Right anchor to the existing anchors so the control stretches with the
            // panel's width.
            storedControl.Anchor = storedControl.Anchor | AnchorStyles.Right;
            this.storedPanel.Controls.Add(storedControl);
            // For the built-in control, StoredImagePanel_SizeChanged keeps the panel height in
            // step; the instrument control path uses AutoSize instead.
            storedControl.SizeChanged += StoredImagePanel_SizeChanged;

            // Placeholder until a point with a PNG attachment is selected.
            pointImageControl.ShowInformationText(Resources.PointImage_NoData);
            _pointImageDisplay = pointImageControl;
            
            // Passed here because the ActiveDocument setter skipped the display while it was null.
            _pointImageDisplay.ActiveDocument = ActiveDocument;
            _storedImageControl = storedControl;
        }
        /// <summary>
        /// Needs an instrument implementing IImageProvider; its ImageControlPanel is placed inside
        /// livePanel, taking the host's width while the host takes its height.
        /// </summary>
        private void CreateLiveImagePanel()
        {
            var instrument = EuphylliaAppWrap.Instance.Instrument as IImageProvider;
            if (instrument != null)
            {
                Panel livePanel = instrument.ImageControlPanel;
                _liveCameraPanel = livePanel;
                //live image panel
                if (livePanel != null)
                {
                    //panel width same as stored image panel
                    livePanel.Width = this.livePanel.Width;
                    //panel height according to live image panle's height
                    this.livePanel.Size = new System.Drawing.Size(this.livePanel.Size.Width, livePanel.Size.Height);
                    livePanel.Location = new System.Drawing.Point(0, 0);
                    this.livePanel.Controls.Add(livePanel);
                    //register panle's size changed event
                    livePanel.SizeChanged += LiveCameraPanel_SizeChanged;
                    //update prefentence setting
                    object collapseSetting = EuphylliaAppWrap.Instance.Prefs.GetUserSetting("CollapseLiveView");
                    // Unlike the constructor, a missing setting here opens the live expander.
                    if (collapseSetting != null)
                    {
                        var value = collapseSetting as String;
                        if (value == "Yes")
                            this.expanderLiveFeed.ExpandedState = false;
                        else
                            this.expanderLiveFeed.ExpandedState = true;
                    }
                    else
                        this.expanderLiveFeed.ExpandedState = true;
                }
            }
        }

        /// <summary>
        /// Deferred relayout: the flag is cleared first, so each resize moves things once. For
        /// example, livePanel at Y=20 with height 240 puts the expander at 265, and an expander 20
        /// high puts storedPanel at 285.
        /// </summary>
        private void scheduler_OnIdleTick(object sender, EventArgs e)
        {
            if (_adjustBarsOnNextIdle)
            {
                _adjustBarsOnNextIdle = false;

                expanderStoredImage.Location = new System.Drawing.Point(expanderStoredImage.Location.X, 
                                                                        livePanel.Location.Y + livePanel.Height + 5);
                storedPanel.Location = new System.Drawing.Point(storedPanel.Location.X, 
                                                                        expanderStoredImage.Location.Y + expanderStoredImage.Height);
            }
        }

        /// <summary>
        /// Reacts only to the built-in StoredImageControl and makes storedPanel as tall as it.
        /// </summary>
        private void StoredImagePanel_SizeChanged(object sender, EventArgs e)
        {
            if (sender is StoredImageControl)
            {
                var storedImageControl = sender as StoredImageControl;
                int diff = storedImageControl.Height - storedPanel.Height;
                if (diff != 0)
                {
                    //when a point is clicked, camera panel has to resize further
                    storedPanel.Size = new System.Drawing.Size(storedPanel.Width,
                        storedImageControl.Height);
                }
            }
        }
        /// <summary>
        /// The host livePanel follows the instrument panel's height; a relayout is requested only
        /// while the host is visible.
        /// </summary>
        private void LiveCameraPanel_SizeChanged(object sender, EventArgs e)
        {
            if (sender is Panel)
            {
                var livePanel = sender as Panel;
                // The local livePanel is the instrument's panel; this.livePanel is the host.
                int diff = livePanel.Height - this.livePanel.Height;
                if (diff != 0)
                {
                    //live panel height passes back
                    this.livePanel.Size = new System.Drawing.Size(this.livePanel.Width,
                        livePanel.Height);
                    if (this.livePanel.Visible) _adjustBarsOnNextIdle = true;
                }
            }
        }
        /// <summary>
        /// haveImage becomes true once a PNG attachment exists, even if ImageHelper.ExtractImage
        /// returns null, so the placeholder shows only when no PNG attachment is found.
        /// </summary>
        protected void ConnectStoredPointData()
        {
            bool haveImage = false;
            if (_pointImageDisplay != null)
            {
                object imageObj = FindPointData(AttachmentType.Png);
                if (imageObj != null)
                {
                    System.Drawing.Image image = ImageHelper.ExtractImage(imageObj);
                    if (image != null)
                    {
                        // CurrentView is non-null here, because FindPointData returns data only
                        // when a view is set.
                        _pointImageDisplay.ShowImage(image, CurrentView.GetSelectedPointNumber());
                    }
                    haveImage = true;
                    //when point changed, if expander is not open, open it
                    if (!expanderStoredImage.ExpandedState) expanderStoredImage.ExpandedState = true;
                }
                if (!haveImage)
                {
                    _pointImageDisplay.ShowInformationText(Resources.PointImage_NoData);
                }
            }
        }

        #endregion Public Methods

        /// <summary>
        /// Undoes every subscription this panel makes; DisposeMain calls it when disposing.
        /// </summary>
        private void DisconnectEvents()
        {
            DisconnectViewEvents();
            DisconnectDocumentEvents();
            ApplicationHelper.DocViewApp.ActiveDocumentChanged -= theApp_ActiveDocumentChanged;
            EuphylliaAppWrap.Instance.IdleScheduler.RemoveClientForIdleProcessing(scheduler_OnIdleTick);
        }

        /// <summary>
        /// The document must implement IAppDocEx, otherwise the cast throws InvalidCastException.
        /// </summary>
        private void ConnectDocumentEvents()
        {
            if (_activeDocument != null)
            {
                ((IAppDocEx)_activeDocument).Events.OnChanged += activeDocument_Changed;
            }
        }

        private void DisconnectDocumentEvents()
        {
            if (_activeDocument != null)
            {
                ((IAppDocEx)_activeDocument).Events.OnChanged -= activeDocument_Changed;
            }
        }

        /// <summary>
        /// Detaches from the old view before assigning, so only one view's event reaches this
        /// panel; it does not fetch the image itself.
        /// </summary>
        private void SetCurrentView(IHasPointData view)
        {
            DisconnectViewEvents();

            _currentView = view;

            ConnectViewEvents();
        }

        private void ConnectViewEvents()
        {
            if (_currentView != null)
            {
                _currentView.SelectedPointChanged += currentView_SelectedPointChanged;
            }
        }

        private void DisconnectViewEvents()
        {
            if (_currentView != null)
            {
                _currentView.SelectedPointChanged -= currentView_SelectedPointChanged;
            }
        }

        private void theApp_ActiveDocumentChanged(object sender, DocumentEventArgs e)
        {
            ActiveDocument = e.Document;
        }

        /// <summary>
        /// A change batch can hold several events; only the last ActiveViewChanged counts. A new
        /// view that is not IHasPointData becomes null.
        /// </summary>
        private void activeDocument_Changed(object sender, MultipleEventArgs e)
        {
            SingleEventArgs singleArgs = e.GetLastOccurrence((int)AppDocEventType.ActiveViewChanged);
            if (singleArgs != null)
            {
                AppDocActiveViewChangedEventArgs aArgs = singleArgs as AppDocActiveViewChangedEventArgs;
                if (aArgs != null)
                {
                    // Goes through the property so the image is fetched for the new view.
                    CurrentView = aArgs.To.PhysicalView as IHasPointData;
                }
            }
        }

        /// <summary>
        /// Each selection change fetches the image attachment again.
        /// </summary>
        private void currentView_SelectedPointChanged(object sender, SelectedPointEventArgs e)
        {
            ConnectStoredPointData();
        }

        #region Local variable management
        /// <summary>
        /// Loads the stored image brightness and contrast from the user preferences.
        /// </summary>
        protected void LoadLayout()
        {
            // Missing settings default to 50; the stored value must be a boxed int for the cast to
            // succeed.
            IPreferences prefs = MainApp.App.Prefs;

            if (storedPanel != null)
            {
                _pointImageDisplay.Brightness = (int)prefs.GetUserSetting("StoredImageBrightness", 50);
                _pointImageDisplay.Contrast = (int)prefs.GetUserSetting("StoredImageContrast", 50);
            }
        }
        #endregion // Local variable management
        #region Component Designer generated code

        /// <summary>
        /// Removes the live camera panel and disconnects the event handlers.
        /// </summary>
        protected void DisposeMain(bool disposing)
        {
            // The instrument panel is taken out of the host only when its Name matches, whether or
            // not disposing is true.
            if (_liveCameraPanel != null && _liveCameraPanel.Name == "mercurylivePanel")
                this.livePanel.Controls.Remove(_liveCameraPanel);
            if (disposing)
            {
                DisconnectEvents();

                if (_storedImageControl != null)
                {
                    _storedImageControl.SizeChanged -= StoredImagePanel_SizeChanged;
                }
            }
        }

        /// <summary>
        /// Restores the seven saved form settings and lets this tool window and the RealTimePanel
        /// window close or become documents again.
        /// </summary>
        private void ReinstateTrios()
        {
            Form topHandler = MainApp.App.MainForm;		// findform found wrong form!

            topHandler.MinimumSize = MainWindowMinimumSize;
            topHandler.Size = MainWindowSize;
            topHandler.WindowState = MainWindowState;
            topHandler.SizeGripStyle = MainWindowSizeGripStyle;

            topHandler.MinimizeBox = MainWindowMinimizeBox;
            topHandler.MaximizeBox = MainWindowMaximizeBox;
            topHandler.ControlBox = MainWindowControlBox;

            ToolWindow toolWindow = Parent as ToolWindow;
            if (toolWindow != null)
            {
                toolWindow.CanClose = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
                toolWindow.CanBecomeDocument = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
            }

            // Looked up by key; skipped when not found or not a DockCntrlBase.
            var realTimePanel = EuphylliaAppWrap.Instance.FindToolWindow("RealTimePanel") as DockCntrlBase;
            if (realTimePanel != null)
            {
                toolWindow = realTimePanel.Parent as ToolWindow;
                if (toolWindow != null)
                {
                    toolWindow.CanClose = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
                    toolWindow.CanBecomeDocument = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
                }
            }

            ManualMode = false;
        }

        private void MinimizeTrios()
        {
            Form topHandler = MainApp.App.MainForm;		// findform found wrong form!

            // Saved before any change, so ReinstateTrios can bring back a maximized state.
            MainWindowMinimumSize = topHandler.MinimumSize;
            MainWindowSize = topHandler.Size;
            MainWindowState = topHandler.WindowState;
            MainWindowSizeGripStyle = topHandler.SizeGripStyle;
            MainWindowMinimizeBox = topHandler.MinimizeBox;
            MainWindowMaximizeBox = topHandler.MaximizeBox;
            MainWindowControlBox = topHandler.ControlBox;

            // A maximized form is set to Normal first, since the 1x1 size below applies to its
            // normal bounds.
            if (MainWindowState == FormWindowState.Maximized)
            {
                topHandler.WindowState = FormWindowState.Normal;
            }

            // MinimumSize is lowered before Size; otherwise Windows Forms would clamp the new size
            // to the old minimum.
            topHandler.MinimumSize = new System.Drawing.Size(1, 1);
            topHandler.Size = new System.Drawing.Size(1, 1);
            topHandler.SizeGripStyle = SizeGripStyle.Hide;
            topHandler.MinimizeBox = false;
            topHandler.MaximizeBox = false;
            topHandler.ControlBox = false;

            // While shrunk, this tool window and the RealTimePanel window cannot close or become
            // documents.
            ToolWindow toolWindow = Parent as ToolWindow;
            if (toolWindow != null)
            {
                toolWindow.CanClose = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
                toolWindow.CanBecomeDocument = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            }
            var realTimePanel = EuphylliaAppWrap.Instance.FindToolWindow("RealTimePanel") as DockCntrlBase;
            if (realTimePanel != null)
            {
                toolWindow = realTimePanel.Parent as ToolWindow;
                if (toolWindow != null)
                {
                    toolWindow.CanClose = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
                    toolWindow.CanBecomeDocument = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
                }
            }

            ManualMode = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // DisposeMain runs before base.Dispose, so the instrument panel is removed from
            // livePanel and the handlers are detached first.
            DisposeMain(disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CameraPanel));
            this.panel1 = new System.Windows.Forms.Panel();
            this.livePanel = new System.Windows.Forms.Panel();
            this.storedPanel = new System.Windows.Forms.Panel();
            this.expanderStoredImage = new CalroVex.Misc.CustomControls.ControlExpander();
            this.expanderLiveFeed = new CalroVex.Misc.CustomControls.ControlExpander();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // livePanel
            // 
            resources.ApplyResources(this.livePanel, "livePanel");
            this.livePanel.BackColor = System.Drawing.SystemColors.Window;
            this.livePanel.Name = "livePanel";
            // 
            // storedPanel
            // 
            resources.ApplyResources(this.storedPanel, "storedPanel");
            this.storedPanel.BackColor = System.Drawing.SystemColors.Window;
            this.storedPanel.Name = "storedPanel";
            // 
            // expanderStoredImage
            // 
            resources.ApplyResources(this.expanderStoredImage, "expanderStoredImage");
            this.expanderStoredImage.AttachedPanel = this.storedPanel;
            this.expanderStoredImage.BackColor = System.Drawing.Color.Transparent;
            this.expanderStoredImage.ExclusiveOpen = true;
            this.expanderStoredImage.ExpandedState = true;
            this.expanderStoredImage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.expanderStoredImage.ForwardFocus = false;
            this.expanderStoredImage.Name = "expanderStoredImage";
            this.expanderStoredImage.SimpleExpander = false;
            // 
            // expanderLiveFeed
            // 
            resources.ApplyResources(this.expanderLiveFeed, "expanderLiveFeed");
            this.expanderLiveFeed.AttachedPanel = this.livePanel;
            this.expanderLiveFeed.BackColor = System.Drawing.Color.Transparent;
            this.expanderLiveFeed.ExclusiveOpen = true;
            this.expanderLiveFeed.ExpandedState = true;
            this.expanderLiveFeed.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.expanderLiveFeed.ForwardFocus = false;
            this.expanderLiveFeed.Name = "expanderLiveFeed";
            this.expanderLiveFeed.SimpleExpander = false;
            // 
            // CameraPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.storedPanel);
            this.Controls.Add(this.expanderStoredImage);
            this.Controls.Add(this.expanderLiveFeed);
            this.Controls.Add(this.livePanel);
            this.DockSize = new System.Drawing.Size(245, 300);
            this.Name = KeyStr;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}

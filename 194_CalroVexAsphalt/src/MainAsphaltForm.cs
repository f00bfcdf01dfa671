/*
 * Hosts the application's single borderless main window. It picks a dark or light palette
 * depending on whether an optional background.png exists, restores the saved layout, and on Load
 * shows a splash while instrument startup runs. Startup runs either on the UI thread or on a
 * background "Startup" thread, which hands back to UpdateUserInterface through Invoke. The
 * activities handler decides which panel fills activityPanel: its ActivityChanged and
 * SelectionChanged events reach the two SelectActivity overloads, which dispose the old panel and
 * add the new one. An idle timer brings up the lab view during a run or the screen saver
 * otherwise, and user activity hides them. The header and the table's bottom-right corner let the
 * user move, resize and maximize the frameless window, and Escape or closing goes through an exit
 * prompt, a layout save and an application check that can cancel.
 */
namespace CalroVex.Asphalt {
    using System;
    using System.ComponentModel;
    using System.Diagnostics;    
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using Trios.Dialogs;
    using Asphalt.Panels;
    using Asphalt.Properties;
    using AsphaltAdd;
    using CalroVex.Misc.CustomControls;
    using ApplicationIdleData = CalroVex.Misc.CustomControls.ApplicationIdleData;
    using CalroVex.Rheology.AR;
    using CalroVex.CommonComponents.ApplicationSupport.Instrument;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.Utils;
       using static CalroVex.Utils.MainApp;
    using CalroVex.Common.General.ModalDialogSentinel;
    using CalroVex.CommonComponents.General;
    using CalroVex.Common.PublicInterfaces.Utils.Enums;

    /// <summary>
    /// Application main form
    /// </summary>
    public class MainAsphaltForm : Form {
        #region Declarations

        /// <summary>
        /// Keys of the user settings this form reads and writes. LoadLayout and SaveLayout use
        /// indexes 0, 1 and 3 for size, location and window state, so the order of the array must
        /// not change.
        /// </summary>
        [Localizable(false)]
        private readonly string[] _settings = new[] { "FormSize", "FormPos", "Debug", "FormState" };
        /// <summary>
        /// Created with the form and never replaced, so the events hooked in the constructor stay
        /// on the same object for the form's lifetime.
        /// </summary>
        private readonly AsphaltActivities _activitiesHandler = new AsphaltActivities();
        /// <summary>
        /// Guards WatermarkBitmap and WatermarkLabel, so a paint never sees the bitmap from one
        /// SetWaterMark call with the label from another.
        /// </summary>
        private readonly object _key = new object();
        private const string PointOrSizeFormat = "{0},{1}";
        /// <summary>
        /// Used by OnPaintBackground for the watermark label and disposed in DisposeMain.
        /// </summary>
        private readonly Font _watermarkFont = new Font("Microsoft Sans Serif", 36);
        /// <summary>
        /// The panel currently inside activityPanel. This form owns it and disposes it whenever
        /// SelectActivity swaps in another.
        /// </summary>
        private Control _currentActivityPanel;
        /// <summary>
        /// What the form is showing, which can differ from _activitiesHandler.CurrentActivity.
        /// ActivityChanged compares the two to decide whether to rebuild the panel.
        /// </summary>
        private AsphaltActivityType _currentDisplayedActivity;
        /// <summary>
        /// Filled through the out parameter of the startup call, possibly on the startup thread.
        /// UpdateUserInterface reads it after Invoke has switched to the UI thread.
        /// </summary>
        private string _nonUiErrorMessage;        
        private AsphaltStatusPanel _instrumentStatusPanel;
        /// <summary>
        /// Shown in MainAsphaltFormLoad and closed, disposed and cleared only when startup
        /// succeeds.
        /// </summary>
        private Splash _splashDialog;
        private AsphaltScreenSaverWindow _asphaltScreenSaver;
        private AsphaltLabView _asphaltLabView;
        /// <summary>
        /// Made once in the constructor from PrimaryButtonColor, so the watermark label keeps the
        /// palette chosen at construction.
        /// </summary>
        private readonly Brush _primaryButtonColorBrush;
        #endregion


        #region Move the form from top
        /// <summary>
        /// Cursor offset inside HeaderPanel at mouse down, kept so the window moves with the grab
        /// point.
        /// </summary>
        private int movX;
        private int movY;
        /// <summary>
        /// True between a mouse down and a mouse up on the header while the window is Normal.
        /// </summary>
        private bool isMoving;
        #endregion

        #region resizing form
        /// <summary>
        /// Mx and My hold the cursor's screen position and Sw and Sh the form's width and height,
        /// all captured when a resize drag starts in OnMouseDownSizer.
        /// </summary>
        private int Mx, My, Sw, Sh;
        private bool isSizing;
        /// <summary>
        /// Side in pixels of the square at the bottom-right corner of tableLayoutPanel1 that starts
        /// a resize.
        /// </summary>
        const int cGrip = 16;      
        const int cCaption = 32;
        #endregion

        #region Designer fields
        private IContainer components;
        private ApplicationIdle applicationIdle1;
        private TableLayoutPanelNoFlicker tableLayoutPanel1;
        private Panel activityPanel;
        private Panel statusPanel;
        private MarqueePanel marqueePanel;
        private AsphaltAdd.HeaderPanel HeaderPanel;
        #endregion

        #region Public Methods & Properties

        /// <summary>
        /// Order matters here. The static colours must be set before the brush and
        /// InitializeComponent, and the designer's colours and idle time are then overwritten.
        /// </summary>
        public MainAsphaltForm() {

            Image imgBackgound = null;
            // The relative path is resolved against the current working directory, so the dark
            // palette applies only when background.png sits there.
            if (File.Exists("background.png"))
            {
                imgBackgound = Image.FromFile("background.png");
                // With the custom image, buttons use black with a darker gold hover colour;
                // without it, white with a lighter one.
                PrimaryButtonColor = Color.Black;
                HoverButtonColor = Color.FromArgb(255, 198, 148, 42);
                // Affect all CustomButtons
                global::AsphaltAdd.CustomButton.HoverButtonColor1 = MainAsphaltForm.HoverButtonColor;
            }
            else
            {
                PrimaryButtonColor = Color.White;
                HoverButtonColor = Color.FromArgb(255, 255, 192, 57);
                // Affect all CustomButtons
                global::AsphaltAdd.CustomButton.HoverButtonColor1 = MainAsphaltForm.HoverButtonColor;
            }


            _primaryButtonColorBrush = new SolidBrush(PrimaryButtonColor);

            // The application singleton receives this form before any of its controls exist.
            AppInstance.Initialize(this);

            // The InitializeComponent() call is required for Windows Forms designer support.
            InitializeComponent();

            // Runs after InitializeComponent because the designer sets the marquee text to white,
            // which this replaces with the chosen palette.
            marqueePanel.ForeColor = PrimaryButtonColor;

            // Control colors
            BackColor = PrimaryButtonColor;

            // Without background.png the designer's Background4 image stays in place and only
            // BackColor changes.
            if (imgBackgound != null)
            {
                BackgroundImage = imgBackgound;
            }

            FormBorderStyle = FormBorderStyle.None;
            // KeyPreview lets the form see Escape even while a child control has focus.
            KeyPreview = true;
            this.KeyDown += Form_KeyDown;

            // create the screen saver
            CreateScreenSaver();

            // create across LabView 
            CreateAcrossLabView();

            // Set timeout for when the screen saver will activate.
            applicationIdle1.IdleTime = new TimeSpan(0, 0, 2, 0);

            
            // Hook up activity changed event handler.
            _activitiesHandler.ActivityChanged += ActivityChanged; 

            // Hook up activity changed event handler.
            _activitiesHandler.SelectionChanged += SelectionChanged; 

            // Hook up form closed event handler.
            this.Closing += OnFormClosing; 

            // The saved layout replaces the designer's Maximized state before the form is first
            // shown.
            LoadLayout(); 

            // Windows Forms keeps later Width and Height assignments, including those from
            // OnMouseMoveSizer, at or above 1280 by 1024. OnDoubleClick restores the window to
            // exactly this size.
            this.MinimumSize = new Size(1280, 1024);
                            

            AppInstance.InitializeUserInterfaceComponents(this);
        }

      
        /// <summary>
        ///     Property that returns the TitleText
        /// </summary>
        public string Title {
            get {
                return Text;
            }

            set {
                Text = value;
            }
        }


        /// <summary>
        ///     Gets the currently running activity.
        /// </summary>
        public AsphaltActivities ActivitiesHandler {
            get {
                return _activitiesHandler;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether the across LabView is visible.
        ///     <see cref="IsAcrossLabViewVisible"/>.
        /// </summary>
        public bool IsAcrossLabViewVisible {
            get {
                // False before CreateAcrossLabView has run, as well as while the lab view is
                // hidden.
                return _asphaltLabView != null && _asphaltLabView.Visible;
            }
        }

        #endregion
        /// <summary>
        /// Gets the AsphaltApp instance.
        /// </summary>
        private static AsphaltApp AppInstance {
            get {
                return AsphaltApp.Instance;
            }
        }


        /// <summary>
        /// Write-only: the text goes straight to the marquee panel and nothing is stored here.
        /// </summary>
        public string Message {
            set {
                marqueePanel.Message = value;
            }
        } // Message


        #region Protected Methods and Properties

        /// <summary>
        /// Gets the instrument status panel.
        /// </summary>
        public AsphaltStatusPanel InstrumentStatusPanel {
            get {
                return _instrumentStatusPanel;
            }
        }

        /// <summary>
        ///     Called when the run state has changed.
        /// </summary>
        public void OnRunStateChanged() {
            // Runs on the calling thread. Only a MainPanel that is currently shown gets its
            // buttons refreshed.
            UpdateAvailableActions();
        }

        /// <summary>
        /// A null bitmap removes the watermark, and a null label draws the image without text.
        /// Invalidate afterwards makes OnPaintBackground redraw with the new pair.
        /// </summary>
        public void SetWaterMark(Bitmap bitmap, string label) {
            lock (_key) {
                this.WatermarkBitmap = bitmap;
                this.WatermarkLabel = label;
            }
            Invalidate();
        }


        #endregion

        #region Private fields and methods

        /// <summary>
        /// Read and written only under _key.
        /// </summary>
        private Bitmap WatermarkBitmap { get; set; }

        private string WatermarkLabel { get; set; }

        /// <summary>
        /// Static, so these values are shared by every instance of the form and, through
        /// CustomButton.HoverButtonColor1, by the buttons.
        /// </summary>
        public static Color HoverButtonColor { get; set; }

        public static Color PrimaryButtonColor { get; set; }


        #endregion      

        #region Protected Methods and Properties

        /// <summary>
        /// Draws the watermark over the normal background, anchored to the bottom-left corner of
        /// the client area.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) {
            base.OnPaintBackground(e);
            lock (_key) {
                if (WatermarkBitmap == null) {
                    return;
                }

            // Crops off the left quarter and the bottom quarter of the bitmap and stretches what
            // remains to the full bitmap size. For a 400 by 200 bitmap the source is x 100, y 0,
            // 300 by 150, drawn into 400 by 200.
            Rectangle sourceRectangle = new Rectangle(
                (int)Math.Round(WatermarkBitmap.Width * 0.25), 
                0, 
                WatermarkBitmap.Width - (int)Math.Round(WatermarkBitmap.Width * 0.25), 
                WatermarkBitmap.Height - (int)Math.Round(WatermarkBitmap.Height * 0.25));

                // The destination's top edge is ClientSize.Height minus the bitmap height, so the
                // image sits flush with the bottom of the client area. With a client height of
                // 1024 and a 200-pixel bitmap it starts at y 824.
                Rectangle destinationRectangle = new Rectangle(0, ClientSize.Height - WatermarkBitmap.Height, WatermarkBitmap.Width, WatermarkBitmap.Height);
                e.Graphics.DrawImage(WatermarkBitmap, destinationRectangle, sourceRectangle, GraphicsUnit.Pixel);


                if (WatermarkLabel == null) {
                    return;
                }

                e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                // The text starts just right of the image, at x equal to the bitmap width, and 70
                // percent of the bitmap height above the bottom. With 1024 and 200 that gives y
                // 884.
                e.Graphics.DrawString(WatermarkLabel, _watermarkFont, _primaryButtonColorBrush, WatermarkBitmap.Width, ClientSize.Height - (0.70f * WatermarkBitmap.Height));
            }
        }


        /// <summary>
        /// Called from Dispose whatever the disposing flag is, after the designer components have
        /// been released.
        /// </summary>
        protected void DisposeMain(bool disposing) {
            if (_activitiesHandler != null) {
                _activitiesHandler.ActivityChanged -= ActivityChanged;
            }
            if (_watermarkFont != null) {
                _watermarkFont.Dispose();
            }
        }

        /// <summary>
        ///  Override form params to always enable double buffering
        /// </summary>
        protected override CreateParams CreateParams {
            get {
                var parms = base.CreateParams;
                parms.ExStyle |= 0x02000000; // Turn on WS_EX_COMPOSITED
                return parms;
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Drawing of the three panels stays suspended until UpdateUserInterface succeeds, so the
        /// splash covers a still frame while the panels are filled in.
        /// </summary>
        private void MainAsphaltFormLoad(object sender, EventArgs e) {
            _splashDialog = new Splash();
            _splashDialog.Show(this);
            AsphaltUtilities.SuspendDrawing(activityPanel);
            AsphaltUtilities.SuspendDrawing(marqueePanel);
            AsphaltUtilities.SuspendDrawing(statusPanel);

            // Depending on the startup parameters, startup either runs here and blocks the UI
            // thread until it is done, or runs on a background thread while the splash stays
            // responsive.
            if (InstrumentFactory.UseMainThreadOnStartup(AsphaltApp.StartupParameters)) {
                InitializeNonUserInterfaceObjects();
            } else {
                CreateInstrumentStartupThread();
            }
            // The idle timer starts at once, so on the threaded path it can fire before startup
            // has finished.
            applicationIdle1.Start();
        }

        // Select new activity
        private void SelectActivity(AsphaltActivityType newActivity) {
            // Ignored while closing, since OnFormClosing has set the flag and panels are not
            // rebuilt during shutdown.
            if (AppInstance.IsShuttingDown) {
                return;
            }
            // Marshals to the UI thread synchronously, so the caller waits until the panel has
            // been swapped.
            if (InvokeRequired) {                
                Invoke(new SelectDelegate(SelectActivity), new object[] { newActivity });
                return;
            }
            // Selecting the activity already shown does nothing, so the existing panel keeps its
            // state.
            if (_currentDisplayedActivity != newActivity) {
                _currentDisplayedActivity = newActivity;
                _activitiesHandler.CurrentActivity = newActivity;
                if (activityPanel.Controls.Count > 0) {
                    // Only index 0 is removed. This method adds at most one control to
                    // activityPanel.
                    activityPanel.Controls.RemoveAt(0);                    
                }

                if (_currentActivityPanel != null) {
                    // The field is cleared before Dispose, so any code reached during disposal
                    // sees no current panel rather than a disposed one.
                    Control currentActivityPanel = _currentActivityPanel;
                    _currentActivityPanel = null;
                    currentActivityPanel.Dispose();
                }
                // The handler builds the panel for the CurrentActivity set just above, which is
                // why that assignment must come first.
                _currentActivityPanel = _activitiesHandler.GetActivityPanel();
                if (_currentActivityPanel != null) {
                    _currentActivityPanel.Dock = DockStyle.Fill;
                    activityPanel.Controls.Add(_currentActivityPanel);
                }
                // After the swap, EnableControls applies the handler's state to the new panel's
                // buttons.
                EnableControls();
            }
        }

        /// <summary>
        /// Shows the screen saver or the across LabView when the application becomes idle.
        /// </summary>
        private void OnApplicationIdle(object sender, EventArgs e) {
            // With the lab view disabled this handler does nothing at all, so the screen saver is
            // not started either.
            if (AsphaltSettings.DisableAcrossLabView) {
                return;
            }

            // Sending the table to the back lets the lab view or screen saver, which are siblings
            // in the same Controls collection, draw on top when they start.
            tableLayoutPanel1.SendToBack();
            bool isRunning = false;
            var instrument = AsphaltApp.Instance.Instrument;
            // A run counts as active when the instrument reports busy or running. Only if it does
            // not does the run handler's stage decide, and any other handler type counts as idle.
            if (instrument != null && (instrument.IsBusy || instrument.IsRunning)) {
                isRunning = true;
            } else {
                AsphaltRun run = ActivitiesHandler.ActivityHandler as AsphaltRun;
                if (run != null) {
                    isRunning = run.RunStage == AsphaltRunStage.Running;
                }
            }

            // During a run the screen saver gives way to the lab view, which is filled with the
            // current timing before it starts. When nothing runs, the screen saver starts only if
            // it is enabled and neither overlay is already up.
            if (isRunning) {
                if (_asphaltScreenSaver.Visible) {
                    _asphaltScreenSaver.Stop();
                }
                if (!_asphaltLabView.Visible && !AsphaltSettings.DisableAcrossLabView) {
                    UpdateLabView(_asphaltLabView, EventArgs.Empty);
                    _asphaltLabView.Start();
                }
            } else if (!_asphaltScreenSaver.Visible && !_asphaltLabView.Visible && AsphaltSettings.EnableAsphaltScreenSaver) {
                _asphaltScreenSaver.Start();
            }
        }

        /// <summary>
        /// Hides the screen saver and the across LabView on user activity.
        /// </summary>
        private void OnUserActivity(object sender, ApplicationIdleData.ActivityEventArgs e) {
            // Most input arrives with both overlays hidden, and this early return keeps ordinary
            // activity from suspending and resuming drawing of the whole form.
            if (!_asphaltScreenSaver.Visible && !_asphaltLabView.Visible) {
                return;
            }

            // Suspending the whole form makes both stops appear as a single repaint. The finally
            // resumes drawing even if a Stop throws.
            AsphaltUtilities.SuspendDrawing(this);
            try {
                if (_asphaltScreenSaver.Visible) {
                    _asphaltScreenSaver.Stop();
                    _asphaltScreenSaver.SendToBack();
                }
                if (_asphaltLabView.Visible) {
                    _asphaltLabView.Stop();
                    _asphaltLabView.SendToBack();
                }
            } finally {
                AsphaltUtilities.ResumeDrawing(this);
            }
        }

        #endregion


        /// <summary>
        /// Used for SelectionChanged. Unlike the other overload it neither checks for shutdown nor
        /// marshals to the UI thread, and it passes the tag on to the activity handler.
        /// </summary>
        private void SelectActivity(AsphaltActivityType newActivity, string tag) {
            if (_currentDisplayedActivity != newActivity) {
                _currentDisplayedActivity = newActivity;
                _activitiesHandler.CurrentActivity = newActivity;
                if (activityPanel.Controls.Count > 0) {
                    activityPanel.Controls.RemoveAt(0);
                }

                if (_currentActivityPanel != null) {
                    Control currentActivityPanel = _currentActivityPanel;
                    _currentActivityPanel = null;
                    currentActivityPanel.Dispose();
                }
                _currentActivityPanel = _activitiesHandler.GetActivityPanel();
                // The tag is set after GetActivityPanel, so it reaches the handler of the new
                // activity. A null ActivityHandler here would throw.
                _activitiesHandler.ActivityHandler.SetTag(tag);
                if (_currentActivityPanel != null) {
                    // A ConfigurePanel gets activityPanel's current size instead of docking, so it
                    // keeps that size if activityPanel is resized later.
                    if (_currentActivityPanel is ConfigurePanel) {
                        _currentActivityPanel.Size = activityPanel.Size;
                    } else {
                        _currentActivityPanel.Dock = DockStyle.Fill;
                    }
                    activityPanel.Controls.Add(_currentActivityPanel);
                }
                EnableControls();
            }
        }

        /// <summary>
        /// Signatures used to call back into this form through Invoke.
        /// </summary>
        private delegate void NoParametersDelegate();
        private delegate void UpdateUserInterfaceDelegate(bool isDataLoaded);
        private delegate void SelectDelegate(AsphaltActivityType newActivity);

        /// <summary>
        /// Applies state logic to any new panel shown.
        /// </summary>
        private void EnableControls() {
            // After disposal or during shutdown the call is dropped, so late events from other
            // threads do not touch controls.
            if (!IsDisposed && !AsphaltApp.Instance.IsShuttingDown) {
                if (this.InvokeRequired) {
                    this.Invoke(new NoParametersDelegate(EnableControls));
                    return;
                }

                // Only MainPanel panels take part; any other panel, or no panel, is left as it is.
                MainPanel innerActivityPanel = _currentActivityPanel as MainPanel;
                if (innerActivityPanel != null) {
                    innerActivityPanel.EnableControls(_activitiesHandler);
                }
            }
        }


        /// <summary>
        /// Changes the panel for a new activity
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ActivityChanged(object sender, EventArgs e) {
            // Runs for every activity change, before deciding whether the panel itself must be
            // replaced.
            EnableControls();

            var handler = sender as AsphaltActivities;

            if (handler != null) {
                // Moving to Utilities from Run opens the Configure tab, and moving to it from
                // Results opens the Utilities tab. In both cases SetPanelTab is set before
                // SelectActivity builds the new panel.
                if (handler.CurrentActivity == AsphaltActivityType.Utilities && this._currentDisplayedActivity == AsphaltActivityType.Run) {
                    handler.SetPanelTab = "Configure";
                    SelectActivity(handler.CurrentActivity);
                    return;
                }

                if (handler.CurrentActivity == AsphaltActivityType.Utilities && this._currentDisplayedActivity == AsphaltActivityType.Results) {
                    handler.SetPanelTab = "Utilities";
                    SelectActivity(handler.CurrentActivity);
                    return;
                }

                // Any other change only rebuilds the panel when the new activity is Utilities, or Main (to which the
                // activities return after a run, Configure's Back and a utility action), and differs from what is shown.
                if ((handler.CurrentActivity != _currentDisplayedActivity) &&
                        (handler.CurrentActivity == AsphaltActivityType.Utilities || handler.CurrentActivity == AsphaltActivityType.Main)) {
                    SelectActivity(handler.CurrentActivity);
                }
            }
        }

        /// <summary>
        /// Starts the startup thread.
        /// </summary>
        private void CreateInstrumentStartupThread() {
            // As a background thread it does not keep the process alive once the main window
            // closes. It copies the starting thread's culture, so formatting matches the UI.
            Thread nonUiThread= new System.Threading.Thread(InitializeNonUserInterfaceObjects) {
                IsBackground = true,
                Name = "Startup",
                CurrentCulture = Thread.CurrentThread.CurrentCulture
            };
            nonUiThread.Start();
        }


        /// <summary>
        /// Initializes the non UI (none User Interface) objects.
        /// </summary>
        private void InitializeNonUserInterfaceObjects() {
            try {
                // A false result without an exception means startup did not complete.
                // UpdateUserInterface(false) then shows the message, if there is one, and closes
                // the form.
                if (!AppInstance.InitializeNonUserInterfaceObjects(_splashDialog, out _nonUiErrorMessage)) {
                    Invoke(new UpdateUserInterfaceDelegate(UpdateUserInterface), new object[] { false });
                    return;
                }

                // With no instrument there is no status panel, and the marquee keeps its null
                // instrument.
                if (AppInstance.Instrument != null) {
                    CreateStatusPanel();
                    marqueePanel.Instrument = AppInstance.Instrument;
                    marqueePanel.ActivitiesHandler = _activitiesHandler;
                }
                // The parameters are saved to the local files for every address except
                // "localhost".
                if (AsphaltApp.StartupParameters.InstDotIP != "localhost") {
                    AsphaltApp.StartupParameters.SaveStartupParametersToLocalFiles();
                }
            } catch (BadInstrumentIPException) {
                // This exception leaves without calling UpdateUserInterface. The finally still
                // stops the listening threads.
                return;
            }
            catch (Exception exception) {
                // Any other failure, including one rethrown from CreateStatusPanel, is reported in
                // a dialog and then ends startup the same way as a false result.
                string message = string.Format(Resources.DefaultNonUIErrorMessage, exception.Message);
                AsphaltApp.Instance.NotifyDialog(NotificationLevel.Error, 10700, message, exception, true, true, null);
                Invoke(new UpdateUserInterfaceDelegate(UpdateUserInterface), new object[] { false });
                return;
            } finally {
                // Runs on every path, success included, before UpdateUserInterface is invoked.
                QuadaRio.ConnectionHelper.StopListeningThreads();
            }

            // Reached only when nothing above returned or threw. Invoke waits for the UI thread to
            // finish UpdateUserInterface.
            Invoke(new UpdateUserInterfaceDelegate(UpdateUserInterface), new object[] { true });
        }


        /// <summary>
        /// Updates the user interface.
        /// </summary>
        /// <param name="isDataLoaded">
        /// if set to <c>true</c> the data is loaded.
        /// </param>
        private void UpdateUserInterface(bool isDataLoaded) {
            // Runs on both outcomes, so even a failed startup builds the Utilities panel before
            // the form closes.
            SelectActivity(AsphaltActivityType.Utilities);
            if (isDataLoaded) {
                // Refresh paints the form synchronously before the splash closes, so the main
                // window is not blank underneath it.
                Refresh();
                _splashDialog.Close();
                _splashDialog.Dispose();
                _splashDialog = null;
                _activitiesHandler.StartupCompleted();

                IInstrument instrument = AppInstance.Instrument;

                if (instrument != null) {
                    HeaderPanel.InstrumentName = instrument.Name;
                    Title = string.Format(Resources.TitleTemplateText, instrument.Name);
                }

                AppInstance.AddApplicationStartNotification();

                if (instrument != null) {
                    AppInstance.NotifyNoDialog(NotificationLevel.Information, 10140, string.Format(Resources.NotifyInstrument, instrument.Name, instrument.ConnectionPoint), null, false);
                }

                // Only instruments that implement this interface post their held-back
                // notifications, and they do so after the start notification above.
                var deferred = instrument as IInstrumentNotifications;
                if (deferred != null) {
                    deferred.PostDeferredNotifications();
                }

                // Runs after the start notifications and before the buttons and the Utilities
                // panel are brought up to date.
                SaveStartupData();
                UpdateAvailableActions();
                UtilitiesPanel utilitiesPanel = _activitiesHandler.UtilitiesHandler.GetMainPanel() as UtilitiesPanel;
                if (utilitiesPanel != null) {
                    utilitiesPanel.Initialize();
                }

                // Offline is shown both when there is no instrument and when it is not online;
                // otherwise the marquee shows idle.
                marqueePanel.SetState(instrument == null || !instrument.IsOnline ? MarqueePanel.InstrumentState.Offline : MarqueePanel.InstrumentState.Idle,
                    instrument == null || !instrument.IsOnline ? Resources.StatusOfflineText : Resources.StatusIdleText);

                // A failure here is caught, so the rest of startup, including resuming the panels,
                // still happens.
                var setup = AppInstance.Instrument as IInstrumentInitialization;
                if (setup != null) {
                    try {
                        setup.OnInitializationComplete();
                    } catch (Exception exception) {
                        // The failure is logged as a notification and traced, and startup then
                        // finishes so the panels are resumed.
                        if (AppInstance != null) {
                            AppInstance.NotifyNoDialog(NotificationLevel.Error, 10000, Resources.NotifyUnhandledException + exception.ToString().ToLower().Replace("unhandled", string.Empty), null, false);
                        }
                        Trace.WriteLine(exception.Message);
                    }
                }
            } else {
                // With no message, the form closes without a dialog.
                if (!string.IsNullOrEmpty(_nonUiErrorMessage)) {
                    TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, Resources.Error_Title, _nonUiErrorMessage, MessageBoxIcon.Error);
                }
                Close();
                // Closing disposed the form and its panels: there is nothing left to draw.
                return;
            }
            // Drawing is resumed for the three panels suspended in MainAsphaltFormLoad.
            AsphaltUtilities.ResumeDrawing(activityPanel);
            AsphaltUtilities.ResumeDrawing(marqueePanel);
            AsphaltUtilities.ResumeDrawing(statusPanel);
        }

        /// <summary>
        /// Updates the available actions (buttons).
        /// </summary>
        private void UpdateAvailableActions() {
            // Runs on the calling thread and, like EnableControls, reaches only MainPanel panels.
            MainPanel innerActivityPanel = _currentActivityPanel as MainPanel;
            if (innerActivityPanel != null) {
                innerActivityPanel.UpdateAvailableActions(_activitiesHandler);
            }
        }

        /// <summary>
        /// Loads the saved form location and size
        /// </summary>
        private void LoadLayout() {
            try {
                // FormSize is stored as "width,height". Each part is raised to the current
                // MinimumSize, so "1400,1100" gives that size unless MinimumSize is larger.
                string value = (string)AppInstance.Prefs.GetUserSetting(_settings[0]);
                if (value != null) {
                    string[] sizes = value.Split(',');
                    ClientSize = new Size(Math.Max(int.Parse(sizes[0]), MinimumSize.Width), Math.Max(int.Parse(sizes[1]), MinimumSize.Height));
                }
                value = (string)AppInstance.Prefs.GetUserSetting(_settings[1]);
                if (value != null) {
                    // A missing or non-numeric part throws. The empty catch below then leaves the
                    // rest of the layout, including the window state, as it was.
                    string[] locations = value.Split(',');
                    Location = new Point(int.Parse(locations[0]), int.Parse(locations[1]));
                }
                // The stored state defaults to Maximized. Any other stored value, Minimized
                // included, opens the window Normal.
                FormWindowState stateType = (FormWindowState)AppInstance.Prefs.GetUserSetting(_settings[3], (int)FormWindowState.Maximized);

                if (stateType == FormWindowState.Maximized) {
                    WindowState = FormWindowState.Maximized;
                } else {
                    WindowState = FormWindowState.Normal;
                }
            } catch (Exception) { }
        }
        
        /// <summary>
        /// Saves the form location and size to the preference file
        /// </summary>
        private void SaveLayout() {
            // Nothing is saved while the window is minimized, so the stored layout is the last one
            // seen in Normal or Maximized state.
            if (WindowState != FormWindowState.Minimized) {
                AppInstance.Prefs.SetUserSetting(_settings[0], string.Format(PointOrSizeFormat, ClientSize.Width, ClientSize.Height));
                AppInstance.Prefs.SetUserSetting(_settings[1], string.Format(PointOrSizeFormat, Location.X, Location.Y));
                AppInstance.Prefs.SetUserSetting(_settings[3], (int)WindowState);
            }
        }

        /// <summary>
        /// Shuts down the application and saves the form location and size.
        /// </summary>
        private void OnFormClosing(object sender, CancelEventArgs e) {
            // The layout is saved before the application is asked, so it is stored even when
            // closing is cancelled.
            SaveLayout();
            // Set before PreCloseApp so that activity changes arriving during the check are
            // ignored. It is cleared again if closing is refused.
            AppInstance.IsShuttingDown = true;

            // Check with the application that we can actually shut down.
            if (AppInstance.PreCloseApp(WindowState, ActivitiesHandler)) {
                // No, we cannot
                e.Cancel = true;
                AppInstance.IsShuttingDown = false;
            }
        }
        

        /// <summary>
        /// Creates the status panel.
        /// </summary>
        private void CreateStatusPanel() {
            // Called from the startup thread, so it re-enters itself on the UI thread while the
            // caller waits.
            if (InvokeRequired) {
                Invoke(new NoParametersDelegate(CreateStatusPanel));
                return;
            }

            try {
                // Layout is suspended on both the table and the form, so adding the docked status
                // panel costs one layout pass.
                tableLayoutPanel1.SuspendLayout();
                SuspendLayout();
                _instrumentStatusPanel = new AsphaltStatusPanel(AsphaltApp.Instance.Instrument, ActivitiesHandler) { Dock = DockStyle.Fill };


                statusPanel.Controls.Add(_instrumentStatusPanel);

                tableLayoutPanel1.ResumeLayout();
                tableLayoutPanel1.PerformLayout();
                ResumeLayout();
                PerformLayout();
            } catch (Exception e) {
                Trace.WriteLine("Create status panel exception " + e);
                // The exception is rethrown after tracing, so InitializeNonUserInterfaceObjects
                // reports it and closes the form.
                throw;
            }
        }
        #region mouse move gripper functions


        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Escape is handled; every other key passes on untouched.
            if (e.KeyCode == Keys.Escape)
            {

                // The lambda is given to TAMessageBox as a source of a default answer from the
                // registered modal-dialog result provider. Only Yes closes the form, which then
                // goes through OnFormClosing and may still be refused.
                if (TAMessageBox.Show(

                    Resources.PromptExit, Resources.Title, MessageBoxButtons.YesNo, () =>

                                  ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                       .Get<IRheology_AR_FastTrack_ModalDialogDefaultResultProvider>()
                       .Asphalt_MainAsphaltForm_GetPromptExitConfirmation()



                    , MessageBoxIcon.Exclamation).Equals(DialogResult.Yes))
                {
                    this.Close();
                }
            }
        }


        #endregion

        private void OnSizeChanged(object sender, EventArgs e)
        {

        }

        #region mouse events

        /// <summary>
        /// Double-clicking the header toggles between maximized and a Normal window at exactly the
        /// minimum size.
        /// </summary>
        private void OnDoubleClick(object sender, EventArgs e) {

            if (WindowState == FormWindowState.Maximized)
            {
                WindowState = FormWindowState.Normal;
                this.DoubleBuffered = true;
                this.SetStyle(ControlStyles.ResizeRedraw, true);

                // The fourth table row is used only in the Normal state. A row style is added only
                // when there are fewer styles than rows, so repeated toggles add it once, and it
                // is 16 pixels high, the same as cGrip.
                tableLayoutPanel1.RowCount = 4;
                this.Size = this.MinimumSize;

                // Ensure table layout has grow for FixedSize
                if (tableLayoutPanel1.RowStyles.Count < tableLayoutPanel1.RowCount)
                {
                    tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 16F));
                }
                return;
            }
            else
            {
                this.SetStyle(ControlStyles.ResizeRedraw, false);
                // Back in the maximized state the fourth row is dropped, and redraw on resize and
                // double buffering are turned off.
                WindowState = FormWindowState.Maximized;
                tableLayoutPanel1.RowCount = 3;
                this.DoubleBuffered = false;
            }

        }

        /// <summary>
        /// Designer components are released first, then DisposeMain runs, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            if (disposing && components != null)
            {
                components.Dispose();
            }

            this.DisposeMain(disposing);

            base.Dispose(disposing);
        }


        private void onMouseDown(object sender, MouseEventArgs e)
        {
            // Dragging starts only in the Normal state; a maximized window does not move.
            if (WindowState == FormWindowState.Normal)
            {
                isMoving = true;
                movX = e.X; movY = e.Y;
            }
        }
        private void onMouseMove(object sender, MouseEventArgs e)
        {
            if (WindowState == FormWindowState.Normal && isMoving)
            {

                // The form's top-left corner follows the cursor minus the grab offset. Grabbing at
                // (100, 10) and moving the cursor to (500, 300) puts the form at (400, 290).
                this.SetDesktopLocation(MousePosition.X - movX, MousePosition.Y - movY);
            }
        }

        private void onMouseUp(object sender, MouseEventArgs e)
        {
            if (WindowState == FormWindowState.Normal)
            {
                isMoving = false;
            }
        }

        #endregion

        #region mouse events for resizing form

        private void OnMouseDownSizer(object sender, MouseEventArgs e)
        {
            // A resize starts only when the press is within cGrip pixels of the table's right and
            // bottom edges. For a 1280 by 1024 table that means X above 1264 and Y above 1008.
            if (e.Location.X > (sender as Panel).Width - cGrip)
            {
                if (e.Location.Y > (sender as Panel).Height - cGrip)
                {
                    isSizing = true;
                    My = System.Windows.Forms.Cursor.Position.Y;
                    Mx = System.Windows.Forms.Cursor.Position.X;
                    Sw = this.Width;
                    Sh = this.Height;
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.SizeNWSE;
                }
            }
        }

        private void OnMouseMoveSizer(object sender, MouseEventArgs e)
        {
            if (isSizing)
            {
                // The new size is the start size plus the cursor's travel since the press. With Sw
                // 1280 and Mx 1270, moving the cursor to 1300 sets Width to 1310.
                this.Width = MousePosition.X - Mx + Sw;
                this.Height = MousePosition.Y - My + Sh;
            }
            else
            {
                // When no resize is running, the corner only shows the diagonal cursor as a hint.
                if (e.Location.X > (sender as Panel).Width - cGrip)
                {
                    if (e.Location.Y > (sender as Panel).Height - cGrip)
                    {
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.SizeNWSE;
                    }
                }
            }

        }

        private void OnMouseUpSizer(object sender, MouseEventArgs e)
        {
            // Every mouse up ends sizing and restores the default cursor, whether or not a resize
            // was running.
            isSizing = false;

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

        }

        #endregion



        /// <summary>
        /// Since on instrument downloads can consume different parameter values, we need to check if the ones being connected are the same value,
        ///    if the reference were different, then we need to update the global parameter that stores the correct connected instrument.
        /// </summary>
        private static void SaveStartupData() {
            // An empty stored serial number is filled from the connected instrument; a non-empty
            // one is left unchanged.
            IInstrument instrument = AppInstance.Instrument;
            if (string.IsNullOrEmpty(AsphaltApp.StartupParameters.InstSerialNo)) {
                if (instrument != null) {
                    // This means we are doing an instrument download and we are creating instrument file here, since instrument download is not clear anything
                    // we need to make sure we save the current verified Serial Number to the file or else it will be lost after shutdown since its actually in a temporary file.
                    AsphaltApp.StartupParameters.InstSerialNo = instrument.SerialNumber;
                }
            }

            // Whatever happened above, the parameters end up marked as verified, connected now and
            // online.
            StartupParameters.InstInfoVerified = true;
            AsphaltApp.StartupParameters.Connected = DateTime.Now;
            AsphaltApp.StartupParameters.InstOffline = false;
        }

        #region AsphaltLabView

        /// <summary>
        /// Creates the asphalt Lab View
        /// </summary>
        private void CreateAcrossLabView() {
            // Hidden until OnApplicationIdle starts it. It is anchored on all sides, so it follows
            // the form's size from its starting 1020 by 742.
            _asphaltLabView = new AsphaltLabView() {
                Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right))),
                BackColor = Color.Transparent,
                Location = new Point(0, 0),
                Margin = new System.Windows.Forms.Padding(11),
                Name = "asphaltLabView",
                Size = new Size(1020, 742),
                TabIndex = 4,
                Visible = false
            };

            // The lab view raises this event to ask for fresh timing, and UpdateLabView answers
            // it.
            _asphaltLabView.UpdateLabView += UpdateLabView;
            Controls.Add(_asphaltLabView);
        }

        /// <summary>
        /// Copies the current run timing and state into the lab view.
        /// </summary>
        private void UpdateLabView(object sender, EventArgs e) {
            // Only a lab view sender is updated. OnApplicationIdle passes the lab view itself as
            // the sender before starting it.
            AsphaltLabView labView = sender as AsphaltLabView;
            if (labView != null) {
                labView.InitalTime = (uint)ActivitiesHandler.TotalTime;
                labView.RemainingTime = (uint)ActivitiesHandler.RemainingTime;
                labView.DoPromptUser = ActivitiesHandler.DoPromptUser;
                labView.DoFlashTime = ActivitiesHandler.DoFlashTime;
                labView.RunState = ActivitiesHandler.LabViewState;
            }
        }

        /// <summary>
        /// Creates the screen saver panel
        /// </summary>
        private void CreateScreenSaver() {
            // Built like the lab view but with no update event. OnApplicationIdle and
            // OnUserActivity start and stop it.
            _asphaltScreenSaver = new AsphaltScreenSaverWindow() {
                Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right))),
                BackColor = Color.Transparent,
                Location = new Point(0, 0),
                Margin = new System.Windows.Forms.Padding(11),
                Name = "asphaltScreenSaver",
                Size = new Size(1020, 742),
                TabIndex = 4,
                Visible = false
            };

            Controls.Add(_asphaltScreenSaver);
        }

        #endregion


        /// <summary>
        /// Called when activity has changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void SelectionChanged(object sender, EventArgs e) {
            // Event arguments of any other type are ignored.
            ActivitySelectEventArgs eventArgs = e as ActivitySelectEventArgs;
            if (eventArgs == null) {
                return;
            }

            AsphaltActivityType type = AsphaltActivityType.Configure;
            AsphaltActivityType actType;
            // The activity name is matched case-insensitively against AsphaltActivityType, so
            // "results" selects Results. An unknown name is traced and Configure is used instead.
            if (Enum.TryParse(eventArgs.Activity, true, out actType)) {
                type = actType;
            } else {
                Trace.WriteLine(string.Format("Invalid tag = {0}", eventArgs.Activity));
            }
            SelectActivity(type, eventArgs.Tag);

        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The 10-second idle time set here is replaced with two minutes by the constructor, which
        /// runs after this method.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainAsphaltForm));
            this.applicationIdle1 = new ApplicationIdle();
            this.tableLayoutPanel1 = new TableLayoutPanelNoFlicker();
            this.activityPanel = new Panel();
            this.statusPanel = new Panel();
            this.marqueePanel = new MarqueePanel();
            this.HeaderPanel = new AsphaltAdd.HeaderPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // applicationIdle1
            // 
            this.applicationIdle1.IdleTime = TimeSpan.Parse("00:00:10");
            this.applicationIdle1.WarnTime = TimeSpan.Parse("00:00:05");
            this.applicationIdle1.Idle += new EventHandler(this.OnApplicationIdle);
            this.applicationIdle1.Activity += new EventHandler<ApplicationIdleData.ActivityEventArgs>(this.OnUserActivity);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = Color.Transparent;
            this.tableLayoutPanel1.Controls.Add(this.activityPanel, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.statusPanel, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.marqueePanel, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.HeaderPanel, 1, 0);
            this.tableLayoutPanel1.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.MouseDown += new MouseEventHandler(this.OnMouseDownSizer);
            this.tableLayoutPanel1.MouseMove += new MouseEventHandler(this.OnMouseMoveSizer);
            this.tableLayoutPanel1.MouseUp += new MouseEventHandler(this.OnMouseUpSizer);
            // 
            // activityPanel
            // 
            resources.ApplyResources(this.activityPanel, "activityPanel");
            this.activityPanel.Name = "activityPanel";
            // 
            // statusPanel
            // 
            resources.ApplyResources(this.statusPanel, "statusPanel");
            this.statusPanel.Name = "statusPanel";
            // 
            // marqueePanel
            // 
            this.marqueePanel.BackColor = Color.Transparent;
            this.marqueePanel.BackgroundImage = Resources.MarqueeBackgroundLeft;
            resources.ApplyResources(this.marqueePanel, "marqueePanel");
            this.tableLayoutPanel1.SetColumnSpan(this.marqueePanel, 2);
            this.marqueePanel.ForeColor = Color.White;
            this.marqueePanel.Instrument = null;
            this.marqueePanel.Name = "marqueePanel";
            // 
            // HeaderPanel
            // 
            this.HeaderPanel.BackColor = Color.FromArgb(68, 68, 68);
            resources.ApplyResources(this.HeaderPanel, "HeaderPanel");
            this.tableLayoutPanel1.SetColumnSpan(this.HeaderPanel, 2);
            this.HeaderPanel.Name = "HeaderPanel";
            this.HeaderPanel.DoubleClick += new EventHandler(this.OnDoubleClick);
            this.HeaderPanel.MouseDown += new MouseEventHandler(this.onMouseDown);
            this.HeaderPanel.MouseMove += new MouseEventHandler(this.onMouseMove);
            this.HeaderPanel.MouseUp += new MouseEventHandler(this.onMouseUp);
            // 
            // MainAsphaltForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Black;
            this.BackgroundImage = Resources.Background4;
            this.Controls.Add(this.tableLayoutPanel1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "MainAsphaltForm";
            this.WindowState = FormWindowState.Maximized;
            this.Load += new EventHandler(this.MainAsphaltFormLoad);
            this.ClientSizeChanged += new EventHandler(this.OnSizeChanged);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

    }
}

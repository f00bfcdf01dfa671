/*
 * Switches one area between two views: a single point image in pointImageControl, or a stored
 * microscope image or video in microscopePlaybackControl, with a file list and draw-and-zoom tools
 * beside it. The two radio buttons choose the view. Toggling them, a file selection, a zoom, the
 * instrument run state and the microscope status all lead to ShowAndHideControls. That method
 * suspends layout, updates the image size, sets visibility and playback mode, and then enables the
 * radio buttons. The constructor links the child controls through one shared
 * MicroscopeImageUiSupport, but the instrument, microscope and child-control events are subscribed
 * only in the Load handler, and only when Instrument is already set, so Instrument and Microscope
 * must be assigned before the control loads.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.VideoCapture;

#endregion

namespace CalroVex.InstrumentARUI.Panels.Microscope
{
    /// <summary>
    /// A UI control to display a micrascope image.
    /// </summary>
    public partial class MicroscopeStoredDisplayControl : UserControl, IPointImageDisplayControl
    {
        #region Delegates

        /// <summary>
        /// This delegate is used in the BeginInvokeForUI method.
        /// </summary>
        private delegate void NoParametersDelegate();

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public MicroscopeStoredDisplayControl()
        {
            // InitializeComponent must come first because the following lines use the child
            // controls it creates. The same _imageSettingsSupport instance is registered with the
            // playback control and handed to draw-and-zoom here, and to filesControl in the Load
            // handler, so all three work on one settings object.
            InitializeComponent();
            _imageSettingsSupport.AddControl(microscopePlaybackControl);
            microscopeDrawAndZoom.MicroscopePlaybackControl = microscopePlaybackControl;
            microscopeDrawAndZoom.ImageSettingsSupport = _imageSettingsSupport;
            microscopeDrawAndZoom.FalseColorChanged += microscopeDrawAndZoom_FalseColorChanged;
        }

        #endregion

        #region Member Variables

        

        /// <summary>
        /// Returns zero, meaning no flags, when no microscope is assigned, so ConnectedToCamera is
        /// false in that case.
        /// </summary>
        private MicroscopeConfigurationType ConfigurationType
        {
            get
            {
                var retValue = (MicroscopeConfigurationType)0;
                if (Microscope != null)
                {
                    retValue = Microscope.ConfigurationType;
                }
                return retValue;
            }
        }

        /// <summary>
        /// Starts at zero and is recorded at the end of each MicroscopeStatusChanged. FixImageSizes
        /// compares it with the current value to detect a change from no camera to camera.
        /// </summary>
        private MicroscopeConfigurationType LastConfigurationType { get; set; }

        private bool ConnectedToCamera
        {
            // A flag test: the result is true whenever the Camera bit is among the configuration
            // flags, whatever other bits are set.
            get { return (ConfigurationType & MicroscopeConfigurationType.Camera) != 0; }
        }

        private bool LastConnectedToCamera
        {
            get { return (LastConfigurationType & MicroscopeConfigurationType.Camera) != 0; }
        }

        private bool CapturingVideo
        {
            // False when no microscope is assigned.
            get { return Microscope != null && Microscope.CapturingVideo; }
        }

        private readonly MicroscopeImageUiSupport _imageSettingsSupport = new MicroscopeImageUiSupport();

        private IMicroscopeAccessory _microscope;
        private IInstrumentAr _instrument;
        private IAppDoc _activeDocument;
        /// <summary>
        /// Set by the ActiveDocument setter. It is read once and then cleared by the next
        /// FileListChanged event.
        /// </summary>
        private bool SelectDocumentWhenListChanges { get; set; }
        #endregion

        #region Properties
        /// <summary>
        /// The microscope instance.
        /// </summary>
        [Browsable(false)]
        public IMicroscopeAccessory Microscope
        {
            get { return _microscope; }
            set
            {
                // The event subscriptions for the microscope are made in the Load handler, not
                // here. The files control only receives the reference.
                _microscope = value;
                filesControl.Microscope = value;
            }
        }

        /// <summary>
        /// The instrument instance.
        /// </summary>
        [Browsable(false)]
        public IInstrumentAr Instrument
        {
            get { return _instrument; }
            set
            {
                _instrument = value;
                microscopePlaybackControl.Instrument = value;
                filesControl.Instrument = value;        // Used to get the names of the settings for the image files. 
            }
        }

        /// <summary>
        /// The brightness from 0 (all black) to 100 (white). Automatic brightness is determined
        /// automatically based on the points in the data file (the current first point or all points).
        /// </summary>
        public int Brightness
        {
            // Brightness and contrast are held by pointImageControl alone. They do not affect the
            // microscope playback view.
            get { return pointImageControl.Brightness; }
            set { pointImageControl.Brightness = value; }
        }

        /// <summary>
        /// The contrast from -100 (all gray) to 100 (high contrast). Automatic brightness is determined
        /// automatically based on the points in the data file (the current first point or all points). 
        /// </summary>
        public int Contrast
        {
            get { return pointImageControl.Contrast; }
            set { pointImageControl.Contrast = value; }
        }

        public IAppDoc ActiveDocument
        {
            get { return _activeDocument; }
            set
            {
                // Only a document that filesControl recognizes as a microscope video document is
                // kept. Any other value, including null, clears _activeDocument. Example:
                // assigning an ordinary data document while a video document is active leaves
                // ActiveDocument null. Assigning the same document again does nothing.
                if (_activeDocument != value)
                {
                    IAppDoc newDoc = null;
                    if (filesControl.IsMicroscopeVideoDocument(value))
                    {
                        newDoc = value;
                        SelectDocumentWhenListChanges = true;
                        // The document is not selected in the list now. The flag makes the next
                        // file-list change select it, and checking the radio switches to the
                        // microscope view through its CheckedChanged handler.
                        radioButtonMicroscope.Checked = true;
                    }
                    _activeDocument = newDoc;
                }
            }
        }
        #endregion

        #region Public Methods

        public void ShowInformationText(string text)
        {
            pointImageControl.ShowInformationText(text);
        }

        public void ShowImage(Image image, int pointNumber)
        {
            pointImageControl.ShowImage(image, pointNumber);
            // If the point-image radio is already checked, CheckedChanged does not fire, so
            // showing another image does not rerun ShowAndHideControls.
            radioButtonPointImage.Checked = true;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Handle the loading and initialization of the control.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">Any event arguments.</param>
        private void MicroscopeControlDisplay_Load(object sender, EventArgs e)
        {
            if (Instrument != null)             // It is null at design-time.
            {
                AutoSize = true;                        // This helps in design when scrolling causes the control to resize.
                // Subscribes to whichever Instrument and Microscope are set at this moment.
                ConnectEvents();

                filesControl.MicroscopePlaybackControl = microscopePlaybackControl;
                filesControl.ImageSettingsSupport = _imageSettingsSupport;

                filesControl.SelectedImageChanged += FilesControl_SelectedImageChanged;
                filesControl.FileListChanged += filesControl_FileListChanged;

                // With a microscope the control starts in point-image view, and without one in
                // microscope view. Each change in Checked fires a handler that runs
                // ShowAndHideControls.
                radioButtonPointImage.Checked = Microscope != null;
                radioButtonMicroscope.Checked = Microscope == null;

                microscopeDrawAndZoom.InitializeSettings();

                microscopePlaybackControl.ImageControl.ZoomChanged += ImageControl_ZoomChanged;
                microscopePlaybackControl.ImageControl.StartPositionSetChanged += ImageControl_StartPositionSetChanged;

                // A final pass after all wiring, so visibility and enabling reflect the completed
                // setup.
                ShowAndHideControls();
            }
            // Runs in both branches, so AutoSize stays on only for the duration of the setup
            // above.
            AutoSize = false;
        }

        /// <summary>
        /// Called when the run state of the instrument (always point-centric).
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">Any event arguments.</param>
        private void InstrumentRunStateChanged(object sender, RunStateEventArgs e)
        {
            if (MainApp.App.InvokeRequiredForUI)
            {
                // The event may arrive on a non-UI thread. BeginInvokeForUI queues the update on
                // the UI thread instead of touching controls directly.
                MainApp.App.BeginInvokeForUI(new NoParametersDelegate(ShowAndHideControls));
            }
            else
            {
                ShowAndHideControls();
            }
        }

        private void Microscope_StatusChanged(object sender, EventArgs e)
        {
            if (MainApp.App.InvokeRequiredForUI)
            {
                // The status update is marshalled to the UI thread in the same way as run-state
                // changes.
                MainApp.App.BeginInvokeForUI(new NoParametersDelegate(MicroscopeStatusChanged));
            }
            else
            {
                MicroscopeStatusChanged();
            }
        }

        private void MicroscopeStatusChanged()
        {
            ShowAndHideControls();
            // Recorded after ShowAndHideControls so that FixImageSizes compared the new status
            // with the previous one. Example: previously no camera, now camera, so the image size
            // is copied. On a later status event with the camera still present, it is not copied
            // again.
            LastConfigurationType = ConfigurationType;
        }

        private void Microscope_Closing(object sender, EventArgs e)
        {
            if (MainApp.App.InvokeRequiredForUI)
            {
                // Unlike the status handlers, closing is dispatched with InvokeForUI rather than
                // BeginInvokeForUI.
                MainApp.App.InvokeForUI(new NoParametersDelegate(MicroscopeClosing));
            }
            else
            {
                MicroscopeClosing();
            }
        }

        private void MicroscopeClosing()
        {
            // Player can be null, in which case there is nothing to stop.
            if (microscopePlaybackControl.Player != null)
            {
                microscopePlaybackControl.Player.Stop();
            }
        }

        private void Microscope_BeforeStartRecording(object sender, EventArgs e)
        {
            if (MainApp.App.InvokeRequiredForUI)
            {
                MainApp.App.InvokeForUI(new NoParametersDelegate(MicroscopeBeforeStartRecording));

            }
            else
            {
                MicroscopeBeforeStartRecording();
            }
        }

        private void MicroscopeBeforeStartRecording()
        {
            // Any playback is stopped before a recording starts.
            if (microscopePlaybackControl.Player != null)
            {
                microscopePlaybackControl.Player.Stop();
            }
        }

        /// <summary>
        /// This is generally called after a change in the state of the system,
        /// where the current view, enabled-ness, and other things need to be reset.
        /// </summary>
        private void ShowAndHideControls()
        {
            // The finally block ensures ResumeLayoutAll runs even if a step throws, which keeps
            // each panel's layout suspension balanced.
            try
            {
                SuspendLayoutAll();
                FixImageSizes();

                // The point image shows only in point view. The settings panel and file list show
                // only in microscope view.
                pointImageControl.Visible = radioButtonPointImage.Checked;
                microscopeImageDisplaySettingsPanel.Visible = radioButtonMicroscope.Checked;
                filesControl.Visible = radioButtonMicroscope.Checked;
                // Called without the suspend flag because layout is already suspended here.
                ShowOrHideTemporaryFiles();

                EnableControls();
            }
            finally
            {
                ResumeLayoutAll();
            }
        }

        private void FixImageSizes()
        {
            // Acts only on a change from no camera to camera. Microscope is non-null here, because
            // ConnectedToCamera is false without one.
            if (ConnectedToCamera && !(LastConnectedToCamera == ConnectedToCamera))
            {
                var size = Microscope.ImageSize;
                microscopePlaybackControl.ImageSize = size;
            }
        }

        /// <summary>
        /// Pass true when calling it on its own, as UpdateSelectedImage does. ShowAndHideControls
        /// passes nothing because it has already suspended layout.
        /// </summary>
        private void ShowOrHideTemporaryFiles(bool doSuspendLayout = false)
        {
            var file = GetFirstSelectedFile();
            try
            {
                if (doSuspendLayout)
                {
                    SuspendLayoutAll();
                }

                microscopePlaybackControl.Visible = radioButtonMicroscope.Checked;
                // A selected bitmap gets still-image mode and a selected video gets playback mode.
                // In point view, or with no selection, the stored image is cleared and playback is
                // turned off.
                if (radioButtonMicroscope.Checked && file != null)
                {
                    microscopePlaybackControl.ShowPlayback = !file.IsBitmap;
                    microscopePlaybackControl.IsVideo = !file.IsBitmap;
                }
                else
                {
                    SetStoredImage(null);
                    microscopePlaybackControl.ShowPlayback = false;
                    microscopePlaybackControl.IsVideo = false;
                }
                microscopePlaybackControl.EnableButtons();
                microscopeDrawAndZoom.Visible = radioButtonMicroscope.Checked;
            }
            finally
            {
                if (doSuspendLayout)
                {
                    ResumeLayoutAll();
                }
            }
        }


        /// <summary>
        /// Controls are enabled based on the state of the microscope accessory, 
        /// its instrument, and current instrument operations.
        /// </summary>
        private void EnableControls()
        {
            var enabled = false;
            if (Instrument != null)
            {
                // The radio buttons are usable only while the instrument is neither busy nor
                // running. Without an instrument they stay disabled.
                enabled = (!Instrument.IsBusy && !Instrument.IsRunning);
            }
            // Video capture also locks the view choice.
            radioButtonPointImage.Enabled = enabled && !CapturingVideo;
            radioButtonMicroscope.Enabled = enabled && !CapturingVideo;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Clean up things when being disposed.
        /// </summary>
        private void DisposeMain()
        {
            // The event subscriptions are made only at run time, so they are removed only outside
            // design mode.
            if (!DesignMode)
            {
                DisconnectMicroscopeEvents();
                DisconnectInstrumentEvents();
            }
            microscopePlaybackControl.ImageControl.ZoomChanged -= ImageControl_ZoomChanged;
            filesControl.SelectedImageChanged -= FilesControl_SelectedImageChanged;
        }

        private void SuspendLayoutAll()
        {
            // Every container is suspended so the many visibility changes produce a single layout
            // pass per container when resumed.
            tableLayoutPanel1.SuspendLayout();
            imagesPanel.SuspendLayout();
            microscopeImageDisplaySettingsPanel.SuspendLayout();
            imageSwitchPanel.SuspendLayout();
            SuspendLayout();
        }

        private void ResumeLayoutAll()
        {
            // ResumeLayout(false) followed by PerformLayout forces exactly one explicit layout for
            // each panel.
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();

            imagesPanel.ResumeLayout(false);
            imagesPanel.PerformLayout();

            microscopeImageDisplaySettingsPanel.ResumeLayout(false);
            microscopeImageDisplaySettingsPanel.PerformLayout();

            imageSwitchPanel.ResumeLayout(false);
            imageSwitchPanel.PerformLayout();

            ResumeLayout(false);
            PerformLayout();
        }

        private List<ImageFileInformation> GetSelectedFiles()
        {
            return filesControl.GetSelectedFiles();
        }

        private ImageFileInformation GetFirstSelectedFile()
        {
            var list = GetSelectedFiles();
            // Returns null when nothing is selected.
            return list.Count > 0 ? list[0] : null;
        }
        
        private void UpdateSelectedImage()
        {
            // A true result from filesControl switches to microscope view. The visibility is then
            // refreshed with its own layout suspension.
            if (filesControl.UpdateSelectedImage())
            {
                radioButtonMicroscope.Checked = true;
            }
            ShowOrHideTemporaryFiles(true);
        }

        #region Image Setting

        private void SetStoredImage(Image image)
        {
            microscopePlaybackControl.ImageControl.ShowImage(image, false);
        }
        #endregion

        #region Image Change

        private void radioButtonPointImage_CheckedChanged(object sender, EventArgs e)
        {
            // Switching views changes both radio buttons, so this and the microscope handler each
            // run once per switch.
            ChangeActiveImageControl();
        }

        private void radioButtonMicroscope_CheckedChanged(object sender, EventArgs e)
        {
            ChangeActiveImageControl();
        }

        private void ChangeActiveImageControl()
        {
            // Zoom is ended before the views change, so leaving or entering microscope view never
            // keeps a zoom.
            EndZoom();
            ShowAndHideControls();
        }

        private void FilesControl_SelectedImageChanged(object sender, EventArgs e)
        {
            ShowAndHideControls();
        }
        #endregion

        #region Events
        private void ConnectEvents()
        {
            ConnectInstrumentEvents();
            ConnectMicroscopeEvents();
        }

        private void ConnectMicroscopeEvents()
        {
            if (Microscope != null)
            {
                Microscope.StatusChanged += Microscope_StatusChanged;
                Microscope.Closing += Microscope_Closing;
                Microscope.BeforeStartRecording += Microscope_BeforeStartRecording;
            }
        }

        private void DisconnectMicroscopeEvents()
        {
            if (Microscope != null)
            {
                Microscope.StatusChanged -= Microscope_StatusChanged;
                Microscope.Closing -= Microscope_Closing;
                Microscope.BeforeStartRecording -= Microscope_BeforeStartRecording;
            }
        }

        private void ConnectInstrumentEvents()
        {
            if (Instrument != null)
            {
                Instrument.RunStateChanged += InstrumentRunStateChanged;
            }
        }

        private void DisconnectInstrumentEvents()
        {
            if (Instrument != null)
            {
                Instrument.RunStateChanged -= InstrumentRunStateChanged;
            }
        }

        private void filesControl_FileListChanged(object sender, ImageFileListChangedEventArgs e)
        {
            // The flag is cleared either way, so only the first list change after ActiveDocument
            // was set selects that document.
            if (SelectDocumentWhenListChanges && ActiveDocument != null)
            {
                filesControl.SelectDocument(ActiveDocument);
            }
            SelectDocumentWhenListChanges = false;
        }

        private void ImageControl_ZoomChanged(object sender, EventArgs e)
        {
            // For a sender that is not an image control, the overlay and zoom-button updates are
            // skipped, but the visibility refresh below still runs.
            var control = sender as IMicroscopeImageControl;
            if (control != null)
            {
                if (control.IsZoomed)
                {
                    // The drawn overlay is cleared whenever zoom is active.
                    microscopeDrawAndZoom.ClearOverlay();
                }
                microscopeDrawAndZoom.UpdateZoomButton();
            }
            ShowAndHideControls();
        }

        private void EndZoom()
        {
            microscopePlaybackControl.ImageControl.EndZoom();
        }

        private void microscopeDrawAndZoom_FalseColorChanged(object sender, EventArgs e)
        {
            // The selected image is reloaded under the new false-colour setting and then
            // repainted.
            UpdateSelectedImage();
            microscopePlaybackControl.Refresh();
        }

        #endregion

        /// <summary>
        /// Called after the user sets the end position for drawn circles or arrows.
        /// </summary>
        private void ImageControl_StartPositionSetChanged(object sender, EventArgs e)
        {
            // Redraws so the controls' enabled state reflects the finished drawing.
            ShowAndHideControls();
        }

        #region Methods to fix the size of image controls.

        private void microscopePlaybackControl_SizeChanged(object sender, EventArgs e)
        {
            FixImageLocation(microscopePlaybackControl);
        }

        private void microscopePlaybackControl_Resize(object sender, EventArgs e)
        {
            FixImageLocation(microscopePlaybackControl);
        }

        private void imagesPanel_SizeChanged(object sender, EventArgs e)
        {
            FixImageLocation(microscopePlaybackControl);
        }

        private void imagesPanel_Resize(object sender, EventArgs e)
        {
            FixImageLocation(microscopePlaybackControl);
        }

        /// <summary>
        /// Centres the control horizontally with equal left and right margins, keeping the top and
        /// bottom margins. Example: a panel width of 700 and a control width of 640 gives 700 &gt;
        /// 646, so both margins become 30. A panel width of 645 fails the test and leaves the
        /// margins unchanged. The four size handlers above all call it for the playback control.
        /// </summary>
        private void FixImageLocation(Control imageControl)
        {
            
                if (imagesPanel.Width > (imageControl.Width + 6))
                {
                    var left = (imagesPanel.Width - imageControl.Width)/2;
                    imageControl.Margin = new Padding(left, imageControl.Margin.Top, left, imageControl.Margin.Bottom);
                }
        }
        #endregion
        #endregion
    }
}

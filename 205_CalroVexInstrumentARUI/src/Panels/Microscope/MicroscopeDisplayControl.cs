/*
 * Shows microscope images in one playback control, switching between a live camera feed and stored
 * files picked in a files list, with two radio buttons choosing the source. Once loaded with an
 * instrument, it subscribes to microscope and instrument events. Frame events only raise a flag,
 * and a timer on the UI thread copies the newest frame into the image control. Status and
 * run-state events are marshalled to the UI thread to re-run ShowAndHideControls. Stored bitmaps
 * are loaded from disk and recoloured with the active false-colour palette, while stored videos
 * get that palette through the player. One image settings helper is shared by the playback,
 * draw-and-zoom and files controls, and every image swap goes through SetImage under a lock so the
 * replaced image is disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using CalroVex.CommonComponents;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.Utils.Enums;		
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;
using static CalroVex.Utils.MainApp;
using ImageHelper = CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope.ImageHelper;
using MicroscopePaletteType = CalroVex.InstrumentARUI.Panels.Microscope.FalseColorPalette.PaletteType;

namespace CalroVex.InstrumentARUI.Panels.Microscope
{
    public class MicroscopeDisplayControl : UserControl
    {
        public MicroscopeDisplayControl()
        {
            InitializeComponent();

            // Registers the playback control with the shared settings helper and hands the same
            // helper to the draw-and-zoom control, so palette and zoom changes made there act on
            // the image shown here; the files control only receives the helper in Load.
            _imageSettingsSupport.AddControl(microscopePlaybackControl);
            microscopeDrawAndZoom.MicroscopePlaybackControl = microscopePlaybackControl;
            microscopeDrawAndZoom.ImageSettingsSupport = _imageSettingsSupport;
            microscopeDrawAndZoom.FalseColorChanged += microscopeDrawAndZoom_FalseColorChanged;
        }

        /// <summary>
        /// Set by FrameReceived when a camera is connected and cleared by the timer tick just
        /// before it copies a frame, so several frames arriving between ticks produce one copy of
        /// the latest image.
        /// </summary>
        private bool NewImageAvailable { get; set; }

        /// <summary>
        /// False when no microscope is assigned.
        /// </summary>
        private bool CapturingVideo => Microscope != null && Microscope.CapturingVideo;

        /// <summary>
        /// Capture state seen at the last status change; MicroscopeStatusChanged compares against
        /// it so the timer is retuned only when recording starts or stops.
        /// </summary>
        private bool LastCapturingVideo { get; set; }

        /// <summary>
        /// With no microscope this yields the enum default of zero, so the Camera flag test below
        /// gives false and the control behaves as disconnected.
        /// </summary>
        private MicroscopeConfigurationType ConfigurationType
        {
            get
            {
                MicroscopeConfigurationType result = default(MicroscopeConfigurationType);
                if (Microscope != null)
                {
                    result = Microscope.ConfigurationType;
                }
                return result;
            }
        }
        /// <summary>
        /// Updated only at the end of MicroscopeStatusChanged, after ShowAndHideControls has run,
        /// so FixImageSizes compares the new camera state with the one from the previous status
        /// event.
        /// </summary>
        private MicroscopeConfigurationType LastConfigurationType { get; set; }

        private bool ConnectedToCamera => (ConfigurationType & MicroscopeConfigurationType.Camera) != 0;
        private bool LastConnectedToCamera => (LastConfigurationType & MicroscopeConfigurationType.Camera) != 0;
        /// <summary>
        /// Set on the first status event that finds a camera and never cleared, so only that first
        /// connection forces the live view.
        /// </summary>
        private bool PreviouslyConnected { get; set; }

        /// <summary>
        /// Current microscope.
        /// </summary>
        [Browsable(false)]
        public IMicroscopeAccessory Microscope
        {
            get { return _microscope; }
            // Only forwards to the files control; microscope events are attached in Load, so the
            // microscope must be set before the control loads for frames and status changes to
            // reach it.
            set
            {
                _microscope = value;
                filesControl.Microscope = value;
            }
        }
        private IMicroscopeAccessory _microscope = null;

        /// <summary>
        /// The instrument.
        /// </summary>
        [Browsable(false)]
        public IInstrumentAr Instrument
        {
            get { return _instrument; }
            // Passed on to the playback and files controls. Load does nothing unless this is set,
            // so it must be assigned before the control is shown.
            set
            {
                _instrument = value;
                microscopePlaybackControl.Instrument = value;
                filesControl.Instrument = value;
            }
        }
        private IInstrumentAr _instrument = null;

        // Guards setting the live image
        private readonly object _imageLock = new object();

        // Makes calls to this class manageable
        private readonly MicroscopeImageUiSupport _imageSettingsSupport = new MicroscopeImageUiSupport();

        /// UI load
        private void MicroscopeDisplayControl_Load(object sender, EventArgs e)
        {
            // Without an instrument no events are attached, the timer is not started and the
            // control stays in its designer state.
            if (Instrument != null)
            {
                ConnectEvents();

                // The files control gets the playback control and the shared settings helper here
                // rather than in the constructor.
                filesControl.MicroscopePlaybackControl = microscopePlaybackControl;
                filesControl.ImageSettingsSupport = _imageSettingsSupport;
                filesControl.SelectedImageChanged += FilesControl_SelectedImageChanged;

                // Set initial values
                radioButtonLive.Checked = Microscope != null;
                // Setting a button raises its CheckedChanged handler, which runs
                // ChangeActiveImageControl; the live branch reads the microscope's image size and
                // objectives, so live is chosen only when a microscope is assigned.
                radioButtonStored.Checked = Microscope == null;

                microscopeDrawAndZoom.InitializeSettings();
                // Applies the current objective calibration to the image control if the live view
                // is active.
                ObjectivesSelectedItemChanged();

                microscopePlaybackControl.ImageControl.ZoomChanged += ImageControl_ZoomChanged;
                microscopePlaybackControl.ImageControl.StartPositionSetChanged += ImageControl_StartPositionSetChanged;
                ShowAndHideControls();

                // Polls for new frames every 10 ms; MicroscopeStatusChanged slows this to 50 ms
                // while video is being captured.
                liveImageTimer.Interval = 10;
                liveImageTimer.Start();
            }
        }
        // Run state changed - check need for update
        private void InstrumentRunStateChanged(object sender, RunStateEventArgs e)
        {
            // Run state decides whether the source buttons are enabled, so the UI pass is queued
            // onto the UI thread when the event comes from another thread.
            if (App.InvokeRequiredForUI)
            {
                App.BeginInvokeForUI(new NoParametersDelegate(ShowAndHideControls));
            }
            else
            {
                ShowAndHideControls();
            }
        }

        // Microscope status changed, need to update the UI
        private void Microscope_StatusChanged(object sender, EventArgs e)
        {
            if (App.InvokeRequiredForUI)
            {
                App.BeginInvokeForUI(new NoParametersDelegate(MicroscopeStatusChanged));
            }
            else
            {
                MicroscopeStatusChanged();
            }
        }

        // Microscope status changed, update the ui
        private void MicroscopeStatusChanged()
        {
            // Must have been the first time the scope was connected
            if (ConnectedToCamera && !PreviouslyConnected)
            {
                radioButtonLive.Checked = true;
                PreviouslyConnected = true;
            }

            bool isCameraRecording = CapturingVideo;

            // Video capture changed, need to update the timer
            if (isCameraRecording != LastCapturingVideo)
            {
                // Example: when capture starts the interval goes from 10 to 50 ms and the live
                // view is forced on; when it stops the interval returns to 10 ms.
                var milliSeconds = isCameraRecording ? 50 : 10;
                // If timer interval changed, need to just set interval, doesn't change
                // while running.
                if (liveImageTimer.Interval != milliSeconds)
                {
                    liveImageTimer.Stop();
                    liveImageTimer.Interval = milliSeconds;
                    liveImageTimer.Start();
                }
                if (isCameraRecording)
                {
                    radioButtonLive.Checked = true;
                }
                LastCapturingVideo = isCameraRecording;
            }

            // Update others
            ShowAndHideControls();

            // Must stay after ShowAndHideControls, because FixImageSizes inside it needs the
            // previous configuration to spot a newly connected camera.
            LastConfigurationType = ConfigurationType;
        }

        private void Microscope_Closing(object sender, EventArgs e)
        {
            if (App.InvokeRequiredForUI)
            {
                // Unlike the status handlers, this uses InvokeForUI instead of BeginInvokeForUI,
                // so where that call waits for the UI thread the player is stopped before the
                // microscope goes on closing.
                App.InvokeForUI(new NoParametersDelegate(MicroscopeClosing));
            }
            else
            {
                MicroscopeClosing();
            }
        }

        private void MicroscopeClosing()
        {
            if (microscopePlaybackControl.Player != null)
            {
                microscopePlaybackControl.Player.Stop();
            }
        }

        // Before start, make sure video isn't playing (else file may be deleted)
        private void Microscope_BeforeStartRecording(object sender, EventArgs e)
        {
            if (App.InvokeRequiredForUI)
            {
                // Also uses InvokeForUI, so where that call waits, the player stops before
                // recording begins.
                App.InvokeForUI(new NoParametersDelegate(MicroscopeBeforeStartRecording));
            }
            else
            {
                MicroscopeBeforeStartRecording();
            }
        }

        // Before start, make sure video isn't playing (else file may be deleted)
        private void MicroscopeBeforeStartRecording()
        {
            if (microscopePlaybackControl.Player != null)
            {
                microscopePlaybackControl.Player.Stop();
            }
            // Switches to live so the recording is what the user sees; if stored was checked, its
            // handler closes the player and resizes to the camera image.
            radioButtonLive.Checked = true;
        }

        /// Update UI
        private void ShowAndHideControls()
        {
            try
            {
                // Suspending every nested panel keeps the visibility and size changes below from
                // laying out one at a time; the finally block resumes them even if a step throws.
                SuspendLayoutAll();

                bool isConnectedToCamera = ConnectedToCamera;

                FixImageSizes();

                liveStoredPanel.Visible = isConnectedToCamera;

                ShowOrHidePlayback();
                EnableControls();
            }
            finally
            {
                ResumeLayoutAll();
            }
        }

        private void FixImageSizes()
        {
            // Resizes only when the camera is connected now, was not at the last status event, and
            // live is shown; e.g. disconnected then connected with live checked sets the size
            // once, and later status events leave it alone.
            if (ConnectedToCamera && LastConnectedToCamera != ConnectedToCamera && radioButtonLive.Checked)
            {
                microscopePlaybackControl.ImageSize = Microscope.ImageSize;
            }
        }

        /// Show the video or bitmap
        private void ShowOrHidePlayback(bool doSuspendLayout = false)
        {
            // Null when nothing is selected in the files list.
            ImageFileInformation selectedItem = GetFirstSelectedFile();

            try
            {
                // Callers already inside SuspendLayoutAll, such as ShowAndHideControls, leave this
                // false; UpdateSelectedImage passes true because it runs outside one.
                if (doSuspendLayout)
                {
                    SuspendLayoutAll();
                }

                // Playback controls appear only for a stored video: a selected bitmap, no
                // selection or the live view all turn them off.
                if (radioButtonStored.Checked)
                {
                    microscopePlaybackControl.ShowPlayback = selectedItem != null && !selectedItem.IsBitmap;
                    microscopePlaybackControl.IsVideo = selectedItem != null && !selectedItem.IsBitmap;
                }
                else
                {
                    microscopePlaybackControl.ShowPlayback = false;
                    microscopePlaybackControl.IsVideo = false;
                }

                microscopePlaybackControl.Visible = true;
                microscopePlaybackControl.EnableButtons();
            }
            finally
            {
                if (doSuspendLayout)
                {
                    ResumeLayoutAll();
                }
            }
        }

        /// Enabled and disable the controls
        private void EnableControls()
        {
            bool enabled = false;
            if (Instrument != null)
            {
                // Source switching is allowed only when an instrument is set and it is neither
                // busy nor running; active video capture also disables the buttons below.
                enabled = !Instrument.IsBusy && !Instrument.IsRunning;
            }

            liveStoredPanel.Visible = ConnectedToCamera;

            radioButtonLive.Enabled = enabled && !CapturingVideo;
            radioButtonStored.Enabled = enabled && !CapturingVideo;
            // If this changes the checked button, the stored handler calls
            // ChangeActiveImageControl, which runs ShowAndHideControls again inside the current
            // layout pass.
            if (!ConnectedToCamera)
            {
                // Doesn't really matter, but this will indicate there is no live image
                radioButtonStored.Checked = true;
            }
        }

        /// Cleanly close it all
        private void DisposeMain()
        {
            // In design mode no events were attached, so unhooking is skipped.
            if (!DesignMode)
            {
                // Detaching stops the microscope and instrument from calling into the control
                // after disposal.
                DisconnectMicroscopeEvents();
                DisconnectInstrumentEvents();
            }

            microscopePlaybackControl.ImageControl.ZoomChanged -= ImageControl_ZoomChanged;
            if (liveImageTimer != null)
            {
                // Stopping the timer ends the ticks that would otherwise copy frames into a
                // disposed control.
                liveImageTimer.Stop();
            }

            filesControl.SelectedImageChanged -= FilesControl_SelectedImageChanged;
        }

        /// To suspend all layout logic
        private void SuspendLayoutAll()
        {
            // Must be paired with ResumeLayoutAll; callers do this in a finally block.
            tableLayoutPanel1.SuspendLayout();
            imagesPanel.SuspendLayout();
            imageSettingsPanel.SuspendLayout();
            liveStoredPanel.SuspendLayout();
            SuspendLayout();
        }

        /// To resume all layout logic
        private void ResumeLayoutAll()
        {
            // Each panel is resumed in the order it was suspended, with a forced PerformLayout so
            // changes made while suspended are applied.
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            imagesPanel.ResumeLayout(false);
            imagesPanel.PerformLayout();
            imageSettingsPanel.ResumeLayout(false);
            imageSettingsPanel.PerformLayout();
            liveStoredPanel.ResumeLayout(false);
            liveStoredPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        /// Objective changed
        private void Objectives_SelectedItemChanged(object sender, EventArgs e)
        {
            if (App.InvokeRequiredForUI)
            {
                // Queued onto the UI thread when the objective event arrives from another thread.
                App.BeginInvokeForUI(new NoParametersDelegate(ObjectivesSelectedItemChanged));
            }
            else
            {
                ObjectivesSelectedItemChanged();
            }
        }

        /// Objective changed, update calibration
        private void ObjectivesSelectedItemChanged()
        {
            if (Microscope != null)
            {
                // Stored images keep their current calibration; the live one picks up the selected
                // objective when the user switches back, in ChangeActiveImageControl.
                if (radioButtonLive.Checked)
                {
                    microscopePlaybackControl.ImageControl.ObjectiveCalibration = Microscope.Objectives.SelectedCalibrationValue;
                }
            }
        }

        /// Returns the selected files in the list.
        private List<ImageFileInformation> GetSelectedFiles()
        {
            return filesControl.GetSelectedFiles();
        }

        private ImageFileInformation GetFirstSelectedFile()
        {
            var selectedFiles = GetSelectedFiles();
            // Only the first selected file is ever displayed; an empty selection gives null.
            return selectedFiles.Count > 0 ? selectedFiles[0] : null;
        }

        /// Update the live and playback images.  Adjust false color to mach the active palette.
        private void UpdateSelectedImage()
        {
            var selectedItem = GetFirstSelectedFile();
            // With no selection or a missing file nothing is reloaded and the source stays as it
            // is; only the playback visibility is refreshed at the end.
            if (selectedItem != null)
            {
                if (File.Exists(selectedItem.FileName))
                {
                    if (selectedItem.IsBitmap)
                    {
                        // Bitmaps are reloaded from disk so the palette is applied to a new copy
                        // of the file's pixels rather than to an already coloured image.
                        ShowSelectedBitmap(selectedItem);
                    }
                    else
                    {
                        if (microscopePlaybackControl.Player != null)
                        {
                            // Setting this will trigger the refresh to use the new palette, so no need
                            // refresh image here!
                            microscopePlaybackControl.Player.ColorPalette = _imageSettingsSupport.ColorPalette;
                        }
                    }

                    // Any existing selected file switches the view to stored; if live was checked,
                    // the handler runs ChangeActiveImageControl(false).
                    radioButtonStored.Checked = true;
                }
            }

            ShowOrHidePlayback(true);
        }

        /// Show the stored bitmap image
        /// Loads the smaller uncompressed 8 bit bitmap image and converts it into a 24 bit bitmap image.
        private void ShowSelectedBitmap(ImageFileInformation selectedItem)
        {
            // A missing file is reported as a warning dialog naming it.
            if (File.Exists(selectedItem.FileName))
            {
                try
                {
                    // The loaded file bitmap is disposed when this block ends; only the converted
                    // clone outlives it and is handed to the image control.
                    using (Bitmap bitmap = new Bitmap(selectedItem.FileName))
                    {
                        // Any open video player is closed before the still image replaces it, and
                        // the control is sized to the bitmap.
                        microscopePlaybackControl.ClosePlayer();

                        microscopePlaybackControl.ImageSize = bitmap.Size;

                        // Clone returns a 24bit version of the loaded bitmap.
                        Bitmap clone = ImageHelper.Clone8BppGrayScaleImage(bitmap, null, true);
                        // Palette replacement is skipped when no palette exists or the grayscale
                        // palette is selected, leaving the clone as converted.
                        if (_imageSettingsSupport.ColorPalette != null && _imageSettingsSupport.ColorPalette.CurrentPalette != MicroscopePaletteType.PaletteGrayScale)
                        {
                            _imageSettingsSupport.ColorPalette.ReplaceColorPalette(clone);
                        }
                        microscopePlaybackControl.ImageControl.EndZoom();
                        //Setting false here means allocate a new bitmap buffers.
                        lock (_imageLock)
                        {
                            SetImage(clone, microscopePlaybackControl.ImageControl);
                        }
                    }
                }
                catch (OutOfMemoryException)
                {
                    // Out-of-memory is rethrown to the caller instead of being shown as a load
                    // failure; every other exception becomes an error dialog with the file name
                    // and message.
                    throw;
                }
                catch (Exception ex)
                {
                    MainAppNotify.NotifyDialog(NotificationLevel.Error, (ushort) EventId.MedusaStoredImageLoadFailure, String.Format(CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.MicroscopeFailLoadBitmap, selectedItem.FileName, ex.Message), ex, false, false);
                }
            }
            else
            {
                MainAppNotify.NotifyDialog(NotificationLevel.Warning, (ushort)EventId.MedusaStoredImageMissing, String.Format(CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.MicroscopeBitmapFileNotFound, selectedItem.FileName), null, false, false);
            }
        }

        /// Sets the image.  Frees the old bitmap data
        private static void SetImage(Image image, IMicroscopeImageControl imageControl)
        {
            // Dispose of old bmp
            Image oldImage = imageControl.Image;

            // The previous image is captured first and disposed only after the control shows the
            // new one, so the control never holds a disposed image; the image passed in is then
            // disposed by the next call.
            imageControl.ShowImage(image, false);
            if (oldImage != null)
            {
                oldImage.Dispose();
            }
        }

        private void radioButtonLive_CheckedChanged(object sender, EventArgs e)
        {
            // Both buttons raise CheckedChanged on a switch, one unchecking and one checking;
            // acting only on the checked one makes ChangeActiveImageControl run once per switch.
            if (radioButtonLive.Checked)
            {
                ChangeActiveImageControl(true);
            }
        }

        private void radioButtonStored_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonStored.Checked)
            {
                ChangeActiveImageControl(false);
            }
        }

        private void ChangeActiveImageControl(bool activateLiveImage)
        {
            // Any zoom from the previous source is ended through the shared settings helper.
            EndZoom();
            filesControl.ShowingLiveImage = activateLiveImage;
            if (activateLiveImage)
            {
                // Live needs Microscope to be set, since its image size and objective calibration
                // are read here.
                microscopePlaybackControl.ClosePlayer();
                microscopePlaybackControl.ImageSize = Microscope.ImageSize;
                microscopePlaybackControl.ImageControl.ObjectiveCalibration = Microscope.Objectives.SelectedCalibrationValue;
            }
            else
            {
                // Stored mode asks the files control to reapply its current selection.
                filesControl.ChangeSelectedImage();
            }
            ShowAndHideControls();
        }

        private void FilesControl_SelectedImageChanged(object sender, EventArgs e)
        {
            // If live was checked, this triggers ChangeActiveImageControl(false) before the UI
            // pass below.
            radioButtonStored.Checked = true;
            ShowAndHideControls();
        }

        /// Connect up events
        private void ConnectEvents()
        {
            ConnectInstrumentEvents();
            ConnectMicroscopeEvents();
        }

        private void ConnectMicroscopeEvents()
        {
            // Called only from Load, so a microscope assigned later gets no handlers.
            if (Microscope != null)
            {
                Microscope.StatusChanged += Microscope_StatusChanged;
                Microscope.Closing += Microscope_Closing;
                Microscope.Objectives.SelectedItemChanged += Objectives_SelectedItemChanged;
                Microscope.FrameReceived += MicroscopeFrameReceived;
                Microscope.BeforeStartRecording += Microscope_BeforeStartRecording;
            }
        }

        private void DisconnectMicroscopeEvents()
        {
            // Removes the same five handlers that ConnectMicroscopeEvents attached.
            if (Microscope != null)
            {
                Microscope.StatusChanged -= Microscope_StatusChanged;
                Microscope.Closing -= Microscope_Closing;
                Microscope.Objectives.SelectedItemChanged -= Objectives_SelectedItemChanged;
                Microscope.FrameReceived -= MicroscopeFrameReceived;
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

        /// Image zoom changed
        private void ImageControl_ZoomChanged(Object sender, EventArgs e)
        {
            // If the sender is not an image control, only the UI pass runs.
            var imageCtl = sender as IMicroscopeImageControl;
            if (imageCtl != null)
            {
                if (imageCtl.IsZoomed)
                {
                    // A zoomed view drops the drawn overlay.
                    microscopeDrawAndZoom.ClearOverlay();
                }
                microscopeDrawAndZoom.UpdateZoomButton();
            }
            ShowAndHideControls();
        }

        /// End zoom mode
        private void EndZoom()
        {
            _imageSettingsSupport.EndZoom();
        }

        /// False color changed
        private void microscopeDrawAndZoom_FalseColorChanged(object sender, EventArgs e)
        {
            // An update just before we show the image (use the new palette) should be the right thing!
            if (radioButtonStored.Checked)
            {
                // Reloading rebuilds the bitmap or sets the player palette, and the refresh
                // repaints it.
                UpdateSelectedImage();
                microscopePlaybackControl.Refresh();
            }
            else
            {
                // Need to only "show" without the timer (this should update the image!)
                CopyLastLiveImage();
            }
        }

        /// Image start position (aspect ratio) changed
        private void ImageControl_StartPositionSetChanged(object sender, EventArgs e)
        {
            ShowAndHideControls();
        }

        /// New frame received
        private void MicroscopeFrameReceived(object sender, FrameEventArgs args)
        {
            // Runs on whichever thread raises FrameReceived and only sets the flag; the UI timer
            // does the copy.
            if (ConnectedToCamera)
            {
                NewImageAvailable = true;
            }
        }

        /// Copy the live image
        private void liveImageTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Frames are ignored while stored is selected, but the flag stays set, so the
                // newest frame is copied on the first tick after switching back to live.
                if (ConnectedToCamera && NewImageAvailable && radioButtonLive.Checked)
                {
                    // Cleared before copying so a frame that arrives during the copy sets it again
                    // and is shown on the next tick.
                    NewImageAvailable = false;
                    CopyLastLiveImage();
                }
            }
            catch (Exception ex)
            {
                // Reported without a dialog, so a failing frame does not raise a dialog on every
                // tick.
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, (ushort)EventId.MedusaDisplayLiveImageFailure, CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.MicroscopeFailDisplayLiveImage, ex, false);
            }
        }

        /// Copy, set in PBC and camera
        private void CopyLastLiveImage()
        {
            // Called from the timer and from a false-colour change in live mode; it reads
            // Microscope directly, so the microscope must be assigned. A null image leaves the
            // display unchanged.
            var image = Microscope.GetLastImage();
            if (image != null)
            {
                if (_imageSettingsSupport.ColorPalette != null && _imageSettingsSupport.ColorPalette.CurrentPalette != MicroscopePaletteType.PaletteGrayScale)
                {
                    // The palette is applied to the received frame before it is shown.
                    _imageSettingsSupport.ColorPalette.ReplaceColorPalette(image as Bitmap);
                }
                lock (_imageLock)
                {
                    // The frame passes to the image control, and the previous live image is
                    // disposed in SetImage.
                    SetImage(image, microscopePlaybackControl.ImageControl);
                }
            }
        }

        // need to make sure when at a level of zoom fit these all stay centered
        private void FixImageLocation(Control imageControl)
        {
            // Example: panel 800 wide, control 640 wide; 800 > 646, so each side margin becomes 80
            // and the control is centred. At a panel width of 645 nothing changes and the old
            // margins stay.
            if (imagesPanel.Width > imageControl.Width + 6)
            {
                int halfWidth = (imagesPanel.Width - imageControl.Width)/2;
                imageControl.Margin = new Padding(halfWidth,
                                               imageControl.Margin.Top,
                                               halfWidth,
                                               imageControl.Margin.Bottom);
            }
        }

        /// <summary>
        /// All four size handlers re-centre the playback control, whether the panel or the control
        /// changed.
        /// </summary>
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

        protected override void Dispose(bool disposing)
        {
            // components holds the live image timer, which is disposed here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // DisposeMain runs whether or not disposing is true.
            DisposeMain();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Wraps the parameterless UI methods passed to BeginInvokeForUI and InvokeForUI.
        /// </summary>
        private delegate void NoParametersDelegate();

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel imageSettingsPanel;
        private System.Windows.Forms.Timer liveImageTimer;
        private System.Windows.Forms.TableLayoutPanel imagesPanel;
        private MicroscopePlaybackControl microscopePlaybackControl;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.FlowLayoutPanel liveStoredPanel;
        private System.Windows.Forms.RadioButton radioButtonLive;
        private System.Windows.Forms.RadioButton radioButtonStored;
        private MicroscopeDrawAndZoom microscopeDrawAndZoom;
        private MicroscopeFilesControl filesControl;

        /// <summary>
        /// Builds the layout: in imagesPanel, row 1 holds the settings panel with the source
        /// buttons and draw-and-zoom control, row 3 the playback control and row 5 the files list.
        /// It wires the radio, size, load and timer events, creates the timer in components and
        /// starts the playback control at a 640 by 480 image size.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MicroscopeDisplayControl));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.imagesPanel = new System.Windows.Forms.TableLayoutPanel();
            this.imageSettingsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.liveStoredPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.radioButtonLive = new System.Windows.Forms.RadioButton();
            this.radioButtonStored = new System.Windows.Forms.RadioButton();
            this.liveImageTimer = new System.Windows.Forms.Timer(this.components);
            this.microscopeDrawAndZoom = new MicroscopeDrawAndZoom();
            this.microscopePlaybackControl = new MicroscopePlaybackControl();
            this.filesControl = new MicroscopeFilesControl();
            this.tableLayoutPanel1.SuspendLayout();
            this.imagesPanel.SuspendLayout();
            this.imageSettingsPanel.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.liveStoredPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.imagesPanel, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // imagesPanel
            // 
            resources.ApplyResources(this.imagesPanel, "imagesPanel");
            this.imagesPanel.BackColor = System.Drawing.SystemColors.Window;
            this.imagesPanel.Controls.Add(this.imageSettingsPanel, 0, 1);
            this.imagesPanel.Controls.Add(this.microscopePlaybackControl, 0, 3);
            this.imagesPanel.Controls.Add(this.filesControl, 0, 5);
            this.imagesPanel.Name = "imagesPanel";
            this.imagesPanel.SizeChanged += new System.EventHandler(this.imagesPanel_SizeChanged);
            this.imagesPanel.Resize += new System.EventHandler(this.imagesPanel_Resize);
            // 
            // imageSettingsPanel
            // 
            resources.ApplyResources(this.imageSettingsPanel, "imageSettingsPanel");
            this.imageSettingsPanel.Controls.Add(this.tableLayoutPanel3);
            this.imageSettingsPanel.Controls.Add(this.microscopeDrawAndZoom);
            this.imageSettingsPanel.Name = "imageSettingsPanel";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.liveStoredPanel, 0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // liveStoredPanel
            // 
            resources.ApplyResources(this.liveStoredPanel, "liveStoredPanel");
            this.liveStoredPanel.Controls.Add(this.radioButtonLive);
            this.liveStoredPanel.Controls.Add(this.radioButtonStored);
            this.liveStoredPanel.Name = "liveStoredPanel";
            // 
            // radioButtonLive
            // 
            resources.ApplyResources(this.radioButtonLive, "radioButtonLive");
            this.radioButtonLive.Name = "radioButtonLive";
            this.radioButtonLive.TabStop = true;
            this.radioButtonLive.UseVisualStyleBackColor = true;
            this.radioButtonLive.CheckedChanged += new System.EventHandler(this.radioButtonLive_CheckedChanged);
            // 
            // radioButtonStored
            // 
            resources.ApplyResources(this.radioButtonStored, "radioButtonStored");
            this.radioButtonStored.Name = "radioButtonStored";
            this.radioButtonStored.TabStop = true;
            this.radioButtonStored.UseVisualStyleBackColor = true;
            this.radioButtonStored.CheckedChanged += new System.EventHandler(this.radioButtonStored_CheckedChanged);
            // 
            // liveImageTimer
            // 
            this.liveImageTimer.Interval = 10;
            this.liveImageTimer.Tick += new System.EventHandler(this.liveImageTimer_Tick);
            // 
            // microscopeDrawAndZoom
            // 
            resources.ApplyResources(this.microscopeDrawAndZoom, "microscopeDrawAndZoom");
            this.microscopeDrawAndZoom.BackColor = System.Drawing.SystemColors.Window;
            this.microscopeDrawAndZoom.Name = "microscopeDrawAndZoom";
            // 
            // microscopePlaybackControl
            // 
            resources.ApplyResources(this.microscopePlaybackControl, "microscopePlaybackControl");
            this.microscopePlaybackControl.BackColor = System.Drawing.SystemColors.Window;
            this.microscopePlaybackControl.ImageSize = new System.Drawing.Size(640, 480);
            this.microscopePlaybackControl.Instrument = null;
            this.microscopePlaybackControl.IsVideo = false;
            this.microscopePlaybackControl.Name = "microscopePlaybackControl";
            this.microscopePlaybackControl.ShowPlayback = false;
            this.microscopePlaybackControl.SizeChanged += new System.EventHandler(this.microscopePlaybackControl_SizeChanged);
            this.microscopePlaybackControl.Resize += new System.EventHandler(this.microscopePlaybackControl_Resize);
            // 
            // filesControl
            // 
            resources.ApplyResources(this.filesControl, "filesControl");
            this.filesControl.BackColor = System.Drawing.SystemColors.Window;
            this.filesControl.Instrument = null;
            this.filesControl.Microscope = null;
            this.filesControl.Name = "filesControl";
            // 
            // MicroscopeDisplayControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "MicroscopeDisplayControl";
            this.Load += new System.EventHandler(this.MicroscopeDisplayControl_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.imagesPanel.ResumeLayout(false);
            this.imagesPanel.PerformLayout();
            this.imageSettingsPanel.ResumeLayout(false);
            this.imageSettingsPanel.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.liveStoredPanel.ResumeLayout(false);
            this.liveStoredPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}

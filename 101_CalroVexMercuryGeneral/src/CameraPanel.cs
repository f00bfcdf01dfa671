/*
 * Hosts a live camera preview in a form. A VideoCaptureControlEx takes the place of the panel
 * videoControlP inside mercurylivePanel, and a collapsible settings area below it lets the user
 * pick a camera, open its properties and choose a video format. The camera name and format index
 * are stored in MainApp.App.Prefs by SaveLayout and read back by LoadLayout. The main constructor
 * runs LoadLayout before it creates the camera control, so the last camera can be reopened.
 * Resizing keeps the preview near a 3:4 height-to-width ratio and restacks the controls beneath
 * it, and while the instrument reports a run in progress, camera selection and format changes are
 * disabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Windows.Forms;
using Immutable2;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.VideoCapture;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using RunStateEventArgs = CalroVex.CommonComponents.ResultsHandler.RunStateEventArgs;
using CalroVex.ThermalCommon;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.Mercury.General
{
    /// <summary>
    /// As an IImageProvider, CreateCopyOfLastCapturedImage and ImageControlPanel pass straight
    /// through to the camera control and to mercurylivePanel.
    /// </summary>
    public class CameraPanel : Form, IImageProvider
    {
        public const string KeyStr = "CameraPanel";
        /// <summary>
        /// Set by ReplaceCameraControl, which the main constructor always calls, so it stays null
        /// only when the form was built with the int constructor.
        /// </summary>
        private VideoCaptureControlEx _videoControl = null;
        private bool _captureOn = false;
        private string _lastCameraName;
        /// <summary>
        /// Format index read from preferences by LoadLayout, or -1 when nothing was stored. It is
        /// kept apart from the combo box because the SaveLayout calls made before the list is
        /// filled store the combo's -1.
        /// </summary>
        private int _cachedCameraResolutionIndex = 0;
        /// <summary>
        /// Height divided by width: a preview 640 pixels wide targets a height of 480 pixels.
        /// </summary>
        private const float AspectRatio = (float)3.0 / (float)4.0;
        /// <summary>
        /// Pixel tolerance: the height is left alone unless it is more than 40 pixels off target,
        /// and targets of 40 pixels or less are skipped.
        /// </summary>
        private const int Threshold = 40;
        /// <summary>
        /// Re-entry guard, because resizing the camera control inside AdjustImageAspectRatio raises
        /// SizeChanged, which calls that method again.
        /// </summary>
        private bool _adjusting;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel videoControlP;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel mercurylivePanel;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox checkBoxShowSettings;
        private System.Windows.Forms.Button buttonConfigureCamera;
        private System.Windows.Forms.Button buttonSelectCamera;
        private System.Windows.Forms.Label cameraName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TableLayoutPanel panelCameraSettings;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbCameraResolution;

        /// <summary>
        /// Preference keys shared by SaveLayout and LoadLayout; if they are renamed, previously
        /// stored values are no longer found.
        /// </summary>
        private class Strings
        {
            public const string CameraResolutionIndex = "CameraResolutionIndex";
            public const string CameraName = "CameraName";
        }

        /// <summary>
        /// Builds only the designer controls: it loads no preferences, attaches no camera control
        /// and makes no run-state subscription, so _videoControl stays null.
        /// </summary>
        public CameraPanel(int placeholder)
        {
            InitializeComponent();
        }

        public CameraPanel(VideoCaptureControlEx videoCaptureControl = null)
        {
            InitializeComponent();
            // Must run before ReplaceCameraControl, which opens a default control by
            // _lastCameraName when none is passed in.
            LoadLayout();

            ReplaceCameraControl(videoCaptureControl);        // sets up live panel...

            if (_videoControl != null)
            {
                cameraName.Text = _videoControl.CameraName;
                _lastCameraName = _videoControl.CameraName;
                SaveLayout();

                // if we opened a new camera, save it off.
                _videoControl.Connected += (sender, args) =>
                {
                    cameraName.Text = _videoControl.CameraName;
                    _lastCameraName = _videoControl.CameraName;
                    SaveLayout();

                };
            }

            // if we have supported video formats, populate selection box with supported resolutions/video formats
            if (_videoControl != null && _videoControl.SupportedVideoFormats.Count > 0)
            {
                PopulateCameraResolutions();
                // Detached while the saved index is restored, so the selection change doesn't run
                // the stop/set/restart handler; the format is applied directly here and the
                // handler is then reattached.
                cmbCameraResolution.SelectedIndexChanged -= cmbCameraResolution_SelectedIndexChanged;
                if (_cachedCameraResolutionIndex < cmbCameraResolution.Items.Count)
                {
                    cmbCameraResolution.SelectedIndex = _cachedCameraResolutionIndex;
                    _videoControl.SetVideoFormatIndex(_cachedCameraResolutionIndex);
                }
                cmbCameraResolution.SelectedIndexChanged += cmbCameraResolution_SelectedIndexChanged;
                // Stores the restored index in place of the -1 written by the earlier SaveLayout
                // calls.
                SaveLayout();
            }


            // Hooks the instrument's run-state changes; the hook is undone in both FormClosed and
            // Dispose.
            SubscribeEvents();


        }


        public VideoCaptureControlEx VideoCaptureControl
        {
            get { return _videoControl; }
        }


        // pass null to replace with default video capture control
        // otherwise, replace with passed in video capture control.
        public void ReplaceCameraControl(VideoCaptureControlEx videoCaptureControl = null)
        {
            _videoControl = videoCaptureControl;
            if (_videoControl == null)
            {
                // With no control supplied, a new one is opened for the last saved camera name and
                // takes over the placeholder's docking, bounds, anchor and tab order.
                _videoControl = new VideoCaptureControlEx(_lastCameraName, -1)
                {
                    BorderStyle = BorderStyle.None,
                    Dock = videoControlP.Dock,
                    Location = videoControlP.Location,
                    Name = "videoControl",
                    Size = videoControlP.Size,
                    TabIndex = videoControlP.TabIndex,
                    Anchor = videoControlP.Anchor
                };

            }
            else
            {
                _videoControl.SetupLivePanel(videoControlP);
            }

            // Takes the placeholder out so the camera control alone fills its slot in
            // mercurylivePanel.
            mercurylivePanel.Controls.Remove(videoControlP);
            mercurylivePanel.Controls.Add(_videoControl);
            cameraName.Text = _videoControl.CameraName;
            _lastCameraName = _videoControl.CameraName;
            SaveLayout();

            // From here on, every resize of the control, including one caused by docking, runs
            // AdjustImageAspectRatio.
            _videoControl.SizeChanged += VideoControlSizeChanged;
        }

        public Panel DisplayPanel
        {
            get { return mercurylivePanel; }
        }

        private void AdjustImageAspectRatio()
        {
            // NOTE:  Attemps to eliminate internal camera aspect settings to maintain a 3:4 ratio
            // sounded great, but this only actually works for within resolutions supported by the
            // camera. There is no way to resize the frame at the driver level to some other resolution
            // and maintain frame synchronization.

            if ((_videoControl != null) && _videoControl.Visible && !_adjusting)
            {
                _adjusting = true;
                // Example: width 640 gives targetHeight 480. At height 400 the delta is 80, which
                // exceeds 40, so the control becomes 640x480 and mercurylivePanel grows by the
                // same 80 pixels.
                int targetHeight = (int)(_videoControl.Width * AspectRatio);
                int delta = targetHeight - _videoControl.Height;
                if ((Math.Abs(delta) > Threshold) && (targetHeight > Threshold))
                {
                    _videoControl.Size = new Size(_videoControl.Width, targetHeight);
                    mercurylivePanel.Size = new Size(mercurylivePanel.Width, mercurylivePanel.Height + delta);
                }

                // The settings table is kept as wide as the preview.
                if (_videoControl.Width != panelCameraSettings.Width)
                {
                    panelCameraSettings.Size = new Size(_videoControl.Width, panelCameraSettings.Height);
                }
                _adjusting = false;
            }
        }

        private void VideoControlSizeChanged(object sender, EventArgs e)
        {
            AdjustImageAspectRatio();
        }

        protected virtual void SetGroupSize()
        {
            // Ends at the furthest right and bottom edges of any visible child, plus a 3-pixel
            // margin; hidden children don't count.
            Point p = new Point(0, 0);   

            // walk throught controls in main window and check for the bottom right most control.
            foreach (Control childControl in Controls)
            {
                if (childControl.Visible)
                {
                    int newX = childControl.Location.X + childControl.Size.Width;
                    int newY = childControl.Location.Y + childControl.Size.Height;
                    if (p.X < newX)
                    {
                        p.X = newX;
                    }
                    if (p.Y < newY)
                    {
                        p.Y = newY;
                    }
                }
            }

            p.Offset(3, 3);
            this.Size = new Size(p);
        }

        protected void Initialize()
        {
            SetGroupSize();
            cameraName.Text = String.Empty;
            ShowPanels();
        }

        public bool IsLiveData { get { return true; } }
        public void ShowLiveData()
        {
            ShowPanels();
        }

        public void ShowStoredData()
        {
            if (IsLiveData)
            {
                ShowPanels();
            }
        }

        public Image CreateCopyOfLastCapturedImage()
        {
            // Requires a camera control, which the int constructor does not create.
            return _videoControl.CreateCopyOfLastCapturedImage();
        }

        public bool CaptureEnabled
        {
            get { return _captureOn; }
            set
            {
                _captureOn = value;
                // Stored here and forwarded to the camera control on every set.
                _videoControl.CaptureOn = _captureOn;
            }
        }

        private void SelectDeviceButtonClick(object sender, EventArgs e)
        {

            // Read before SelectCamera so that a change of device can be detected afterwards.
            string priorCameraSelected = _videoControl.CameraName;

            if (_videoControl != null)
            {
                _videoControl.SelectCamera();
            }

            // if they selected a new camera, we should update our supported video format list
            if (!string.IsNullOrEmpty(_videoControl.CameraName) && priorCameraSelected != _videoControl.CameraName)
            {
                PopulateCameraResolutions();
                // The saved format is reapplied only when it is above 0 and below the new device's
                // format count; setting it raises SelectedIndexChanged, which restarts video in
                // that format.
                if (_cachedCameraResolutionIndex > 0 && _cachedCameraResolutionIndex < _videoControl.SupportedVideoFormats.Count)
                    cmbCameraResolution.SelectedIndex = _cachedCameraResolutionIndex;
            }

        }

        private void PopulateCameraResolutions()
        {
            // Items are added in SupportedVideoFormats order, so a combo index is also the format
            // index passed to SetVideoFormatIndex.
            cmbCameraResolution.Items.Clear();

            foreach (var videoFormatInfo in _videoControl.SupportedVideoFormats)
            {
                // convert bits per pixel to kilobytes per second  (i.e. 320 wide x 240 x 24 bits per pixel)
                var bitsPerSecond = videoFormatInfo.VideoInfoHeader.BitRate;
                // Example: 320 x 240 at 24 bpp and 30 frames per second is 55,296,000 bits/s.
                // Dividing by 8192 gives 6750 and then by 1024 gives about 6.59, which ##.# prints
                // as 6.6; values below 1 print with no leading digit, such as .5.
                var kilobytesPerSecond = bitsPerSecond / 8192f / 1024;
                var kns = string.Format(CultureInfo.CurrentCulture, "{0:##.#}", kilobytesPerSecond);

                var str = string.Format("{0} x {1} ({2} bpp, {3}K KB/s)", videoFormatInfo.Width, videoFormatInfo.Height, videoFormatInfo.VideoInfoHeader.BmiHeader.BitCount, kns);
                cmbCameraResolution.Items.Add(str);
            }
        }

        private void CameraSettingsButtonClick(object sender, EventArgs e)
        {
            if ((_videoControl != null))
            {
                _videoControl.ShowCameraProperties();
            }
        }

        private void ShowPanels()
        {
        }

        #region IDisposable

        protected void DisposeMain(bool disposing)
        {
            if (disposing)
            {
                UnsubscribeEvents();
            }
        }

        /// <summary>
        /// Order: designer components first, then the run-state unsubscription (only when
        /// disposing), then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            DisposeMain(disposing);
            base.Dispose(disposing);
        }

        #endregion

        private void CheckBoxShowSettingsCheckedChanged(object sender, EventArgs e)
        {
            // Example: with a 90-pixel settings table, checking adds 90 to mercurylivePanel's
            // height and unchecking removes 90.
            int verticalChange = ((checkBoxShowSettings.Checked ? 1 : -1) * panelCameraSettings.Height);
            // Visibility is posted to run after this handler returns, while the height change
            // below applies at once.
            panelCameraSettings.BeginInvoke(new MethodInvoker( () => { panelCameraSettings.Visible = checkBoxShowSettings.Checked; }));
            // strategically change the size of the render window so it doesn't jump...

            mercurylivePanel.Size = new Size(mercurylivePanel.Width, mercurylivePanel.Height + verticalChange);
        }

        private void OnVideoPanelSizeChanged(object sender, EventArgs e)
        {
            if (_videoControl != null)   // change points...
            {
                // Stacks the checkbox 5 pixels below the preview's bottom edge and the settings
                // table 5 pixels below the checkbox.
                checkBoxShowSettings.Location = new Point(checkBoxShowSettings.Location.X, (_videoControl.Location.Y + _videoControl.Height + 5));
                panelCameraSettings.Location = new Point(panelCameraSettings.Location.X, checkBoxShowSettings.Location.Y + checkBoxShowSettings.Height + 5);
            }

        }

        public void SaveLayout()
        {
            // The name is null only before LoadLayout runs, and an empty name still saves; the
            // index stored is the combo's SelectedIndex, which is -1 when nothing is selected.
            if (_lastCameraName != null)
            {
                var prefs = MainApp.App.Prefs;
                prefs.SetUserSetting(Strings.CameraName, _lastCameraName);
                prefs.SetUserSetting(Strings.CameraResolutionIndex, cmbCameraResolution.SelectedIndex);
            }
        }

        protected void LoadLayout()
        {
            var prefs = MainApp.App.Prefs;

            // restore camera if previously assigned
            _lastCameraName = (string)prefs.GetUserSetting(Strings.CameraName);
            // A missing or empty stored name becomes string.Empty, which also lets SaveLayout
            // proceed.
            if (string.IsNullOrEmpty(_lastCameraName)) _lastCameraName = string.Empty;

            // The cast throws if the stored value has another type; a missing value reads as null
            // and leaves the cached index at -1.
            var index = (int?)prefs.GetUserSetting(Strings.CameraResolutionIndex);

            _cachedCameraResolutionIndex = -1;
            if (index != null)
            {
                _cachedCameraResolutionIndex = index.Value;
            }
        }

        private void OnVisibleChanged(object sender, EventArgs e)
        {
            // Only mercurylivePanel is wired here. The preview is refit each time the panel
            // becomes visible, because AdjustImageAspectRatio does nothing while the camera
            // control isn't visible.
            if (sender is Panel)
            {
                var p = sender as Panel;
                if (p.Visible) {
                    AdjustImageAspectRatio();
                }
            }
        }

        public Panel ImageControlPanel { get => DisplayPanel; }

        private void cmbCameraResolution_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An index of -1 (a cleared list) skips the restart; otherwise video stops, switches
            // to the selected format and restarts on the same device, and the layout is saved
            // either way.
            if (cmbCameraResolution.SelectedIndex != -1)
            {
                _videoControl.Stop();
                _videoControl.SetVideoFormatIndex(cmbCameraResolution.SelectedIndex);
                _videoControl.StartupVideoWithExistingDevice();
            }
            SaveLayout();
        }

        private void CameraPanel_FormClosed(object sender, FormClosedEventArgs e)
        {

            UnsubscribeEvents();

        }


        private void Instrument_RunStateChanged(object sender, RunStateEventArgs e)
        {
            // Idle enables all three controls, InProgress leaves only camera configuration
            // enabled, and other states change nothing.
            switch (e.NewRunState)
            {
                case RunState.Idle:
                    MainApp.App.BeginInvokeForUI(new SetUIStatesDelegate(SetUIStates),
                                                 true, true, true);
                    break;
                case RunState.InProgress:
                    MainApp.App.BeginInvokeForUI(new SetUIStatesDelegate(SetUIStates),
                                                 false, true, false);
                    break;
            }
        }

        private delegate void UpdateUiCntrl();


        private delegate void SetUIStatesDelegate(bool selectCameraEnabled, bool configureCameraEnabled, bool cameraResolutionEnabled);

        private void SetUIStates(bool selectCameraEnabled, bool configureCameraEnabled, bool cameraResolutionEnabled)
        {
            buttonSelectCamera.Enabled = selectCameraEnabled;
            buttonConfigureCamera.Enabled = configureCameraEnabled;
            cmbCameraResolution.Enabled = cameraResolutionEnabled;
        }


        private void SubscribeEvents()
        {
            // Subscribes only when the app is an IHasInstrument with a non-null instrument;
            // otherwise run-state changes never touch the controls.
            var iHasInstr = MainApp.App as IHasInstrument;
            if (iHasInstr != null)
            {
                var instrument = iHasInstr.Instrument;
                if (instrument != null)
                {
                    instrument.RunStateChanged += Instrument_RunStateChanged;
                }
            }
        }

        private void UnsubscribeEvents()
        {
            var iHasInstr = MainApp.App as IHasInstrument;
            if (iHasInstr != null && iHasInstr.Instrument != null)
            {
                // This runs from both FormClosed and Dispose; removing a handler that is no longer
                // attached has no effect.
                iHasInstr.Instrument.RunStateChanged -= Instrument_RunStateChanged;
            }

        }

        /// <summary>
        /// Designer layout: mercurylivePanel holds the settings table, the show-settings checkbox
        /// (initially checked) and the placeholder videoControlP, with sizes and text taken from
        /// the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CameraPanel));
            this.videoControlP = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.mercurylivePanel = new System.Windows.Forms.Panel();
            this.panelCameraSettings = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.cameraName = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbCameraResolution = new System.Windows.Forms.ComboBox();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonSelectCamera = new System.Windows.Forms.Button();
            this.buttonConfigureCamera = new System.Windows.Forms.Button();
            this.checkBoxShowSettings = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.mercurylivePanel.SuspendLayout();
            this.panelCameraSettings.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // videoControlP
            // 
            resources.ApplyResources(this.videoControlP, "videoControlP");
            this.videoControlP.Name = "videoControlP";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // mercurylivePanel
            // 
            resources.ApplyResources(this.mercurylivePanel, "mercurylivePanel");
            this.mercurylivePanel.BackColor = System.Drawing.Color.Transparent;
            this.mercurylivePanel.Controls.Add(this.panelCameraSettings);
            this.mercurylivePanel.Controls.Add(this.checkBoxShowSettings);
            this.mercurylivePanel.Controls.Add(this.videoControlP);
            this.mercurylivePanel.Name = "mercurylivePanel";
            this.mercurylivePanel.SizeChanged += new System.EventHandler(this.OnVideoPanelSizeChanged);
            this.mercurylivePanel.VisibleChanged += new System.EventHandler(this.OnVisibleChanged);
            // 
            // panelCameraSettings
            // 
            resources.ApplyResources(this.panelCameraSettings, "panelCameraSettings");
            this.panelCameraSettings.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.panelCameraSettings.Controls.Add(this.panel2, 0, 3);
            this.panelCameraSettings.Name = "panelCameraSettings";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.label1);
            this.flowLayoutPanel1.Controls.Add(this.cameraName);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cameraName
            // 
            resources.ApplyResources(this.cameraName, "cameraName");
            this.cameraName.Name = "cameraName";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.cmbCameraResolution);
            this.panel2.Controls.Add(this.flowLayoutPanel3);
            this.panel2.Name = "panel2";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cmbCameraResolution
            // 
            this.cmbCameraResolution.FormattingEnabled = true;
            resources.ApplyResources(this.cmbCameraResolution, "cmbCameraResolution");
            this.cmbCameraResolution.Name = "cmbCameraResolution";
            this.cmbCameraResolution.SelectedIndexChanged += new System.EventHandler(this.cmbCameraResolution_SelectedIndexChanged);
            // 
            // flowLayoutPanel3
            // 
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.flowLayoutPanel3.Controls.Add(this.buttonSelectCamera);
            this.flowLayoutPanel3.Controls.Add(this.buttonConfigureCamera);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            // 
            // buttonSelectCamera
            // 
            resources.ApplyResources(this.buttonSelectCamera, "buttonSelectCamera");
            this.buttonSelectCamera.Name = "buttonSelectCamera";
            this.toolTip1.SetToolTip(this.buttonSelectCamera, resources.GetString("buttonSelectCamera.ToolTip"));
            this.buttonSelectCamera.UseVisualStyleBackColor = true;
            this.buttonSelectCamera.Click += new System.EventHandler(this.SelectDeviceButtonClick);
            // 
            // buttonConfigureCamera
            // 
            resources.ApplyResources(this.buttonConfigureCamera, "buttonConfigureCamera");
            this.buttonConfigureCamera.Name = "buttonConfigureCamera";
            this.toolTip1.SetToolTip(this.buttonConfigureCamera, resources.GetString("buttonConfigureCamera.ToolTip"));
            this.buttonConfigureCamera.UseVisualStyleBackColor = true;
            this.buttonConfigureCamera.Click += new System.EventHandler(this.CameraSettingsButtonClick);
            // 
            // checkBoxShowSettings
            // 
            resources.ApplyResources(this.checkBoxShowSettings, "checkBoxShowSettings");
            this.checkBoxShowSettings.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.checkBoxShowSettings.Checked = true;
            this.checkBoxShowSettings.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowSettings.Name = "checkBoxShowSettings";
            this.checkBoxShowSettings.UseVisualStyleBackColor = false;
            this.checkBoxShowSettings.CheckedChanged += new System.EventHandler(this.CheckBoxShowSettingsCheckedChanged);
            // 
            // CameraPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.mercurylivePanel);
            this.Name = KeyStr;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CameraPanel_FormClosed);
            this.mercurylivePanel.ResumeLayout(false);
            this.mercurylivePanel.PerformLayout();
            this.panelCameraSettings.ResumeLayout(false);
            this.panelCameraSettings.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }


    }

}

/*
 * Builds a live camera view for an instrument and switches it between a webcam video control and a
 * microscope control, depending on whether the selected microscope accessory is fitted. The
 * constructor that takes an oven camera control and an instrument loads the image format settings
 * and subscribes to the instrument's run-state events and the microscope's status events. The
 * video capture control is created lazily, only when the instrument is online and no microscope is
 * fitted. Its events keep the camera name label and its 4:3 height up to date. The lighting
 * sliders and focus buttons forward commands to the oven camera control. Disposal unhooks these
 * subscriptions.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.InstrumentARUI.Panels.Microscope;
using static CalroVex.Utils.MainApp;
using CalroVex.VideoCapture;

namespace CalroVex.InstrumentARUI.Panels
{
	public class ArCameraPanel : Form
	{
		/// <summary>
		/// Height is width times 0.75, so a 640-pixel-wide control should be 480 high.
		/// </summary>
		private const float AspectRatio = 3.0f / 4;
		/// <summary>
		/// Pixel tolerance: a height within 40 of the target is left alone, and a target of 40 or
		/// less is ignored.
		/// </summary>
		private const int Threshold = 40;

		#region Private Members

		private VideoCaptureControl _videoControl;
		private bool _captureOn;
		/// <summary>
		/// Set while DisposeMain runs so the video control's Disposed event does not call Dispose
		/// again.
		/// </summary>
		private bool _inDispose;

		private IMicroscopeAccessory _microscope;
		private MicroscopeControl _microscopeControl;
		/// <summary>
		/// Re-entrancy guard, because resizing the video control raises SizeChanged, which calls
		/// AdjustImageAspectRatio again.
		/// </summary>
		private bool _adjusting;

		#endregion

		/// <summary>
		/// Null when the parameterless constructor is used, so every use checks for null first.
		/// </summary>
		private readonly IArOvenCameraControl _ovenCameraControl;

		private IContainer components = null;
		private Panel videoControlPanel;
		private Panel panel1;
		private Panel livePanel;
		private ToolTip toolTip1;
		private CheckBox checkBoxShowSettings;
		private Button buttonConfigureCamera;
		private Button buttonSelectCamera;
		private Button focusInButton;
		private Button focusOutButton;
		private Label cameraName;
		private TrackBar cameraLightingTrackBar;
		private GroupBox groupBoxFocusAdjustment;
		private GroupBox groupBoxCameraLighting;
		private Label labelCameraName;
		private GroupBox groupBoxPeripheralLighting;
		private FlowLayoutPanel panelButtons;
		private GroupBox groupBoxImageStoring;
		private ComboBox comboBoxImageType;
		private Label label2;
		private ComboBox comboBoxFileFormat;
		private Label label1;
		private FlowLayoutPanel panelCameraName;
		private TableLayoutPanel tableLayoutPanel1;
		private FlowLayoutPanel flowLayoutPanel2;
		private TableLayoutPanel panelOvenCamera;
		private TableLayoutPanel panelCameraSettings;
		private TrackBar peripheralLightingTrackBar;
		private Panel microscopePanel;
		private TableLayoutPanel standardCameraPanel;

		#region Private Properties

		private IInstrumentAr Instrument { get; set; }
		private bool Initializing { get; set; }
		private bool OvenCameraConnected { get { return _ovenCameraControl != null && _ovenCameraControl.OvenCameraConnected; } }

		#endregion

		/// <summary>
		/// Only builds the controls. Initialize is not called, so Instrument stays null and no
		/// camera or microscope is set up.
		/// </summary>
		public ArCameraPanel()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The fields must be set before Initialize runs, because Initialize reads both of them.
		/// Instrument must not be null.
		/// </summary>
		public ArCameraPanel(IArOvenCameraControl ovenCameraControlIn, IInstrumentAr instrument)
		{
			_ovenCameraControl = ovenCameraControlIn;
			Instrument = instrument;
			InitializeComponent();
			Initialize();
		}

		/// <summary>
		/// Returns null after disposal, because DisposeMain clears livePanel.
		/// </summary>
		public Panel DisplayPanel
		{
			get { return livePanel; }
		}

		/// <summary>
		/// Returns null until the webcam control has been created.
		/// </summary>
		public Image CreateCopyOfLastCapturedImage()
		{
			return _videoControl != null ? _videoControl.CreateCopyOfLastCapturedImage() : null;
		}

		public bool CaptureEnabled
		{
			get { return _captureOn; }
			set
			{
				// The value is cached so it can be read back while no video control exists. It is
				// pushed to the video control now if one exists, or when one is created later.
				_captureOn = value;

				if (_videoControl != null)
				{
					_videoControl.CaptureOn = _captureOn;
				}
			}
		}

		/// <summary>
		/// Fills videoControlPanel with the same size and anchor. Layout stays suspended while the
		/// control is added and wired.
		/// </summary>
		private void CreateWebCamControl()
		{
			try
			{
				SuspendLayoutAll();
				// We need to hook up to the Size Changed because this control can change size and we need to modify
				// the size of the image                                                                                                             
				_videoControl = new VideoCaptureControl
				{
					BorderStyle = BorderStyle.None,
					Location = new Point(0, 0),
					Name = "videoControl",
					Size = videoControlPanel.Size,
					TabIndex = 0,
					Margin = new Padding(0),
					Anchor = videoControlPanel.Anchor
				};
	              
				videoControlPanel.Controls.Add(_videoControl);
				_videoControl.SizeChanged += VideoControlSizeChanged;
				_videoControl.Disposed += VideoControlDisposed;
				_videoControl.Connected += VideoControlConnected;
				// Applies any CaptureEnabled value set before the control existed.
				_videoControl.CaptureOn = _captureOn;
			}
			finally
			{
				ResumeLayoutAll();
			}
		}

		/// <summary>
		/// The camera name is only reliable once a camera connects, so the label is refreshed here.
		/// </summary>
		private void VideoControlConnected(object sender, EventArgs e)
		{
			if (_videoControl != null)
			{
				cameraName.Text = _videoControl.CameraName;
			}
		}

		/// <summary>
		/// If the video control is disposed from elsewhere, the whole form is disposed with it.
		/// </summary>
		private void VideoControlDisposed(object sender, EventArgs e)
		{
			if (!_inDispose)
			{
				Dispose();
			}
		}

		/// <summary>
		/// Example: a width of 640 gives a target of 480. A current height of 500 differs by 20 and
		/// is kept. A height of 400 differs by 80 and becomes 480. A width of 50 gives a target of
		/// 37, which is skipped.
		/// </summary>
		private void AdjustImageAspectRatio()
		{
			if ((_videoControl != null) && _videoControl.Visible && !_adjusting)
			{
				_adjusting = true;
				var height = (int) (_videoControl.Width*AspectRatio);
				var difference = height - _videoControl.Height;

                if ((Math.Abs(difference) > Threshold) && (height > Threshold))
                {
					// We don't want to use _videoControl.Size because the video part could sit in a cropped rectangle
					_videoControl.Size = new Size(_videoControl.Width, height);
                }
				
				_adjusting = false;
			}
		}

		private void VideoControlSizeChanged(object sender, EventArgs e)
		{
		   AdjustImageAspectRatio();
		}

		private void Initialize()
		{
			// Stops the SelectedIndexChanged handlers from writing the loaded values back to the
			// instrument.
			Initializing = true;

		    LoadSettings();

			// No video control has been created yet at this point, so this is empty.
			// VideoControlConnected fills it in later.
			cameraName.Text = _videoControl != null ? _videoControl.CameraName : string.Empty;
            ShowOvenCameraControls();

			comboBoxFileFormat.FixWidthGrowOnly(25);
			comboBoxImageType.FixWidthGrowOnly(25);

			if (_ovenCameraControl != null)
			{
				var camValue = _ovenCameraControl.CameraLight;
				// The track bars range from 0 to 255, and a value outside that range makes
				// TrackBar.Value throw. Setting Value in code does not raise Scroll, so no light
				// command is sent.
				cameraLightingTrackBar.Value = camValue;
                peripheralLightingTrackBar.Value = _ovenCameraControl.PeripheralLight;
			}

			// Unsubscribed in DisposeMain.
			Instrument.RunStateChanged += InstrumentRunStateChanged;
			EnableImageFormatControls();

			// The microscope must be looked up before ShowAndHideCameraControls decides which view
			// to show.
			InitializeMicroscopeCamera();
            ShowAndHideCameraControls();
			Initializing = false;
		}

        /// <summary>
        /// Sets _microscope only when the instrument exposes accessories and a microscope is the
        /// selected one. Otherwise the standard camera view is used.
        /// </summary>
        private void InitializeMicroscopeCamera()
        {
            var accessories = Instrument as IArInstrumentAccessories;
            if (accessories != null)
            {
                var accessoryList = accessories.Accessories;
                if (accessoryList != null)
                {
                    var accessory = accessoryList.GetSelectedAccessory(ArAccessoryType.Microscope) as IMicroscopeAccessory;
                    if (accessory != null)
                    {
                        _microscope = accessory;
                        _microscope.StatusChanged += MicroscopeStatusChanged;
                    }
                }
            }
        }

	    /// <summary>
	    /// The status event may arrive off the UI thread, so the update is marshalled to it.
	    /// </summary>
	    private void MicroscopeStatusChanged(object sender, EventArgs e)
	    {
	        if (App.InvokeRequiredForUI)
	        {
	            App.BeginInvokeForUI(new NoParametersDelegate(ShowAndHideCameraControls));
	        }
	        else
	        {
	            ShowAndHideCameraControls();
	        }
	    }

	    /// <summary>
	    /// Each control is created at most once and kept when the view switches back. With no
	    /// fitted microscope and the instrument offline, both panels are hidden.
	    /// </summary>
	    private void ShowAndHideCameraControls()
		{
			var showMicroscope = false;

			if (_microscope != null)
            {
                showMicroscope = _microscope.IsFitted;
            }

			if (showMicroscope)
			{
				if (_microscopeControl == null)
				{
                    _microscopeControl = new MicroscopeControl
                    {
                        AutoSize = true,
                        Microscope = _microscope,
                        Instrument = Instrument
                    };

                    microscopePanel.Controls.Add(_microscopeControl);
				}
			}
			else
			{
                if (Instrument.IsOnline && _videoControl == null)
                {
                    CreateWebCamControl();
                }
			}

			standardCameraPanel.Visible = !showMicroscope && Instrument.IsOnline;
			microscopePanel.Visible = showMicroscope;
		}

		private void SelectDeviceButtonClick(object sender, EventArgs e)
		{
			if (_videoControl != null)
			{
				_videoControl.SelectCamera();
				cameraName.Text = _videoControl.CameraName;
			}
		}

		private void CameraSettingsButtonClick(object sender, EventArgs e)
		{
			if (_videoControl != null)
			{
				_videoControl.ShowCameraProperties();
			}
		}

        /// <summary>
        /// Visibility is decided once, during Initialize, from the current connection state.
        /// </summary>
        private void ShowOvenCameraControls()
        {
            SuspendLayoutAll();

            panelOvenCamera.Visible = OvenCameraConnected;

            ResumeLayoutAll();
        }

        /// <summary>
        /// Must be paired with ResumeLayoutAll, which resumes the same controls. Suspends nest, so
        /// each suspend needs a matching resume.
        /// </summary>
        private void SuspendLayoutAll()
        {
            livePanel.SuspendLayout();
            panelCameraSettings.SuspendLayout();
            panelButtons.SuspendLayout();
            panelButtons.SuspendLayout();
            panelOvenCamera.SuspendLayout();
            groupBoxImageStoring.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            groupBoxFocusAdjustment.SuspendLayout();
            flowLayoutPanel2.SuspendLayout();
            groupBoxPeripheralLighting.SuspendLayout();
            groupBoxCameraLighting.SuspendLayout();
            panelCameraName.SuspendLayout();
            SuspendLayout();
        }

        private void ResumeLayoutAll()
        {
            livePanel.ResumeLayout(false);
            livePanel.PerformLayout();
            panelCameraSettings.ResumeLayout(false);
            panelCameraSettings.PerformLayout();
            panelButtons.ResumeLayout(false);
            panelButtons.PerformLayout();
            panelButtons.ResumeLayout(false);
            panelButtons.PerformLayout();
            panelOvenCamera.ResumeLayout(false);
            panelOvenCamera.PerformLayout();
            groupBoxImageStoring.ResumeLayout(false);
            groupBoxImageStoring.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            groupBoxFocusAdjustment.ResumeLayout(false);
            flowLayoutPanel2.ResumeLayout(false);
            flowLayoutPanel2.PerformLayout();
            groupBoxPeripheralLighting.ResumeLayout(false);
            groupBoxCameraLighting.ResumeLayout(false);
            panelCameraName.ResumeLayout(false);
            panelCameraName.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Run-state changes may arrive off the UI thread.
        /// </summary>
        private void InstrumentRunStateChanged(object sender, RunStateEventArgs e)
		{
            if (App.InvokeRequiredForUI)
            {
                App.BeginInvokeForUI(new NoParametersDelegate(EnableImageFormatControls));
            }
            else
            {
                EnableImageFormatControls();
            }
		}

		private void EnableImageFormatControls()
		{
			// The format combos are locked while a run is in progress. A null Instrument, as after
			// disposal, counts as not running.
			var enableControls = Instrument == null || !Instrument.IsRunning;

			comboBoxFileFormat.Enabled = enableControls;
			comboBoxImageType.Enabled = enableControls;
		}

		/// <summary>
		/// Unhooks the microscope, video control and instrument events so those objects no longer
		/// call back into this disposed form.
		/// </summary>
		protected void DisposeMain(bool disposing)
		{
			_inDispose = true;

			if (disposing)
			{
				if (_microscope != null)
				{
					_microscope.StatusChanged -= MicroscopeStatusChanged;
					_microscope = null;
				}

				if (_videoControl != null)
				{
					_videoControl.SizeChanged -= VideoControlSizeChanged;
					_videoControl.Disposed -= VideoControlDisposed;
					_videoControl.Connected -= VideoControlConnected;
				}

				if (Instrument != null)
				{
					Instrument.RunStateChanged -= InstrumentRunStateChanged;
					Instrument = null;
				}

				livePanel = null;
			}

			_inDispose = false;
		}

		private void CameraLightingTrackBarScroll(object sender, EventArgs e)
		{
            if (_ovenCameraControl != null)
            {
                // The level must be stored before DoCmd, which issues the command using it.
                _ovenCameraControl.CameraLightCmd = cameraLightingTrackBar.Value;
                _ovenCameraControl.DoCmd(TempCameraCmd.CameraSetLight);
            }
		}

		private void PeripheralLightingTrackBarScroll(object sender, EventArgs e)
		{
            if (_ovenCameraControl != null)
            {
                _ovenCameraControl.PeripheralLightCmd = peripheralLightingTrackBar.Value;
                _ovenCameraControl.DoCmd(TempCameraCmd.PeripheralSetLight);
            }
		}

		/// <summary>
		/// Focusing is press-and-hold: mouse-down starts movement, and mouse-up sends NoCommand to
		/// stop it.
		/// </summary>
		private void FocusInbuttonMouseDown(object sender, MouseEventArgs e)
		{
			StartFocusing(TempCameraCmd.CameraFocusIn);
		}

		private void FocusInbuttonMouseUp(object sender, MouseEventArgs e)
		{
			StopFocusing();
		}

		private void FocusOutButtonMouseDown(object sender, MouseEventArgs e)
		{
			StartFocusing(TempCameraCmd.CameraFocusOut);
		}

		private void FocusOutButtonMouseUp(object sender, MouseEventArgs e)
		{
			StopFocusing();
		}

		private void StartFocusing(TempCameraCmd focusCommand)
		{
		    Trace.WriteLine("Start focusing " + focusCommand);

            if (_ovenCameraControl != null)
            {
                _ovenCameraControl.DoCmd(focusCommand);                
            }
		}

		/// <summary>
		/// NoCommand is sent to end the focus movement started by StartFocusing.
		/// </summary>
		private void StopFocusing()
		{
            if (_ovenCameraControl != null)
            {
				Trace.WriteLine("Stop focusing");
                _ovenCameraControl.DoCmd(TempCameraCmd.NoCommand);
            }
		}

		/// <summary>
		/// Layout is suspended so hiding or showing the settings panel reflows only once.
		/// </summary>
		private void CheckBoxShowSettingsCheckedChanged(object sender, EventArgs e)
		{
            try
            {
                SuspendLayoutAll();
                panelCameraSettings.Visible = checkBoxShowSettings.Checked;
            }
            finally
            {
                ResumeLayoutAll();
            }
		}

	    /// <summary>
	    /// Enum values are used directly as combo indexes, so the enum order must match the item
	    /// order. Each combo has two items, so a value other than 0 or 1 makes SelectedIndex throw.
	    /// </summary>
	    protected void LoadSettings()
        {
            comboBoxFileFormat.SelectedIndex = (int)Instrument.ExperimentImageFileFormat;
            comboBoxImageType.SelectedIndex = (int)Instrument.ImageStoreFormat;
        }

	    /// <summary>
	    /// Lets the UI-thread marshalling calls invoke parameterless update methods.
	    /// </summary>
	    private delegate void NoParametersDelegate();

		/// <summary>
		/// Wired to livePanel, so the video height is re-fitted whenever the live view is shown.
		/// </summary>
		private void OnVisibleChanged(object sender, EventArgs e)
		{
			var panel = sender as Panel;
			if ((panel != null) && panel.Visible) AdjustImageAspectRatio();
		}

        private void ComboBoxFileTypeSelectedIndexChanged(object sender, EventArgs e)
        {
            // Skipped while LoadSettings is filling the combos.
            if (!Initializing)
            {
                Instrument.ExperimentImageFileFormat = (ExperimentImageFileFormat) comboBoxFileFormat.SelectedIndex;
            }
        }
      
        private void ComboBoxImageTypeSelectedIndexChanged(object sender, EventArgs e)
        {
           if(!Initializing)
            {
                Instrument.ImageStoreFormat = (ExperimentImageStoreFormat) comboBoxImageType.SelectedIndex;
            }
        }

		/// <summary>
		/// Container components are disposed first, then event subscriptions are removed, then the
		/// base form disposes its child controls.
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

		/// <summary>
		/// Builds the layout from resources, wires every event handler, caps both track bars at
		/// 255, and starts with the settings checkbox checked so the settings panel is shown.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			var resources = new ComponentResourceManager(typeof(ArCameraPanel));
			videoControlPanel = new Panel();
			panel1 = new Panel();
			livePanel = new Panel();
			microscopePanel = new Panel();
			standardCameraPanel = new TableLayoutPanel();
			panelCameraSettings = new TableLayoutPanel();
			panelCameraName = new FlowLayoutPanel();
			labelCameraName = new Label();
			cameraName = new Label();
			panelButtons = new FlowLayoutPanel();
			buttonConfigureCamera = new Button();
			buttonSelectCamera = new Button();
			panelOvenCamera = new TableLayoutPanel();
			groupBoxImageStoring = new GroupBox();
			tableLayoutPanel1 = new TableLayoutPanel();
			comboBoxImageType = new ComboBox();
			label1 = new Label();
			label2 = new Label();
			comboBoxFileFormat = new ComboBox();
			groupBoxPeripheralLighting = new GroupBox();
			peripheralLightingTrackBar = new TrackBar();
			groupBoxCameraLighting = new GroupBox();
			cameraLightingTrackBar = new TrackBar();
			groupBoxFocusAdjustment = new GroupBox();
			flowLayoutPanel2 = new FlowLayoutPanel();
			focusInButton = new Button();
			focusOutButton = new Button();
			checkBoxShowSettings = new CheckBox();
			toolTip1 = new ToolTip(components);
			livePanel.SuspendLayout();
			standardCameraPanel.SuspendLayout();
			panelCameraSettings.SuspendLayout();
			panelCameraName.SuspendLayout();
			panelButtons.SuspendLayout();
			panelOvenCamera.SuspendLayout();
			groupBoxImageStoring.SuspendLayout();
			tableLayoutPanel1.SuspendLayout();
			groupBoxPeripheralLighting.SuspendLayout();
			((ISupportInitialize)peripheralLightingTrackBar).BeginInit();
			groupBoxCameraLighting.SuspendLayout();
			((ISupportInitialize)cameraLightingTrackBar).BeginInit();
			groupBoxFocusAdjustment.SuspendLayout();
			flowLayoutPanel2.SuspendLayout();
			SuspendLayout();
			// 
			// videoControlPanel
			// 
			resources.ApplyResources(videoControlPanel, "videoControlPanel");
			videoControlPanel.Name = "videoControlPanel";
			// 
			// panel1
			// 
			resources.ApplyResources(panel1, "panel1");
			panel1.Name = "panel1";
			// 
			// livePanel
			// 
			resources.ApplyResources(livePanel, "livePanel");
			livePanel.BackColor = Color.Transparent;
			livePanel.Controls.Add(microscopePanel);
			livePanel.Controls.Add(standardCameraPanel);
			livePanel.Name = "livePanel";
			livePanel.VisibleChanged += OnVisibleChanged;
			// 
			// microscopePanel
			// 
			resources.ApplyResources(microscopePanel, "microscopePanel");
			microscopePanel.Name = "microscopePanel";
			// 
			// standardCameraPanel
			// 
			resources.ApplyResources(standardCameraPanel, "standardCameraPanel");
			standardCameraPanel.Controls.Add(panelCameraSettings, 0, 2);
			standardCameraPanel.Controls.Add(checkBoxShowSettings, 0, 1);
			standardCameraPanel.Controls.Add(videoControlPanel, 0, 0);
			standardCameraPanel.Name = "standardCameraPanel";
			// 
			// panelCameraSettings
			// 
			resources.ApplyResources(panelCameraSettings, "panelCameraSettings");
			panelCameraSettings.Controls.Add(panelCameraName, 0, 0);
			panelCameraSettings.Controls.Add(panelButtons, 0, 2);
			panelCameraSettings.Controls.Add(panelOvenCamera, 0, 1);
			panelCameraSettings.Name = "panelCameraSettings";
			// 
			// panelCameraName
			// 
			resources.ApplyResources(panelCameraName, "panelCameraName");
			panelCameraName.Controls.Add(labelCameraName);
			panelCameraName.Controls.Add(cameraName);
			panelCameraName.Name = "panelCameraName";
			// 
			// labelCameraName
			// 
			resources.ApplyResources(labelCameraName, "labelCameraName");
			labelCameraName.Name = "labelCameraName";
			// 
			// cameraName
			// 
			resources.ApplyResources(cameraName, "cameraName");
			cameraName.Name = "cameraName";
			// 
			// panelButtons
			// 
			resources.ApplyResources(panelButtons, "panelButtons");
			panelButtons.BackColor = Color.Transparent;
			panelButtons.Controls.Add(buttonConfigureCamera);
			panelButtons.Controls.Add(buttonSelectCamera);
			panelButtons.Name = "panelButtons";
			// 
			// buttonConfigureCamera
			// 
			resources.ApplyResources(buttonConfigureCamera, "buttonConfigureCamera");
			buttonConfigureCamera.Name = "buttonConfigureCamera";
			toolTip1.SetToolTip(buttonConfigureCamera, resources.GetString("buttonConfigureCamera.ToolTip"));
			buttonConfigureCamera.UseVisualStyleBackColor = true;
			buttonConfigureCamera.Click += CameraSettingsButtonClick;
			// 
			// buttonSelectCamera
			// 
			resources.ApplyResources(buttonSelectCamera, "buttonSelectCamera");
			buttonSelectCamera.Name = "buttonSelectCamera";
			toolTip1.SetToolTip(buttonSelectCamera, resources.GetString("buttonSelectCamera.ToolTip"));
			buttonSelectCamera.UseVisualStyleBackColor = true;
			buttonSelectCamera.Click += SelectDeviceButtonClick;
			// 
			// panelOvenCamera
			// 
			resources.ApplyResources(panelOvenCamera, "panelOvenCamera");
			panelOvenCamera.Controls.Add(groupBoxImageStoring, 0, 4);
			panelOvenCamera.Controls.Add(groupBoxPeripheralLighting, 0, 2);
			panelOvenCamera.Controls.Add(groupBoxCameraLighting, 0, 1);
			panelOvenCamera.Controls.Add(groupBoxFocusAdjustment, 0, 3);
			panelOvenCamera.Name = "panelOvenCamera";
			// 
			// groupBoxImageStoring
			// 
			resources.ApplyResources(groupBoxImageStoring, "groupBoxImageStoring");
			groupBoxImageStoring.Controls.Add(tableLayoutPanel1);
			groupBoxImageStoring.Name = "groupBoxImageStoring";
			groupBoxImageStoring.TabStop = false;
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
			tableLayoutPanel1.Controls.Add(comboBoxImageType, 1, 1);
			tableLayoutPanel1.Controls.Add(label1, 0, 0);
			tableLayoutPanel1.Controls.Add(label2, 0, 1);
			tableLayoutPanel1.Controls.Add(comboBoxFileFormat, 1, 0);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// comboBoxImageType
			// 
			resources.ApplyResources(comboBoxImageType, "comboBoxImageType");
			comboBoxImageType.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxImageType.FormattingEnabled = true;
			comboBoxImageType.Items.AddRange(new object[]
			{
				resources.GetString("comboBoxImageType.Items"),
				resources.GetString("comboBoxImageType.Items1")
			});
			comboBoxImageType.Name = "comboBoxImageType";
			comboBoxImageType.SelectedIndexChanged += ComboBoxImageTypeSelectedIndexChanged;
			// 
			// label1
			// 
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			// 
			// comboBoxFileFormat
			// 
			resources.ApplyResources(comboBoxFileFormat, "comboBoxFileFormat");
			comboBoxFileFormat.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxFileFormat.FormattingEnabled = true;
			comboBoxFileFormat.Items.AddRange(new object[]
			{
				resources.GetString("comboBoxFileFormat.Items"),
				resources.GetString("comboBoxFileFormat.Items1")
			});
			comboBoxFileFormat.Name = "comboBoxFileFormat";
			comboBoxFileFormat.SelectedIndexChanged += ComboBoxFileTypeSelectedIndexChanged;
			// 
			// groupBoxPeripheralLighting
			// 
			resources.ApplyResources(groupBoxPeripheralLighting, "groupBoxPeripheralLighting");
			groupBoxPeripheralLighting.Controls.Add(peripheralLightingTrackBar);
			groupBoxPeripheralLighting.Name = "groupBoxPeripheralLighting";
			groupBoxPeripheralLighting.TabStop = false;
			// 
			// peripheralLightingTrackBar
			// 
			resources.ApplyResources(peripheralLightingTrackBar, "peripheralLightingTrackBar");
			peripheralLightingTrackBar.BackColor = SystemColors.Window;
			peripheralLightingTrackBar.Maximum = 255;
			peripheralLightingTrackBar.Name = "peripheralLightingTrackBar";
			peripheralLightingTrackBar.Scroll += PeripheralLightingTrackBarScroll;
			// 
			// groupBoxCameraLighting
			// 
			resources.ApplyResources(groupBoxCameraLighting, "groupBoxCameraLighting");
			groupBoxCameraLighting.Controls.Add(cameraLightingTrackBar);
			groupBoxCameraLighting.Name = "groupBoxCameraLighting";
			groupBoxCameraLighting.TabStop = false;
			// 
			// cameraLightingTrackBar
			// 
			resources.ApplyResources(cameraLightingTrackBar, "cameraLightingTrackBar");
			cameraLightingTrackBar.BackColor = SystemColors.Window;
			cameraLightingTrackBar.Maximum = 255;
			cameraLightingTrackBar.Name = "cameraLightingTrackBar";
			cameraLightingTrackBar.Scroll += CameraLightingTrackBarScroll;
			// 
			// groupBoxFocusAdjustment
			// 
			resources.ApplyResources(groupBoxFocusAdjustment, "groupBoxFocusAdjustment");
			groupBoxFocusAdjustment.Controls.Add(flowLayoutPanel2);
			groupBoxFocusAdjustment.Name = "groupBoxFocusAdjustment";
			groupBoxFocusAdjustment.TabStop = false;
			// 
			// flowLayoutPanel2
			// 
			resources.ApplyResources(flowLayoutPanel2, "flowLayoutPanel2");
			flowLayoutPanel2.BackColor = Color.Transparent;
			flowLayoutPanel2.Controls.Add(focusInButton);
			flowLayoutPanel2.Controls.Add(focusOutButton);
			flowLayoutPanel2.Name = "flowLayoutPanel2";
			// 
			// focusInButton
			// 
			resources.ApplyResources(focusInButton, "focusInButton");
			focusInButton.Name = "focusInButton";
			toolTip1.SetToolTip(focusInButton, resources.GetString("focusInButton.ToolTip"));
			focusInButton.UseVisualStyleBackColor = true;
			focusInButton.MouseDown += FocusInbuttonMouseDown;
			focusInButton.MouseUp += FocusInbuttonMouseUp;
			// 
			// focusOutButton
			// 
			resources.ApplyResources(focusOutButton, "focusOutButton");
			focusOutButton.Name = "focusOutButton";
			toolTip1.SetToolTip(focusOutButton, resources.GetString("focusOutButton.ToolTip"));
			focusOutButton.UseVisualStyleBackColor = true;
			focusOutButton.MouseDown += FocusOutButtonMouseDown;
			focusOutButton.MouseUp += FocusOutButtonMouseUp;
			// 
			// checkBoxShowSettings
			// 
			resources.ApplyResources(checkBoxShowSettings, "checkBoxShowSettings");
			checkBoxShowSettings.BackColor = SystemColors.GradientInactiveCaption;
			checkBoxShowSettings.Checked = true;
			checkBoxShowSettings.CheckState = CheckState.Checked;
			checkBoxShowSettings.Name = "checkBoxShowSettings";
			checkBoxShowSettings.UseVisualStyleBackColor = false;
			checkBoxShowSettings.CheckedChanged += CheckBoxShowSettingsCheckedChanged;
			// 
			// ArCameraPanel
			// 
			resources.ApplyResources(this, "$this");
			BackColor = SystemColors.Window;
			Controls.Add(livePanel);
			Name = "ArCameraPanel";
			livePanel.ResumeLayout(false);
			livePanel.PerformLayout();
			standardCameraPanel.ResumeLayout(false);
			standardCameraPanel.PerformLayout();
			panelCameraSettings.ResumeLayout(false);
			panelCameraSettings.PerformLayout();
			panelCameraName.ResumeLayout(false);
			panelCameraName.PerformLayout();
			panelButtons.ResumeLayout(false);
			panelButtons.PerformLayout();
			panelOvenCamera.ResumeLayout(false);
			panelOvenCamera.PerformLayout();
			groupBoxImageStoring.ResumeLayout(false);
			groupBoxImageStoring.PerformLayout();
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			groupBoxPeripheralLighting.ResumeLayout(false);
			((ISupportInitialize)peripheralLightingTrackBar).EndInit();
			groupBoxCameraLighting.ResumeLayout(false);
			((ISupportInitialize)cameraLightingTrackBar).EndInit();
			groupBoxFocusAdjustment.ResumeLayout(false);
			groupBoxFocusAdjustment.PerformLayout();
			flowLayoutPanel2.ResumeLayout(false);
			flowLayoutPanel2.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}

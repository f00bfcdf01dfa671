/*
 * Shows the live camera image in a form and drives the oven camera's light, LED brightness and
 * focus. After InitializeComponent builds the layout, ReplaceCameraControl swaps the placeholder
 * panel for a VideoCaptureControl, and size changes on that control keep the image at a 4:3 shape.
 * When an IOvenCameraControl is given, Initialize sets the illumination track bar from the camera
 * light value and subscribes to its changes, which DisposeMain later undoes. Button and track bar
 * handlers turn user input into camera commands, and SaveLayout and LoadLayout keep the last
 * camera name in the user preferences.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.VideoCapture;
using System.Windows.Forms.VisualStyles;

namespace CalroVex.CommonComponents.RheologyGeneralUI
{
	/// <summary>
	/// The panel that show the live camera display.
	/// </summary>
	public class CameraPanel : Form
	{

		/// <summary>
		/// Also used as the form's Name in InitializeComponent.
		/// </summary>
		public const string KeyStr = "CameraPanel";
		/// <summary>
		/// Last camera name.
		/// </summary>
		private string _lastCameraName;
		/// <summary>
		/// Reference to the video control.
		/// </summary>
		private VideoCaptureControl _videoControl;

		/// <summary>
		/// Whether we are currently capturing images.
		/// </summary>
		private bool _captureOn;

		/// <summary>
		/// Target height as a fraction of width, a 3:4 height-to-width shape.
		/// </summary>
		private const float AspectRatio = 0.75f;
		/// <summary>
		/// Pixel tolerance: height errors up to this size are left alone, and heights at or below
		/// it are never applied.
		/// </summary>
		private const int Threshold = 40;
		/// <summary>
		/// Guards against re-entry, since resizing the video control raises SizeChanged, which
		/// calls AdjustImageAspectRatio again.
		/// </summary>
		private bool _adjusting;
		delegate void UpdateUiCntrl();
		readonly IOvenCameraControl _cameraControl;

		private IContainer components;
		private Panel videoControlP;
		private Panel panel1;
		private Panel livePanel;
		private ToolTip toolTip1;
		private CheckBox checkBoxShowSettings;
		private Button buttonConfigureCamera;
		private Button buttonSelectCamera;
		private Button focusInButton;
		private CheckBox ovenLightCheckBox;
		private Button focusOutButton;
		private Label cameraName;
		private TrackBar illuminationTrackBar;
		private GroupBox groupBox2;
		private GroupBox groupBox1;
		private Label label1;
		private TableLayoutPanel panelCameraSettings;
		private FlowLayoutPanel flowLayoutPanel1;
		private FlowLayoutPanel flowLayoutPanel2;
		private Panel panel2;
		private FlowLayoutPanel flowLayoutPanel3;
		private FlowLayoutPanel flowLayoutPanel4;

		/// <summary>
		/// Constructor for camera panel.
		/// </summary>
		public CameraPanel()
		{
			InitializeComponent();
			// Without a camera control, Initialize is not called, so the track bar is never synced
			// and no bucket value is subscribed.
			ReplaceCameraControl();
		}

		/// <summary>
		/// Constructor for camera panel.
		/// </summary>
		public CameraPanel(IOvenCameraControl cameraControlIn)
		{
			_cameraControl = cameraControlIn;
			InitializeComponent();
			ReplaceCameraControl();
			Initialize();
		}
		/// <summary>
		/// The new control copies the placeholder's dock, anchor, position, size and tab index,
		/// then takes its place inside livePanel.
		/// </summary>
		private void ReplaceCameraControl()
		{
			_videoControl = new VideoCaptureControl
			{
				BorderStyle = BorderStyle.None,
				Dock = videoControlP.Dock,
				Location = videoControlP.Location,
				Name = "videoControl",
				Size = videoControlP.Size,
				TabIndex = videoControlP.TabIndex,
				Anchor = videoControlP.Anchor
			};
			livePanel.Controls.Remove(videoControlP);
			
			livePanel.Controls.Add(_videoControl);
			_videoControl.SizeChanged += VideoControlSizeChanged;
		}


		/// <summary>
		/// Gets the panel that displays the live data.
		/// </summary>
		public Panel DisplayPanel { get { return livePanel; } }

		private void AdjustImageAspectRatio()
		{
			if (_videoControl.Visible && !_adjusting)
			{
				_adjusting = true;
				// For example, a width of 640 gives a target height of 480.
				int videoControlHeight = (int)(_videoControl.Width * AspectRatio);
				var widthDifference = videoControlHeight - _videoControl.Height;
				// With width 640 and height 400, widthDifference (a height change) is 80, above
				// 40, so the control becomes 480 high and livePanel grows by 80; a height of 460
				// differs by only 20 and is kept.
				if (Math.Abs(widthDifference) > Threshold && videoControlHeight > Threshold)
				{
					_videoControl.Size = new Size(_videoControl.Width, videoControlHeight);
					livePanel.Size = new Size(livePanel.Width, livePanel.Height + widthDifference);
				}
				// Keeps the settings panel as wide as the video image.
				if (_videoControl.Width != panelCameraSettings.Width )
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

		/// <summary>
		/// Change the size of the panel to fit the controls and docking
		/// </summary>
		protected virtual void SetGroupSize()
		{
			// Finds the bottom-right corner of all visible child controls; a control at (10,20)
			// sized 100x50 reaches (110,70), giving a form size of 113x73 after the 3-pixel
			// margin.
			Point mostBottomRight = new Point(0, 0);
			foreach (Control c in Controls)
			{
				if (c.Visible)
				{
					int currRightSide = c.Location.X + c.Size.Width;
					int currBottomSide = c.Location.Y + c.Size.Height;
					if (mostBottomRight.X < currRightSide)
					{
						mostBottomRight.X = currRightSide;
					}
					if (mostBottomRight.Y < currBottomSide)
					{
						mostBottomRight.Y = currBottomSide;
					}
				}
			}
			mostBottomRight.Offset(3, 3);
			Size = new Size(mostBottomRight);		
		}

		/// <summary>
		/// Initialize camera control settings and lists.
		/// </summary>
		protected void Initialize()
		{
			SetGroupSize();
			cameraName.Text = string.Empty;
			ShowPanels();
			if (_cameraControl != null)
			{
				// The value must lie within the track bar's range, whose Maximum is 255, or
				// TrackBar throws.
				illuminationTrackBar.Value = _cameraControl.CameraLight;
				((SuperValue)_cameraControl.Bucket[ScalarIds.TempCntrlCameraLightG]).SuperValueChanged += CameraLightIllumChng;
				UpdateIllumination();
				UpdateOvenLightOnOff();
			}
		}

		void UpdateOvenLightOnOff()
		{
		}

		private void UpdateIllumination()
		{
			illuminationTrackBar.Value = _cameraControl.CameraLight;
		}

		private void CameraLightIllumChng(object sender, SuperValueChangedEventArgs e)
		{
			// Bucket value changes may be raised off the UI thread, so the track bar update is
			// queued with BeginInvoke there.
			if (InvokeRequired)
			{
				BeginInvoke(new UpdateUiCntrl(UpdateIllumination));
			}
			else
			{
				UpdateIllumination();
			}
		}
		/// <summary>
		/// Whether the panel is showing live data.
		/// </summary>
		public bool IsLiveData { get { return true; } }

		/// <summary>
		/// Shows live data.
		/// </summary>
		public void ShowLiveData()
		{
			ShowPanels();
		}
		/// <summary>
		/// Shows stored live data.
		/// </summary>
		public void ShowStoredData()
		{
			if (IsLiveData)
			{
				ShowPanels();
			}
		}
		public Image CreateCopyOfLastCapturedImage() { return _videoControl.CreateCopyOfLastCapturedImage(); }
		
		/// <summary>
		/// Get and set the image capturing status.
		/// </summary>
		public bool CaptureEnabled
		{
			get
			{
				return _captureOn;
			}
			set
			{
				_captureOn = value;
				// The getter returns the cached flag, while the setter also forwards it to the
				// video control.
				_videoControl.CaptureOn = _captureOn;
			}
		}

		/// <summary>
		/// Camera selection button event.
		/// </summary>
		private void SelectDeviceButtonClick(object sender, EventArgs e)
		{
			_videoControl.SelectCamera();
		}
/// <summary>
		/// Camera settings button event.
		/// </summary>
		private void CameraSettingsButtonClick(object sender, EventArgs e)
		{
			_videoControl.ShowCameraProperties();	
		}
		

		private void ShowPanels()
		{
		}
		

		protected void DisposeMain(bool disposing)
		{
			if (disposing && _cameraControl != null)
			{
				((SuperValue)_cameraControl.Bucket[ScalarIds.TempCntrlCameraLightG]).SuperValueChanged -= CameraLightIllumChng;
			}
		}

		private void IlluminationTrackBarScroll(object sender, EventArgs e)
		{
			if (_cameraControl != null)
			{
				// The brightness is stored before the LEDBrightness command is issued so the
				// command uses the new value.
				_cameraControl.CameraLightCmd = illuminationTrackBar.Value;
				_cameraControl.DoCmd(TempCameraCmd.LEDBrightness);
			}

		}

		private void FocusInbuttonMouseDown(object sender, MouseEventArgs e)
		{
			// Focus moves while the button is held: mouse down starts it and the matching mouse up
			// sends FocusStop.
			StartFocusing(TempCameraCmd.FocusIn);
		}

		private void FocusInbuttonMouseUp(object sender, MouseEventArgs e)
		{
			StopFocusing();
		}

		private void FocusOutButtonMouseDown(object sender, MouseEventArgs e)
		{
			StartFocusing(TempCameraCmd.FocusOut);
		}

		private void FocusOutButtonMouseUp(object sender, MouseEventArgs e)
		{
			StopFocusing();
		}

		private void StartFocusing(TempCameraCmd focusCommand)
		{
			Trace.WriteLine("Start focusing " + focusCommand.ToString());
			if (_cameraControl != null)
			{
				_cameraControl.DoCmd(focusCommand);
			}
		}

		private void StopFocusing()
		{
			if (_cameraControl != null)
			{
				Trace.WriteLine("Stop focusing");
				_cameraControl.DoCmd(TempCameraCmd.FocusStop);
			}
		}

		private void OvenLightCheckBoxCheckedChanged(object sender, EventArgs e)
		{
			if (_cameraControl != null)
			{
				_cameraControl.DoCmd(ovenLightCheckBox.Checked ? TempCameraCmd.OvenLightOn : TempCameraCmd.OvenLightOff);
			}
		}

		private void CheckBoxShowSettingsCheckedChanged(object sender, EventArgs e)
		{
			// A settings panel 120 high gives +120 when shown and -120 when hidden, so livePanel
			// grows or shrinks by exactly that panel.
			int panelShift = (checkBoxShowSettings.Checked ? 1 : -1)* panelCameraSettings.Height;
			panelCameraSettings.Visible = checkBoxShowSettings.Checked;
			livePanel.Size=new Size(livePanel.Width, livePanel.Height + panelShift);
		}

		private void OnVideoPanelSizeChanged(object sender, EventArgs e)
		{
			// The null check is needed because the handler is wired in InitializeComponent before
			// ReplaceCameraControl creates _videoControl.
			if (_videoControl != null)
			{
				// Stacks the checkbox 5 pixels below the video image and the settings panel 5
				// pixels below the checkbox.
				checkBoxShowSettings.Location = new Point(checkBoxShowSettings.Location.X, _videoControl.Location.Y + _videoControl.Height + 5);
				panelCameraSettings.Location = new Point(panelCameraSettings.Location.X, checkBoxShowSettings.Location.Y + checkBoxShowSettings.Height + 5);
			}
		}

		/// <summary>
		/// Save panel settings.
		/// </summary>
		public void SaveLayout()
		{
			// Nothing is written until LoadLayout has run; after that an empty name is saved as an
			// empty string.
			if (_lastCameraName != null)
			{
				MainApp.App.Prefs.SetUserSetting("CameraName", _lastCameraName);
			}
		}

		/// <summary>
		/// Load panel settings.
		/// </summary>
		protected void LoadLayout()
		{
			var prefs = MainApp.App.Prefs;
			// A stored value that is not a string makes this cast throw; a missing or empty value
			// becomes an empty string below.
			_lastCameraName = (string)prefs.GetUserSetting("CameraName");
			if (string.IsNullOrEmpty(_lastCameraName))
			{
				_lastCameraName = string.Empty;
			}
		}


		private void OnVisibleChanged(object sender, EventArgs e)
		{
			// The aspect ratio is corrected only when livePanel becomes visible, because
			// AdjustImageAspectRatio does nothing while the video control is hidden.
			if (sender is Panel && (sender as Panel).Visible)
			{
				AdjustImageAspectRatio();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// Runs after the designer components are disposed and removes the bucket subscription
			// added in Initialize.
			DisposeMain(disposing);
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(CameraPanel));
			this.videoControlP = new Panel();
			this.panel1 = new Panel();
			this.livePanel = new Panel();
			this.panelCameraSettings = new TableLayoutPanel();
			this.groupBox1 = new GroupBox();
			this.illuminationTrackBar = new TrackBar();
			this.flowLayoutPanel4 = new FlowLayoutPanel();
			this.ovenLightCheckBox = new CheckBox();
			this.flowLayoutPanel1 = new FlowLayoutPanel();
			this.label1 = new Label();
			this.cameraName = new Label();
			this.panel2 = new Panel();
			this.flowLayoutPanel3 = new FlowLayoutPanel();
			this.buttonSelectCamera = new Button();
			this.buttonConfigureCamera = new Button();
			this.groupBox2 = new GroupBox();
			this.flowLayoutPanel2 = new FlowLayoutPanel();
			this.focusInButton = new Button();
			this.focusOutButton = new Button();
			this.checkBoxShowSettings = new CheckBox();
			this.toolTip1 = new ToolTip(this.components);
			this.livePanel.SuspendLayout();
			this.panelCameraSettings.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((ISupportInitialize)(this.illuminationTrackBar)).BeginInit();
			this.flowLayoutPanel4.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.flowLayoutPanel3.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.flowLayoutPanel2.SuspendLayout();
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
			// livePanel
			// 
			resources.ApplyResources(this.livePanel, "livePanel");
			this.livePanel.BackColor = Color.Transparent;
			this.livePanel.Controls.Add(this.panelCameraSettings);
			this.livePanel.Controls.Add(this.checkBoxShowSettings);
			this.livePanel.Controls.Add(this.videoControlP);
			this.livePanel.Name = "livePanel";
			this.livePanel.SizeChanged += new EventHandler(this.OnVideoPanelSizeChanged);
			this.livePanel.VisibleChanged += new EventHandler(this.OnVisibleChanged);
			// 
			// panelCameraSettings
			// 
			resources.ApplyResources(this.panelCameraSettings, "panelCameraSettings");
			this.panelCameraSettings.Controls.Add(this.groupBox1, 0, 1);
			this.panelCameraSettings.Controls.Add(this.flowLayoutPanel1, 0, 0);
			this.panelCameraSettings.Controls.Add(this.panel2, 0, 3);
			this.panelCameraSettings.Controls.Add(this.groupBox2, 0, 2);
			this.panelCameraSettings.Name = "panelCameraSettings";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.illuminationTrackBar);
			this.groupBox1.Controls.Add(this.flowLayoutPanel4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// illuminationTrackBar
			// 
			resources.ApplyResources(this.illuminationTrackBar, "illuminationTrackBar");
			this.illuminationTrackBar.BackColor = SystemColors.Window;
			this.illuminationTrackBar.Maximum = 255;
			this.illuminationTrackBar.Name = "illuminationTrackBar";
			this.illuminationTrackBar.Scroll += new EventHandler(this.IlluminationTrackBarScroll);
			// 
			// flowLayoutPanel4
			// 
			resources.ApplyResources(this.flowLayoutPanel4, "flowLayoutPanel4");
			this.flowLayoutPanel4.Controls.Add(this.ovenLightCheckBox);
			this.flowLayoutPanel4.Name = "flowLayoutPanel4";
			// 
			// ovenLightCheckBox
			// 
			resources.ApplyResources(this.ovenLightCheckBox, "ovenLightCheckBox");
			this.ovenLightCheckBox.Name = "ovenLightCheckBox";
			this.ovenLightCheckBox.UseVisualStyleBackColor = true;
			this.ovenLightCheckBox.CheckedChanged += new EventHandler(this.OvenLightCheckBoxCheckedChanged);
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
			this.panel2.Controls.Add(this.flowLayoutPanel3);
			this.panel2.Name = "panel2";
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
			this.buttonSelectCamera.Click += new EventHandler(this.SelectDeviceButtonClick);
			// 
			// buttonConfigureCamera
			// 
			resources.ApplyResources(this.buttonConfigureCamera, "buttonConfigureCamera");
			this.buttonConfigureCamera.Name = "buttonConfigureCamera";
			this.toolTip1.SetToolTip(this.buttonConfigureCamera, resources.GetString("buttonConfigureCamera.ToolTip"));
			this.buttonConfigureCamera.UseVisualStyleBackColor = true;
			this.buttonConfigureCamera.Click += new EventHandler(this.CameraSettingsButtonClick);
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.flowLayoutPanel2);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// flowLayoutPanel2
			// 
			resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
			this.flowLayoutPanel2.Controls.Add(this.focusInButton);
			this.flowLayoutPanel2.Controls.Add(this.focusOutButton);
			this.flowLayoutPanel2.Name = "flowLayoutPanel2";
			// 
			// focusInButton
			// 
			resources.ApplyResources(this.focusInButton, "focusInButton");
			this.focusInButton.Name = "focusInButton";
			this.toolTip1.SetToolTip(this.focusInButton, resources.GetString("focusInButton.ToolTip"));
			this.focusInButton.UseVisualStyleBackColor = true;
			this.focusInButton.MouseDown += new MouseEventHandler(this.FocusInbuttonMouseDown);
			this.focusInButton.MouseUp += new MouseEventHandler(this.FocusInbuttonMouseUp);
			// 
			// focusOutButton
			// 
			resources.ApplyResources(this.focusOutButton, "focusOutButton");
			this.focusOutButton.Name = "focusOutButton";
			this.toolTip1.SetToolTip(this.focusOutButton, resources.GetString("focusOutButton.ToolTip"));
			this.focusOutButton.UseVisualStyleBackColor = true;
			this.focusOutButton.MouseDown += new MouseEventHandler(this.FocusOutButtonMouseDown);
			this.focusOutButton.MouseUp += new MouseEventHandler(this.FocusOutButtonMouseUp);
			// 
			// checkBoxShowSettings
			// 
			resources.ApplyResources(this.checkBoxShowSettings, "checkBoxShowSettings");
			this.checkBoxShowSettings.BackColor = SystemColors.GradientInactiveCaption;
			this.checkBoxShowSettings.Checked = true;
			this.checkBoxShowSettings.CheckState = CheckState.Checked;
			this.checkBoxShowSettings.Name = "checkBoxShowSettings";
			this.checkBoxShowSettings.UseVisualStyleBackColor = false;
			this.checkBoxShowSettings.CheckedChanged += new EventHandler(this.CheckBoxShowSettingsCheckedChanged);
			// 
			// CameraPanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = SystemColors.Window;
			this.Controls.Add(this.livePanel);
			this.Name = KeyStr;
			this.livePanel.ResumeLayout(false);
			this.livePanel.PerformLayout();
			this.panelCameraSettings.ResumeLayout(false);
			this.panelCameraSettings.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((ISupportInitialize)(this.illuminationTrackBar)).EndInit();
			this.flowLayoutPanel4.ResumeLayout(false);
			this.flowLayoutPanel4.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.flowLayoutPanel3.ResumeLayout(false);
			this.flowLayoutPanel3.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.flowLayoutPanel2.ResumeLayout(false);
			this.flowLayoutPanel2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}

namespace CalroVex.VideoCapture
{
	partial class StoredImageControl
	{
		private System.Windows.Forms.Label informationText;
		private CalroVex.Utils.TAPanZoomPictureBox pictureBox;
		private System.Windows.Forms.Label brightnessLabel;
		private System.Windows.Forms.CheckBox viewSettingsCheckBox;
		private System.Windows.Forms.TrackBar contrastTrackBar;
		private System.Windows.Forms.Label contrastLabel;
		private System.Windows.Forms.TrackBar brightnessTrackBar;
		private System.Windows.Forms.Label contrastValue;
		private System.Windows.Forms.Label brightnessValue;
		private System.Windows.Forms.Button resetBalance;
		private System.Windows.Forms.Panel panelBalance;
		private System.Windows.Forms.Button exportImageButton;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StoredImageControl));
			this.informationText = new System.Windows.Forms.Label();
			this.pictureBox = new CalroVex.Utils.TAPanZoomPictureBox();
			this.resetBalance = new System.Windows.Forms.Button();
			this.contrastValue = new System.Windows.Forms.Label();
			this.brightnessValue = new System.Windows.Forms.Label();
			this.contrastTrackBar = new System.Windows.Forms.TrackBar();
			this.contrastLabel = new System.Windows.Forms.Label();
			this.brightnessTrackBar = new System.Windows.Forms.TrackBar();
			this.brightnessLabel = new System.Windows.Forms.Label();
			this.viewSettingsCheckBox = new System.Windows.Forms.CheckBox();
			this.panelBalance = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.exportImageButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.contrastTrackBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.brightnessTrackBar)).BeginInit();
			this.panelBalance.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// informationText
			// 
			resources.ApplyResources(this.informationText, "informationText");
			this.informationText.Name = "informationText";
			// 
			// pictureBox
			// 
			resources.ApplyResources(this.pictureBox, "pictureBox");
			this.pictureBox.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.OffsetPoint = new System.Drawing.Point(0, 0);
			this.pictureBox.TabStop = false;
			this.pictureBox.ZoomFactor = 0;
			this.pictureBox.SizeChanged += new System.EventHandler(this.OnImageSizeChange);
			// 
			// resetBalance
			// 
			resources.ApplyResources(this.resetBalance, "resetBalance");
			this.resetBalance.Name = "resetBalance";
			this.resetBalance.UseVisualStyleBackColor = true;
			this.resetBalance.Click += new System.EventHandler(this.resetBalance_Click);
			// 
			// contrastValue
			// 
			resources.ApplyResources(this.contrastValue, "contrastValue");
			this.contrastValue.Name = "contrastValue";
			// 
			// brightnessValue
			// 
			resources.ApplyResources(this.brightnessValue, "brightnessValue");
			this.brightnessValue.Name = "brightnessValue";
			// 
			// contrastTrackBar
			// 
			resources.ApplyResources(this.contrastTrackBar, "contrastTrackBar");
			this.contrastTrackBar.BackColor = System.Drawing.SystemColors.Window;
			this.contrastTrackBar.Maximum = 100;
			this.contrastTrackBar.Name = "contrastTrackBar";
			this.contrastTrackBar.TickFrequency = 10;
			this.contrastTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
			this.contrastTrackBar.Value = 50;
			this.contrastTrackBar.Scroll += new System.EventHandler(this.contrastTrackBar_Scroll);
			// 
			// contrastLabel
			// 
			resources.ApplyResources(this.contrastLabel, "contrastLabel");
			this.contrastLabel.Name = "contrastLabel";
			// 
			// brightnessTrackBar
			// 
			resources.ApplyResources(this.brightnessTrackBar, "brightnessTrackBar");
			this.brightnessTrackBar.BackColor = System.Drawing.SystemColors.Window;
			this.brightnessTrackBar.LargeChange = 10;
			this.brightnessTrackBar.Maximum = 100;
			this.brightnessTrackBar.Name = "brightnessTrackBar";
			this.brightnessTrackBar.TickFrequency = 10;
			this.brightnessTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
			this.brightnessTrackBar.Value = 50;
			this.brightnessTrackBar.Scroll += new System.EventHandler(this.brightnessTrackBar_Scroll);
			// 
			// brightnessLabel
			// 
			resources.ApplyResources(this.brightnessLabel, "brightnessLabel");
			this.brightnessLabel.Name = "brightnessLabel";
			// 
			// viewSettingsCheckBox
			// 
			resources.ApplyResources(this.viewSettingsCheckBox, "viewSettingsCheckBox");
			this.viewSettingsCheckBox.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
			this.viewSettingsCheckBox.Name = "viewSettingsCheckBox";
			this.viewSettingsCheckBox.UseVisualStyleBackColor = false;
			this.viewSettingsCheckBox.CheckedChanged += new System.EventHandler(this.viewSettingsCheckBox_CheckedChanged);
			// 
			// panelBalance
			// 
			resources.ApplyResources(this.panelBalance, "panelBalance");
			this.panelBalance.Controls.Add(this.tableLayoutPanel1);
			this.panelBalance.Controls.Add(this.flowLayoutPanel1);
			this.panelBalance.Name = "panelBalance";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.brightnessTrackBar, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.brightnessValue, 2, 0);
			this.tableLayoutPanel1.Controls.Add(this.contrastValue, 2, 1);
			this.tableLayoutPanel1.Controls.Add(this.contrastTrackBar, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.brightnessLabel, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.contrastLabel, 0, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.exportImageButton);
			this.flowLayoutPanel1.Controls.Add(this.resetBalance);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// exportImageButton
			// 
			resources.ApplyResources(this.exportImageButton, "exportImageButton");
			this.exportImageButton.Name = "exportImageButton";
			this.exportImageButton.UseVisualStyleBackColor = true;
			this.exportImageButton.Click += new System.EventHandler(this.exportImageButton_Click);
			// 
			// StoredImageControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.panelBalance);
			this.Controls.Add(this.pictureBox);
			this.Controls.Add(this.viewSettingsCheckBox);
			this.Controls.Add(this.informationText);
			this.Name = "StoredImageControl";
			this.Load += new System.EventHandler(this.StoredImageControl_Load);
			this.VisibleChanged += new System.EventHandler(this.OnVisibleChanged);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contrastTrackBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.brightnessTrackBar)).EndInit();
			this.panelBalance.ResumeLayout(false);
			this.panelBalance.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}

namespace CalroVex.InstrumentARUI.Panels.Microscope
{
    partial class MicroscopeStoredDisplayControl
    {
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
            DisposeMain();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(MicroscopeStoredDisplayControl));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.imagesPanel = new System.Windows.Forms.TableLayoutPanel();
            this.imageSwitchPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.radioButtonPointImage = new System.Windows.Forms.RadioButton();
            this.radioButtonMicroscope = new System.Windows.Forms.RadioButton();
            this.microscopeImageDisplaySettingsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.microscopeDrawAndZoom = new CalroVex.InstrumentARUI.Panels.Microscope.MicroscopeDrawAndZoom();
            this.microscopePlaybackControl = new CalroVex.InstrumentARUI.Panels.Microscope.MicroscopePlaybackControl();
            this.pointImageControl = new CalroVex.VideoCapture.StoredImageControl();
            this.filesControl = new CalroVex.InstrumentARUI.Panels.Microscope.MicroscopeFilesControl();
            this.tableLayoutPanel1.SuspendLayout();
            this.imagesPanel.SuspendLayout();
            this.imageSwitchPanel.SuspendLayout();
            this.microscopeImageDisplaySettingsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel1.Controls.Add(this.imagesPanel, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // imagesPanel
            // 
            resources.ApplyResources(this.imagesPanel, "imagesPanel");
            this.imagesPanel.BackColor = System.Drawing.SystemColors.Window;
            this.imagesPanel.Controls.Add(this.imageSwitchPanel, 0, 0);
            this.imagesPanel.Controls.Add(this.microscopeImageDisplaySettingsPanel, 0, 1);
            this.imagesPanel.Controls.Add(this.microscopePlaybackControl, 0, 3);
            this.imagesPanel.Controls.Add(this.pointImageControl, 0, 4);
            this.imagesPanel.Controls.Add(this.filesControl, 0, 5);
            this.imagesPanel.Name = "imagesPanel";
            this.imagesPanel.SizeChanged += new System.EventHandler(imagesPanel_SizeChanged);
            this.imagesPanel.Resize += new System.EventHandler(imagesPanel_Resize);
            // 
            // imageSwitchPanel
            // 
            resources.ApplyResources(this.imageSwitchPanel, "imageSwitchPanel");
            this.imageSwitchPanel.Controls.Add(this.radioButtonPointImage);
            this.imageSwitchPanel.Controls.Add(this.radioButtonMicroscope);
            this.imageSwitchPanel.Name = "imageSwitchPanel";
            // 
            // radioButtonPointImage
            // 
            resources.ApplyResources(this.radioButtonPointImage, "radioButtonPointImage");
            this.radioButtonPointImage.Name = "radioButtonPointImage";
            this.radioButtonPointImage.TabStop = true;
            this.radioButtonPointImage.UseVisualStyleBackColor = true;
            this.radioButtonPointImage.CheckedChanged += new System.EventHandler(this.radioButtonPointImage_CheckedChanged);
            // 
            // radioButtonMicroscope
            // 
            resources.ApplyResources(this.radioButtonMicroscope, "radioButtonMicroscope");
            this.radioButtonMicroscope.Name = "radioButtonMicroscope";
            this.radioButtonMicroscope.TabStop = true;
            this.radioButtonMicroscope.UseVisualStyleBackColor = true;
            this.radioButtonMicroscope.CheckedChanged += new System.EventHandler(this.radioButtonMicroscope_CheckedChanged);
            // 
            // microscopeImageDisplaySettingsPanel
            // 
            resources.ApplyResources(this.microscopeImageDisplaySettingsPanel, "microscopeImageDisplaySettingsPanel");
            this.microscopeImageDisplaySettingsPanel.Controls.Add(this.microscopeDrawAndZoom);
            this.microscopeImageDisplaySettingsPanel.Name = "microscopeImageDisplaySettingsPanel";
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
            // pointImageControl
            // 
            this.pointImageControl.ActiveDocument = null;
            this.pointImageControl.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.pointImageControl.BackColor = System.Drawing.Color.Transparent;
            this.pointImageControl.Brightness = 50;
            this.pointImageControl.Contrast = 50;
            resources.ApplyResources(this.pointImageControl, "pointImageControl");
            this.pointImageControl.Name = "pointImageControl";
            // 
            // filesControl
            // 
            resources.ApplyResources(this.filesControl, "filesControl");
            this.filesControl.BackColor = System.Drawing.SystemColors.Window;
            this.filesControl.Instrument = null;
            this.filesControl.Microscope = null;
            this.filesControl.Name = "filesControl";
            // 
            // MicroscopeStoredDisplayControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "MicroscopeStoredDisplayControl";
            this.Load += new System.EventHandler(this.MicroscopeControlDisplay_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.imagesPanel.ResumeLayout(false);
            this.imagesPanel.PerformLayout();
            this.imageSwitchPanel.ResumeLayout(false);
            this.imageSwitchPanel.PerformLayout();
            this.microscopeImageDisplaySettingsPanel.ResumeLayout(false);
            this.microscopeImageDisplaySettingsPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
            
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel microscopeImageDisplaySettingsPanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private MicroscopeDrawAndZoom microscopeDrawAndZoom;
        private System.Windows.Forms.TableLayoutPanel imagesPanel;
        private MicroscopePlaybackControl microscopePlaybackControl;
        private System.Windows.Forms.FlowLayoutPanel imageSwitchPanel;
        private System.Windows.Forms.RadioButton radioButtonPointImage;
        private System.Windows.Forms.RadioButton radioButtonMicroscope;
        private VideoCapture.StoredImageControl pointImageControl;
        private MicroscopeFilesControl filesControl;
    }
}

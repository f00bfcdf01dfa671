using CalroVex.CommonComponents.RheologyGeneralUI;

namespace CalroVex.InstrumentARUI.Panels
{
    partial class AxialMappingControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AxialMappingControl));
            this.calibrationInformationPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.Link_ArCalibrationTime_V = new System.Windows.Forms.Label();
            this.unitsTime = new System.Windows.Forms.Label();
            this.Link_ARProgress_P = new System.Windows.Forms.ProgressBar();
            this.calibratingPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.informationPanel = new System.Windows.Forms.Panel();
            this.Link_StatusText1_E = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelMain = new System.Windows.Forms.FlowLayoutPanel();
            this.calibrationInformationPanel.SuspendLayout();
            this.calibratingPanel.SuspendLayout();
            this.informationPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // calibrationInformationPanel
            // 
            resources.ApplyResources(this.calibrationInformationPanel, "calibrationInformationPanel");
            this.calibrationInformationPanel.Controls.Add(this.label2);
            this.calibrationInformationPanel.Controls.Add(this.Link_ArCalibrationTime_V);
            this.calibrationInformationPanel.Controls.Add(this.unitsTime);
            this.calibrationInformationPanel.Name = "calibrationInformationPanel";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // Link_ArCalibrationTime_V
            // 
            resources.ApplyResources(this.Link_ArCalibrationTime_V, "Link_ArCalibrationTime_V");
            this.Link_ArCalibrationTime_V.Name = "Link_ArCalibrationTime_V";
            // 
            // unitsTime
            // 
            resources.ApplyResources(this.unitsTime, "unitsTime");
            this.unitsTime.Name = "unitsTime";
            // 
            // Link_ARProgress_P
            // 
            resources.ApplyResources(this.Link_ARProgress_P, "Link_ARProgress_P");
            this.Link_ARProgress_P.Name = "Link_ARProgress_P";
            this.Link_ARProgress_P.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // calibratingPanel
            // 
            resources.ApplyResources(this.calibratingPanel, "calibratingPanel");
            this.calibratingPanel.Controls.Add(this.label3);
            this.calibratingPanel.Controls.Add(this.Link_ARProgress_P);
            this.calibratingPanel.Name = "calibratingPanel";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // informationPanel
            // 
            resources.ApplyResources(this.informationPanel, "informationPanel");
            this.informationPanel.Controls.Add(this.Link_StatusText1_E);
            this.informationPanel.Name = "informationPanel";
            // 
            // Link_StatusText1_E
            // 
            resources.ApplyResources(this.Link_StatusText1_E, "Link_StatusText1_E");
            this.Link_StatusText1_E.Name = "Link_StatusText1_E";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Controls.Add(this.calibrationInformationPanel);
            this.panelMain.Controls.Add(this.calibratingPanel);
            this.panelMain.Controls.Add(this.informationPanel);
            this.panelMain.Name = "panelMain";
            // 
            // AxialMappingControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMain);
            this.Name = "AxialMappingControl";
            this.calibrationInformationPanel.ResumeLayout(false);
            this.calibrationInformationPanel.PerformLayout();
            this.calibratingPanel.ResumeLayout(false);
            this.calibratingPanel.PerformLayout();
            this.informationPanel.ResumeLayout(false);
            this.informationPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel calibrationInformationPanel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label Link_ArCalibrationTime_V;
        private System.Windows.Forms.Label unitsTime;
        private System.Windows.Forms.ProgressBar Link_ARProgress_P;
        private System.Windows.Forms.FlowLayoutPanel calibratingPanel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel informationPanel;
        private System.Windows.Forms.Label Link_StatusText1_E;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.FlowLayoutPanel panelMain;
    }
}

namespace CalroVex.InstrumentARUI.Panels
{
	partial class InertiaCalibrationControl
	{
		private System.Windows.Forms.GroupBox beforeCalibrationGroupBox;
		private System.Windows.Forms.Label labelInformationText;
		private System.Windows.Forms.FlowLayoutPanel calibrationInformationPanel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label Link_ArCalibrationTime_V;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Label Link_ArInertiaNewValue_E;
		private System.Windows.Forms.Label newValueLabel;
		private System.Windows.Forms.Label Link_ArInertiaNewValue_U;
		private System.Windows.Forms.Label Link_ArInertiaPreviousValue_E;
		private System.Windows.Forms.Label previousValueLabel;
		private System.Windows.Forms.Label Link_ArInertiaPreviousValue_U;
		private System.Windows.Forms.FlowLayoutPanel calibratingPanel;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Panel panelMain;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.Label labelCompleted;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InertiaCalibrationControl));
			this.beforeCalibrationGroupBox = new System.Windows.Forms.GroupBox();
			this.labelInformationText = new System.Windows.Forms.Label();
			this.calibrationInformationPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.label2 = new System.Windows.Forms.Label();
			this.Link_ArCalibrationTime_V = new System.Windows.Forms.Label();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.calibratingPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.label3 = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.labelCompleted = new System.Windows.Forms.Label();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.Link_ArInertiaNewValue_U = new System.Windows.Forms.Label();
			this.Link_ArInertiaNewValue_E = new System.Windows.Forms.Label();
			this.Link_ArInertiaPreviousValue_U = new System.Windows.Forms.Label();
			this.newValueLabel = new System.Windows.Forms.Label();
			this.Link_ArInertiaPreviousValue_E = new System.Windows.Forms.Label();
			this.previousValueLabel = new System.Windows.Forms.Label();
			this.panelMain = new System.Windows.Forms.Panel();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.beforeCalibrationGroupBox.SuspendLayout();
			this.calibrationInformationPanel.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.calibratingPanel.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.panelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// beforeCalibrationGroupBox
			// 
			resources.ApplyResources(this.beforeCalibrationGroupBox, "beforeCalibrationGroupBox");
			this.beforeCalibrationGroupBox.Controls.Add(this.labelInformationText);
			this.beforeCalibrationGroupBox.Name = "beforeCalibrationGroupBox";
			this.beforeCalibrationGroupBox.TabStop = false;
			// 
			// labelInformationText
			// 
			resources.ApplyResources(this.labelInformationText, "labelInformationText");
			this.labelInformationText.Name = "labelInformationText";
			// 
			// calibrationInformationPanel
			// 
			resources.ApplyResources(this.calibrationInformationPanel, "calibrationInformationPanel");
			this.calibrationInformationPanel.Controls.Add(this.label2);
			this.calibrationInformationPanel.Controls.Add(this.Link_ArCalibrationTime_V);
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
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.beforeCalibrationGroupBox, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.calibratingPanel, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.calibrationInformationPanel, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.labelCompleted, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 4);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// calibratingPanel
			// 
			resources.ApplyResources(this.calibratingPanel, "calibratingPanel");
			this.calibratingPanel.Controls.Add(this.label3);
			this.calibratingPanel.Controls.Add(this.progressBar1);
			this.calibratingPanel.Name = "calibratingPanel";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// progressBar1
			// 
			resources.ApplyResources(this.progressBar1, "progressBar1");
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			// 
			// labelCompleted
			// 
			resources.ApplyResources(this.labelCompleted, "labelCompleted");
			this.labelCompleted.Name = "labelCompleted";
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.Link_ArInertiaNewValue_U, 2, 1);
			this.tableLayoutPanel2.Controls.Add(this.Link_ArInertiaNewValue_E, 1, 1);
			this.tableLayoutPanel2.Controls.Add(this.Link_ArInertiaPreviousValue_U, 2, 0);
			this.tableLayoutPanel2.Controls.Add(this.newValueLabel, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.Link_ArInertiaPreviousValue_E, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.previousValueLabel, 0, 0);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// Link_ArInertiaNewValue_U
			// 
			resources.ApplyResources(this.Link_ArInertiaNewValue_U, "Link_ArInertiaNewValue_U");
			this.Link_ArInertiaNewValue_U.Name = "Link_ArInertiaNewValue_U";
			// 
			// Link_ArInertiaNewValue_E
			// 
			resources.ApplyResources(this.Link_ArInertiaNewValue_E, "Link_ArInertiaNewValue_E");
			this.Link_ArInertiaNewValue_E.Name = "Link_ArInertiaNewValue_E";
			// 
			// Link_ArInertiaPreviousValue_U
			// 
			resources.ApplyResources(this.Link_ArInertiaPreviousValue_U, "Link_ArInertiaPreviousValue_U");
			this.Link_ArInertiaPreviousValue_U.Name = "Link_ArInertiaPreviousValue_U";
			// 
			// newValueLabel
			// 
			resources.ApplyResources(this.newValueLabel, "newValueLabel");
			this.newValueLabel.Name = "newValueLabel";
			// 
			// Link_ArInertiaPreviousValue_E
			// 
			resources.ApplyResources(this.Link_ArInertiaPreviousValue_E, "Link_ArInertiaPreviousValue_E");
			this.Link_ArInertiaPreviousValue_E.Name = "Link_ArInertiaPreviousValue_E";
			// 
			// previousValueLabel
			// 
			resources.ApplyResources(this.previousValueLabel, "previousValueLabel");
			this.previousValueLabel.Name = "previousValueLabel";
			// 
			// panelMain
			// 
			resources.ApplyResources(this.panelMain, "panelMain");
			this.panelMain.Controls.Add(this.tableLayoutPanel1);
			this.panelMain.Name = "panelMain";
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// InertiaCalibrationControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelMain);
			this.Name = "InertiaCalibrationControl";
			this.Load += new System.EventHandler(this.InertiaCalibrationControlLoad);
			this.beforeCalibrationGroupBox.ResumeLayout(false);
			this.beforeCalibrationGroupBox.PerformLayout();
			this.calibrationInformationPanel.ResumeLayout(false);
			this.calibrationInformationPanel.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.calibratingPanel.ResumeLayout(false);
			this.calibratingPanel.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.panelMain.ResumeLayout(false);
			this.panelMain.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}

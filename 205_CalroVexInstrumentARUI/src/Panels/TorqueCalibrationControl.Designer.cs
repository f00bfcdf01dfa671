namespace CalroVex.InstrumentARUI.Panels
{
	partial class TorqueCalibrationControl
	{
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TorqueCalibrationControl));
			this.beforeCalibrationGroupBox = new System.Windows.Forms.GroupBox();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.label1 = new System.Windows.Forms.Label();
			this.Link_ARTorqueCalibrationCertifiedInertia_E = new System.Windows.Forms.TextBox();
			this.Link_ARTorqueCalibrationCertifiedInertia_U = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.labelInformationText = new System.Windows.Forms.Label();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.resultsPanel = new System.Windows.Forms.Panel();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.Link_ARTorqueCalibrationErrorValue_U = new System.Windows.Forms.Label();
			this.Link_ARTorqueCalibrationErrorValue_E = new System.Windows.Forms.Label();
			this.Link_ARTorqueCalibrationValue_E = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.Link_ARTorqueCalibrationCertifiedInertia__U = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.Link_ARTorqueCalibrationCertifiedInertia__E = new System.Windows.Forms.Label();
			this.Link_ARTorqueCalibrationInstrumentInertia_U = new System.Windows.Forms.Label();
			this.Link_ARTorqueCalibrationInstrumentInertia_E = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.instrumentInertiaLabel = new System.Windows.Forms.Label();
			this.Link_ARTorqueCalibrationFixtureInertia_U = new System.Windows.Forms.Label();
			this.Link_ARTorqueCalibrationFixtureInertia_E = new System.Windows.Forms.Label();
			this.fixtureInertiaLabel = new System.Windows.Forms.Label();
			this.afterCalibratingInstrumentGroupBox = new System.Windows.Forms.GroupBox();
			this.attachFixtureLabel = new System.Windows.Forms.Label();
			this.calibratingPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.labelActivity = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.labelWarning = new System.Windows.Forms.Label();
			this.panelMain = new System.Windows.Forms.Panel();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.beforeCalibrationGroupBox.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.resultsPanel.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.afterCalibratingInstrumentGroupBox.SuspendLayout();
			this.calibratingPanel.SuspendLayout();
			this.panelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// beforeCalibrationGroupBox
			// 
			resources.ApplyResources(this.beforeCalibrationGroupBox, "beforeCalibrationGroupBox");
			this.beforeCalibrationGroupBox.Controls.Add(this.flowLayoutPanel1);
			this.beforeCalibrationGroupBox.Controls.Add(this.label2);
			this.beforeCalibrationGroupBox.Controls.Add(this.labelInformationText);
			this.beforeCalibrationGroupBox.Name = "beforeCalibrationGroupBox";
			this.beforeCalibrationGroupBox.TabStop = false;
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.label1);
			this.flowLayoutPanel1.Controls.Add(this.Link_ARTorqueCalibrationCertifiedInertia_E);
			this.flowLayoutPanel1.Controls.Add(this.Link_ARTorqueCalibrationCertifiedInertia_U);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// Link_ARTorqueCalibrationCertifiedInertia_E
			// 
			resources.ApplyResources(this.Link_ARTorqueCalibrationCertifiedInertia_E, "Link_ARTorqueCalibrationCertifiedInertia_E");
			this.Link_ARTorqueCalibrationCertifiedInertia_E.Name = "Link_ARTorqueCalibrationCertifiedInertia_E";
			this.Link_ARTorqueCalibrationCertifiedInertia_E.Tag = "Link_ArTorqueCalibrationCertifiedInertia_E";
			// 
			// Link_ARTorqueCalibrationCertifiedInertia_U
			// 
			resources.ApplyResources(this.Link_ARTorqueCalibrationCertifiedInertia_U, "Link_ARTorqueCalibrationCertifiedInertia_U");
			this.Link_ARTorqueCalibrationCertifiedInertia_U.Name = "Link_ARTorqueCalibrationCertifiedInertia_U";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// labelInformationText
			// 
			resources.ApplyResources(this.labelInformationText, "labelInformationText");
			this.labelInformationText.Name = "labelInformationText";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.resultsPanel, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.afterCalibratingInstrumentGroupBox, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.beforeCalibrationGroupBox, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.calibratingPanel, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.labelWarning, 0, 4);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// resultsPanel
			// 
			resources.ApplyResources(this.resultsPanel, "resultsPanel");
			this.resultsPanel.Controls.Add(this.tableLayoutPanel2);
			this.resultsPanel.Name = "resultsPanel";
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.Link_ARTorqueCalibrationErrorValue_U, 2, 3);
			this.tableLayoutPanel2.Controls.Add(this.Link_ARTorqueCalibrationErrorValue_E, 1, 3);
			this.tableLayoutPanel2.Controls.Add(this.Link_ARTorqueCalibrationValue_E, 1, 2);
			this.tableLayoutPanel2.Controls.Add(this.label4, 0, 3);
			this.tableLayoutPanel2.Controls.Add(this.Link_ARTorqueCalibrationCertifiedInertia__U, 5, 1);
			this.tableLayoutPanel2.Controls.Add(this.label3, 0, 2);
			this.tableLayoutPanel2.Controls.Add(this.Link_ARTorqueCalibrationCertifiedInertia__E, 4, 1);
			this.tableLayoutPanel2.Controls.Add(this.Link_ARTorqueCalibrationInstrumentInertia_U, 2, 0);
			this.tableLayoutPanel2.Controls.Add(this.Link_ARTorqueCalibrationInstrumentInertia_E, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.label5, 3, 1);
			this.tableLayoutPanel2.Controls.Add(this.instrumentInertiaLabel, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.Link_ARTorqueCalibrationFixtureInertia_U, 2, 1);
			this.tableLayoutPanel2.Controls.Add(this.Link_ARTorqueCalibrationFixtureInertia_E, 1, 1);
			this.tableLayoutPanel2.Controls.Add(this.fixtureInertiaLabel, 0, 1);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// Link_ARTorqueCalibrationErrorValue_U
			// 
			resources.ApplyResources(this.Link_ARTorqueCalibrationErrorValue_U, "Link_ARTorqueCalibrationErrorValue_U");
			this.Link_ARTorqueCalibrationErrorValue_U.Name = "Link_ARTorqueCalibrationErrorValue_U";
			// 
			// Link_ARTorqueCalibrationErrorValue_E
			// 
			resources.ApplyResources(this.Link_ARTorqueCalibrationErrorValue_E, "Link_ARTorqueCalibrationErrorValue_E");
			this.Link_ARTorqueCalibrationErrorValue_E.Name = "Link_ARTorqueCalibrationErrorValue_E";
			// 
			// Link_ARTorqueCalibrationValue_E
			// 
			resources.ApplyResources(this.Link_ARTorqueCalibrationValue_E, "Link_ARTorqueCalibrationValue_E");
			this.Link_ARTorqueCalibrationValue_E.Name = "Link_ARTorqueCalibrationValue_E";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// Link_ARTorqueCalibrationCertifiedInertia__U
			// 
			resources.ApplyResources(this.Link_ARTorqueCalibrationCertifiedInertia__U, "Link_ARTorqueCalibrationCertifiedInertia__U");
			this.Link_ARTorqueCalibrationCertifiedInertia__U.Name = "Link_ARTorqueCalibrationCertifiedInertia__U";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// Link_ARTorqueCalibrationCertifiedInertia__E
			// 
			resources.ApplyResources(this.Link_ARTorqueCalibrationCertifiedInertia__E, "Link_ARTorqueCalibrationCertifiedInertia__E");
			this.Link_ARTorqueCalibrationCertifiedInertia__E.Name = "Link_ARTorqueCalibrationCertifiedInertia__E";
			// 
			// Link_ARTorqueCalibrationInstrumentInertia_U
			// 
			resources.ApplyResources(this.Link_ARTorqueCalibrationInstrumentInertia_U, "Link_ARTorqueCalibrationInstrumentInertia_U");
			this.Link_ARTorqueCalibrationInstrumentInertia_U.Name = "Link_ARTorqueCalibrationInstrumentInertia_U";
			// 
			// Link_ARTorqueCalibrationInstrumentInertia_E
			// 
			resources.ApplyResources(this.Link_ARTorqueCalibrationInstrumentInertia_E, "Link_ARTorqueCalibrationInstrumentInertia_E");
			this.Link_ARTorqueCalibrationInstrumentInertia_E.Name = "Link_ARTorqueCalibrationInstrumentInertia_E";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// instrumentInertiaLabel
			// 
			resources.ApplyResources(this.instrumentInertiaLabel, "instrumentInertiaLabel");
			this.instrumentInertiaLabel.Name = "instrumentInertiaLabel";
			// 
			// Link_ARTorqueCalibrationFixtureInertia_U
			// 
			resources.ApplyResources(this.Link_ARTorqueCalibrationFixtureInertia_U, "Link_ARTorqueCalibrationFixtureInertia_U");
			this.Link_ARTorqueCalibrationFixtureInertia_U.Name = "Link_ARTorqueCalibrationFixtureInertia_U";
			// 
			// Link_ARTorqueCalibrationFixtureInertia_E
			// 
			resources.ApplyResources(this.Link_ARTorqueCalibrationFixtureInertia_E, "Link_ARTorqueCalibrationFixtureInertia_E");
			this.Link_ARTorqueCalibrationFixtureInertia_E.Name = "Link_ARTorqueCalibrationFixtureInertia_E";
			// 
			// fixtureInertiaLabel
			// 
			resources.ApplyResources(this.fixtureInertiaLabel, "fixtureInertiaLabel");
			this.fixtureInertiaLabel.Name = "fixtureInertiaLabel";
			// 
			// afterCalibratingInstrumentGroupBox
			// 
			resources.ApplyResources(this.afterCalibratingInstrumentGroupBox, "afterCalibratingInstrumentGroupBox");
			this.afterCalibratingInstrumentGroupBox.Controls.Add(this.attachFixtureLabel);
			this.afterCalibratingInstrumentGroupBox.Name = "afterCalibratingInstrumentGroupBox";
			this.afterCalibratingInstrumentGroupBox.TabStop = false;
			// 
			// attachFixtureLabel
			// 
			resources.ApplyResources(this.attachFixtureLabel, "attachFixtureLabel");
			this.attachFixtureLabel.Name = "attachFixtureLabel";
			// 
			// calibratingPanel
			// 
			resources.ApplyResources(this.calibratingPanel, "calibratingPanel");
			this.calibratingPanel.Controls.Add(this.labelActivity);
			this.calibratingPanel.Controls.Add(this.progressBar1);
			this.calibratingPanel.Name = "calibratingPanel";
			// 
			// labelActivity
			// 
			resources.ApplyResources(this.labelActivity, "labelActivity");
			this.labelActivity.Name = "labelActivity";
			// 
			// progressBar1
			// 
			resources.ApplyResources(this.progressBar1, "progressBar1");
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			// 
			// labelWarning
			// 
			resources.ApplyResources(this.labelWarning, "labelWarning");
			this.labelWarning.Name = "labelWarning";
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
			// TorqueCalibrationControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelMain);
			this.Name = "TorqueCalibrationControl";
			this.Load += new System.EventHandler(this.TorqueCalibrationControlLoad);
			this.beforeCalibrationGroupBox.ResumeLayout(false);
			this.beforeCalibrationGroupBox.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.resultsPanel.ResumeLayout(false);
			this.resultsPanel.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.afterCalibratingInstrumentGroupBox.ResumeLayout(false);
			this.afterCalibratingInstrumentGroupBox.PerformLayout();
			this.calibratingPanel.ResumeLayout(false);
			this.calibratingPanel.PerformLayout();
			this.panelMain.ResumeLayout(false);
			this.panelMain.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.GroupBox beforeCalibrationGroupBox;
		private System.Windows.Forms.Label labelInformationText;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Label Link_ARTorqueCalibrationFixtureInertia_E;
		private System.Windows.Forms.Label fixtureInertiaLabel;
		private System.Windows.Forms.Label Link_ARTorqueCalibrationFixtureInertia_U;
		private System.Windows.Forms.Label Link_ARTorqueCalibrationInstrumentInertia_E;
		private System.Windows.Forms.Label instrumentInertiaLabel;
		private System.Windows.Forms.Label Link_ARTorqueCalibrationInstrumentInertia_U;
		private System.Windows.Forms.FlowLayoutPanel calibratingPanel;
		private System.Windows.Forms.Label labelActivity;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Panel panelMain;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.Label labelWarning;
		private System.Windows.Forms.TextBox Link_ARTorqueCalibrationCertifiedInertia_E;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label Link_ARTorqueCalibrationCertifiedInertia_U;
		private System.Windows.Forms.Label Link_ARTorqueCalibrationValue_E;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label Link_ARTorqueCalibrationCertifiedInertia__E;
		private System.Windows.Forms.Label Link_ARTorqueCalibrationCertifiedInertia__U;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label Link_ARTorqueCalibrationErrorValue_E;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label Link_ARTorqueCalibrationErrorValue_U;
		private System.Windows.Forms.Panel resultsPanel;
		private System.Windows.Forms.GroupBox afterCalibratingInstrumentGroupBox;
		private System.Windows.Forms.Label attachFixtureLabel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
	}
}

namespace CalroVex.InstrumentARUI.Panels
{
	partial class GapTemperatureCompensationSettingsControl
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label labelStartTemperature;
		private System.Windows.Forms.Label labelEndTemperature;
		private System.Windows.Forms.TextBox Link_ProcedureTemperature_E;
		private System.Windows.Forms.TextBox Link_ProcedureEndTemperature_E;
		private System.Windows.Forms.Label labelRampRate;
		private System.Windows.Forms.TextBox Link_ProcedureTemperatureRampRate_E;
		private System.Windows.Forms.Label labelNumberOfPoints;
		private System.Windows.Forms.TextBox Link_ProcedureNumberOfPoints_E;
		private System.Windows.Forms.Label labelEquilibrationTime;
		private System.Windows.Forms.TextBox Link_ProcedureEquilibrationTime_E;
		private System.Windows.Forms.Label labelBackoffDistance;
		private System.Windows.Forms.TextBox Link_BackoffDistance_E;
		private System.Windows.Forms.Panel panelMain;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.FlowLayoutPanel calibrationInformationPanel;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label Link_ArCalibrationTime_V;
		private System.Windows.Forms.Label unitsTime;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.Label Link_ProcedureTemperature_U;
		private System.Windows.Forms.Label Link_ProcedureEndTemperature_U;
		private System.Windows.Forms.Label Link_ProcedureTemperatureRampRate_U;
		private System.Windows.Forms.Label Link_ProcedureEquilibrationTime_U;
		private System.Windows.Forms.Label Link_BackoffDistance_U;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GapTemperatureCompensationSettingsControl));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.labelStartTemperature = new System.Windows.Forms.Label();
			this.labelEndTemperature = new System.Windows.Forms.Label();
			this.Link_ProcedureTemperature_E = new System.Windows.Forms.TextBox();
			this.Link_ProcedureEndTemperature_E = new System.Windows.Forms.TextBox();
			this.labelRampRate = new System.Windows.Forms.Label();
			this.Link_ProcedureTemperatureRampRate_E = new System.Windows.Forms.TextBox();
			this.labelNumberOfPoints = new System.Windows.Forms.Label();
			this.Link_ProcedureNumberOfPoints_E = new System.Windows.Forms.TextBox();
			this.labelEquilibrationTime = new System.Windows.Forms.Label();
			this.Link_ProcedureEquilibrationTime_E = new System.Windows.Forms.TextBox();
			this.labelBackoffDistance = new System.Windows.Forms.Label();
			this.Link_BackoffDistance_E = new System.Windows.Forms.TextBox();
			this.panelMain = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.calibrationInformationPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.label7 = new System.Windows.Forms.Label();
			this.Link_ArCalibrationTime_V = new System.Windows.Forms.Label();
			this.unitsTime = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.Link_ProcedureTemperature_U = new System.Windows.Forms.Label();
			this.Link_ProcedureEndTemperature_U = new System.Windows.Forms.Label();
			this.Link_ProcedureTemperatureRampRate_U = new System.Windows.Forms.Label();
			this.Link_ProcedureEquilibrationTime_U = new System.Windows.Forms.Label();
			this.Link_BackoffDistance_U = new System.Windows.Forms.Label();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.panelMain.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.calibrationInformationPanel.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// labelStartTemperature
			// 
			resources.ApplyResources(this.labelStartTemperature, "labelStartTemperature");
			this.labelStartTemperature.Name = "labelStartTemperature";
			// 
			// labelEndTemperature
			// 
			resources.ApplyResources(this.labelEndTemperature, "labelEndTemperature");
			this.labelEndTemperature.Name = "labelEndTemperature";
			// 
			// Link_ProcedureTemperature_E
			// 
			resources.ApplyResources(this.Link_ProcedureTemperature_E, "Link_ProcedureTemperature_E");
			this.Link_ProcedureTemperature_E.Name = "Link_ProcedureTemperature_E";
			this.Link_ProcedureTemperature_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnParameterEditKeyPress);
			// 
			// Link_ProcedureEndTemperature_E
			// 
			resources.ApplyResources(this.Link_ProcedureEndTemperature_E, "Link_ProcedureEndTemperature_E");
			this.Link_ProcedureEndTemperature_E.Name = "Link_ProcedureEndTemperature_E";
			this.Link_ProcedureEndTemperature_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnParameterEditKeyPress);
			// 
			// labelRampRate
			// 
			resources.ApplyResources(this.labelRampRate, "labelRampRate");
			this.labelRampRate.Name = "labelRampRate";
			// 
			// Link_ProcedureTemperatureRampRate_E
			// 
			resources.ApplyResources(this.Link_ProcedureTemperatureRampRate_E, "Link_ProcedureTemperatureRampRate_E");
			this.Link_ProcedureTemperatureRampRate_E.Name = "Link_ProcedureTemperatureRampRate_E";
			this.Link_ProcedureTemperatureRampRate_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnParameterEditKeyPress);
			// 
			// labelNumberOfPoints
			// 
			resources.ApplyResources(this.labelNumberOfPoints, "labelNumberOfPoints");
			this.labelNumberOfPoints.Name = "labelNumberOfPoints";
			// 
			// Link_ProcedureNumberOfPoints_E
			// 
			resources.ApplyResources(this.Link_ProcedureNumberOfPoints_E, "Link_ProcedureNumberOfPoints_E");
			this.Link_ProcedureNumberOfPoints_E.Name = "Link_ProcedureNumberOfPoints_E";
			this.Link_ProcedureNumberOfPoints_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnParameterEditKeyPress);
			// 
			// labelEquilibrationTime
			// 
			resources.ApplyResources(this.labelEquilibrationTime, "labelEquilibrationTime");
			this.labelEquilibrationTime.Name = "labelEquilibrationTime";
			// 
			// Link_ProcedureEquilibrationTime_E
			// 
			resources.ApplyResources(this.Link_ProcedureEquilibrationTime_E, "Link_ProcedureEquilibrationTime_E");
			this.Link_ProcedureEquilibrationTime_E.Name = "Link_ProcedureEquilibrationTime_E";
			this.Link_ProcedureEquilibrationTime_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnParameterEditKeyPress);
			// 
			// labelBackoffDistance
			// 
			resources.ApplyResources(this.labelBackoffDistance, "labelBackoffDistance");
			this.labelBackoffDistance.Name = "labelBackoffDistance";
			// 
			// Link_BackoffDistance_E
			// 
			resources.ApplyResources(this.Link_BackoffDistance_E, "Link_BackoffDistance_E");
			this.Link_BackoffDistance_E.Name = "Link_BackoffDistance_E";
			this.Link_BackoffDistance_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnParameterEditKeyPress);
			// 
			// panelMain
			// 
			resources.ApplyResources(this.panelMain, "panelMain");
			this.panelMain.Controls.Add(this.tableLayoutPanel1);
			this.panelMain.Name = "panelMain";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.calibrationInformationPanel, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.groupBox2, 0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// calibrationInformationPanel
			// 
			resources.ApplyResources(this.calibrationInformationPanel, "calibrationInformationPanel");
			this.calibrationInformationPanel.Controls.Add(this.label7);
			this.calibrationInformationPanel.Controls.Add(this.Link_ArCalibrationTime_V);
			this.calibrationInformationPanel.Controls.Add(this.unitsTime);
			this.calibrationInformationPanel.Name = "calibrationInformationPanel";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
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
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.tableLayoutPanel2);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.labelStartTemperature, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.labelEndTemperature, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.Link_ProcedureTemperature_E, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.Link_ProcedureEndTemperature_E, 1, 1);
			this.tableLayoutPanel2.Controls.Add(this.labelRampRate, 0, 2);
			this.tableLayoutPanel2.Controls.Add(this.Link_ProcedureTemperatureRampRate_E, 1, 2);
			this.tableLayoutPanel2.Controls.Add(this.labelNumberOfPoints, 0, 3);
			this.tableLayoutPanel2.Controls.Add(this.Link_ProcedureNumberOfPoints_E, 1, 3);
			this.tableLayoutPanel2.Controls.Add(this.labelEquilibrationTime, 0, 4);
			this.tableLayoutPanel2.Controls.Add(this.Link_ProcedureEquilibrationTime_E, 1, 4);
			this.tableLayoutPanel2.Controls.Add(this.labelBackoffDistance, 0, 5);
			this.tableLayoutPanel2.Controls.Add(this.Link_BackoffDistance_E, 1, 5);
			this.tableLayoutPanel2.Controls.Add(this.Link_ProcedureTemperature_U, 2, 0);
			this.tableLayoutPanel2.Controls.Add(this.Link_ProcedureEndTemperature_U, 2, 1);
			this.tableLayoutPanel2.Controls.Add(this.Link_ProcedureTemperatureRampRate_U, 2, 2);
			this.tableLayoutPanel2.Controls.Add(this.Link_ProcedureEquilibrationTime_U, 2, 4);
			this.tableLayoutPanel2.Controls.Add(this.Link_BackoffDistance_U, 2, 5);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// Link_ProcedureTemperature_U
			// 
			resources.ApplyResources(this.Link_ProcedureTemperature_U, "Link_ProcedureTemperature_U");
			this.Link_ProcedureTemperature_U.Name = "Link_ProcedureTemperature_U";
			// 
			// Link_ProcedureEndTemperature_U
			// 
			resources.ApplyResources(this.Link_ProcedureEndTemperature_U, "Link_ProcedureEndTemperature_U");
			this.Link_ProcedureEndTemperature_U.Name = "Link_ProcedureEndTemperature_U";
			// 
			// Link_ProcedureTemperatureRampRate_U
			// 
			resources.ApplyResources(this.Link_ProcedureTemperatureRampRate_U, "Link_ProcedureTemperatureRampRate_U");
			this.Link_ProcedureTemperatureRampRate_U.Name = "Link_ProcedureTemperatureRampRate_U";
			// 
			// Link_ProcedureEquilibrationTime_U
			// 
			resources.ApplyResources(this.Link_ProcedureEquilibrationTime_U, "Link_ProcedureEquilibrationTime_U");
			this.Link_ProcedureEquilibrationTime_U.Name = "Link_ProcedureEquilibrationTime_U";
			// 
			// Link_BackoffDistance_U
			// 
			resources.ApplyResources(this.Link_BackoffDistance_U, "Link_BackoffDistance_U");
			this.Link_BackoffDistance_U.Name = "Link_BackoffDistance_U";
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// GapTemperatureCompensationSettingsControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.panelMain);
			this.Name = "GapTemperatureCompensationSettingsControl";
			this.Load += new System.EventHandler(this.GapTemperatureCompensationSettingsControlLoad);
			this.panelMain.ResumeLayout(false);
			this.panelMain.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.calibrationInformationPanel.ResumeLayout(false);
			this.calibrationInformationPanel.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}

namespace CalroVex.Asphalt.Panels
{
	partial class CalibratePanelUhpZeroHeatFlow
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalibratePanelUhpZeroHeatFlow));
			this.tableLayoutPanel1 = new global::AsphaltAdd.TableLayoutPanelNoFlicker();
			this.buttonsPanel = new System.Windows.Forms.Panel();
			this.acceptAndPrintButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.continueButton = new System.Windows.Forms.Button();
			this.acceptButton = new System.Windows.Forms.Button();
			this.calibratingPanel = new System.Windows.Forms.Panel();
			this.uhpZeroHeatFlowCalibrationControl = new FastTrackUhpZeroHeatFlowCalibrationControl();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.tableLayoutPanel1.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.calibratingPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.buttonsPanel, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.calibratingPanel, 0, 3);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Controls.Add(this.acceptAndPrintButton);
			this.buttonsPanel.Controls.Add(this.cancelButton);
			this.buttonsPanel.Controls.Add(this.continueButton);
			this.buttonsPanel.Controls.Add(this.acceptButton);
			resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
			this.buttonsPanel.Name = "buttonsPanel";
			// 
			// acceptAndPrintButton
			// 
			resources.ApplyResources(this.acceptAndPrintButton, "acceptAndPrintButton");
			this.acceptAndPrintButton.BackColor = System.Drawing.Color.Transparent;
			this.acceptAndPrintButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
			this.acceptAndPrintButton.FlatAppearance.BorderSize = 0;
			this.acceptAndPrintButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.acceptAndPrintButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.acceptAndPrintButton.ForeColor = System.Drawing.Color.White;
			this.acceptAndPrintButton.Image = global::CalroVex.Asphalt.Properties.Resources.ButtonBackground;
			this.acceptAndPrintButton.Name = "acceptAndPrintButton";
			this.acceptAndPrintButton.UseMnemonic = false;
			this.acceptAndPrintButton.UseVisualStyleBackColor = false;
			this.acceptAndPrintButton.Click += new System.EventHandler(this.AcceptAndPrintButtonClick);
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.BackColor = System.Drawing.Color.Transparent;
			this.cancelButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
			this.cancelButton.FlatAppearance.BorderSize = 0;
			this.cancelButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.cancelButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.cancelButton.ForeColor = System.Drawing.Color.White;
			this.cancelButton.Image = global::CalroVex.Asphalt.Properties.Resources.ButtonBackground;
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseVisualStyleBackColor = false;
			this.cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
			this.cancelButton.MouseEnter += new System.EventHandler(this.OnMouseEnter);
			this.cancelButton.MouseLeave += new System.EventHandler(this.OnMouseLeave);
			// 
			// continueButton
			// 
			resources.ApplyResources(this.continueButton, "continueButton");
			this.continueButton.BackColor = System.Drawing.Color.Transparent;
			this.continueButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
			this.continueButton.FlatAppearance.BorderSize = 0;
			this.continueButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.continueButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.continueButton.ForeColor = System.Drawing.Color.White;
			this.continueButton.Image = global::CalroVex.Asphalt.Properties.Resources.ButtonBackground;
			this.continueButton.Name = "continueButton";
			this.continueButton.UseVisualStyleBackColor = false;
			this.continueButton.Click += new System.EventHandler(this.ContinueButtonClick);
			this.continueButton.MouseEnter += new System.EventHandler(this.OnMouseEnter);
			this.continueButton.MouseLeave += new System.EventHandler(this.OnMouseLeave);
			// 
			// acceptButton
			// 
			resources.ApplyResources(this.acceptButton, "acceptButton");
			this.acceptButton.BackColor = System.Drawing.Color.Transparent;
			this.acceptButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
			this.acceptButton.FlatAppearance.BorderSize = 0;
			this.acceptButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.acceptButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.acceptButton.ForeColor = System.Drawing.Color.White;
			this.acceptButton.Image = global::CalroVex.Asphalt.Properties.Resources.ButtonBackground;
			this.acceptButton.Name = "acceptButton";
			this.acceptButton.UseVisualStyleBackColor = false;
			this.acceptButton.Click += new System.EventHandler(this.AcceptButtonClick);
			this.acceptButton.MouseEnter += new System.EventHandler(this.OnMouseEnter);
			this.acceptButton.MouseLeave += new System.EventHandler(this.OnMouseLeave);
			// 
			// calibratingPanel
			// 
			resources.ApplyResources(this.calibratingPanel, "calibratingPanel");
			this.calibratingPanel.Controls.Add(this.uhpZeroHeatFlowCalibrationControl);
			this.calibratingPanel.Name = "calibratingPanel";
			// 
			// uhpZeroHeatFlowCalibrationControl
			// 
			resources.ApplyResources(this.uhpZeroHeatFlowCalibrationControl, "uhpZeroHeatFlowCalibrationControl");
			this.uhpZeroHeatFlowCalibrationControl.CalibrationHandler = null;
			this.uhpZeroHeatFlowCalibrationControl.GraphAxisFontSize = 10;
			this.uhpZeroHeatFlowCalibrationControl.IgnoreFailureMessages = false;
			this.uhpZeroHeatFlowCalibrationControl.Name = "uhpZeroHeatFlowCalibrationControl";
			this.uhpZeroHeatFlowCalibrationControl.ShowCurrentValue = false;
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// CalibratePanelUhpZeroHeatFlow
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.tableLayoutPanel1);
			this.DoubleBuffered = true;
			this.Name = "CalibratePanelUhpZeroHeatFlow";
			this.Load += new System.EventHandler(this.CalibratePanelLoad);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.buttonsPanel.ResumeLayout(false);
			this.calibratingPanel.ResumeLayout(false);
			this.calibratingPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private AsphaltAdd.TableLayoutPanelNoFlicker tableLayoutPanel1;
		private System.Windows.Forms.Panel calibratingPanel;
		private System.Windows.Forms.Panel buttonsPanel;
		private FastTrackUhpZeroHeatFlowCalibrationControl uhpZeroHeatFlowCalibrationControl;
		private System.Windows.Forms.ErrorProvider errorProvider1;
		private System.Windows.Forms.Button acceptButton;
		private System.Windows.Forms.Button continueButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button acceptAndPrintButton;

	}
}

/*
 * Builds the panel's control tree. A flicker-free table layout holds four rows: an information
 * group box, a values panel, the gap temperature compensation calibration control and a row of
 * Cancel, Continue and Accept buttons. Texts and layout come from the resource manager. Button
 * clicks, hover and Load are wired to handlers in the other part of the class. The calibration
 * control starts without a handler.
 */
namespace CalroVex.Asphalt.Panels
{
    partial class CalibratePanelGapTemperatureCompensation
    { 
        /// <summary>
        /// Holds the error provider. The class's Dispose releases it when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalibratePanelGapTemperatureCompensation));
            this.tableLayoutPanel1 = new AsphaltAdd.TableLayoutPanelNoFlicker();
            this.buttonsPanel = new System.Windows.Forms.Panel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.continueButton = new System.Windows.Forms.Button();
            this.acceptButton = new System.Windows.Forms.Button();
            this.calibratingPanel = new System.Windows.Forms.Panel();
            this.gapTemperatureCompensationControl = new CalroVex.Asphalt.ClonedComponents.GapTemperatureCompensationCalibrationControl();
            this.currentValuesPanel = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.beforeCalibrationGroupBox = new System.Windows.Forms.GroupBox();
            this.labelInformationText = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.calibratingPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.beforeCalibrationGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.buttonsPanel, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.calibratingPanel, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.currentValuesPanel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // buttonsPanel
            // 
            resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
            this.buttonsPanel.Controls.Add(this.cancelButton);
            this.buttonsPanel.Controls.Add(this.continueButton);
            this.buttonsPanel.Controls.Add(this.acceptButton);
            this.buttonsPanel.Name = "buttonsPanel";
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
            this.calibratingPanel.Controls.Add(this.gapTemperatureCompensationControl);
            this.calibratingPanel.Name = "calibratingPanel";
            // 
            // gapTemperatureCompensationControl
            // 
            resources.ApplyResources(this.gapTemperatureCompensationControl, "gapTemperatureCompensationControl");
            this.gapTemperatureCompensationControl.BackColor = System.Drawing.SystemColors.Window;
            this.gapTemperatureCompensationControl.CalibrationHandler = null;
            this.gapTemperatureCompensationControl.DoDisposeCalibrationHandler = false;
            this.gapTemperatureCompensationControl.DoHideBeforeInformation = true;
            this.gapTemperatureCompensationControl.GraphAxisFontSize = 10;
            this.gapTemperatureCompensationControl.Name = "gapTemperatureCompensationControl";
            this.gapTemperatureCompensationControl.ShowCurrentValue = false;
            this.gapTemperatureCompensationControl.ShowPreviousValues = false;
            // 
            // currentValuesPanel
            // 
            resources.ApplyResources(this.currentValuesPanel, "currentValuesPanel");
            this.currentValuesPanel.Name = "currentValuesPanel";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.beforeCalibrationGroupBox);
            this.panel1.Name = "panel1";
            // 
            // beforeCalibrationGroupBox
            // 
            this.beforeCalibrationGroupBox.Controls.Add(this.labelInformationText);
            resources.ApplyResources(this.beforeCalibrationGroupBox, "beforeCalibrationGroupBox");
            this.beforeCalibrationGroupBox.Name = "beforeCalibrationGroupBox";
            this.beforeCalibrationGroupBox.TabStop = false;
            // 
            // labelInformationText
            // 
            resources.ApplyResources(this.labelInformationText, "labelInformationText");
            this.labelInformationText.Name = "labelInformationText";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // CalibratePanelGapTemperatureCompensation
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanel1);
            this.DoubleBuffered = true;
            this.Name = "CalibratePanelGapTemperatureCompensation";
            this.Load += new System.EventHandler(this.CalibratePanelLoad);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.calibratingPanel.ResumeLayout(false);
            this.calibratingPanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.beforeCalibrationGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion Windows Form Designer generated code
        
        private AsphaltAdd.TableLayoutPanelNoFlicker tableLayoutPanel1;
        private System.Windows.Forms.Panel calibratingPanel;
        private CalroVex.Asphalt.ClonedComponents.GapTemperatureCompensationCalibrationControl gapTemperatureCompensationControl;
        private System.Windows.Forms.Panel currentValuesPanel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox beforeCalibrationGroupBox;
        private System.Windows.Forms.Label labelInformationText;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Panel buttonsPanel;
        private System.Windows.Forms.Button acceptButton;
        private System.Windows.Forms.Button continueButton;
        private System.Windows.Forms.Button cancelButton;
    }
}

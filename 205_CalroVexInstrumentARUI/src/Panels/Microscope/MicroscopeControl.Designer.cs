namespace CalroVex.InstrumentARUI.Panels.Microscope
{
    partial class MicroscopeControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainPanel = new System.Windows.Forms.TableLayoutPanel();
            this.settingsPanel = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxMinimizeTrios = new System.Windows.Forms.CheckBox();
            this.microscopeSettingsControl = new CalroVex.InstrumentARUI.Panels.Microscope.MicroscopeSettingsControl();
            this.buttonReconnectCamera = new System.Windows.Forms.Button();
            this.panelDisplay = new System.Windows.Forms.TableLayoutPanel();
            this.microscopeDisplayControl = new CalroVex.InstrumentARUI.Panels.Microscope.MicroscopeDisplayControl();
            this.mainPanel.SuspendLayout();
            this.settingsPanel.SuspendLayout();
            this.panelDisplay.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.AutoSize = true;
            this.mainPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mainPanel.BackColor = System.Drawing.SystemColors.Window;
            this.mainPanel.ColumnCount = 2;
            this.mainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.mainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.mainPanel.Controls.Add(this.settingsPanel, 1, 0);
            this.mainPanel.Controls.Add(this.panelDisplay, 0, 0);
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.RowCount = 1;
            this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 1940F));
            this.mainPanel.Size = new System.Drawing.Size(1094, 1955);
            this.mainPanel.TabIndex = 0;
            // 
            // settingsPanel
            // 
            this.settingsPanel.AutoSize = true;
            this.settingsPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.settingsPanel.ColumnCount = 1;
            this.settingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.settingsPanel.Controls.Add(this.checkBoxMinimizeTrios, 0, 2);
            this.settingsPanel.Controls.Add(this.microscopeSettingsControl, 0, 0);
            this.settingsPanel.Controls.Add(this.buttonReconnectCamera, 0, 1);
            this.settingsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.settingsPanel.Location = new System.Drawing.Point(814, 3);
            this.settingsPanel.Name = "settingsPanel";
            this.settingsPanel.RowCount = 3;
            this.settingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.settingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.settingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.settingsPanel.Size = new System.Drawing.Size(277, 1949);
            this.settingsPanel.TabIndex = 1;
            // 
            // checkBoxMinimizeTrios
            // 
            this.checkBoxMinimizeTrios.AutoSize = true;
            this.checkBoxMinimizeTrios.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxMinimizeTrios.Location = new System.Drawing.Point(3, 1929);
            this.checkBoxMinimizeTrios.Name = "checkBoxMinimizeTrios";
            this.checkBoxMinimizeTrios.Size = new System.Drawing.Size(128, 17);
            this.checkBoxMinimizeTrios.TabIndex = 2;
            this.checkBoxMinimizeTrios.Text = "Hide main Trios panel";
            this.checkBoxMinimizeTrios.UseVisualStyleBackColor = true;
            this.checkBoxMinimizeTrios.CheckedChanged += new System.EventHandler(this.checkBoxMinimizeTrios_CheckedChanged);
            // 
            // microscopeSettingsControl
            // 
            this.microscopeSettingsControl.AutoSize = true;
            this.microscopeSettingsControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.microscopeSettingsControl.BackColor = System.Drawing.SystemColors.Window;
            this.microscopeSettingsControl.Instrument = null;
            this.microscopeSettingsControl.Location = new System.Drawing.Point(3, 3);
            this.microscopeSettingsControl.Microscope = null;
            this.microscopeSettingsControl.Name = "microscopeSettingsControl";
            this.microscopeSettingsControl.Size = new System.Drawing.Size(271, 1891);
            this.microscopeSettingsControl.TabIndex = 0;
            // 
            // buttonReconnectCamera
            // 
            this.buttonReconnectCamera.AutoSize = true;
            this.buttonReconnectCamera.Location = new System.Drawing.Point(3, 1900);
            this.buttonReconnectCamera.Name = "buttonReconnectCamera";
            this.buttonReconnectCamera.Size = new System.Drawing.Size(109, 23);
            this.buttonReconnectCamera.TabIndex = 1;
            this.buttonReconnectCamera.Text = "Reconnect Camera";
            this.buttonReconnectCamera.UseVisualStyleBackColor = true;
            this.buttonReconnectCamera.Click += new System.EventHandler(this.buttonReconnectCamera_Click);
            // 
            // panelDisplay
            // 
            this.panelDisplay.AutoSize = true;
            this.panelDisplay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelDisplay.ColumnCount = 1;
            this.panelDisplay.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.panelDisplay.Controls.Add(this.microscopeDisplayControl, 0, 1);
            this.panelDisplay.Location = new System.Drawing.Point(0, 0);
            this.panelDisplay.Margin = new System.Windows.Forms.Padding(0);
            this.panelDisplay.Name = "panelDisplay";
            this.panelDisplay.RowCount = 2;
            this.panelDisplay.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelDisplay.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelDisplay.Size = new System.Drawing.Size(811, 823);
            this.panelDisplay.TabIndex = 0;
            // 
            // microscopeDisplayControl
            // 
            this.microscopeDisplayControl.AutoSize = true;
            this.microscopeDisplayControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.microscopeDisplayControl.BackColor = System.Drawing.SystemColors.Window;
            this.microscopeDisplayControl.Instrument = null;
            this.microscopeDisplayControl.Location = new System.Drawing.Point(3, 3);
            this.microscopeDisplayControl.Microscope = null;
            this.microscopeDisplayControl.Name = "microscopeDisplayControl";
            this.microscopeDisplayControl.Size = new System.Drawing.Size(805, 817);
            this.microscopeDisplayControl.TabIndex = 1;
            this.microscopeDisplayControl.AutoSizeChanged += new System.EventHandler(this.microscopeDisplayControl_AutoSizeChanged);
            // 
            // MicroscopeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.mainPanel);
            this.Name = "MicroscopeControl";
            this.Size = new System.Drawing.Size(1097, 1958);
            this.Load += new System.EventHandler(this.MicroscopeControl_Load);
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.settingsPanel.ResumeLayout(false);
            this.settingsPanel.PerformLayout();
            this.panelDisplay.ResumeLayout(false);
            this.panelDisplay.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel mainPanel;
        private System.Windows.Forms.TableLayoutPanel settingsPanel;
        private System.Windows.Forms.CheckBox checkBoxMinimizeTrios;
        private System.Windows.Forms.TableLayoutPanel panelDisplay;
        private MicroscopeDisplayControl microscopeDisplayControl;
        private MicroscopeSettingsControl microscopeSettingsControl;
        private System.Windows.Forms.Button buttonReconnectCamera;
    }
}

namespace CalroVex.InstrumentARUI.Panels.Microscope
{
    internal partial class MicroscopeDrawAndZoom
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MicroscopeDrawAndZoom));
            microscopeImageDisplaySettingsPanel = new System.Windows.Forms.FlowLayoutPanel();
            groupBoxImageDraw = new System.Windows.Forms.GroupBox();
            flowLayoutPanel18 = new System.Windows.Forms.FlowLayoutPanel();
            comboBoxDrawOverlay = new System.Windows.Forms.ComboBox();
            lineColorComboBox = new CalroVex.CommonComponents.GeneralUI.ColorPickerComboBox();
            label21 = new System.Windows.Forms.Label();
            lineWidthComboBox = new System.Windows.Forms.ComboBox();
            groupBoxFalseColor = new System.Windows.Forms.GroupBox();
            falseColorComboBox = new System.Windows.Forms.ComboBox();
            groupBoxZoom = new System.Windows.Forms.GroupBox();
            zoomButton = new System.Windows.Forms.Button();
            microscopeImageDisplaySettingsPanel.SuspendLayout();
            groupBoxImageDraw.SuspendLayout();
            flowLayoutPanel18.SuspendLayout();
            groupBoxFalseColor.SuspendLayout();
            groupBoxZoom.SuspendLayout();
            SuspendLayout();
            // 
            // microscopeImageDisplaySettingsPanel
            // 
            resources.ApplyResources(microscopeImageDisplaySettingsPanel, "microscopeImageDisplaySettingsPanel");
            microscopeImageDisplaySettingsPanel.Controls.Add(groupBoxImageDraw);
            microscopeImageDisplaySettingsPanel.Controls.Add(groupBoxFalseColor);
            microscopeImageDisplaySettingsPanel.Controls.Add(groupBoxZoom);
            microscopeImageDisplaySettingsPanel.Name = "microscopeImageDisplaySettingsPanel";
            // 
            // groupBoxImageDraw
            // 
            resources.ApplyResources(groupBoxImageDraw, "groupBoxImageDraw");
            groupBoxImageDraw.Controls.Add(flowLayoutPanel18);
            groupBoxImageDraw.Name = "groupBoxImageDraw";
            groupBoxImageDraw.TabStop = false;
            // 
            // flowLayoutPanel18
            // 
            resources.ApplyResources(flowLayoutPanel18, "flowLayoutPanel18");
            flowLayoutPanel18.Controls.Add(comboBoxDrawOverlay);
            flowLayoutPanel18.Controls.Add(lineColorComboBox);
            flowLayoutPanel18.Controls.Add(label21);
            flowLayoutPanel18.Controls.Add(lineWidthComboBox);
            flowLayoutPanel18.Name = "flowLayoutPanel18";
            // 
            // comboBoxDrawOverlay
            // 
            comboBoxDrawOverlay.FormattingEnabled = true;
            comboBoxDrawOverlay.Items.AddRange(new object[] { resources.GetString("comboBoxDrawOverlay.Items"), resources.GetString("comboBoxDrawOverlay.Items1"), resources.GetString("comboBoxDrawOverlay.Items2"), resources.GetString("comboBoxDrawOverlay.Items3") });
            resources.ApplyResources(comboBoxDrawOverlay, "comboBoxDrawOverlay");
            comboBoxDrawOverlay.Name = "comboBoxDrawOverlay";
            comboBoxDrawOverlay.SelectedIndexChanged += comboBoxDrawOverlay_SelectedIndexChanged;
            // 
            // lineColorComboBox
            // 
            lineColorComboBox.Color = System.Drawing.Color.Black;
            lineColorComboBox.CustomButtonSelected = false;
            resources.ApplyResources(lineColorComboBox, "lineColorComboBox");
            lineColorComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            lineColorComboBox.DropDownHeight = 1;
            lineColorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            lineColorComboBox.DropDownWidth = 1;
            lineColorComboBox.FormattingEnabled = true;
            lineColorComboBox.Items.AddRange(new object[] { resources.GetString("lineColorComboBox.Items"), resources.GetString("lineColorComboBox.Items1"), resources.GetString("lineColorComboBox.Items2"), resources.GetString("lineColorComboBox.Items3"), resources.GetString("lineColorComboBox.Items4"), resources.GetString("lineColorComboBox.Items5"), resources.GetString("lineColorComboBox.Items6"), resources.GetString("lineColorComboBox.Items7"), resources.GetString("lineColorComboBox.Items8"), resources.GetString("lineColorComboBox.Items9"), resources.GetString("lineColorComboBox.Items10"), resources.GetString("lineColorComboBox.Items11"), resources.GetString("lineColorComboBox.Items12"), resources.GetString("lineColorComboBox.Items13"), resources.GetString("lineColorComboBox.Items14"), resources.GetString("lineColorComboBox.Items15"), resources.GetString("lineColorComboBox.Items16"), resources.GetString("lineColorComboBox.Items17"), resources.GetString("lineColorComboBox.Items18"), resources.GetString("lineColorComboBox.Items19"), resources.GetString("lineColorComboBox.Items20"), resources.GetString("lineColorComboBox.Items21"), resources.GetString("lineColorComboBox.Items22"), resources.GetString("lineColorComboBox.Items23"), resources.GetString("lineColorComboBox.Items24"), resources.GetString("lineColorComboBox.Items25"), resources.GetString("lineColorComboBox.Items26"), resources.GetString("lineColorComboBox.Items27"), resources.GetString("lineColorComboBox.Items28"), resources.GetString("lineColorComboBox.Items29"), resources.GetString("lineColorComboBox.Items30"), resources.GetString("lineColorComboBox.Items31"), resources.GetString("lineColorComboBox.Items32"), resources.GetString("lineColorComboBox.Items33"), resources.GetString("lineColorComboBox.Items34"), resources.GetString("lineColorComboBox.Items35"), resources.GetString("lineColorComboBox.Items36"), resources.GetString("lineColorComboBox.Items37"), resources.GetString("lineColorComboBox.Items38"), resources.GetString("lineColorComboBox.Items39"), resources.GetString("lineColorComboBox.Items40"), resources.GetString("lineColorComboBox.Items41"), resources.GetString("lineColorComboBox.Items42"), resources.GetString("lineColorComboBox.Items43"), resources.GetString("lineColorComboBox.Items44"), resources.GetString("lineColorComboBox.Items45"), resources.GetString("lineColorComboBox.Items46"), resources.GetString("lineColorComboBox.Items47"), resources.GetString("lineColorComboBox.Items48") });
            lineColorComboBox.Name = "lineColorComboBox";
            lineColorComboBox.SelectedColorChanged += lineColorComboBox_SelectedColorChanged;
            // 
            // label21
            // 
            resources.ApplyResources(label21, "label21");
            label21.Name = "label21";
            // 
            // lineWidthComboBox
            // 
            lineWidthComboBox.FormattingEnabled = true;
            lineWidthComboBox.Items.AddRange(new object[] { resources.GetString("lineWidthComboBox.Items"), resources.GetString("lineWidthComboBox.Items1"), resources.GetString("lineWidthComboBox.Items2") });
            resources.ApplyResources(lineWidthComboBox, "lineWidthComboBox");
            lineWidthComboBox.Name = "lineWidthComboBox";
            lineWidthComboBox.SelectedIndexChanged += lineWidthComboBox_SelectedIndexChanged;
            // 
            // groupBoxFalseColor
            // 
            resources.ApplyResources(groupBoxFalseColor, "groupBoxFalseColor");
            groupBoxFalseColor.Controls.Add(falseColorComboBox);
            groupBoxFalseColor.Name = "groupBoxFalseColor";
            groupBoxFalseColor.TabStop = false;
            // 
            // falseColorComboBox
            // 
            falseColorComboBox.FormattingEnabled = true;
            resources.ApplyResources(falseColorComboBox, "falseColorComboBox");
            falseColorComboBox.Name = "falseColorComboBox";
            falseColorComboBox.SelectedIndexChanged += falseColorComboBox_SelectedIndexChanged;
            // 
            // groupBoxZoom
            // 
            resources.ApplyResources(groupBoxZoom, "groupBoxZoom");
            groupBoxZoom.Controls.Add(zoomButton);
            groupBoxZoom.Name = "groupBoxZoom";
            groupBoxZoom.TabStop = false;
            // 
            // zoomButton
            // 
            resources.ApplyResources(zoomButton, "zoomButton");
            zoomButton.Name = "zoomButton";
            zoomButton.UseVisualStyleBackColor = true;
            zoomButton.Click += zoomButton_Click;
            // 
            // MicroscopeDrawAndZoom
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Window;
            Controls.Add(microscopeImageDisplaySettingsPanel);
            Name = "MicroscopeDrawAndZoom";
            microscopeImageDisplaySettingsPanel.ResumeLayout(false);
            microscopeImageDisplaySettingsPanel.PerformLayout();
            groupBoxImageDraw.ResumeLayout(false);
            groupBoxImageDraw.PerformLayout();
            flowLayoutPanel18.ResumeLayout(false);
            flowLayoutPanel18.PerformLayout();
            groupBoxFalseColor.ResumeLayout(false);
            groupBoxZoom.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel microscopeImageDisplaySettingsPanel;
        private System.Windows.Forms.GroupBox groupBoxImageDraw;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel18;
        private CommonComponents.GeneralUI.ColorPickerComboBox lineColorComboBox;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.ComboBox lineWidthComboBox;
        private System.Windows.Forms.ComboBox falseColorComboBox;
        private System.Windows.Forms.GroupBox groupBoxFalseColor;
        private System.Windows.Forms.ComboBox comboBoxDrawOverlay;
        private System.Windows.Forms.Button zoomButton;
        private System.Windows.Forms.GroupBox groupBoxZoom;
    }
}

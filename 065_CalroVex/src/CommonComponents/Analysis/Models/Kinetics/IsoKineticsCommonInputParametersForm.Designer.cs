namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    sealed partial class IsoKineticsCommonInputParametersForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IsoKineticsCommonInputParametersForm));
            this.modelGroupBox = new System.Windows.Forms.GroupBox();
            this.explicitRangeFlowPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.ConvRangeMin = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.ConvRangeMax = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.ConvRangeType = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.equationRtfBox = new System.Windows.Forms.RichTextBox();
            this.analysisParamPanel = new System.Windows.Forms.Panel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.modelGroupBox.SuspendLayout();
            this.explicitRangeFlowPanel.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // modelGroupBox
            // 
            resources.ApplyResources(this.modelGroupBox, "modelGroupBox");
            this.modelGroupBox.Controls.Add(this.explicitRangeFlowPanel);
            this.modelGroupBox.Controls.Add(this.flowLayoutPanel1);
            this.modelGroupBox.Controls.Add(this.label4);
            this.modelGroupBox.Controls.Add(this.richTextBox1);
            this.modelGroupBox.Controls.Add(this.equationRtfBox);
            this.modelGroupBox.Name = "modelGroupBox";
            this.modelGroupBox.TabStop = false;
            // 
            // explicitRangeFlowPanel
            // 
            resources.ApplyResources(this.explicitRangeFlowPanel, "explicitRangeFlowPanel");
            this.explicitRangeFlowPanel.Controls.Add(this.label2);
            this.explicitRangeFlowPanel.Controls.Add(this.ConvRangeMin);
            this.explicitRangeFlowPanel.Controls.Add(this.label3);
            this.explicitRangeFlowPanel.Controls.Add(this.ConvRangeMax);
            this.explicitRangeFlowPanel.Name = "explicitRangeFlowPanel";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // ConvRangeMin
            // 
            resources.ApplyResources(this.ConvRangeMin, "ConvRangeMin");
            this.ConvRangeMin.Name = "ConvRangeMin";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // ConvRangeMax
            // 
            resources.ApplyResources(this.ConvRangeMax, "ConvRangeMax");
            this.ConvRangeMax.Name = "ConvRangeMax";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.label1);
            this.flowLayoutPanel1.Controls.Add(this.ConvRangeType);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ConvRangeType
            // 
            this.ConvRangeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ConvRangeType.FormattingEnabled = true;
            this.ConvRangeType.Items.AddRange(new object[] {
            resources.GetString("ConvRangeType.Items"),
            resources.GetString("ConvRangeType.Items1")});
            resources.ApplyResources(this.ConvRangeType, "ConvRangeType");
            this.ConvRangeType.Name = "ConvRangeType";
            this.ConvRangeType.SelectedIndexChanged += new System.EventHandler(this.onConvRangeTypeChng);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // richTextBox1
            // 
            this.richTextBox1.BackColor = System.Drawing.SystemColors.Window;
            this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.richTextBox1, "richTextBox1");
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.TabStop = false;
            // 
            // equationRtfBox
            // 
            this.equationRtfBox.BackColor = System.Drawing.SystemColors.Window;
            this.equationRtfBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.equationRtfBox, "equationRtfBox");
            this.equationRtfBox.Name = "equationRtfBox";
            this.equationRtfBox.ReadOnly = true;
            // 
            // analysisParamPanel
            // 
            resources.ApplyResources(this.analysisParamPanel, "analysisParamPanel");
            this.analysisParamPanel.Name = "analysisParamPanel";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.modelGroupBox);
            this.flowLayoutPanel2.Controls.Add(this.analysisParamPanel);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // IsoKineticsCommonInputParametersForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.flowLayoutPanel2);
            this.Name = "IsoKineticsCommonInputParametersForm";
            this.modelGroupBox.ResumeLayout(false);
            this.modelGroupBox.PerformLayout();
            this.explicitRangeFlowPanel.ResumeLayout(false);
            this.explicitRangeFlowPanel.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RichTextBox equationRtfBox;
        private System.Windows.Forms.GroupBox modelGroupBox;
        private System.Windows.Forms.Panel analysisParamPanel;
        private System.Windows.Forms.TextBox ConvRangeMax;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox ConvRangeMin;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox ConvRangeType;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel explicitRangeFlowPanel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;

    }
}

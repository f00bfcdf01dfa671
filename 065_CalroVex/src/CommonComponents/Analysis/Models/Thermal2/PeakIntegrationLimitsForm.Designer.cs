namespace CalroVex.CommonComponents.Analysis.Models.Thermal2 {
    partial class PeakIntegrationLimitsForm {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PeakIntegrationLimitsForm));
            this.onsetEndpointGroupBox = new System.Windows.Forms.GroupBox();
            this.onsetY2Label = new System.Windows.Forms.Label();
            this.onsetY1Label = new System.Windows.Forms.Label();
            this.onsetY2TextBox = new System.Windows.Forms.TextBox();
            this.onsetX2TextBox = new System.Windows.Forms.TextBox();
            this.onsetY1TextBox = new System.Windows.Forms.TextBox();
            this.onsetX2Label = new System.Windows.Forms.Label();
            this.onsetX1TextBox = new System.Windows.Forms.TextBox();
            this.onsetX1Label = new System.Windows.Forms.Label();
            this.rightEndPointGroupBox = new System.Windows.Forms.GroupBox();
            this.yRight2Label = new System.Windows.Forms.Label();
            this.yRight1Label = new System.Windows.Forms.Label();
            this.yRight2TextBox = new System.Windows.Forms.TextBox();
            this.xRight2TextBox = new System.Windows.Forms.TextBox();
            this.yRight1TextBox = new System.Windows.Forms.TextBox();
            this.xRight2Label = new System.Windows.Forms.Label();
            this.xRight1TextBox = new System.Windows.Forms.TextBox();
            this.xRight1Label = new System.Windows.Forms.Label();
            this.leftEndPointGroupBox = new System.Windows.Forms.GroupBox();
            this.yLeft2Label = new System.Windows.Forms.Label();
            this.yLeft1Label = new System.Windows.Forms.Label();
            this.yLeft2TextBox = new System.Windows.Forms.TextBox();
            this.xLeft2TextBox = new System.Windows.Forms.TextBox();
            this.yLeft1TextBox = new System.Windows.Forms.TextBox();
            this.xLeft2Label = new System.Windows.Forms.Label();
            this.xLeft1TextBox = new System.Windows.Forms.TextBox();
            this.xLeft1Label = new System.Windows.Forms.Label();
            this.onsetEndpointGroupBox.SuspendLayout();
            this.rightEndPointGroupBox.SuspendLayout();
            this.leftEndPointGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // onsetEndpointGroupBox
            // 
            this.onsetEndpointGroupBox.Controls.Add(this.onsetY2Label);
            this.onsetEndpointGroupBox.Controls.Add(this.onsetY1Label);
            this.onsetEndpointGroupBox.Controls.Add(this.onsetY2TextBox);
            this.onsetEndpointGroupBox.Controls.Add(this.onsetX2TextBox);
            this.onsetEndpointGroupBox.Controls.Add(this.onsetY1TextBox);
            this.onsetEndpointGroupBox.Controls.Add(this.onsetX2Label);
            this.onsetEndpointGroupBox.Controls.Add(this.onsetX1TextBox);
            this.onsetEndpointGroupBox.Controls.Add(this.onsetX1Label);
            resources.ApplyResources(this.onsetEndpointGroupBox, "onsetEndpointGroupBox");
            this.onsetEndpointGroupBox.Name = "onsetEndpointGroupBox";
            this.onsetEndpointGroupBox.TabStop = false;
            // 
            // onsetY2Label
            // 
            resources.ApplyResources(this.onsetY2Label, "onsetY2Label");
            this.onsetY2Label.Name = "onsetY2Label";
            // 
            // onsetY1Label
            // 
            resources.ApplyResources(this.onsetY1Label, "onsetY1Label");
            this.onsetY1Label.Name = "onsetY1Label";
            // 
            // onsetY2TextBox
            // 
            resources.ApplyResources(this.onsetY2TextBox, "onsetY2TextBox");
            this.onsetY2TextBox.Name = "onsetY2TextBox";
            this.onsetY2TextBox.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // onsetX2TextBox
            // 
            resources.ApplyResources(this.onsetX2TextBox, "onsetX2TextBox");
            this.onsetX2TextBox.Name = "onsetX2TextBox";
            this.onsetX2TextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.onsetX2TextBox.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // onsetY1TextBox
            // 
            resources.ApplyResources(this.onsetY1TextBox, "onsetY1TextBox");
            this.onsetY1TextBox.Name = "onsetY1TextBox";
            this.onsetY1TextBox.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // onsetX2Label
            // 
            resources.ApplyResources(this.onsetX2Label, "onsetX2Label");
            this.onsetX2Label.Name = "onsetX2Label";
            // 
            // onsetX1TextBox
            // 
            resources.ApplyResources(this.onsetX1TextBox, "onsetX1TextBox");
            this.onsetX1TextBox.Name = "onsetX1TextBox";
            this.onsetX1TextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.onsetX1TextBox.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // onsetX1Label
            // 
            resources.ApplyResources(this.onsetX1Label, "onsetX1Label");
            this.onsetX1Label.Name = "onsetX1Label";
            // 
            // rightEndPointGroupBox
            // 
            this.rightEndPointGroupBox.Controls.Add(this.yRight2Label);
            this.rightEndPointGroupBox.Controls.Add(this.yRight1Label);
            this.rightEndPointGroupBox.Controls.Add(this.yRight2TextBox);
            this.rightEndPointGroupBox.Controls.Add(this.xRight2TextBox);
            this.rightEndPointGroupBox.Controls.Add(this.yRight1TextBox);
            this.rightEndPointGroupBox.Controls.Add(this.xRight2Label);
            this.rightEndPointGroupBox.Controls.Add(this.xRight1TextBox);
            this.rightEndPointGroupBox.Controls.Add(this.xRight1Label);
            resources.ApplyResources(this.rightEndPointGroupBox, "rightEndPointGroupBox");
            this.rightEndPointGroupBox.Name = "rightEndPointGroupBox";
            this.rightEndPointGroupBox.TabStop = false;
            // 
            // yRight2Label
            // 
            resources.ApplyResources(this.yRight2Label, "yRight2Label");
            this.yRight2Label.Name = "yRight2Label";
            // 
            // yRight1Label
            // 
            resources.ApplyResources(this.yRight1Label, "yRight1Label");
            this.yRight1Label.Name = "yRight1Label";
            // 
            // yRight2TextBox
            // 
            resources.ApplyResources(this.yRight2TextBox, "yRight2TextBox");
            this.yRight2TextBox.Name = "yRight2TextBox";
            this.yRight2TextBox.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // xRight2TextBox
            // 
            resources.ApplyResources(this.xRight2TextBox, "xRight2TextBox");
            this.xRight2TextBox.Name = "xRight2TextBox";
            this.xRight2TextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.xRight2TextBox.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // yRight1TextBox
            // 
            resources.ApplyResources(this.yRight1TextBox, "yRight1TextBox");
            this.yRight1TextBox.Name = "yRight1TextBox";
            this.yRight1TextBox.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // xRight2Label
            // 
            resources.ApplyResources(this.xRight2Label, "xRight2Label");
            this.xRight2Label.Name = "xRight2Label";
            // 
            // xRight1TextBox
            // 
            resources.ApplyResources(this.xRight1TextBox, "xRight1TextBox");
            this.xRight1TextBox.Name = "xRight1TextBox";
            this.xRight1TextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.xRight1TextBox.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // xRight1Label
            // 
            resources.ApplyResources(this.xRight1Label, "xRight1Label");
            this.xRight1Label.Name = "xRight1Label";
            // 
            // leftEndPointGroupBox
            // 
            this.leftEndPointGroupBox.Controls.Add(this.yLeft2Label);
            this.leftEndPointGroupBox.Controls.Add(this.yLeft1Label);
            this.leftEndPointGroupBox.Controls.Add(this.yLeft2TextBox);
            this.leftEndPointGroupBox.Controls.Add(this.xLeft2TextBox);
            this.leftEndPointGroupBox.Controls.Add(this.yLeft1TextBox);
            this.leftEndPointGroupBox.Controls.Add(this.xLeft2Label);
            this.leftEndPointGroupBox.Controls.Add(this.xLeft1TextBox);
            this.leftEndPointGroupBox.Controls.Add(this.xLeft1Label);
            resources.ApplyResources(this.leftEndPointGroupBox, "leftEndPointGroupBox");
            this.leftEndPointGroupBox.Name = "leftEndPointGroupBox";
            this.leftEndPointGroupBox.TabStop = false;
            // 
            // yLeft2Label
            // 
            resources.ApplyResources(this.yLeft2Label, "yLeft2Label");
            this.yLeft2Label.Name = "yLeft2Label";
            // 
            // yLeft1Label
            // 
            resources.ApplyResources(this.yLeft1Label, "yLeft1Label");
            this.yLeft1Label.Name = "yLeft1Label";
            // 
            // yLeft2TextBox
            // 
            resources.ApplyResources(this.yLeft2TextBox, "yLeft2TextBox");
            this.yLeft2TextBox.Name = "yLeft2TextBox";
            this.yLeft2TextBox.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // xLeft2TextBox
            // 
            resources.ApplyResources(this.xLeft2TextBox, "xLeft2TextBox");
            this.xLeft2TextBox.Name = "xLeft2TextBox";
            this.xLeft2TextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.xLeft2TextBox.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // yLeft1TextBox
            // 
            resources.ApplyResources(this.yLeft1TextBox, "yLeft1TextBox");
            this.yLeft1TextBox.Name = "yLeft1TextBox";
            this.yLeft1TextBox.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // xLeft2Label
            // 
            resources.ApplyResources(this.xLeft2Label, "xLeft2Label");
            this.xLeft2Label.Name = "xLeft2Label";
            // 
            // xLeft1TextBox
            // 
            resources.ApplyResources(this.xLeft1TextBox, "xLeft1TextBox");
            this.xLeft1TextBox.Name = "xLeft1TextBox";
            this.xLeft1TextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.xLeft1TextBox.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // xLeft1Label
            // 
            resources.ApplyResources(this.xLeft1Label, "xLeft1Label");
            this.xLeft1Label.Name = "xLeft1Label";
            // 
            // PeakIntegrationLimitsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.onsetEndpointGroupBox);
            this.Controls.Add(this.rightEndPointGroupBox);
            this.Controls.Add(this.leftEndPointGroupBox);
            this.Name = "PeakIntegrationLimitsForm";
            this.onsetEndpointGroupBox.ResumeLayout(false);
            this.onsetEndpointGroupBox.PerformLayout();
            this.rightEndPointGroupBox.ResumeLayout(false);
            this.rightEndPointGroupBox.PerformLayout();
            this.leftEndPointGroupBox.ResumeLayout(false);
            this.leftEndPointGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox onsetEndpointGroupBox;
        private System.Windows.Forms.Label onsetY2Label;
        private System.Windows.Forms.Label onsetY1Label;
        private System.Windows.Forms.TextBox onsetY2TextBox;
        private System.Windows.Forms.TextBox onsetX2TextBox;
        private System.Windows.Forms.TextBox onsetY1TextBox;
        private System.Windows.Forms.Label onsetX2Label;
        private System.Windows.Forms.TextBox onsetX1TextBox;
        private System.Windows.Forms.Label onsetX1Label;
        private System.Windows.Forms.GroupBox rightEndPointGroupBox;
        private System.Windows.Forms.Label yRight2Label;
        private System.Windows.Forms.Label yRight1Label;
        private System.Windows.Forms.TextBox yRight2TextBox;
        private System.Windows.Forms.TextBox xRight2TextBox;
        private System.Windows.Forms.TextBox yRight1TextBox;
        private System.Windows.Forms.Label xRight2Label;
        private System.Windows.Forms.TextBox xRight1TextBox;
        private System.Windows.Forms.Label xRight1Label;
        private System.Windows.Forms.GroupBox leftEndPointGroupBox;
        private System.Windows.Forms.Label yLeft2Label;
        private System.Windows.Forms.Label yLeft1Label;
        private System.Windows.Forms.TextBox yLeft2TextBox;
        private System.Windows.Forms.TextBox xLeft2TextBox;
        private System.Windows.Forms.TextBox yLeft1TextBox;
        private System.Windows.Forms.Label xLeft2Label;
        private System.Windows.Forms.TextBox xLeft1TextBox;
        private System.Windows.Forms.Label xLeft1Label;
    }
}

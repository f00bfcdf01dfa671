namespace CalroVex.InstrumentARUI.ControlPanels
{
    partial class NormalForcePanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NormalForcePanel));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.mainPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.Link_ControlSetNormalForceTolerance_U = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.Link_ControlSetNormalForceTolerance_E = new System.Windows.Forms.TextBox();
            this.Link_ControlSetNormalForceSetInitial_E = new System.Windows.Forms.CheckBox();
            this.Link_ControlSetNormalForce_E = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.Link_ControlSetNormalForce_U = new System.Windows.Forms.Label();
            this.Link_ControlSetNormalForceTensionOrCompression_E = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonApplyNormalForce = new System.Windows.Forms.Button();
            this.Link_ControlSetNormalForceActionOutsideRange_E = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.Link_ControlSetNormalForceGapChangeLimitDown_U = new System.Windows.Forms.Label();
            this.Link_ControlSetNormalForceGapChangeLimitUp_E = new System.Windows.Forms.TextBox();
            this.Link_ControlSetNormalForceGapChangeLimitDown_E = new System.Windows.Forms.TextBox();
            this.Link_ControlSetNormalForceGapChangeLimitUp_U = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.toolStrip1 = new CalroVex.Utils.ToolStripNoDrag();
            this.stopControlNormalForceButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.zeroNormalForceButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.BackColor = System.Drawing.SystemColors.Window;
            this.toolStripContainer1.ContentPanel.Controls.Add(this.mainPanel);
            resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
            resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
            this.toolStripContainer1.Name = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // mainPanel
            // 
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.BackColor = System.Drawing.SystemColors.Window;
            this.mainPanel.Controls.Add(this.tableLayoutPanel1);
            this.mainPanel.Controls.Add(this.tableLayoutPanel3);
            this.mainPanel.Name = "mainPanel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.Link_ControlSetNormalForceTolerance_U, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.label14, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.Link_ControlSetNormalForceTolerance_E, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.Link_ControlSetNormalForceSetInitial_E, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.Link_ControlSetNormalForce_E, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label15, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.Link_ControlSetNormalForce_U, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.Link_ControlSetNormalForceTensionOrCompression_E, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // Link_ControlSetNormalForceTolerance_U
            // 
            this.Link_ControlSetNormalForceTolerance_U.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.Link_ControlSetNormalForceTolerance_U, "Link_ControlSetNormalForceTolerance_U");
            this.Link_ControlSetNormalForceTolerance_U.Name = "Link_ControlSetNormalForceTolerance_U";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // Link_ControlSetNormalForceTolerance_E
            // 
            resources.ApplyResources(this.Link_ControlSetNormalForceTolerance_E, "Link_ControlSetNormalForceTolerance_E");
            this.Link_ControlSetNormalForceTolerance_E.Name = "Link_ControlSetNormalForceTolerance_E";
            // 
            // Link_ControlSetNormalForceSetInitial_E
            // 
            resources.ApplyResources(this.Link_ControlSetNormalForceSetInitial_E, "Link_ControlSetNormalForceSetInitial_E");
            this.tableLayoutPanel1.SetColumnSpan(this.Link_ControlSetNormalForceSetInitial_E, 3);
            this.Link_ControlSetNormalForceSetInitial_E.Name = "Link_ControlSetNormalForceSetInitial_E";
            this.Link_ControlSetNormalForceSetInitial_E.UseVisualStyleBackColor = true;
            // 
            // Link_ControlSetNormalForce_E
            // 
            resources.ApplyResources(this.Link_ControlSetNormalForce_E, "Link_ControlSetNormalForce_E");
            this.Link_ControlSetNormalForce_E.Name = "Link_ControlSetNormalForce_E";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // Link_ControlSetNormalForce_U
            // 
            this.Link_ControlSetNormalForce_U.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.Link_ControlSetNormalForce_U, "Link_ControlSetNormalForce_U");
            this.Link_ControlSetNormalForce_U.Name = "Link_ControlSetNormalForce_U";
            // 
            // Link_ControlSetNormalForceTensionOrCompression_E
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.Link_ControlSetNormalForceTensionOrCompression_E, 3);
            this.Link_ControlSetNormalForceTensionOrCompression_E.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_ControlSetNormalForceTensionOrCompression_E.FormattingEnabled = true;
            resources.ApplyResources(this.Link_ControlSetNormalForceTensionOrCompression_E, "Link_ControlSetNormalForceTensionOrCompression_E");
            this.Link_ControlSetNormalForceTensionOrCompression_E.Name = "Link_ControlSetNormalForceTensionOrCompression_E";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.buttonApplyNormalForce, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.Link_ControlSetNormalForceActionOutsideRange_E, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.groupBox1, 0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // buttonApplyNormalForce
            // 
            resources.ApplyResources(this.buttonApplyNormalForce, "buttonApplyNormalForce");
            this.buttonApplyNormalForce.BackColor = System.Drawing.SystemColors.Control;
            this.buttonApplyNormalForce.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.Enter;
            this.buttonApplyNormalForce.Name = "buttonApplyNormalForce";
            this.buttonApplyNormalForce.Tag = "ApplyNormalForce";
            this.buttonApplyNormalForce.UseVisualStyleBackColor = true;
            this.buttonApplyNormalForce.Click += new System.EventHandler(this.OnButtonClicked);
            // 
            // Link_ControlSetNormalForceActionOutsideRange_E
            // 
            this.Link_ControlSetNormalForceActionOutsideRange_E.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_ControlSetNormalForceActionOutsideRange_E.FormattingEnabled = true;
            resources.ApplyResources(this.Link_ControlSetNormalForceActionOutsideRange_E, "Link_ControlSetNormalForceActionOutsideRange_E");
            this.Link_ControlSetNormalForceActionOutsideRange_E.Name = "Link_ControlSetNormalForceActionOutsideRange_E";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.tableLayoutPanel2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.Link_ControlSetNormalForceGapChangeLimitDown_U, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.Link_ControlSetNormalForceGapChangeLimitUp_E, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.Link_ControlSetNormalForceGapChangeLimitDown_E, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.Link_ControlSetNormalForceGapChangeLimitUp_U, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.label12, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.label13, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // Link_ControlSetNormalForceGapChangeLimitDown_U
            // 
            this.Link_ControlSetNormalForceGapChangeLimitDown_U.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.Link_ControlSetNormalForceGapChangeLimitDown_U, "Link_ControlSetNormalForceGapChangeLimitDown_U");
            this.Link_ControlSetNormalForceGapChangeLimitDown_U.Name = "Link_ControlSetNormalForceGapChangeLimitDown_U";
            // 
            // Link_ControlSetNormalForceGapChangeLimitUp_E
            // 
            resources.ApplyResources(this.Link_ControlSetNormalForceGapChangeLimitUp_E, "Link_ControlSetNormalForceGapChangeLimitUp_E");
            this.Link_ControlSetNormalForceGapChangeLimitUp_E.Name = "Link_ControlSetNormalForceGapChangeLimitUp_E";
            // 
            // Link_ControlSetNormalForceGapChangeLimitDown_E
            // 
            resources.ApplyResources(this.Link_ControlSetNormalForceGapChangeLimitDown_E, "Link_ControlSetNormalForceGapChangeLimitDown_E");
            this.Link_ControlSetNormalForceGapChangeLimitDown_E.Name = "Link_ControlSetNormalForceGapChangeLimitDown_E";
            // 
            // Link_ControlSetNormalForceGapChangeLimitUp_U
            // 
            this.Link_ControlSetNormalForceGapChangeLimitUp_U.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.Link_ControlSetNormalForceGapChangeLimitUp_U, "Link_ControlSetNormalForceGapChangeLimitUp_U");
            this.Link_ControlSetNormalForceGapChangeLimitUp_U.Name = "Link_ControlSetNormalForceGapChangeLimitUp_U";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stopControlNormalForceButton,
            this.toolStripSeparator1,
            this.zeroNormalForceButton});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // stopControlNormalForceButton
            // 
            this.stopControlNormalForceButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.stopControlNormalForceButton.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.sign_stop;
            resources.ApplyResources(this.stopControlNormalForceButton, "stopControlNormalForceButton");
            this.stopControlNormalForceButton.Name = "stopControlNormalForceButton";
            this.stopControlNormalForceButton.Tag = "StopControlNormalForce";
            this.stopControlNormalForceButton.Click += new System.EventHandler(this.ButtonClicked);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // zeroNormalForceButton
            // 
            this.zeroNormalForceButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zeroNormalForceButton.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.zeronormalforce_16;
            resources.ApplyResources(this.zeroNormalForceButton, "zeroNormalForceButton");
            this.zeroNormalForceButton.Name = "zeroNormalForceButton";
            this.zeroNormalForceButton.Tag = "ZeroNormalForce";
            this.zeroNormalForceButton.Click += new System.EventHandler(this.ButtonClicked);
            // 
            // NormalForcePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.Name = NormalForcePanel.KeyStr;
            this.Load += new System.EventHandler(this.NormalForcePanelLoad);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.PerformLayout();
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private Utils.ToolStripNoDrag toolStrip1;
        private System.Windows.Forms.ToolStripButton stopControlNormalForceButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton zeroNormalForceButton;
        private System.Windows.Forms.FlowLayoutPanel mainPanel;
        private System.Windows.Forms.ComboBox Link_ControlSetNormalForceTensionOrCompression_E;
        private System.Windows.Forms.CheckBox Link_ControlSetNormalForceSetInitial_E;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox Link_ControlSetNormalForce_E;
        private System.Windows.Forms.Label Link_ControlSetNormalForce_U;
        private System.Windows.Forms.Label Link_ControlSetNormalForceTolerance_U;
        private System.Windows.Forms.TextBox Link_ControlSetNormalForceTolerance_E;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox Link_ControlSetNormalForceGapChangeLimitUp_E;
        private System.Windows.Forms.Label Link_ControlSetNormalForceGapChangeLimitDown_U;
        private System.Windows.Forms.Label Link_ControlSetNormalForceGapChangeLimitUp_U;
        private System.Windows.Forms.TextBox Link_ControlSetNormalForceGapChangeLimitDown_E;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox Link_ControlSetNormalForceActionOutsideRange_E;
        private System.Windows.Forms.Button buttonApplyNormalForce;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
    }
}

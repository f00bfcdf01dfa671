namespace CalroVex.CommonComponents.TartUI.G3.Options
{
    partial class AresMainOptions
    {
        private AresOptionsPanel aresOptionsPanel1;
        private CalroVex.Utils.OptionsBorderBox optionsBorderBox1;
        private System.Windows.Forms.Label tempEqLbl;
        private System.Windows.Forms.TextBox tempEqBox;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label Link_ControlUserTempLimit_U;
        private System.Windows.Forms.ComboBox outerLoopSrcCombo;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox Link_ControlUserTempLimit_E;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox Link_TempControlLN2DnTemp_E;
        private System.Windows.Forms.TextBox Link_TempControlLN2UpTemp_E;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label Link_TempControlLN2UpTemp_U;
        private System.Windows.Forms.Label Link_TempControlLN2DnTemp_U;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AresMainOptions));
            this.aresOptionsPanel1 = new AresOptionsPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.outerLoopSrcCombo = new System.Windows.Forms.ComboBox();
            this.tempEqLbl = new System.Windows.Forms.Label();
            this.Link_TempControlLN2DnTemp_U = new System.Windows.Forms.Label();
            this.Link_ControlUserTempLimit_U = new System.Windows.Forms.Label();
            this.Link_TempControlLN2UpTemp_U = new System.Windows.Forms.Label();
            this.Link_ControlUserTempLimit_E = new System.Windows.Forms.TextBox();
            this.tempEqBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.Link_TempControlLN2DnTemp_E = new System.Windows.Forms.TextBox();
            this.Link_TempControlLN2UpTemp_E = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.optionsBorderBox1 = new CalroVex.Utils.OptionsBorderBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.aresOptionsPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // aresOptionsPanel1
            // 
            resources.ApplyResources(this.aresOptionsPanel1, "aresOptionsPanel1");
            this.aresOptionsPanel1.Controls.Add(this.panel2);
            this.aresOptionsPanel1.Name = "aresOptionsPanel1";
            this.aresOptionsPanel1.PanelName = null;
            this.aresOptionsPanel1.ParentPanel = null;
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.tableLayoutPanel1);
            this.panel2.Controls.Add(this.optionsBorderBox1);
            this.panel2.Name = "panel2";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.outerLoopSrcCombo, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.tempEqLbl, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.Link_TempControlLN2DnTemp_U, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.Link_ControlUserTempLimit_U, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.Link_TempControlLN2UpTemp_U, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.Link_ControlUserTempLimit_E, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.tempEqBox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label5, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label12, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.Link_TempControlLN2DnTemp_E, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.Link_TempControlLN2UpTemp_E, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.label7, 0, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // outerLoopSrcCombo
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.outerLoopSrcCombo, 2);
            this.outerLoopSrcCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.outerLoopSrcCombo.FormattingEnabled = true;
            resources.ApplyResources(this.outerLoopSrcCombo, "outerLoopSrcCombo");
            this.outerLoopSrcCombo.Items.AddRange(new object[] {
            resources.GetString("outerLoopSrcCombo.Items"),
            resources.GetString("outerLoopSrcCombo.Items1"),
            resources.GetString("outerLoopSrcCombo.Items2"),
            resources.GetString("outerLoopSrcCombo.Items3"),
            resources.GetString("outerLoopSrcCombo.Items4"),
            resources.GetString("outerLoopSrcCombo.Items5")});
            this.outerLoopSrcCombo.Name = "outerLoopSrcCombo";
            // 
            // tempEqLbl
            // 
            resources.ApplyResources(this.tempEqLbl, "tempEqLbl");
            this.tempEqLbl.Name = "tempEqLbl";
            // 
            // Link_TempControlLN2DnTemp_U
            // 
            resources.ApplyResources(this.Link_TempControlLN2DnTemp_U, "Link_TempControlLN2DnTemp_U");
            this.Link_TempControlLN2DnTemp_U.Name = "Link_TempControlLN2DnTemp_U";
            // 
            // Link_ControlUserTempLimit_U
            // 
            resources.ApplyResources(this.Link_ControlUserTempLimit_U, "Link_ControlUserTempLimit_U");
            this.Link_ControlUserTempLimit_U.Name = "Link_ControlUserTempLimit_U";
            // 
            // Link_TempControlLN2UpTemp_U
            // 
            resources.ApplyResources(this.Link_TempControlLN2UpTemp_U, "Link_TempControlLN2UpTemp_U");
            this.Link_TempControlLN2UpTemp_U.Name = "Link_TempControlLN2UpTemp_U";
            // 
            // Link_ControlUserTempLimit_E
            // 
            resources.ApplyResources(this.Link_ControlUserTempLimit_E, "Link_ControlUserTempLimit_E");
            this.Link_ControlUserTempLimit_E.Name = "Link_ControlUserTempLimit_E";
            // 
            // tempEqBox
            // 
            resources.ApplyResources(this.tempEqBox, "tempEqBox");
            this.tempEqBox.Name = "tempEqBox";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // Link_TempControlLN2DnTemp_E
            // 
            resources.ApplyResources(this.Link_TempControlLN2DnTemp_E, "Link_TempControlLN2DnTemp_E");
            this.Link_TempControlLN2DnTemp_E.Name = "Link_TempControlLN2DnTemp_E";
            // 
            // Link_TempControlLN2UpTemp_E
            // 
            resources.ApplyResources(this.Link_TempControlLN2UpTemp_E, "Link_TempControlLN2UpTemp_E");
            this.Link_TempControlLN2UpTemp_E.Name = "Link_TempControlLN2UpTemp_E";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // optionsBorderBox1
            // 
            resources.ApplyResources(this.optionsBorderBox1, "optionsBorderBox1");
            this.optionsBorderBox1.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox1.Name = "optionsBorderBox1";
            this.optionsBorderBox1.TabStop = false;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // AresMainOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.aresOptionsPanel1);
            this.Name = "AresMainOptions";
            this.aresOptionsPanel1.ResumeLayout(false);
            this.aresOptionsPanel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

namespace CalroVex.Mercury.TmaUI.Options
{
    partial class TMACteStandardOptions
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TMACteStandardOptions));
            this.mainPanel = new MainStandardsPanelCte();
            this.fillPanel = new System.Windows.Forms.Panel();
            this.flowLayoutPanel7 = new System.Windows.Forms.FlowLayoutPanel();
            this.addRowButton = new System.Windows.Forms.Button();
            this.removeButton = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.defaultAnalysisCombo = new System.Windows.Forms.ComboBox();
            this.flowLayoutPanel6 = new System.Windows.Forms.FlowLayoutPanel();
            this.x2TextBox = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.x1TextBox = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.cpGrid = new CteTableGrid();
            this.flowLayoutPanel8 = new System.Windows.Forms.FlowLayoutPanel();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.topPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.tempLoBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.addStdBtn = new System.Windows.Forms.Button();
            this.removeStdBtn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cpStdCombo = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.tempHighBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.optionsBorderBox2 = new CalroVex.Utils.OptionsBorderBox();
            this.loadFileDlg = new System.Windows.Forms.OpenFileDialog();
            this.mainPanel.SuspendLayout();
            this.fillPanel.SuspendLayout();
            this.flowLayoutPanel7.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel6.SuspendLayout();
            this.flowLayoutPanel5.SuspendLayout();
            this.flowLayoutPanel8.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.fillPanel);
            this.mainPanel.Controls.Add(this.topPanel);
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.TriosMercuryTMA = null;
            // 
            // fillPanel
            // 
            resources.ApplyResources(this.fillPanel, "fillPanel");
            this.fillPanel.Controls.Add(this.flowLayoutPanel7);
            this.fillPanel.Controls.Add(this.tableLayoutPanel2);
            this.fillPanel.Controls.Add(this.cpGrid);
            this.fillPanel.Controls.Add(this.flowLayoutPanel8);
            this.fillPanel.Name = "fillPanel";
            // 
            // flowLayoutPanel7
            // 
            resources.ApplyResources(this.flowLayoutPanel7, "flowLayoutPanel7");
            this.flowLayoutPanel7.Controls.Add(this.addRowButton);
            this.flowLayoutPanel7.Controls.Add(this.removeButton);
            this.flowLayoutPanel7.Controls.Add(this.button1);
            this.flowLayoutPanel7.Name = "flowLayoutPanel7";
            // 
            // addRowButton
            // 
            resources.ApplyResources(this.addRowButton, "addRowButton");
            this.addRowButton.Name = "addRowButton";
            this.addRowButton.UseVisualStyleBackColor = true;
            this.addRowButton.Click += new System.EventHandler(this.addRowButton_Click);
            // 
            // removeButton
            // 
            resources.ApplyResources(this.removeButton, "removeButton");
            this.removeButton.Name = "removeButton";
            this.removeButton.UseVisualStyleBackColor = true;
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.Button1_Click);
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.defaultAnalysisCombo, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel6, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.label7, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel5, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.label9, 0, 2);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // defaultAnalysisCombo
            // 
            resources.ApplyResources(this.defaultAnalysisCombo, "defaultAnalysisCombo");
            this.defaultAnalysisCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.defaultAnalysisCombo.FormattingEnabled = true;
            this.defaultAnalysisCombo.Items.AddRange(new object[] {
            resources.GetString("defaultAnalysisCombo.Items"),
            resources.GetString("defaultAnalysisCombo.Items1")});
            this.defaultAnalysisCombo.Name = "defaultAnalysisCombo";
            this.defaultAnalysisCombo.SelectedIndexChanged += new System.EventHandler(this.defaultAnalysisCombo_SelectedIndexChanged);
            // 
            // flowLayoutPanel6
            // 
            resources.ApplyResources(this.flowLayoutPanel6, "flowLayoutPanel6");
            this.flowLayoutPanel6.Controls.Add(this.x2TextBox);
            this.flowLayoutPanel6.Controls.Add(this.label10);
            this.flowLayoutPanel6.Name = "flowLayoutPanel6";
            // 
            // x2TextBox
            // 
            resources.ApplyResources(this.x2TextBox, "x2TextBox");
            this.x2TextBox.Name = "x2TextBox";
            this.x2TextBox.Leave += new System.EventHandler(this.OnLeaveX2);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // flowLayoutPanel5
            // 
            resources.ApplyResources(this.flowLayoutPanel5, "flowLayoutPanel5");
            this.flowLayoutPanel5.Controls.Add(this.x1TextBox);
            this.flowLayoutPanel5.Controls.Add(this.label8);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            // 
            // x1TextBox
            // 
            resources.ApplyResources(this.x1TextBox, "x1TextBox");
            this.x1TextBox.Name = "x1TextBox";
            this.x1TextBox.Leave += new System.EventHandler(this.OnLeaveX1);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // cpGrid
            // 
            this.cpGrid.AllowEdit = true;
            resources.ApplyResources(this.cpGrid, "cpGrid");
            this.cpGrid.Name = "cpGrid";
            this.cpGrid.Standard = null;
            // 
            // flowLayoutPanel8
            // 
            resources.ApplyResources(this.flowLayoutPanel8, "flowLayoutPanel8");
            this.flowLayoutPanel8.Controls.Add(this.button2);
            this.flowLayoutPanel8.Controls.Add(this.button3);
            this.flowLayoutPanel8.Name = "flowLayoutPanel8";
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.Button2_Click);
            // 
            // button3
            // 
            resources.ApplyResources(this.button3, "button3");
            this.button3.Name = "button3";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.Button3_Click);
            // 
            // topPanel
            // 
            this.topPanel.Controls.Add(this.tableLayoutPanel1);
            this.topPanel.Controls.Add(this.flowLayoutPanel4);
            this.topPanel.Controls.Add(this.optionsBorderBox2);
            resources.ApplyResources(this.topPanel, "topPanel");
            this.topPanel.Name = "topPanel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel3, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.cpStdCombo, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 1, 4);
            this.tableLayoutPanel1.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.AddColumns;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.tempLoBox);
            this.flowLayoutPanel1.Controls.Add(this.label5);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // tempLoBox
            // 
            resources.ApplyResources(this.tempLoBox, "tempLoBox");
            this.tempLoBox.Name = "tempLoBox";
            this.tempLoBox.Leave += new System.EventHandler(this.OnLeaveLow);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // flowLayoutPanel3
            // 
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.tableLayoutPanel1.SetColumnSpan(this.flowLayoutPanel3, 2);
            this.flowLayoutPanel3.Controls.Add(this.addStdBtn);
            this.flowLayoutPanel3.Controls.Add(this.removeStdBtn);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            // 
            // addStdBtn
            // 
            resources.ApplyResources(this.addStdBtn, "addStdBtn");
            this.addStdBtn.Name = "addStdBtn";
            this.addStdBtn.UseVisualStyleBackColor = true;
            this.addStdBtn.Click += new System.EventHandler(this.OnAddStandard);
            // 
            // removeStdBtn
            // 
            resources.ApplyResources(this.removeStdBtn, "removeStdBtn");
            this.removeStdBtn.Name = "removeStdBtn";
            this.removeStdBtn.UseVisualStyleBackColor = true;
            this.removeStdBtn.Click += new System.EventHandler(this.OnRemoveStandard);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cpStdCombo
            // 
            resources.ApplyResources(this.cpStdCombo, "cpStdCombo");
            this.cpStdCombo.FormattingEnabled = true;
            this.cpStdCombo.Items.AddRange(new object[] {
            resources.GetString("cpStdCombo.Items"),
            resources.GetString("cpStdCombo.Items1")});
            this.cpStdCombo.Name = "cpStdCombo";
            this.cpStdCombo.SelectedIndexChanged += new System.EventHandler(this.OnStandardChange);
            this.cpStdCombo.Leave += new System.EventHandler(this.onLeave);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.tempHighBox);
            this.flowLayoutPanel2.Controls.Add(this.label6);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // tempHighBox
            // 
            resources.ApplyResources(this.tempHighBox, "tempHighBox");
            this.tempHighBox.Name = "tempHighBox";
            this.tempHighBox.Leave += new System.EventHandler(this.OnLeaveHigh);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // flowLayoutPanel4
            // 
            resources.ApplyResources(this.flowLayoutPanel4, "flowLayoutPanel4");
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            // 
            // optionsBorderBox2
            // 
            resources.ApplyResources(this.optionsBorderBox2, "optionsBorderBox2");
            this.optionsBorderBox2.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox2.Name = "optionsBorderBox2";
            this.optionsBorderBox2.TabStop = false;
            // 
            // loadFileDlg
            // 
            this.loadFileDlg.AddExtension = false;
            this.loadFileDlg.FileName = "HeatCapFile";
            resources.ApplyResources(this.loadFileDlg, "loadFileDlg");
            this.loadFileDlg.RestoreDirectory = true;
            this.loadFileDlg.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialog1_FileOk);
            // 
            // TMACteStandardOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.mainPanel);
            this.Name = "TMACteStandardOptions";
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.fillPanel.ResumeLayout(false);
            this.fillPanel.PerformLayout();
            this.flowLayoutPanel7.ResumeLayout(false);
            this.flowLayoutPanel7.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.flowLayoutPanel6.ResumeLayout(false);
            this.flowLayoutPanel6.PerformLayout();
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel5.PerformLayout();
            this.flowLayoutPanel8.ResumeLayout(false);
            this.flowLayoutPanel8.PerformLayout();
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private CalroVex.Utils.OptionsBorderBox optionsBorderBox2;
        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.Panel fillPanel;
        private MainStandardsPanelCte mainPanel;
        private System.Windows.Forms.Button addStdBtn;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cpStdCombo;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tempLoBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tempHighBox;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button removeStdBtn;
        private CteTableGrid cpGrid;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ComboBox defaultAnalysisCombo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel6;
        private System.Windows.Forms.TextBox x2TextBox;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel5;
        private System.Windows.Forms.TextBox x1TextBox;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel7;
        private System.Windows.Forms.Button addRowButton;
        private System.Windows.Forms.Button removeButton;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.OpenFileDialog loadFileDlg;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel8;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button3;
    }
}

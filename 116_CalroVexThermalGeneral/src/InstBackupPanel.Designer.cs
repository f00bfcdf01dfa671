using System.Windows.Forms;

namespace CalroVex.ThermalGeneral
{
    partial class InstBackupPanel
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstBackupPanel));
            this.btnBrowseBackupFolder = new System.Windows.Forms.Button();
            this.btnBackupNow = new System.Windows.Forms.Button();
            this.btnViewHistory = new System.Windows.Forms.Button();
            this.btnRestore = new System.Windows.Forms.Button();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.oneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.twoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.chkBackupInstrument = new System.Windows.Forms.CheckBox();
            this.chkNoBackupOnThisComputer = new System.Windows.Forms.CheckBox();
            this.txtBackupFolder = new System.Windows.Forms.TextBox();
            this.cmbBackupTime = new System.Windows.Forms.ComboBox();
            this.cmbBackupFrequency = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.contextMenuStrip1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnBrowseBackupFolder
            // 
            resources.ApplyResources(this.btnBrowseBackupFolder, "btnBrowseBackupFolder");
            this.btnBrowseBackupFolder.Name = "btnBrowseBackupFolder";
            this.btnBrowseBackupFolder.UseVisualStyleBackColor = true;
            this.btnBrowseBackupFolder.Click += new System.EventHandler(this.BtnBrowseBackupFolderClick);
            // 
            // btnBackupNow
            // 
            resources.ApplyResources(this.btnBackupNow, "btnBackupNow");
            this.btnBackupNow.Name = "btnBackupNow";
            this.btnBackupNow.UseVisualStyleBackColor = true;
            this.btnBackupNow.Click += new System.EventHandler(this.BtnBackupNowClick);
            // 
            // btnViewHistory
            // 
            resources.ApplyResources(this.btnViewHistory, "btnViewHistory");
            this.btnViewHistory.Name = "btnViewHistory";
            this.btnViewHistory.UseVisualStyleBackColor = true;
            this.btnViewHistory.Click += new System.EventHandler(this.BtnViewLogClick);
            // 
            // btnRestore
            // 
            resources.ApplyResources(this.btnRestore, "btnRestore");
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.UseVisualStyleBackColor = true;
            this.btnRestore.Click += new System.EventHandler(this.BtnRestoreClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.oneToolStripMenuItem,
            this.twoToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // oneToolStripMenuItem
            // 
            this.oneToolStripMenuItem.Checked = true;
            this.oneToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.oneToolStripMenuItem.Name = "oneToolStripMenuItem";
            resources.ApplyResources(this.oneToolStripMenuItem, "oneToolStripMenuItem");
            // 
            // twoToolStripMenuItem
            // 
            this.twoToolStripMenuItem.Name = "twoToolStripMenuItem";
            resources.ApplyResources(this.twoToolStripMenuItem, "twoToolStripMenuItem");
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // chkBackupInstrument
            // 
            resources.ApplyResources(this.chkBackupInstrument, "chkBackupInstrument");
            this.chkBackupInstrument.Checked = true;
            this.chkBackupInstrument.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBackupInstrument.Name = "chkBackupInstrument";
            this.chkBackupInstrument.UseVisualStyleBackColor = true;
            this.chkBackupInstrument.CheckedChanged += new System.EventHandler(this.ChkBackupInstrumentCheckedChanged);
            // 
            // chkNoBackupOnThisComputer
            // 
            resources.ApplyResources(this.chkNoBackupOnThisComputer, "chkNoBackupOnThisComputer");
            this.tableLayoutPanel1.SetColumnSpan(this.chkNoBackupOnThisComputer, 3);
            this.chkNoBackupOnThisComputer.Name = "chkNoBackupOnThisComputer";
            this.chkNoBackupOnThisComputer.Text = global::CalroVex.ThermalResources.Properties.Resources.Prohibit_Backups;
            this.chkNoBackupOnThisComputer.UseVisualStyleBackColor = true;
            this.chkNoBackupOnThisComputer.CheckedChanged += new System.EventHandler(this.ChkNoBackupOnThisComputerCheckedChanged);
            // 
            // txtBackupFolder
            // 
            resources.ApplyResources(this.txtBackupFolder, "txtBackupFolder");
            this.tableLayoutPanel1.SetColumnSpan(this.txtBackupFolder, 3);
            this.txtBackupFolder.Name = "txtBackupFolder";
            this.txtBackupFolder.ReadOnly = true;
            // 
            // cmbBackupTime
            // 
            this.cmbBackupTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBackupTime.FormattingEnabled = true;
            this.cmbBackupTime.Items.AddRange(new object[] {
            resources.GetString("cmbBackupTime.Items"),
            resources.GetString("cmbBackupTime.Items1"),
            resources.GetString("cmbBackupTime.Items2"),
            resources.GetString("cmbBackupTime.Items3"),
            resources.GetString("cmbBackupTime.Items4"),
            resources.GetString("cmbBackupTime.Items5"),
            resources.GetString("cmbBackupTime.Items6"),
            resources.GetString("cmbBackupTime.Items7"),
            resources.GetString("cmbBackupTime.Items8"),
            resources.GetString("cmbBackupTime.Items9"),
            resources.GetString("cmbBackupTime.Items10"),
            resources.GetString("cmbBackupTime.Items11"),
            resources.GetString("cmbBackupTime.Items12"),
            resources.GetString("cmbBackupTime.Items13"),
            resources.GetString("cmbBackupTime.Items14"),
            resources.GetString("cmbBackupTime.Items15"),
            resources.GetString("cmbBackupTime.Items16"),
            resources.GetString("cmbBackupTime.Items17"),
            resources.GetString("cmbBackupTime.Items18"),
            resources.GetString("cmbBackupTime.Items19"),
            resources.GetString("cmbBackupTime.Items20"),
            resources.GetString("cmbBackupTime.Items21"),
            resources.GetString("cmbBackupTime.Items22"),
            resources.GetString("cmbBackupTime.Items23")});
            resources.ApplyResources(this.cmbBackupTime, "cmbBackupTime");
            this.cmbBackupTime.Name = "cmbBackupTime";
            this.cmbBackupTime.SelectedIndexChanged += new System.EventHandler(this.CmbBackupTimeSelectedIndexChanged);
            // 
            // cmbBackupFrequency
            // 
            this.cmbBackupFrequency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBackupFrequency.FormattingEnabled = true;
            this.cmbBackupFrequency.Items.AddRange(new object[] {
            resources.GetString("cmbBackupFrequency.Items"),
            resources.GetString("cmbBackupFrequency.Items1"),
            resources.GetString("cmbBackupFrequency.Items2"),
            resources.GetString("cmbBackupFrequency.Items3"),
            resources.GetString("cmbBackupFrequency.Items4"),
            resources.GetString("cmbBackupFrequency.Items5"),
            resources.GetString("cmbBackupFrequency.Items6"),
            resources.GetString("cmbBackupFrequency.Items7")});
            resources.ApplyResources(this.cmbBackupFrequency, "cmbBackupFrequency");
            this.cmbBackupFrequency.Name = "cmbBackupFrequency";
            this.cmbBackupFrequency.SelectedIndexChanged += new System.EventHandler(this.CmbBackupFrequencySelectedIndexChanged);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.btnRestore, 4, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnViewHistory, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this.chkNoBackupOnThisComputer, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnBrowseBackupFolder, 4, 1);
            this.tableLayoutPanel1.Controls.Add(this.label8, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnBackupNow, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.cmbBackupTime, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.label7, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.cmbBackupFrequency, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.chkBackupInstrument, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtBackupFolder, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // InstBackupPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "InstBackupPanel";
            this.contextMenuStrip1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Button btnBrowseBackupFolder;
        private Button btnBackupNow;
        private Button btnViewHistory;
        private Button btnRestore;
        private Label label7;
        private Label label8;
        private CheckBox chkBackupInstrument;
        private CheckBox chkNoBackupOnThisComputer;
        private TextBox txtBackupFolder;
        private ComboBox cmbBackupTime;
        private ComboBox cmbBackupFrequency;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem oneToolStripMenuItem;
        private ToolStripMenuItem twoToolStripMenuItem;
        private TableLayoutPanel tableLayoutPanel1;
    }
}

namespace CalroVex.Mercury.SAUI.Options
{
    partial class HumidityCalOptions
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HumidityCalOptions));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.topPanel = new System.Windows.Forms.Panel();
            this.optionsBorderBox2 = new CalroVex.Utils.OptionsBorderBox();
            this.fillPanel = new System.Windows.Forms.Panel();
            this.restoreBtn = new System.Windows.Forms.Button();
            this.addRow = new System.Windows.Forms.Button();
            this.standardsGrid = new System.Windows.Forms.DataGridView();
            this.nameID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tmBox = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.resetBtn = new System.Windows.Forms.DataGridViewButtonColumn();
            this.mainPanel = new CalroVex.Mercury.SAUI.Options.MainStandardsPanel();
            this.topPanel.SuspendLayout();
            this.fillPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.standardsGrid)).BeginInit();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // topPanel
            // 
            this.topPanel.Controls.Add(this.optionsBorderBox2);
            resources.ApplyResources(this.topPanel, "topPanel");
            this.topPanel.Name = "topPanel";
            // 
            // optionsBorderBox2
            // 
            resources.ApplyResources(this.optionsBorderBox2, "optionsBorderBox2");
            this.optionsBorderBox2.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox2.Name = "optionsBorderBox2";
            this.optionsBorderBox2.TabStop = false;
            this.optionsBorderBox2.Load += new System.EventHandler(this.optionsBorderBox2_Load);
            // 
            // fillPanel
            // 
            this.fillPanel.Controls.Add(this.restoreBtn);
            this.fillPanel.Controls.Add(this.addRow);
            this.fillPanel.Controls.Add(this.standardsGrid);
            resources.ApplyResources(this.fillPanel, "fillPanel");
            this.fillPanel.Name = "fillPanel";
            // 
            // restoreBtn
            // 
            resources.ApplyResources(this.restoreBtn, "restoreBtn");
            this.restoreBtn.Name = "restoreBtn";
            this.restoreBtn.UseVisualStyleBackColor = true;
            this.restoreBtn.Click += new System.EventHandler(this.onRestoreAll);
            // 
            // addRow
            // 
            resources.ApplyResources(this.addRow, "addRow");
            this.addRow.Name = "addRow";
            this.addRow.UseVisualStyleBackColor = true;
            this.addRow.Click += new System.EventHandler(this.OnAddStandard);
            // 
            // standardsGrid
            // 
            this.standardsGrid.AllowUserToAddRows = false;
            this.standardsGrid.AllowUserToOrderColumns = true;
            this.standardsGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.standardsGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.standardsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.standardsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.nameID,
            this.tmBox,
            this.resetBtn});
            resources.ApplyResources(this.standardsGrid, "standardsGrid");
            this.standardsGrid.Name = "standardsGrid";
            this.standardsGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.onCellBeginEdit);
            this.standardsGrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnCellContentClick);
            this.standardsGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnCellEndEdit);
            this.standardsGrid.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.onCellPaint);
            // 
            // nameID
            // 
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.nameID.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.nameID, "nameID");
            this.nameID.Name = "nameID";
            this.nameID.ReadOnly = true;
            this.nameID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // tmBox
            // 
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.Format = "N2";
            dataGridViewCellStyle2.NullValue = "25.0";
            this.tmBox.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.tmBox, "tmBox");
            this.tmBox.Name = "tmBox";
            this.tmBox.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // resetBtn
            // 
            resources.ApplyResources(this.resetBtn, "resetBtn");
            this.resetBtn.Name = "resetBtn";
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.fillPanel);
            this.mainPanel.Controls.Add(this.topPanel);
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Instrument = null;
            this.mainPanel.Name = "mainPanel";
            // 
            // HumidityCalOptions
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.mainPanel);
            this.Name = "HumidityCalOptions";
            this.Click += new System.EventHandler(this.OnAddStandard);
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.fillPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.standardsGrid)).EndInit();
            this.mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private CalroVex.Utils.OptionsBorderBox optionsBorderBox2;
        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.Panel fillPanel;
        private System.Windows.Forms.DataGridView standardsGrid;
        private MainStandardsPanel mainPanel;
    }
}

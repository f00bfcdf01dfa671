namespace CalroVex.ElsaFen.NGTGA.Options
{
	partial class OptionTGAStandards
	{
		private CalroVex.Utils.OptionsBorderBox optionsBorderBox2;
		private System.Windows.Forms.Panel topPanel;
		private System.Windows.Forms.Panel fillPanel;
		private System.Windows.Forms.DataGridView standardsGrid;
		private MainStandardsPanel mainPanel;
		private System.Windows.Forms.Button addRow;
		private System.Windows.Forms.Button restoreBtn;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.DataGridViewTextBoxColumn nameID;
		private System.Windows.Forms.DataGridViewTextBoxColumn tmBox;
		private System.Windows.Forms.DataGridViewButtonColumn resetBtn;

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
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionTGAStandards));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			this.topPanel = new System.Windows.Forms.Panel();
			this.optionsBorderBox2 = new CalroVex.Utils.OptionsBorderBox();
			this.fillPanel = new System.Windows.Forms.Panel();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.addRow = new System.Windows.Forms.Button();
			this.restoreBtn = new System.Windows.Forms.Button();
			this.standardsGrid = new System.Windows.Forms.DataGridView();
			this.mainPanel = new MainStandardsPanel();
			this.nameID = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.tmBox = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.resetBtn = new System.Windows.Forms.DataGridViewButtonColumn();
			this.topPanel.SuspendLayout();
			this.fillPanel.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.standardsGrid)).BeginInit();
			this.mainPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// topPanel
			// 
			resources.ApplyResources(this.topPanel, "topPanel");
			this.topPanel.Controls.Add(this.optionsBorderBox2);
			this.topPanel.Name = "topPanel";
			// 
			// optionsBorderBox2
			// 
			resources.ApplyResources(this.optionsBorderBox2, "optionsBorderBox2");
			this.optionsBorderBox2.BackColor = System.Drawing.SystemColors.Window;
			this.optionsBorderBox2.Name = "optionsBorderBox2";
			this.optionsBorderBox2.TabStop = false;
			// 
			// fillPanel
			// 
			resources.ApplyResources(this.fillPanel, "fillPanel");
			this.fillPanel.Controls.Add(this.flowLayoutPanel1);
			this.fillPanel.Controls.Add(this.standardsGrid);
			this.fillPanel.Name = "fillPanel";
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.addRow);
			this.flowLayoutPanel1.Controls.Add(this.restoreBtn);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// addRow
			// 
			resources.ApplyResources(this.addRow, "addRow");
			this.addRow.Name = "addRow";
			this.addRow.UseVisualStyleBackColor = true;
			this.addRow.Click += new System.EventHandler(this.onAddStandard);
			// 
			// restoreBtn
			// 
			resources.ApplyResources(this.restoreBtn, "restoreBtn");
			this.restoreBtn.Name = "restoreBtn";
			this.restoreBtn.UseVisualStyleBackColor = true;
			this.restoreBtn.Click += new System.EventHandler(this.onRestoreAll);
			// 
			// standardsGrid
			// 
			this.standardsGrid.AllowUserToAddRows = false;
			this.standardsGrid.AllowUserToResizeRows = false;
			this.standardsGrid.BackgroundColor = System.Drawing.SystemColors.Window;
			this.standardsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.standardsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
				this.nameID,
				this.tmBox,
				this.resetBtn});
			resources.ApplyResources(this.standardsGrid, "standardsGrid");
			this.standardsGrid.Name = "standardsGrid";
			this.standardsGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.onCellBeginEdit);
			this.standardsGrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.onCellContentClick);
			this.standardsGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.onCellEndEdit);
			this.standardsGrid.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.onCellPaint);
			// 
			// mainPanel
			// 
			this.mainPanel.Controls.Add(this.fillPanel);
			this.mainPanel.Controls.Add(this.topPanel);
			resources.ApplyResources(this.mainPanel, "mainPanel");
			this.mainPanel.Name = "mainPanel";
			this.mainPanel.TGA = null;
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
			// OptionTGAStandards
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.mainPanel);
			this.Name = "OptionTGAStandards";
			this.topPanel.ResumeLayout(false);
			this.topPanel.PerformLayout();
			this.fillPanel.ResumeLayout(false);
			this.fillPanel.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.standardsGrid)).EndInit();
			this.mainPanel.ResumeLayout(false);
			this.mainPanel.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}

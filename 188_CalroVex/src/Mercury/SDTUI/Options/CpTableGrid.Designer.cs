namespace CalroVex.Mercury.SDTUI.Options
{
    partial class CpTableGrid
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CpTableGrid));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.standardsGrid = new System.Windows.Forms.DataGridView();
            this.tmBox = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.hfBox = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.standardsGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // standardsGrid
            // 
            this.standardsGrid.AllowUserToAddRows = false;
            this.standardsGrid.AllowUserToDeleteRows = false;
            this.standardsGrid.AllowUserToResizeRows = false;
            this.standardsGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.standardsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.standardsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.tmBox,
            this.hfBox});
            resources.ApplyResources(this.standardsGrid, "standardsGrid");
            this.standardsGrid.Name = "standardsGrid";
            this.standardsGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.onCellEndEdit);
            this.standardsGrid.UserAddedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.onRowAdd);
            this.standardsGrid.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.onRowDelete);
            // 
            // tmBox
            // 
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.Format = "N2";
            dataGridViewCellStyle1.NullValue = "25.0";
            this.tmBox.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.tmBox, "tmBox");
            this.tmBox.Name = "tmBox";
            // 
            // hfBox
            // 
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.Format = "N2";
            dataGridViewCellStyle2.NullValue = "25";
            this.hfBox.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.hfBox, "hfBox");
            this.hfBox.Name = "hfBox";
            this.hfBox.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // CpTableGrid
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.standardsGrid);
            this.Name = "CpTableGrid";
            ((System.ComponentModel.ISupportInitialize)(this.standardsGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView standardsGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn tmBox;
        private System.Windows.Forms.DataGridViewTextBoxColumn hfBox;
    }
}

namespace CalroVex.CommonComponents.TriosScripting.DebugUI
{
    partial class LocalListView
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
            this.localsListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // localsListView
            // 
            this.localsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.localsListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.localsListView.Location = new System.Drawing.Point(0, 0);
            this.localsListView.Name = "localsListView";
            this.localsListView.Size = new System.Drawing.Size(368, 235);
            this.localsListView.TabIndex = 2;
            this.localsListView.UseCompatibleStateImageBehavior = false;
            this.localsListView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Variable";
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 160;
            // 
            // LocalListView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.localsListView);
            this.Name = "LocalListView";
            this.Size = new System.Drawing.Size(368, 235);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListView localsListView;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
    }
}

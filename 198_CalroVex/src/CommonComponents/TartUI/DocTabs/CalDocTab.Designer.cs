namespace CalroVex.CommonComponents.TartUI.DocTabs
{
    partial class CalDocTab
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
                System.Diagnostics.Trace.WriteLine( "Dispose: " + this );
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalDocTab));
            this.contentPanel = new System.Windows.Forms.Panel();
            this.triosHeaderControl1 = new CalroVex.InstrumentGeneralUI.TriosHeaderControl();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.BackColor = System.Drawing.SystemColors.Control;
            this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentPanel.Location = new System.Drawing.Point(0, 63);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(447, 298);
            this.contentPanel.TabIndex = 0;
            // 
            // triosHeaderControl1
            // 
            this.triosHeaderControl1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("triosHeaderControl1.BackgroundImage")));
            this.triosHeaderControl1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.triosHeaderControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.triosHeaderControl1.HeaderImage = ((System.Drawing.Image)(resources.GetObject("triosHeaderControl1.HeaderImage")));
            this.triosHeaderControl1.HeaderText = "Service";
            this.triosHeaderControl1.Location = new System.Drawing.Point(0, 0);
            this.triosHeaderControl1.Margin = new System.Windows.Forms.Padding(0);
            this.triosHeaderControl1.Name = "triosHeaderControl1";
            this.triosHeaderControl1.Size = new System.Drawing.Size(447, 63);
            this.triosHeaderControl1.TabIndex = 3;
            // 
            // CalDocTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScrollMinSize = new System.Drawing.Size(200, 200);
            this.ContentSize = new System.Drawing.Size(200, 200);
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.triosHeaderControl1);
            this.Name = "CalDocTab";
            this.Size = new System.Drawing.Size(447, 361);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel contentPanel;
        private CalroVex.InstrumentGeneralUI.TriosHeaderControl triosHeaderControl1;
    }
}

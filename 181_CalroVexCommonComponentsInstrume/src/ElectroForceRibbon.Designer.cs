namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    partial class ElectroforceRibbon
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

        private void InitializeComponent()
        {
            this.ribbonElectroForce = new Divelements.SandRibbon.Ribbon();
            this.ribbonTabHome = new Divelements.SandRibbon.RibbonTab();
            this.ribbonElectroForce.SuspendLayout();
            this.SuspendLayout();
            // 
            // ribbonElectroForce
            // 
            this.ribbonElectroForce.ApplicationToolTip = new Divelements.SandRibbon.SuperToolTip("File", "Click here to see everything you can do with your document.", (System.Drawing.Image)null, true);
            this.ribbonElectroForce.ChunkAreaSize = 90;
            this.ribbonElectroForce.Controls.Add(this.ribbonTabHome);
            this.ribbonElectroForce.Location = new System.Drawing.Point(0, 0);
            this.ribbonElectroForce.Name = "ribbonElectroForce";
            this.ribbonElectroForce.Size = new System.Drawing.Size(617, 146);
            this.ribbonElectroForce.TabIndex = 1;
            this.ribbonElectroForce.ToolBar = null;
            // 
            // ribbonTabHome
            // 
            this.ribbonTabHome.Location = new System.Drawing.Point(1, 53);
            this.ribbonTabHome.Name = "ribbonTabHome";
            this.ribbonTabHome.Size = new System.Drawing.Size(615, 90);
            this.ribbonTabHome.TabIndex = 10;
            this.ribbonTabHome.Tag = "HomeTab";
            this.ribbonTabHome.Text = "&Home";
            // 
            // ElectroforceRibbon
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(617, 262);
            this.Controls.Add(this.ribbonElectroForce);
            this.Name = "ElectroforceRibbon";
            this.Text = "ElectroforceRibbon";
            this.ribbonElectroForce.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public Divelements.SandRibbon.Ribbon ribbonElectroForce;
        private Divelements.SandRibbon.RibbonTab ribbonTabHome;
    }
}

namespace CalroVex.Misc.CustomControls
{
    partial class DepthText
    {
        private System.ComponentModel.IContainer components = null;

        private Infragistics.Win.Misc.UltraLabel ultraLabel;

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
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DepthText));
            this.ultraLabel = new Infragistics.Win.Misc.UltraLabel();
            this.SuspendLayout();
            // 
            // ultraLabel
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BackColor2 = System.Drawing.SystemColors.ScrollBar;
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.GlassTop50;
            appearance1.ForeColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(appearance1, "appearance1");
            this.ultraLabel.Appearance = appearance1;
            resources.ApplyResources(this.ultraLabel, "ultraLabel");
            this.ultraLabel.Name = "ultraLabel";
            this.ultraLabel.TextRenderingMode = Infragistics.Win.TextRenderingMode.GDI;
            this.ultraLabel.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaintBar);
            // 
            // DepthText
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraLabel);
            this.Name = "DepthText";
            this.ResumeLayout(false);
        }
    }
}

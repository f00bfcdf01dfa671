namespace CalroVex.AresLog.AresLogControls
{
    partial class TartPokeForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TartPokeForm));
            this.peekNPokePanel1 = new CalroVex.AresLog.AresLogControls.PeekNPokePanel();
            this.SuspendLayout();
            // 
            // peekNPokePanel1
            // 
            this.peekNPokePanel1.ActiveIndex = 0;
            this.peekNPokePanel1.ActiveOffset = 0;
            this.peekNPokePanel1.ActiveTD = CalroVex.AresLink.Toc09Def.TocDef.TD_AIO_CAL_DATA;
            this.peekNPokePanel1.AutoSize = true;
            this.peekNPokePanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.peekNPokePanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.peekNPokePanel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.peekNPokePanel1.Location = new System.Drawing.Point(0, 0);
            this.peekNPokePanel1.LogOn = false;
            this.peekNPokePanel1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.peekNPokePanel1.MonitorOn = false;
            this.peekNPokePanel1.Name = "peekNPokePanel1";
            this.peekNPokePanel1.Size = new System.Drawing.Size(420, 388);
            this.peekNPokePanel1.SuperTart = null;
            this.peekNPokePanel1.TabIndex = 0;
            // 
            // TartPokeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(420, 388);
            this.Controls.Add(this.peekNPokePanel1);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TartPokeForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Tart Database Viewer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.onFormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private PeekNPokePanel peekNPokePanel1;
    }
}

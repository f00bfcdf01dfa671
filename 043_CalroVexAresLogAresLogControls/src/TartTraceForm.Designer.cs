namespace CalroVex.AresLog.AresLogControls
{
    partial class TartTraceForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TartTraceForm));
            this.tartTracePanel1 = new CalroVex.AresLog.AresLogControls.TartTracePanel();
            this.SuspendLayout();
            // 
            // tartTracePanel1
            // 
            this.tartTracePanel1.AutoSize = true;
            this.tartTracePanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tartTracePanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tartTracePanel1.Location = new System.Drawing.Point(0, 0);
            this.tartTracePanel1.Name = "tartTracePanel1";
            this.tartTracePanel1.Size = new System.Drawing.Size(797, 491);
            this.tartTracePanel1.TabIndex = 0;
            // 
            // TartTraceForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(797, 491);
            this.Controls.Add(this.tartTracePanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TartTraceForm";
            this.Text = "Trace Message Viewer";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private TartTracePanel tartTracePanel1;
    }
}

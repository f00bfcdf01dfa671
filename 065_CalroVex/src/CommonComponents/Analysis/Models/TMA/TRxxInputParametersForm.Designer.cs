namespace CalroVex.CommonComponents.Analysis.Models.TMA
{
    partial class TRxxInputParametersForm
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.TextBox textBoxDeviationPercentage1;
        private System.Windows.Forms.TextBox textBoxDeviationPercentage2;
        private System.Windows.Forms.TextBox textBoxDeviationPercentage3;
        private System.Windows.Forms.CheckBox checkBoxDeviation1;
        private System.Windows.Forms.CheckBox checkBoxDeviation2;
        private System.Windows.Forms.CheckBox checkBoxDeviation3;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TRxxInputParametersForm));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.checkBoxDeviation1 = new System.Windows.Forms.CheckBox();
            this.textBoxDeviationPercentage1 = new System.Windows.Forms.TextBox();
            this.checkBoxDeviation2 = new System.Windows.Forms.CheckBox();
            this.textBoxDeviationPercentage2 = new System.Windows.Forms.TextBox();
            this.checkBoxDeviation3 = new System.Windows.Forms.CheckBox();
            this.textBoxDeviationPercentage3 = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.checkBoxDeviation1);
            this.flowLayoutPanel1.Controls.Add(this.textBoxDeviationPercentage1);
            this.flowLayoutPanel1.Controls.Add(this.checkBoxDeviation2);
            this.flowLayoutPanel1.Controls.Add(this.textBoxDeviationPercentage2);
            this.flowLayoutPanel1.Controls.Add(this.checkBoxDeviation3);
            this.flowLayoutPanel1.Controls.Add(this.textBoxDeviationPercentage3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // checkBoxDeviation1
            // 
            resources.ApplyResources(this.checkBoxDeviation1, "checkBoxDeviation1");
            this.checkBoxDeviation1.Name = "checkBoxDeviation1";
            this.checkBoxDeviation1.UseVisualStyleBackColor = true;
            this.checkBoxDeviation1.CheckedChanged += new System.EventHandler(this.checkBoxDeviation_CheckedChanged);
            // 
            // textBoxDeviationPercentage1
            // 
            resources.ApplyResources(this.textBoxDeviationPercentage1, "textBoxDeviationPercentage1");
            this.textBoxDeviationPercentage1.Name = "textBoxDeviationPercentage1";
            this.textBoxDeviationPercentage1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxDeviationPercentage1.Leave += new System.EventHandler(this.textBox_Leave);
            // 
            // checkBoxDeviation2
            // 
            resources.ApplyResources(this.checkBoxDeviation2, "checkBoxDeviation2");
            this.checkBoxDeviation2.Name = "checkBoxDeviation2";
            this.checkBoxDeviation2.UseVisualStyleBackColor = true;
            this.checkBoxDeviation2.CheckedChanged += new System.EventHandler(this.checkBoxDeviation_CheckedChanged);
            // 
            // textBoxDeviationPercentage2
            // 
            resources.ApplyResources(this.textBoxDeviationPercentage2, "textBoxDeviationPercentage2");
            this.textBoxDeviationPercentage2.Name = "textBoxDeviationPercentage2";
            this.textBoxDeviationPercentage2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxDeviationPercentage2.Leave += new System.EventHandler(this.textBox_Leave);
            // 
            // checkBoxDeviation3
            // 
            resources.ApplyResources(this.checkBoxDeviation3, "checkBoxDeviation3");
            this.checkBoxDeviation3.Name = "checkBoxDeviation3";
            this.checkBoxDeviation3.UseVisualStyleBackColor = true;
            this.checkBoxDeviation3.CheckedChanged += new System.EventHandler(this.checkBoxDeviation_CheckedChanged);
            // 
            // textBoxDeviationPercentage3
            // 
            resources.ApplyResources(this.textBoxDeviationPercentage3, "textBoxDeviationPercentage3");
            this.textBoxDeviationPercentage3.Name = "textBoxDeviationPercentage3";
            this.textBoxDeviationPercentage3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxDeviationPercentage3.Leave += new System.EventHandler(this.textBox_Leave);
            // 
            // TRxxInputParametersForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "TRxxInputParametersForm";
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

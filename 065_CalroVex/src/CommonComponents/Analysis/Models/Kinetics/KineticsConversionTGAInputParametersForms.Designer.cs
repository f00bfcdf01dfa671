namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    partial class KineticsConversionTGAInputParametersForms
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KineticsConversionTGAInputParametersForms));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.ConversionTGALimitType = new System.Windows.Forms.ComboBox();
            this.panelTableExtent = new System.Windows.Forms.TableLayoutPanel();
            this.label4 = new System.Windows.Forms.Label();
            this.ReactionFinal = new System.Windows.Forms.TextBox();
            this.ReactionInitial = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.panelFull = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.panelTableExtent.SuspendLayout();
            this.panelFull.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.flowLayoutPanel1);
            this.groupBox1.Controls.Add(this.panelTableExtent);
            this.groupBox1.Controls.Add(this.panelFull);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.label3);
            this.flowLayoutPanel1.Controls.Add(this.ConversionTGALimitType);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // ConversionTGALimitType
            // 
            this.ConversionTGALimitType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ConversionTGALimitType.FormattingEnabled = true;
            resources.ApplyResources(this.ConversionTGALimitType, "ConversionTGALimitType");
            this.ConversionTGALimitType.Name = "ConversionTGALimitType";
            this.ConversionTGALimitType.SelectedIndexChanged += new System.EventHandler(this.onConvLimitChng);
            // 
            // panelTableExtent
            // 
            resources.ApplyResources(this.panelTableExtent, "panelTableExtent");
            this.panelTableExtent.Controls.Add(this.label4, 0, 1);
            this.panelTableExtent.Controls.Add(this.ReactionFinal, 1, 1);
            this.panelTableExtent.Controls.Add(this.ReactionInitial, 1, 0);
            this.panelTableExtent.Controls.Add(this.label7, 0, 0);
            this.panelTableExtent.Name = "panelTableExtent";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // ReactionFinal
            // 
            resources.ApplyResources(this.ReactionFinal, "ReactionFinal");
            this.ReactionFinal.Name = "ReactionFinal";
            // 
            // ReactionInitial
            // 
            resources.ApplyResources(this.ReactionInitial, "ReactionInitial");
            this.ReactionInitial.Name = "ReactionInitial";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // panelFull
            // 
            resources.ApplyResources(this.panelFull, "panelFull");
            this.panelFull.Controls.Add(this.label6);
            this.panelFull.Name = "panelFull";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // KineticsConversionTGAInputParametersForms
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.groupBox1);
            this.Name = "KineticsConversionTGAInputParametersForms";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.panelTableExtent.ResumeLayout(false);
            this.panelTableExtent.PerformLayout();
            this.panelFull.ResumeLayout(false);
            this.panelFull.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox ReactionInitial;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox ReactionFinal;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panelFull;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox ConversionTGALimitType;
        private System.Windows.Forms.TableLayoutPanel panelTableExtent;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    }
}

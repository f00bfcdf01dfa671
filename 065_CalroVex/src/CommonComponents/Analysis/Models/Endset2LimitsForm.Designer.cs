using System.Windows.Forms;

namespace CalroVex.CommonComponents.Analysis.Models
{
    partial class Endset2LimitsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Endset2LimitsForm));
            this.transitionTangentGroupBox = new System.Windows.Forms.GroupBox();
            this.transitionY2Label = new System.Windows.Forms.Label();
            this.transitionY1Label = new System.Windows.Forms.Label();
            this.transitionY2TextBox = new System.Windows.Forms.TextBox();
            this.transitionX2TextBox = new System.Windows.Forms.TextBox();
            this.transitionY1TextBox = new System.Windows.Forms.TextBox();
            this.transitionX2Label = new System.Windows.Forms.Label();
            this.transitionX1TextBox = new System.Windows.Forms.TextBox();
            this.transitionX1Label = new System.Windows.Forms.Label();
            this.onsetTangentGroupBox = new System.Windows.Forms.GroupBox();
            this.onsetY2Label = new System.Windows.Forms.Label();
            this.onsetY1Label = new System.Windows.Forms.Label();
            this.onsetY2TextBox = new System.Windows.Forms.TextBox();
            this.onsetX2TextBox = new System.Windows.Forms.TextBox();
            this.onsetY1TextBox = new System.Windows.Forms.TextBox();
            this.onsetX2Label = new System.Windows.Forms.Label();
            this.onsetX1TextBox = new System.Windows.Forms.TextBox();
            this.onsetX1Label = new System.Windows.Forms.Label();
            this.transitionTangentGroupBox.SuspendLayout();
            this.onsetTangentGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // transitionTangentGroupBox
            // 
            this.transitionTangentGroupBox.Controls.Add(this.transitionY2Label);
            this.transitionTangentGroupBox.Controls.Add(this.transitionY1Label);
            this.transitionTangentGroupBox.Controls.Add(this.transitionY2TextBox);
            this.transitionTangentGroupBox.Controls.Add(this.transitionX2TextBox);
            this.transitionTangentGroupBox.Controls.Add(this.transitionY1TextBox);
            this.transitionTangentGroupBox.Controls.Add(this.transitionX2Label);
            this.transitionTangentGroupBox.Controls.Add(this.transitionX1TextBox);
            this.transitionTangentGroupBox.Controls.Add(this.transitionX1Label);
            resources.ApplyResources(this.transitionTangentGroupBox, "transitionTangentGroupBox");
            this.transitionTangentGroupBox.Name = "transitionTangentGroupBox";
            this.transitionTangentGroupBox.TabStop = false;
            // 
            // transitionY2Label
            // 
            resources.ApplyResources(this.transitionY2Label, "transitionY2Label");
            this.transitionY2Label.Name = "transitionY2Label";
            // 
            // transitionY1Label
            // 
            resources.ApplyResources(this.transitionY1Label, "transitionY1Label");
            this.transitionY1Label.Name = "transitionY1Label";
            // 
            // transitionY2TextBox
            // 
            resources.ApplyResources(this.transitionY2TextBox, "transitionY2TextBox");
            this.transitionY2TextBox.Name = "transitionY2TextBox";
            // 
            // transitionX2TextBox
            // 
            resources.ApplyResources(this.transitionX2TextBox, "transitionX2TextBox");
            this.transitionX2TextBox.Name = "transitionX2TextBox";
            this.transitionX2TextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.transitionX2TextBox.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // transitionY1TextBox
            // 
            resources.ApplyResources(this.transitionY1TextBox, "transitionY1TextBox");
            this.transitionY1TextBox.Name = "transitionY1TextBox";
            // 
            // transitionX2Label
            // 
            resources.ApplyResources(this.transitionX2Label, "transitionX2Label");
            this.transitionX2Label.Name = "transitionX2Label";
            // 
            // transitionX1TextBox
            // 
            resources.ApplyResources(this.transitionX1TextBox, "transitionX1TextBox");
            this.transitionX1TextBox.Name = "transitionX1TextBox";
            this.transitionX1TextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.transitionX1TextBox.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // transitionX1Label
            // 
            resources.ApplyResources(this.transitionX1Label, "transitionX1Label");
            this.transitionX1Label.Name = "transitionX1Label";
            // 
            // onsetTangentGroupBox
            // 
            this.onsetTangentGroupBox.Controls.Add(this.onsetY2Label);
            this.onsetTangentGroupBox.Controls.Add(this.onsetY1Label);
            this.onsetTangentGroupBox.Controls.Add(this.onsetY2TextBox);
            this.onsetTangentGroupBox.Controls.Add(this.onsetX2TextBox);
            this.onsetTangentGroupBox.Controls.Add(this.onsetY1TextBox);
            this.onsetTangentGroupBox.Controls.Add(this.onsetX2Label);
            this.onsetTangentGroupBox.Controls.Add(this.onsetX1TextBox);
            this.onsetTangentGroupBox.Controls.Add(this.onsetX1Label);
            resources.ApplyResources(this.onsetTangentGroupBox, "onsetTangentGroupBox");
            this.onsetTangentGroupBox.Name = "onsetTangentGroupBox";
            this.onsetTangentGroupBox.TabStop = false;
            // 
            // onsetY2Label
            // 
            resources.ApplyResources(this.onsetY2Label, "onsetY2Label");
            this.onsetY2Label.Name = "onsetY2Label";
            // 
            // onsetY1Label
            // 
            resources.ApplyResources(this.onsetY1Label, "onsetY1Label");
            this.onsetY1Label.Name = "onsetY1Label";
            // 
            // onsetY2TextBox
            // 
            resources.ApplyResources(this.onsetY2TextBox, "onsetY2TextBox");
            this.onsetY2TextBox.Name = "onsetY2TextBox";
            // 
            // onsetX2TextBox
            // 
            resources.ApplyResources(this.onsetX2TextBox, "onsetX2TextBox");
            this.onsetX2TextBox.Name = "onsetX2TextBox";
            this.onsetX2TextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.onsetX2TextBox.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // onsetY1TextBox
            // 
            resources.ApplyResources(this.onsetY1TextBox, "onsetY1TextBox");
            this.onsetY1TextBox.Name = "onsetY1TextBox";
            // 
            // onsetX2Label
            // 
            resources.ApplyResources(this.onsetX2Label, "onsetX2Label");
            this.onsetX2Label.Name = "onsetX2Label";
            // 
            // onsetX1TextBox
            // 
            resources.ApplyResources(this.onsetX1TextBox, "onsetX1TextBox");
            this.onsetX1TextBox.Name = "onsetX1TextBox";
            this.onsetX1TextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.onsetX1TextBox.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // onsetX1Label
            // 
            resources.ApplyResources(this.onsetX1Label, "onsetX1Label");
            this.onsetX1Label.Name = "onsetX1Label";
            // 
            // Endset2LimitsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.transitionTangentGroupBox);
            this.Controls.Add(this.onsetTangentGroupBox);
            this.Name = "Endset2LimitsForm";
            this.transitionTangentGroupBox.ResumeLayout(false);
            this.transitionTangentGroupBox.PerformLayout();
            this.onsetTangentGroupBox.ResumeLayout(false);
            this.onsetTangentGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.GroupBox transitionTangentGroupBox;
        private System.Windows.Forms.Label transitionY2Label;
        private System.Windows.Forms.Label transitionY1Label;
        private System.Windows.Forms.TextBox transitionY2TextBox;
        private System.Windows.Forms.TextBox transitionX2TextBox;
        private System.Windows.Forms.TextBox transitionY1TextBox;
        private System.Windows.Forms.Label transitionX2Label;
        private System.Windows.Forms.TextBox transitionX1TextBox;
        private System.Windows.Forms.Label transitionX1Label;
        private System.Windows.Forms.GroupBox onsetTangentGroupBox;
        private System.Windows.Forms.Label onsetY2Label;
        private System.Windows.Forms.Label onsetY1Label;
        private System.Windows.Forms.TextBox onsetY2TextBox;
        private System.Windows.Forms.TextBox onsetX2TextBox;
        private System.Windows.Forms.TextBox onsetY1TextBox;
        private System.Windows.Forms.Label onsetX2Label;
        private System.Windows.Forms.TextBox onsetX1TextBox;
        private System.Windows.Forms.Label onsetX1Label;
        const int YSpacing = 14;
    }
}

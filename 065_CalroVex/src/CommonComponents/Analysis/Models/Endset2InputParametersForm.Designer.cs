namespace CalroVex.CommonComponents.Analysis.Models
{
    partial class Endset2InputParametersForm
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

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Endset2InputParametersForm));
            this.transitionTangentComboBox = new System.Windows.Forms.ComboBox();
            this.transitionTangentLabel = new System.Windows.Forms.Label();
            this.onsetTangentComboBox = new System.Windows.Forms.ComboBox();
            this.onsetTangentLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // transitionTangentComboBox
            // 
            resources.ApplyResources(this.transitionTangentComboBox, "transitionTangentComboBox");
            this.transitionTangentComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.transitionTangentComboBox.FormattingEnabled = true;
            this.transitionTangentComboBox.Items.AddRange(new object[] {
            resources.GetString("transitionTangentComboBox.Items"),
            resources.GetString("transitionTangentComboBox.Items1"),
            resources.GetString("transitionTangentComboBox.Items2")});
            this.transitionTangentComboBox.Name = "transitionTangentComboBox";
            this.transitionTangentComboBox.SelectedIndexChanged += new System.EventHandler(this.transitionTangentComboBox_SelectedIndexChanged);
            // 
            // transitionTangentLabel
            // 
            resources.ApplyResources(this.transitionTangentLabel, "transitionTangentLabel");
            this.transitionTangentLabel.Name = "transitionTangentLabel";
            // 
            // onsetTangentComboBox
            // 
            resources.ApplyResources(this.onsetTangentComboBox, "onsetTangentComboBox");
            this.onsetTangentComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.onsetTangentComboBox.FormattingEnabled = true;
            this.onsetTangentComboBox.Items.AddRange(new object[] {
            resources.GetString("onsetTangentComboBox.Items"),
            resources.GetString("onsetTangentComboBox.Items1")});
            this.onsetTangentComboBox.Name = "onsetTangentComboBox";
            this.onsetTangentComboBox.SelectedIndexChanged += new System.EventHandler(this.onsetTangentComboBox_SelectedIndexChanged);
            // 
            // onsetTangentLabel
            // 
            resources.ApplyResources(this.onsetTangentLabel, "onsetTangentLabel");
            this.onsetTangentLabel.Name = "onsetTangentLabel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.transitionTangentLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.transitionTangentComboBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.onsetTangentLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.onsetTangentComboBox, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // Endset2InputParametersForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "Endset2InputParametersForm";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox transitionTangentComboBox;
        private System.Windows.Forms.Label transitionTangentLabel;
        private System.Windows.Forms.ComboBox onsetTangentComboBox;
        private System.Windows.Forms.Label onsetTangentLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}

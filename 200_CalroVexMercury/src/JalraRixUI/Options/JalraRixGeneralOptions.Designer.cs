namespace CalroVex.Mercury.JalraRixUI.Options
{
    partial class JalraRixGeneralOptions
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button btnApply;
        private Utils.OptionsBorderBox optionsBorderBox1;
        private Utils.LifetimeProvidingElementHost elementHost1;
        private Utils.OptionsBorderBox optionsBorderBox2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.ComboBox cmbGas2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbGas1;
        private System.Windows.Forms.Label label6;
        private Utils.LifetimeProvidingElementHost elementHost2;
        private Utils.OptionsBorderBox optionsBorderBox3;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelGas3;
        private System.Windows.Forms.ComboBox cmbGas3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label intervalUnit;
        private System.Windows.Forms.TextBox intervalTextBox;
        private Utils.OptionsBorderBox optionsBorderBox4;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                _tgaInstrument.Cortex.PropertyChanged -= Cortex_PropertyChanged;
                RemoveEventHandler();
                if (standbyCondition != null && standbyCondition.ViewModel != null)
                {
                    standbyCondition.ViewModel.Dispose();
                }
                if (roomCondition != null && roomCondition.ViewModel != null)
                {
                    roomCondition.ViewModel.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JalraRixGeneralOptions));
            this.btnApply = new System.Windows.Forms.Button();
            this.optionsBorderBox2 = new Utils.OptionsBorderBox();
            this.optionsBorderBox1 = new Utils.OptionsBorderBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.labelGas3 = new System.Windows.Forms.Label();
            this.cmbGas3 = new System.Windows.Forms.ComboBox();
            this.cmbGas2 = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cmbGas1 = new System.Windows.Forms.ComboBox();
            this.optionsBorderBox3 = new Utils.OptionsBorderBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.elementHost2 = new Utils.LifetimeProvidingElementHost();
            this.elementHost1 = new Utils.LifetimeProvidingElementHost();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.intervalUnit = new System.Windows.Forms.Label();
            this.intervalTextBox = new System.Windows.Forms.TextBox();
            this.optionsBorderBox4 = new Utils.OptionsBorderBox();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = true;
            // 
            // optionsBorderBox2
            // 
            resources.ApplyResources(this.optionsBorderBox2, "optionsBorderBox2");
            this.optionsBorderBox2.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox2.Name = "optionsBorderBox2";
            this.optionsBorderBox2.TabStop = false;
            // 
            // optionsBorderBox1
            // 
            resources.ApplyResources(this.optionsBorderBox1, "optionsBorderBox1");
            this.optionsBorderBox1.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox1.Name = "optionsBorderBox1";
            this.optionsBorderBox1.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.labelGas3, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.cmbGas3, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.cmbGas2, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.label6, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.cmbGas1, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // labelGas3
            // 
            resources.ApplyResources(this.labelGas3, "labelGas3");
            this.labelGas3.Name = "labelGas3";
            // 
            // cmbGas3
            // 
            resources.ApplyResources(this.cmbGas3, "cmbGas3");
            this.cmbGas3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGas3.FormattingEnabled = true;
            this.cmbGas3.Name = "cmbGas3";
            // 
            // cmbGas2
            // 
            resources.ApplyResources(this.cmbGas2, "cmbGas2");
            this.cmbGas2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGas2.FormattingEnabled = true;
            this.cmbGas2.Name = "cmbGas2";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // cmbGas1
            // 
            resources.ApplyResources(this.cmbGas1, "cmbGas1");
            this.cmbGas1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGas1.DropDownWidth = 274;
            this.cmbGas1.FormattingEnabled = true;
            this.cmbGas1.Name = "cmbGas1";
            // 
            // optionsBorderBox3
            // 
            resources.ApplyResources(this.optionsBorderBox3, "optionsBorderBox3");
            this.optionsBorderBox3.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox3.Name = "optionsBorderBox3";
            this.optionsBorderBox3.TabStop = false;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.elementHost2);
            this.panel1.Controls.Add(this.elementHost1);
            this.panel1.Controls.Add(this.tableLayoutPanel3);
            this.panel1.Controls.Add(this.optionsBorderBox4);
            this.panel1.Controls.Add(this.optionsBorderBox1);
            this.panel1.Controls.Add(this.optionsBorderBox3);
            this.panel1.Controls.Add(this.tableLayoutPanel2);
            this.panel1.Controls.Add(this.optionsBorderBox2);
            this.panel1.Name = "panel1";
            // 
            // elementHost2
            // 
            resources.ApplyResources(this.elementHost2, "elementHost2");
            this.elementHost2.Name = "elementHost2";
            this.elementHost2.Child = null;
            // 
            // elementHost1
            // 
            resources.ApplyResources(this.elementHost1, "elementHost1");
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.intervalUnit, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.intervalTextBox, 1, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // intervalUnit
            // 
            resources.ApplyResources(this.intervalUnit, "intervalUnit");
            this.intervalUnit.Name = "intervalUnit";
            // 
            // intervalTextBox
            // 
            resources.ApplyResources(this.intervalTextBox, "intervalTextBox");
            this.intervalTextBox.Name = "intervalTextBox";
            // 
            // optionsBorderBox4
            // 
            resources.ApplyResources(this.optionsBorderBox4, "optionsBorderBox4");
            this.optionsBorderBox4.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox4.Name = "optionsBorderBox4";
            this.optionsBorderBox4.TabStop = false;
            // 
            // JalraRixGeneralOptions
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnApply);
            resources.ApplyResources(this, "$this");
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}

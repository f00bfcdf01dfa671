namespace Trios.OptionsPanels
{
    partial class AnalysisOptionsPanel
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
            if (disposing)
            {
                CleanUpEvents();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnalysisOptionsPanel));
            this.optionsBorderBox2 = new CalroVex.Utils.OptionsBorderBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxSmoothing = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxDerivative = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxSmoothWindowPercent = new System.Windows.Forms.TextBox();
            this.textBoxDerivativeWindowPercent = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxSecondDerivativeWindowPercent = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.comboBoxReductionTechnique = new System.Windows.Forms.ComboBox();
            this.optionsBorderBox1 = new CalroVex.Utils.OptionsBorderBox();
            this.checkBoxAppendOnlyDefault = new System.Windows.Forms.CheckBox();
            this.checkBoxMirrorModeDefault = new System.Windows.Forms.CheckBox();
            this.comboBoxWindowType = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textBoxSecondDerivativeWindowPoints = new System.Windows.Forms.TextBox();
            this.textBoxDerivativeWindowPoints = new System.Windows.Forms.TextBox();
            this.textBoxSmoothWindowPoints = new System.Windows.Forms.TextBox();
            this.checkBoxAdjustBeforeAnalyze = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.comboBoxPrecision = new System.Windows.Forms.ComboBox();
            this.checkBoxPrecision = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // optionsBorderBox2
            // 
            resources.ApplyResources(this.optionsBorderBox2, "optionsBorderBox2");
            this.optionsBorderBox2.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox2.Name = "optionsBorderBox2";
            this.optionsBorderBox2.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comboBoxSmoothing
            // 
            resources.ApplyResources(this.comboBoxSmoothing, "comboBoxSmoothing");
            this.comboBoxSmoothing.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSmoothing.FormattingEnabled = true;
            this.comboBoxSmoothing.Items.AddRange(new object[] {
            resources.GetString("comboBoxSmoothing.Items"),
            resources.GetString("comboBoxSmoothing.Items1"),
            resources.GetString("comboBoxSmoothing.Items2")});
            this.comboBoxSmoothing.Name = "comboBoxSmoothing";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // comboBoxDerivative
            // 
            resources.ApplyResources(this.comboBoxDerivative, "comboBoxDerivative");
            this.comboBoxDerivative.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDerivative.FormattingEnabled = true;
            this.comboBoxDerivative.Items.AddRange(new object[] {
            resources.GetString("comboBoxDerivative.Items"),
            resources.GetString("comboBoxDerivative.Items1"),
            resources.GetString("comboBoxDerivative.Items2")});
            this.comboBoxDerivative.Name = "comboBoxDerivative";
            this.comboBoxDerivative.SelectedIndexChanged += new System.EventHandler(this.comboBoxDerivative_SelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // textBoxSmoothWindowPercent
            // 
            resources.ApplyResources(this.textBoxSmoothWindowPercent, "textBoxSmoothWindowPercent");
            this.textBoxSmoothWindowPercent.Name = "textBoxSmoothWindowPercent";
            this.textBoxSmoothWindowPercent.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // textBoxDerivativeWindowPercent
            // 
            resources.ApplyResources(this.textBoxDerivativeWindowPercent, "textBoxDerivativeWindowPercent");
            this.textBoxDerivativeWindowPercent.Name = "textBoxDerivativeWindowPercent";
            this.textBoxDerivativeWindowPercent.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // textBoxSecondDerivativeWindowPercent
            // 
            resources.ApplyResources(this.textBoxSecondDerivativeWindowPercent, "textBoxSecondDerivativeWindowPercent");
            this.textBoxSecondDerivativeWindowPercent.Name = "textBoxSecondDerivativeWindowPercent";
            this.textBoxSecondDerivativeWindowPercent.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // comboBoxReductionTechnique
            // 
            resources.ApplyResources(this.comboBoxReductionTechnique, "comboBoxReductionTechnique");
            this.comboBoxReductionTechnique.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxReductionTechnique.FormattingEnabled = true;
            this.comboBoxReductionTechnique.Items.AddRange(new object[] {
            resources.GetString("comboBoxReductionTechnique.Items"),
            resources.GetString("comboBoxReductionTechnique.Items1"),
            resources.GetString("comboBoxReductionTechnique.Items2")});
            this.comboBoxReductionTechnique.Name = "comboBoxReductionTechnique";
            // 
            // optionsBorderBox1
            // 
            resources.ApplyResources(this.optionsBorderBox1, "optionsBorderBox1");
            this.optionsBorderBox1.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox1.Name = "optionsBorderBox1";
            this.optionsBorderBox1.TabStop = false;
            // 
            // checkBoxAppendOnlyDefault
            // 
            resources.ApplyResources(this.checkBoxAppendOnlyDefault, "checkBoxAppendOnlyDefault");
            this.checkBoxAppendOnlyDefault.Name = "checkBoxAppendOnlyDefault";
            this.checkBoxAppendOnlyDefault.UseVisualStyleBackColor = true;
            // 
            // checkBoxMirrorModeDefault
            // 
            resources.ApplyResources(this.checkBoxMirrorModeDefault, "checkBoxMirrorModeDefault");
            this.checkBoxMirrorModeDefault.Name = "checkBoxMirrorModeDefault";
            this.checkBoxMirrorModeDefault.UseVisualStyleBackColor = true;
            // 
            // comboBoxWindowType
            // 
            resources.ApplyResources(this.comboBoxWindowType, "comboBoxWindowType");
            this.comboBoxWindowType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxWindowType.FormattingEnabled = true;
            this.comboBoxWindowType.Items.AddRange(new object[] {
            resources.GetString("comboBoxWindowType.Items"),
            resources.GetString("comboBoxWindowType.Items1")});
            this.comboBoxWindowType.Name = "comboBoxWindowType";
            this.comboBoxWindowType.SelectedIndexChanged += new System.EventHandler(this.comboBoxWindowType_SelectedIndexChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // textBoxSecondDerivativeWindowPoints
            // 
            resources.ApplyResources(this.textBoxSecondDerivativeWindowPoints, "textBoxSecondDerivativeWindowPoints");
            this.textBoxSecondDerivativeWindowPoints.Name = "textBoxSecondDerivativeWindowPoints";
            this.textBoxSecondDerivativeWindowPoints.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxPoints_Validating);
            // 
            // textBoxDerivativeWindowPoints
            // 
            resources.ApplyResources(this.textBoxDerivativeWindowPoints, "textBoxDerivativeWindowPoints");
            this.textBoxDerivativeWindowPoints.Name = "textBoxDerivativeWindowPoints";
            this.textBoxDerivativeWindowPoints.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxPoints_Validating);
            // 
            // textBoxSmoothWindowPoints
            // 
            resources.ApplyResources(this.textBoxSmoothWindowPoints, "textBoxSmoothWindowPoints");
            this.textBoxSmoothWindowPoints.Name = "textBoxSmoothWindowPoints";
            this.textBoxSmoothWindowPoints.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxPoints_Validating);
            // 
            // checkBoxAdjustBeforeAnalyze
            // 
            resources.ApplyResources(this.checkBoxAdjustBeforeAnalyze, "checkBoxAdjustBeforeAnalyze");
            this.checkBoxAdjustBeforeAnalyze.Name = "checkBoxAdjustBeforeAnalyze";
            this.checkBoxAdjustBeforeAnalyze.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxWindowType, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.label7, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel3, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxReductionTechnique, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.label5, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.label6, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxSmoothing, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxDerivative, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.textBoxSmoothWindowPoints);
            this.panel1.Controls.Add(this.textBoxSmoothWindowPercent);
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.textBoxDerivativeWindowPoints);
            this.panel2.Controls.Add(this.textBoxDerivativeWindowPercent);
            this.panel2.Name = "panel2";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.textBoxSecondDerivativeWindowPoints);
            this.panel3.Controls.Add(this.textBoxSecondDerivativeWindowPercent);
            this.panel3.Name = "panel3";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.optionsBorderBox2, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel3, 0, 4);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel1, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.optionsBorderBox1, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.checkBoxAdjustBeforeAnalyze, 0, 2);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.checkBoxAppendOnlyDefault, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.checkBoxMirrorModeDefault, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.comboBoxPrecision, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.checkBoxPrecision, 0, 1);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // comboBoxPrecision
            // 
            resources.ApplyResources(this.comboBoxPrecision, "comboBoxPrecision");
            this.comboBoxPrecision.FormattingEnabled = true;
            this.comboBoxPrecision.Name = "comboBoxPrecision";
            // 
            // checkBoxPrecision
            // 
            resources.ApplyResources(this.checkBoxPrecision, "checkBoxPrecision");
            this.checkBoxPrecision.Name = "checkBoxPrecision";
            this.checkBoxPrecision.UseVisualStyleBackColor = true;
            this.checkBoxPrecision.CheckedChanged += new System.EventHandler(this.checkBoxPrecision_CheckedChanged);
            // 
            // AnalysisOptionsPanel
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = panelName;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private CalroVex.Utils.OptionsBorderBox optionsBorderBox2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxSmoothing;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxDerivative;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxSmoothWindowPercent;
        private System.Windows.Forms.TextBox textBoxDerivativeWindowPercent;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxSecondDerivativeWindowPercent;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox comboBoxReductionTechnique;
        private CalroVex.Utils.OptionsBorderBox optionsBorderBox1;
        private System.Windows.Forms.CheckBox checkBoxAppendOnlyDefault;
        private System.Windows.Forms.CheckBox checkBoxMirrorModeDefault;
        private System.Windows.Forms.ComboBox comboBoxWindowType;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textBoxSecondDerivativeWindowPoints;
        private System.Windows.Forms.TextBox textBoxDerivativeWindowPoints;
        private System.Windows.Forms.TextBox textBoxSmoothWindowPoints;
        private System.Windows.Forms.CheckBox checkBoxAdjustBeforeAnalyze;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.ComboBox comboBoxPrecision;
        private System.Windows.Forms.CheckBox checkBoxPrecision;
    }
}

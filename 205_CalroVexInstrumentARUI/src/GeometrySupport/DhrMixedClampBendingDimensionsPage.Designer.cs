namespace CalroVex.InstrumentARUI.GeometrySupport
{
    partial class DhrMixedClampBendingDimensionsPage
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DhrMixedClampBendingDimensionsPage));
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.labelClamp = new System.Windows.Forms.Label();
            this.comboBoxClamp = new System.Windows.Forms.ComboBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.radioButtonSingle = new System.Windows.Forms.RadioButton();
            this.radioButtonDual = new System.Windows.Forms.RadioButton();
            this.solidSampleDimensions = new CalroVex.CommonComponents.RheologyGeneral.Geometries.SolidSampleDimensionsPage();
            this.comboBoxFrame = new System.Windows.Forms.ComboBox();
            this.labelFrame = new System.Windows.Forms.Label();
            this.labelEnvironmentalSystem = new System.Windows.Forms.Label();
            this.comboBoxEnvironmentalSystem = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tableLayoutPanelMain.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // tableLayoutPanelMain
            // 
            resources.ApplyResources(this.tableLayoutPanelMain, "tableLayoutPanelMain");
            this.tableLayoutPanelMain.Controls.Add(this.labelClamp, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.comboBoxClamp, 1, 2);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.solidSampleDimensions, 0, 3);
            this.tableLayoutPanelMain.Controls.Add(this.comboBoxFrame, 1, 1);
            this.tableLayoutPanelMain.Controls.Add(this.labelFrame, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.comboBoxEnvironmentalSystem, 1, 4);
            this.tableLayoutPanelMain.Controls.Add(this.labelEnvironmentalSystem, 0, 4);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            // 
            // labelClamp
            // 
            resources.ApplyResources(this.labelClamp, "labelClamp");
            this.labelClamp.Name = "labelClamp";
            // 
            // comboBoxClamp
            // 
            this.comboBoxClamp.FormattingEnabled = true;
            this.comboBoxClamp.Items.AddRange(new object[] {
            resources.GetString("comboBoxClamp.Items")});
            resources.ApplyResources(this.comboBoxClamp, "comboBoxClamp");
            this.comboBoxClamp.Name = "comboBoxClamp";
            this.comboBoxClamp.SelectedIndexChanged += new System.EventHandler(this.comboBoxClamp_SelectedIndexChanged);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.tableLayoutPanelMain.SetColumnSpan(this.flowLayoutPanel1, 2);
            this.flowLayoutPanel1.Controls.Add(this.radioButtonSingle);
            this.flowLayoutPanel1.Controls.Add(this.radioButtonDual);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // radioButtonSingle
            // 
            resources.ApplyResources(this.radioButtonSingle, "radioButtonSingle");
            this.radioButtonSingle.Name = "radioButtonSingle";
            this.radioButtonSingle.TabStop = true;
            this.radioButtonSingle.UseVisualStyleBackColor = true;
            this.radioButtonSingle.CheckedChanged += new System.EventHandler(this.radioButtonSingle_CheckedChanged);
            // 
            // radioButtonDual
            // 
            resources.ApplyResources(this.radioButtonDual, "radioButtonDual");
            this.radioButtonDual.Name = "radioButtonDual";
            this.radioButtonDual.TabStop = true;
            this.radioButtonDual.UseVisualStyleBackColor = true;
            this.radioButtonDual.CheckedChanged += new System.EventHandler(this.radioButtonDual_CheckedChanged);
            // 
            // solidSampleDimensions
            // 
            resources.ApplyResources(this.solidSampleDimensions, "solidSampleDimensions");
            this.tableLayoutPanelMain.SetColumnSpan(this.solidSampleDimensions, 2);
            this.solidSampleDimensions.Geometry = null;
            this.solidSampleDimensions.Name = "solidSampleDimensions";
            this.solidSampleDimensions.Preferences = null;
            this.solidSampleDimensions.VariablesHandler = null;
            // 
            // comboBoxFrame
            // 
            this.comboBoxFrame.FormattingEnabled = true;
            this.comboBoxFrame.Items.AddRange(new object[] {
            resources.GetString("comboBoxFrame.Items"),
            resources.GetString("comboBoxFrame.Items1"),
            resources.GetString("comboBoxFrame.Items2"),
            resources.GetString("comboBoxFrame.Items3")});
            resources.ApplyResources(this.comboBoxFrame, "comboBoxFrame");
            this.comboBoxFrame.Name = "comboBoxFrame";
            this.comboBoxFrame.SelectedIndexChanged += new System.EventHandler(this.comboBoxFrame_SelectedIndexChanged);
            // 
            // labelFrame
            // 
            resources.ApplyResources(this.labelFrame, "labelFrame");
            this.labelFrame.Name = "labelFrame";
            // 
            // labelEnvironmentalSystem
            // 
            resources.ApplyResources(this.labelEnvironmentalSystem, "labelEnvironmentalSystem");
            this.labelEnvironmentalSystem.Name = "labelEnvironmentalSystem";
            // 
            // comboBoxEnvironmentalSystem
            // 
            resources.ApplyResources(this.comboBoxEnvironmentalSystem, "comboBoxEnvironmentalSystem");
            this.comboBoxEnvironmentalSystem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEnvironmentalSystem.FormattingEnabled = true;
            this.comboBoxEnvironmentalSystem.Name = "comboBoxEnvironmentalSystem";
            this.comboBoxEnvironmentalSystem.SelectedIndexChanged += new System.EventHandler(this.ComboBoxEnvironmentalSystemSelectedIndexChanged);
            // 
            // DhrMixedClampBendingDimensionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Name = "DhrMixedClampBendingDimensionsPage";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.RadioButton radioButtonDual;
        private System.Windows.Forms.RadioButton radioButtonSingle;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private CalroVex.CommonComponents.RheologyGeneral.Geometries.SolidSampleDimensionsPage solidSampleDimensions;
        private System.Windows.Forms.ComboBox comboBoxFrame;
        private System.Windows.Forms.Label labelFrame;
        private System.Windows.Forms.ComboBox comboBoxClamp;
        private System.Windows.Forms.Label labelClamp;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label labelEnvironmentalSystem;
        private System.Windows.Forms.ComboBox comboBoxEnvironmentalSystem;
    }
}

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
    partial class RectangleOrCylinderFixtureDimensionsPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RectangleOrCylinderFixtureDimensionsPage));
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.solidSampleDimensions = new CalroVex.CommonComponents.RheologyGeneral.Geometries.SolidSampleDimensionsPage();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.radioButtonCylindrical = new System.Windows.Forms.RadioButton();
            this.radioButtonRectangular = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tableLayoutPanelMain.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // tableLayoutPanelMain
            // 
            resources.ApplyResources(this.tableLayoutPanelMain, "tableLayoutPanelMain");
            this.tableLayoutPanelMain.Controls.Add(this.solidSampleDimensions, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanel1, 0, 0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            // 
            // solidSampleDimensions
            // 
            resources.ApplyResources(this.solidSampleDimensions, "solidSampleDimensions");
            this.solidSampleDimensions.Geometry = null;
            this.solidSampleDimensions.Name = "solidSampleDimensions";
            this.solidSampleDimensions.Preferences = null;
            this.solidSampleDimensions.VariablesHandler = null;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.radioButtonCylindrical, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.radioButtonRectangular, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // radioButtonCylindrical
            // 
            resources.ApplyResources(this.radioButtonCylindrical, "radioButtonCylindrical");
            this.radioButtonCylindrical.Name = "radioButtonCylindrical";
            this.radioButtonCylindrical.TabStop = true;
            this.radioButtonCylindrical.UseVisualStyleBackColor = true;
            this.radioButtonCylindrical.CheckedChanged += new System.EventHandler(this.radioButtonCylindrical_CheckedChanged);
            // 
            // radioButtonRectangular
            // 
            resources.ApplyResources(this.radioButtonRectangular, "radioButtonRectangular");
            this.radioButtonRectangular.Name = "radioButtonRectangular";
            this.radioButtonRectangular.TabStop = true;
            this.radioButtonRectangular.UseVisualStyleBackColor = true;
            this.radioButtonRectangular.CheckedChanged += new System.EventHandler(this.radioButtonRectangular_CheckedChanged);
            // 
            // RectangleOrCylinderFixtureDimensionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Name = "RectangleOrCylinderFixtureDimensionsPage";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.RadioButton radioButtonCylindrical;
        private System.Windows.Forms.RadioButton radioButtonRectangular;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private CalroVex.CommonComponents.RheologyGeneral.Geometries.SolidSampleDimensionsPage solidSampleDimensions;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}

using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;

namespace CalroVex.InstrumentARUI.GeometrySupport
{
    partial class RectangleOrCylinderFixtureDimensionsPage
    {
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RectangleOrCylinderFixtureDimensionsPage));
            this.errorProvider = new ErrorProvider(this.components);
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.labelEnvironmentalSystem = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.radioButtonCylindrical = new System.Windows.Forms.RadioButton();
            this.radioButtonRectangular = new System.Windows.Forms.RadioButton();
            this.solidSampleDimensions = new SolidSampleDimensionsPage();
            this.comboBoxEnvironmentalSystem = new System.Windows.Forms.ComboBox();
            this.comboBoxMaterial = new System.Windows.Forms.ComboBox();
            this.labelMaterial = new System.Windows.Forms.Label();
            this.comboBoxSurfaceFinish = new System.Windows.Forms.ComboBox();
            this.labelSurfaceFinish = new System.Windows.Forms.Label();
            this.checkBoxDisposable = new System.Windows.Forms.CheckBox();
            this.checkBoxSolventTrap = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tableLayoutPanelMain.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // tableLayoutPanelMain
            // 
            resources.ApplyResources(this.tableLayoutPanelMain, "tableLayoutPanelMain");
            this.tableLayoutPanelMain.Controls.Add(this.labelEnvironmentalSystem, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.panel3, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.solidSampleDimensions, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.comboBoxEnvironmentalSystem, 1, 2);
            this.tableLayoutPanelMain.Controls.Add(this.comboBoxMaterial, 1, 3);
            this.tableLayoutPanelMain.Controls.Add(this.labelMaterial, 0, 3);
            this.tableLayoutPanelMain.Controls.Add(this.comboBoxSurfaceFinish, 1, 4);
            this.tableLayoutPanelMain.Controls.Add(this.labelSurfaceFinish, 0, 4);
            this.tableLayoutPanelMain.Controls.Add(this.checkBoxDisposable, 1, 5);
            this.tableLayoutPanelMain.Controls.Add(this.checkBoxSolventTrap, 1, 6);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            // 
            // labelEnvironmentalSystem
            // 
            resources.ApplyResources(this.labelEnvironmentalSystem, "labelEnvironmentalSystem");
            this.labelEnvironmentalSystem.Name = "labelEnvironmentalSystem";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.tableLayoutPanelMain.SetColumnSpan(this.panel3, 2);
            this.panel3.Controls.Add(this.radioButtonCylindrical);
            this.panel3.Controls.Add(this.radioButtonRectangular);
            this.panel3.Name = "panel3";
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
            // solidSampleDimensions
            // 
            resources.ApplyResources(this.solidSampleDimensions, "solidSampleDimensions");
            this.tableLayoutPanelMain.SetColumnSpan(this.solidSampleDimensions, 2);
            this.solidSampleDimensions.Geometry = null;
            this.solidSampleDimensions.Name = "solidSampleDimensions";
            this.solidSampleDimensions.Preferences = null;
            this.solidSampleDimensions.VariablesHandler = null;
            // 
            // comboBoxEnvironmentalSystem
            // 
            resources.ApplyResources(this.comboBoxEnvironmentalSystem, "comboBoxEnvironmentalSystem");
            this.comboBoxEnvironmentalSystem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEnvironmentalSystem.FormattingEnabled = true;
            this.comboBoxEnvironmentalSystem.Name = "comboBoxEnvironmentalSystem";
            this.comboBoxEnvironmentalSystem.SelectedIndexChanged += new System.EventHandler(this.comboBoxEnvironmentalSystem_SelectedIndexChanged);
            // 
            // comboBoxMaterial
            // 
            this.comboBoxMaterial.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMaterial.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxMaterial, "comboBoxMaterial");
            this.comboBoxMaterial.Name = "comboBoxMaterial";
            this.comboBoxMaterial.SelectedIndexChanged += new System.EventHandler(this.ComboBoxMaterialSelectedIndexChanged);
            // 
            // labelMaterial
            // 
            resources.ApplyResources(this.labelMaterial, "labelMaterial");
            this.labelMaterial.Name = "labelMaterial";
            // 
            // comboBoxSurfaceFinish
            // 
            this.comboBoxSurfaceFinish.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSurfaceFinish.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSurfaceFinish, "comboBoxSurfaceFinish");
            this.comboBoxSurfaceFinish.Name = "comboBoxSurfaceFinish";
            this.comboBoxSurfaceFinish.SelectedIndexChanged += new System.EventHandler(this.comboBoxSurfaceFinish_SelectedIndexChanged);
            // 
            // labelSurfaceFinish
            // 
            resources.ApplyResources(this.labelSurfaceFinish, "labelSurfaceFinish");
            this.labelSurfaceFinish.Name = "labelSurfaceFinish";
            // 
            // checkBoxDisposable
            // 
            resources.ApplyResources(this.checkBoxDisposable, "checkBoxDisposable");
            this.checkBoxDisposable.Name = "checkBoxDisposable";
            this.checkBoxDisposable.UseVisualStyleBackColor = true;
            this.checkBoxDisposable.CheckedChanged += new System.EventHandler(this.checkBoxDisposable_CheckedChanged);
            // 
            // checkBoxSolventTrap
            // 
            resources.ApplyResources(this.checkBoxSolventTrap, "checkBoxSolventTrap");
            this.checkBoxSolventTrap.Name = "checkBoxSolventTrap";
            this.checkBoxSolventTrap.UseVisualStyleBackColor = true;
            this.checkBoxSolventTrap.CheckedChanged += new System.EventHandler(this.checkBoxSolventTrap_CheckedChanged);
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
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private ErrorProvider errorProvider;
        private FlowLayoutPanel panel3;
        private RadioButton radioButtonCylindrical;
        private RadioButton radioButtonRectangular;
        private TableLayoutPanel tableLayoutPanelMain;
        private SolidSampleDimensionsPage solidSampleDimensions;
        private Label labelEnvironmentalSystem;
        private ComboBox comboBoxEnvironmentalSystem;
        private ComboBox comboBoxMaterial;
        private Label labelMaterial;
        private ComboBox comboBoxSurfaceFinish;
        private Label labelSurfaceFinish;
        private CheckBox checkBoxDisposable;
        private CheckBox checkBoxSolventTrap;
    }
}

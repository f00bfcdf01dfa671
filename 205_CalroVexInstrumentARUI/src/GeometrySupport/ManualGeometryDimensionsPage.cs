/*
 * Lets the user view and edit a manual geometry's six scalar dimensions, plus optional material,
 * surface finish, disposable and solvent-trap settings. The geometry, variables handler and
 * preferences are kept in one GeometryPageSettings object, which is handed to every
 * GeometryPageHelper call. Callers must set Geometry, VariablesHandler and Preferences before
 * CopyFromGeometry loads the controls. After that, each text box's Validating handler checks its
 * entry and its Validated handler passes the entry on through GeometryPageHelper. The combo box
 * and check box handlers write directly to the connected geometry, and CheckPageIsValid runs
 * validation over the page's visible, selectable children.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;

namespace CalroVex.InstrumentARUI.GeometrySupport
{
    public class ManualGeometryDimensionsPage : UserControl, IGeometryPage
    {
        /// <summary>
        /// True only while CopyValuesFromGeometry fills the controls. The Validating and combo
        /// SelectedIndexChanged handlers return early while it is set, so loading values does not
        /// trigger validation or assignments back to the geometry. The check box handlers do not
        /// test it.
        /// </summary>
        private bool _initializing = false;
        /// <summary>
        /// Shared state for the page: it holds the geometry, variables handler and preferences, and
        /// every GeometryPageHelper call receives it.
        /// </summary>
        private readonly GeometryPageSettings _pageSettings = new GeometryPageSettings();
        /// <summary>
        /// Passed to each dimension Validating call so the helper can mark the offending text box.
        /// </summary>
        private ErrorProvider errorProvider;
        /// <summary>
        /// Passed to each CopyDimensionFromGeometry call.
        /// </summary>
        private ToolTip toolTip1;
        private Label labelStressConstant;
        private Label unitsStressConstant;
        private Label labelFluidDensityFactor;
        private TextBox textBoxFluidDensityFactor;
        private Label unitsFluidDensityFactor;
        private TextBox textBoxStrainConstant;
        private Label labelStrainConstant;
        private Label unitsStrainConstant;
        private TextBox textBoxStressConstant;
        private Label labelNormalStressConstant;
        private TextBox textBoxNormalStressFactor;
        private Label unitsNormalStressConstant;
        private Label labelGap;
        private TextBox textBoxGap;
        private Label unitsGap;
        private Label labelBackoffDistance;
        private TextBox textBoxBackoffDistance;
        private Label unitsBackoffDistance;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label labelMaterial;
        private System.Windows.Forms.Label labelSurfaceFinish;
        private System.Windows.Forms.ComboBox comboBoxMaterial;
        private System.Windows.Forms.ComboBox comboBoxSurfaceFinish;
        private System.Windows.Forms.CheckBox checkBoxDisposable;
        private System.Windows.Forms.CheckBox checkBoxSolventTrap;
        private System.ComponentModel.IContainer components = null;

        public ManualGeometryDimensionsPage()
        {
            InitializeComponent();
        }

        public IGeometry Geometry
        {
            set
            {
                // The as-cast yields null both for a null value and for a geometry that does not
                // implement IGeometryScalars, so ForNull receives either case the same way.
                var scalarGeometry = value as IGeometryScalars;
                CheckParameter.ForNull(scalarGeometry, null);
                _pageSettings.Geometry = scalarGeometry;
            }
            // Returns null if the stored object is not an IGeometry.
            get { return _pageSettings.Geometry as IGeometry; }
        }

        /// <summary>
        /// Null unless the stored geometry is an ArManualGeometry. CopyValuesFromGeometry and the
        /// combo and check box handlers dereference it without a check, so the page expects that
        /// type.
        /// </summary>
        public ArManualGeometry ConnectedGeometry => _pageSettings.Geometry as ArManualGeometry;

        public IVariablesHandler VariablesHandler
        {
            set { _pageSettings.VariablesHandler = value; }
            get { return _pageSettings.VariablesHandler; }
        }

        public IVariablePreferences Preferences
        {
            set { _pageSettings.Preferences = value; }
            get { return _pageSettings.Preferences; }
        }

        public GeometryPageType PageType
        {
            // Fixed, whatever geometry is assigned.
            get { return GeometryPageType.Manual; }
        }

        /// <summary>
        /// Does the work of transferring the data from the Geomtry into the page.
        /// </summary>
        public void CopyFromGeometry()
        {
            // Delegates unchanged to CopyValuesFromGeometry.
            CopyValuesFromGeometry();
        }

        public void CopyValuesFromGeometry()
        {
            // All three inputs must already be set, because each helper call below reads them from
            // _pageSettings.
            CheckParameter.ForNull(Geometry, null);
            CheckParameter.ForNull(VariablesHandler, null);
            CheckParameter.ForNull(Preferences, null);
            // Raised before any control is written, so that filling the text boxes and combos
            // cannot run the validation or SelectedIndexChanged write-back paths.
            _initializing = true;
            // Each call pairs a text box, its units label and the definition of the geometry
            // value, in the same table order the designer lays out.
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxStressConstant, unitsStressConstant, RheologyGeometry.StressConstantDefinition, _pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxStrainConstant, unitsStrainConstant, RheologyGeometry.StrainConstantDefinition, _pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxFluidDensityFactor, unitsFluidDensityFactor, RheologyGeometry.FluidDensityFactorDefinition, _pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxNormalStressFactor, unitsNormalStressConstant, RheologyGeometry.NormalForceFactorDefinition, _pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxGap, unitsGap, ArManualGeometry.GapDimensionDefinition, _pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxBackoffDistance, unitsBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings, toolTip1);

            // The chained assignment shows or hides the label and combo together according to the
            // geometry's ShowMaterial flag. The combo is filled only when labelMaterial then
            // reports visible.
            labelMaterial.Visible = comboBoxMaterial.Visible = ConnectedGeometry.ShowMaterial;
            if (labelMaterial.Visible)
            {
                GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxMaterial, ConnectedGeometry.MaterialDefinition, _pageSettings, false);
            }

            // Same pattern as material: the label and combo follow ShowSurfaceFinish, and the
            // items are loaded only when they are shown.
            labelSurfaceFinish.Visible = comboBoxSurfaceFinish.Visible = ConnectedGeometry.ShowSurfaceFinish;
            if (labelSurfaceFinish.Visible)
            {
                GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxSurfaceFinish, ConnectedGeometry.SurfaceFinishDefinition, _pageSettings, false);
            }

            checkBoxDisposable.Visible = ConnectedGeometry.ShowDisposable;

            // A hidden check box keeps whatever Checked state it had before. Setting Checked here
            // fires checkBoxDisposable_CheckedChanged when the value changes, which assigns the
            // loaded value back to the geometry.
            if (checkBoxDisposable.Visible)
            {
                checkBoxDisposable.Checked = ConnectedGeometry.Disposable;
            }

            checkBoxSolventTrap.Visible = ConnectedGeometry.ShowSolventTrap;

            if (checkBoxSolventTrap.Visible)
            {
                checkBoxSolventTrap.Checked = ConnectedGeometry.SolventTrap;
            }
			
					
            // Cleared only after every control is loaded, so later user edits go through
            // validation and write-back again.
            _initializing = false;
        }

        /// <summary>
        /// Does validation to check if all values on the page are valid
        /// </summary>
        /// <returns>True if all conditions are met</returns>
        public bool CheckPageIsValid()
        {
            // ValidateChildren raises Validating on each qualifying child and returns false if any
            // handler cancels. Hidden controls, such as a material combo for a geometry without
            // ShowMaterial, are excluded.
            return ValidateChildren(ValidationConstraints.Visible | ValidationConstraints.Selectable);
        }

        /// <summary>
        /// Same cast as ConnectedGeometry, exposed under a second name.
        /// </summary>
        public ArManualGeometry ManualGeometryGeometry => _pageSettings.Geometry as ArManualGeometry;
		
		/// <summary>
		/// The helper receives the CancelEventArgs and errorProvider, so it can cancel the event
		/// and flag the box. In WinForms a cancelled Validating keeps focus in the box and
		/// suppresses the matching Validated event.
		/// </summary>
		private void TextBoxStressConstantValidating(object sender, CancelEventArgs e)
        {
            if (_initializing)
                return;
            GeometryPageHelper.ValidatingDimension(textBoxStressConstant, RheologyGeometry.StressConstantDefinition, _pageSettings, sender, e, errorProvider);
        }

        /// <summary>
        /// Runs only after Validating was not cancelled. It does not test _initializing, because it
        /// only follows a Validating that got past the early return.
        /// </summary>
        private void TextBoxStressConstantValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxStressConstant, RheologyGeometry.StressConstantDefinition, _pageSettings);
        }
		
		private void TextBoxStrainConstantValidating(object sender, CancelEventArgs e)
        {
            if (_initializing)
                return;
            GeometryPageHelper.ValidatingDimension(textBoxStrainConstant, RheologyGeometry.StrainConstantDefinition, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxStrainConstantValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxStrainConstant, RheologyGeometry.StrainConstantDefinition, _pageSettings);
        }
		
		private void TextBoxFluidDensityFactorValidating(object sender, CancelEventArgs e)
        {
            if (_initializing)
                return;
            GeometryPageHelper.ValidatingDimension(textBoxFluidDensityFactor, RheologyGeometry.FluidDensityFactorDefinition, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxFluidDensityFactorValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxFluidDensityFactor, RheologyGeometry.FluidDensityFactorDefinition, _pageSettings);
        }
		
		private void TextBoxGapValidating(object sender, CancelEventArgs e)
        {
            if (_initializing)
                return;
            // The gap definition comes from ArManualGeometry, while the other five dimensions use
            // RheologyGeometry definitions.
            GeometryPageHelper.ValidatingDimension(textBoxGap, ArManualGeometry.GapDimensionDefinition, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxGapValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxGap, ArManualGeometry.GapDimensionDefinition, _pageSettings);
        }
		
		private void TextBoxNormalStressFactorValidating(object sender, CancelEventArgs e)
        {
            if (_initializing)
                return;
            GeometryPageHelper.ValidatingDimension(textBoxNormalStressFactor, RheologyGeometry.NormalForceFactorDefinition, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxNormalStressFactorValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxNormalStressFactor, RheologyGeometry.NormalForceFactorDefinition, _pageSettings);
        }
		
		private void TextBoxBackoffDistanceValidating(object sender, CancelEventArgs e)
        {
            if (_initializing)
                return;
            GeometryPageHelper.ValidatingDimension(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxBackoffDistanceValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings);
        }

        private void ComboBoxMaterialSelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                // Stores the raw SelectedIndex as an integer. WinForms gives -1 when no item is
                // selected.
                ConnectedGeometry.Material = comboBoxMaterial.SelectedIndex;
            }
        }

        private void comboBoxSurfaceFinish_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                // Same index write-back as material, also skipped during loading.
                ConnectedGeometry.SurfaceFinish = comboBoxSurfaceFinish.SelectedIndex;
            }
        }

        private void checkBoxDisposable_CheckedChanged(object sender, EventArgs e)
        {
            // Runs on every change of Checked, including those made by CopyValuesFromGeometry.
            ConnectedGeometry.Disposable = checkBoxDisposable.Checked;
        }

        private void checkBoxSolventTrap_CheckedChanged(object sender, EventArgs e)
        {
            ConnectedGeometry.SolventTrap = checkBoxSolventTrap.Checked;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns errorProvider and toolTip1, so disposing it releases both; the other
            // controls are disposed through base.Dispose as children.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManualGeometryDimensionsPage));
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.labelFluidDensityFactor = new System.Windows.Forms.Label();
            this.unitsFluidDensityFactor = new System.Windows.Forms.Label();
            this.textBoxFluidDensityFactor = new System.Windows.Forms.TextBox();
            this.unitsStressConstant = new System.Windows.Forms.Label();
            this.labelStressConstant = new System.Windows.Forms.Label();
            this.textBoxStressConstant = new System.Windows.Forms.TextBox();
            this.textBoxStrainConstant = new System.Windows.Forms.TextBox();
            this.labelStrainConstant = new System.Windows.Forms.Label();
            this.unitsStrainConstant = new System.Windows.Forms.Label();
            this.labelNormalStressConstant = new System.Windows.Forms.Label();
            this.textBoxNormalStressFactor = new System.Windows.Forms.TextBox();
            this.unitsNormalStressConstant = new System.Windows.Forms.Label();
            this.labelGap = new System.Windows.Forms.Label();
            this.textBoxGap = new System.Windows.Forms.TextBox();
            this.unitsGap = new System.Windows.Forms.Label();
            this.labelBackoffDistance = new System.Windows.Forms.Label();
            this.textBoxBackoffDistance = new System.Windows.Forms.TextBox();
            this.unitsBackoffDistance = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelMaterial = new System.Windows.Forms.Label();
            this.labelSurfaceFinish = new System.Windows.Forms.Label();
            this.comboBoxMaterial = new System.Windows.Forms.ComboBox();
            this.comboBoxSurfaceFinish = new System.Windows.Forms.ComboBox();
            this.checkBoxDisposable = new System.Windows.Forms.CheckBox();
            this.checkBoxSolventTrap = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // labelFluidDensityFactor
            // 
            resources.ApplyResources(this.labelFluidDensityFactor, "labelFluidDensityFactor");
            this.labelFluidDensityFactor.Name = "labelFluidDensityFactor";
            // 
            // unitsFluidDensityFactor
            // 
            resources.ApplyResources(this.unitsFluidDensityFactor, "unitsFluidDensityFactor");
            this.unitsFluidDensityFactor.Name = "unitsFluidDensityFactor";
            // 
            // textBoxFluidDensityFactor
            // 
            resources.ApplyResources(this.textBoxFluidDensityFactor, "textBoxFluidDensityFactor");
            this.textBoxFluidDensityFactor.Name = "textBoxFluidDensityFactor";
            this.textBoxFluidDensityFactor.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxFluidDensityFactorValidating);
            this.textBoxFluidDensityFactor.Validated += new System.EventHandler(this.TextBoxFluidDensityFactorValidated);
            // 
            // unitsStressConstant
            // 
            resources.ApplyResources(this.unitsStressConstant, "unitsStressConstant");
            this.unitsStressConstant.Name = "unitsStressConstant";
            // 
            // labelStressConstant
            // 
            resources.ApplyResources(this.labelStressConstant, "labelStressConstant");
            this.labelStressConstant.Name = "labelStressConstant";
            // 
            // textBoxStressConstant
            // 
            resources.ApplyResources(this.textBoxStressConstant, "textBoxStressConstant");
            this.textBoxStressConstant.Name = "textBoxStressConstant";
            this.textBoxStressConstant.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxStressConstantValidating);
            this.textBoxStressConstant.Validated += new System.EventHandler(this.TextBoxStressConstantValidated);
            // 
            // textBoxStrainConstant
            // 
            resources.ApplyResources(this.textBoxStrainConstant, "textBoxStrainConstant");
            this.textBoxStrainConstant.Name = "textBoxStrainConstant";
            this.textBoxStrainConstant.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxStrainConstantValidating);
            this.textBoxStrainConstant.Validated += new System.EventHandler(this.TextBoxStrainConstantValidated);
            // 
            // labelStrainConstant
            // 
            resources.ApplyResources(this.labelStrainConstant, "labelStrainConstant");
            this.labelStrainConstant.Name = "labelStrainConstant";
            // 
            // unitsStrainConstant
            // 
            resources.ApplyResources(this.unitsStrainConstant, "unitsStrainConstant");
            this.unitsStrainConstant.Name = "unitsStrainConstant";
            // 
            // labelNormalStressConstant
            // 
            resources.ApplyResources(this.labelNormalStressConstant, "labelNormalStressConstant");
            this.labelNormalStressConstant.Name = "labelNormalStressConstant";
            // 
            // textBoxNormalStressFactor
            // 
            resources.ApplyResources(this.textBoxNormalStressFactor, "textBoxNormalStressFactor");
            this.textBoxNormalStressFactor.Name = "textBoxNormalStressFactor";
            this.textBoxNormalStressFactor.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxNormalStressFactorValidating);
            this.textBoxNormalStressFactor.Validated += new System.EventHandler(this.TextBoxNormalStressFactorValidated);
            // 
            // unitsNormalStressConstant
            // 
            resources.ApplyResources(this.unitsNormalStressConstant, "unitsNormalStressConstant");
            this.unitsNormalStressConstant.Name = "unitsNormalStressConstant";
            // 
            // labelGap
            // 
            resources.ApplyResources(this.labelGap, "labelGap");
            this.labelGap.Name = "labelGap";
            // 
            // textBoxGap
            // 
            resources.ApplyResources(this.textBoxGap, "textBoxGap");
            this.textBoxGap.Name = "textBoxGap";
            this.textBoxGap.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxGapValidating);
            this.textBoxGap.Validated += new System.EventHandler(this.TextBoxGapValidated);
            // 
            // unitsGap
            // 
            resources.ApplyResources(this.unitsGap, "unitsGap");
            this.unitsGap.Name = "unitsGap";
            // 
            // labelBackoffDistance
            // 
            resources.ApplyResources(this.labelBackoffDistance, "labelBackoffDistance");
            this.labelBackoffDistance.Name = "labelBackoffDistance";
            // 
            // textBoxBackoffDistance
            // 
            resources.ApplyResources(this.textBoxBackoffDistance, "textBoxBackoffDistance");
            this.textBoxBackoffDistance.Name = "textBoxBackoffDistance";
            this.textBoxBackoffDistance.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxBackoffDistanceValidating);
            this.textBoxBackoffDistance.Validated += new System.EventHandler(this.TextBoxBackoffDistanceValidated);
            // 
            // unitsBackoffDistance
            // 
            resources.ApplyResources(this.unitsBackoffDistance, "unitsBackoffDistance");
            this.unitsBackoffDistance.Name = "unitsBackoffDistance";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelStressConstant, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.unitsBackoffDistance, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.textBoxBackoffDistance, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.unitsGap, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelBackoffDistance, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.unitsFluidDensityFactor, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.unitsNormalStressConstant, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelStrainConstant, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.unitsStrainConstant, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.textBoxGap, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.unitsStressConstant, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelNormalStressConstant, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelFluidDensityFactor, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.textBoxNormalStressFactor, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelGap, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.textBoxStressConstant, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxFluidDensityFactor, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.textBoxStrainConstant, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelMaterial, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.labelSurfaceFinish, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxMaterial, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxSurfaceFinish, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxDisposable, 1, 8);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxSolventTrap, 1, 9);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // labelMaterial
            // 
            resources.ApplyResources(this.labelMaterial, "labelMaterial");
            this.labelMaterial.Name = "labelMaterial";
            // 
            // labelSurfaceFinish
            // 
            resources.ApplyResources(this.labelSurfaceFinish, "labelSurfaceFinish");
            this.labelSurfaceFinish.Name = "labelSurfaceFinish";
            // 
            // comboBoxMaterial
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.comboBoxMaterial, 2);
            this.comboBoxMaterial.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMaterial.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxMaterial, "comboBoxMaterial");
            this.comboBoxMaterial.Name = "comboBoxMaterial";
            this.comboBoxMaterial.SelectedIndexChanged += new System.EventHandler(this.ComboBoxMaterialSelectedIndexChanged);
            // 
            // comboBoxSurfaceFinish
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.comboBoxSurfaceFinish, 2);
            this.comboBoxSurfaceFinish.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSurfaceFinish.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSurfaceFinish, "comboBoxSurfaceFinish");
            this.comboBoxSurfaceFinish.Name = "comboBoxSurfaceFinish";
            this.comboBoxSurfaceFinish.SelectedIndexChanged += new System.EventHandler(this.comboBoxSurfaceFinish_SelectedIndexChanged);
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
            // ManualGeometryDimensionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ManualGeometryDimensionsPage";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

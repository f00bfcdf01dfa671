using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
    /// <summary>
    /// Geometries page: Constants tab.
    /// </summary>
    public class AresG3ConstantsPage : UserControl, IGeometryPage
    {
        private TextBox textBoxGapTracking;
        private Label labelGapTrackingUnits;
        private TextBox textBoxCompliance;
        private Label labelComplianceUnits;
        private Label labelCompliance;
        private TextBox textBoxInertia;
        private Label labelInertiaUnits;
        private Label labelInertia;
        private ErrorProvider errorProvider;
        private ToolTip toolTip1;
        private TableLayoutPanel tableLayoutPanel1;
        private Label labelLowerCompliance;
        private Label labelLowerComplianceUnits;
        private TextBox textBoxLowerCompliance;
        private TextBox textBoxStressConstantFactor;
        private Label labelStressConstantFactor;
        private TextBox textBoxMass;
        private Label labelMass;
        private Label labelMassUnits;
        private TextBox textBoxLinearStressConstantFactor;
        private Label label1;
        private Label labelGapTracking;
        private CheckBox checkBoxThermalCompensationMode;
        /// <summary>
        /// This holds the geometry, variables handler and preferences that every GeometryPageHelper
        /// call on this page reads and writes.
        /// </summary>
        private readonly GeometryPageSettings pageSettings = new GeometryPageSettings();
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public AresG3ConstantsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The geometry to display and edit on this page.
        /// </summary>
        public IGeometry Geometry
        {
            // This returns null if the stored geometry does not implement IGeometry.
            get { return pageSettings.Geometry as IGeometry; }
            set
            {
                // A value that is not IGeometryScalars becomes null here and goes to
                // CheckParameter.ForNull along with a real null.
                IGeometryScalars geometry = value as IGeometryScalars;
                CheckParameter.ForNull(geometry);

                pageSettings.Geometry = geometry;
            }
        }

        /// <summary>
        /// Gets the variables handler.
        /// </summary>
        public IVariablesHandler VariablesHandler
        {
            get { return pageSettings.VariablesHandler; }
            set { pageSettings.VariablesHandler = value; }
        }

        /// <summary>
        /// Gets the variable preferences.
        /// </summary>
        public IVariablePreferences Preferences
        {
            get { return pageSettings.Preferences; }
            set { pageSettings.Preferences = value; }
        }

        /// <summary>
        /// Gets the page type.
        /// </summary>
        public GeometryPageType PageType
        {
            get { return GeometryPageType.Constants; }
        }

        /// <summary>
        /// Updates the user interface controls to display the current settings of the geometry.
        /// </summary>
        public void CopyFromGeometry()
        {
            // This does the same as CopyValuesFromGeometry and has the same preconditions.
            CopyValuesFromGeometry();
        }

        /// <summary>
        /// Updates the user interface controls to display the current settings of the geometry.
        /// </summary>
        public void CopyValuesFromGeometry()
        {
            // Geometry, VariablesHandler and Preferences must all be set before the controls are
            // filled, because the helpers read them through pageSettings.
            CheckParameter.ForNull(Geometry);
            CheckParameter.ForNull(VariablesHandler);
            CheckParameter.ForNull(Preferences);

            // The Show flags and the thermal mode are read through this RheologyGeometry view of
            // the geometry. The value is dereferenced without a further check.
            RheologyGeometry rheologyGeometry = Geometry as RheologyGeometry;

            // This fills the text box, its units label and its tooltip from the gap temperature
            // compensation definition.
            GeometryPageHelper.CopyFactorFromGeometry(textBoxGapTracking, labelGapTrackingUnits, RheologyGeometry.GapTemperatureCompensationDefinition, pageSettings, toolTip1);
            SetGapTrackingVisible(rheologyGeometry.ShowGapTemperatureCompensation);

            // Assigning Checked raises CheckedChanged whenever the state changes, and that handler
            // writes the mode back to the geometry. An unchecked box is always stored as
            // VerificationMode, so loading can change the geometry's mode.
            checkBoxThermalCompensationMode.Checked = rheologyGeometry.GeometryThermalCompMode == (int)RheologyGeometry.ThermalCompensationMode.TestMode;
            checkBoxThermalCompensationMode.Visible = rheologyGeometry.ShowGeometryThermalCompMode;

            GeometryPageHelper.CopyFactorFromGeometry(textBoxCompliance, labelComplianceUnits, RheologyGeometry.ComplianceDefinition, pageSettings, toolTip1);
            PanelComplianceVisible(rheologyGeometry.ShowCompliance);

            GeometryPageHelper.CopyFactorFromGeometry(textBoxLowerCompliance, labelLowerComplianceUnits, RheologyGeometry.LowerComplianceDefinition, pageSettings, toolTip1);
            // Lower compliance uses the same ShowCompliance flag as upper compliance, so the two
            // rows always appear or hide together.
            PanelLowerComplianceVisible(rheologyGeometry.ShowCompliance);

            GeometryPageHelper.CopyFactorFromGeometry(textBoxInertia, labelInertiaUnits, RheologyGeometry.InertiaDefinition, pageSettings, toolTip1);
            PanelInertiaVisible(rheologyGeometry.ShowInertia);

            GeometryPageHelper.CopyFactorFromGeometry(textBoxMass, labelMassUnits, RheologyGeometry.MassDefinition, pageSettings, toolTip1);
            PanelMassVisible(rheologyGeometry.ShowMass);

            // Stress constant factors go through the Miscellaneous helpers and have no units
            // label, so null is passed where the factors pass a label.
            GeometryPageHelper.CopyMiscellaneousFromGeometry(textBoxStressConstantFactor, null, RheologyGeometry.StressConstantFactorDefinition, pageSettings, toolTip1);
            PanelStressConstantFactorVisible(rheologyGeometry.ShowStressConstantFactor);

            GeometryPageHelper.CopyMiscellaneousFromGeometry(textBoxLinearStressConstantFactor, null, AresG3OSPDblWallCouette.LinearStressConstantFactorDefinition, pageSettings, toolTip1);
            // Only AresG3OSPDblWallCouette has a linear stress constant factor. For every other
            // geometry the field stays hidden, even though its text box has just been filled.
            PanelLinearStressConstantFactorVisible(rheologyGeometry is AresG3OSPDblWallCouette ? (rheologyGeometry as AresG3OSPDblWallCouette).ShowLinearStressConstantFactor : false);
        }

        private void PanelComplianceVisible(bool show)
        {
            labelCompliance.Visible = labelComplianceUnits.Visible = textBoxCompliance.Visible = show;
        }

        private void PanelLowerComplianceVisible(bool show)
        {
            labelLowerCompliance.Visible = labelLowerComplianceUnits.Visible = textBoxLowerCompliance.Visible = show;
        }

        private void PanelInertiaVisible(bool show)
        {
            textBoxInertia.Visible = labelInertia.Visible = labelInertiaUnits.Visible = show;
        }

        private void PanelMassVisible(bool show)
        {
            textBoxMass.Visible = labelMass.Visible = labelMassUnits.Visible = show;
        }

        private void PanelStressConstantFactorVisible(bool show)
        {
            textBoxStressConstantFactor.Visible = labelStressConstantFactor.Visible = show;
        }

        private void PanelLinearStressConstantFactorVisible(bool show)
        {
            textBoxLinearStressConstantFactor.Visible = label1.Visible = show;
        }

        private void SetGapTrackingVisible(bool visible)
        {
            // The units label is hidden along with the value and the caption, so no unit is left
            // showing without a number.
            textBoxGapTracking.Visible = labelGapTracking.Visible = labelGapTrackingUnits.Visible = visible;
        }

        /// <summary>
        /// Validates the page.
        /// </summary>
        /// <returns>Whether page is valid.</returns>
        public bool CheckPageIsValid()
        {
            // Only visible, selectable fields are validated. Hidden fields are neither checked nor
            // written back, so they keep whatever value the geometry already had.
            return this.ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Visible);
        }

        /// <summary>
        /// The Validated handler runs only if this handler leaves e.Cancel false. A value therefore
        /// reaches the geometry only after it has passed the definition's checks.
        /// </summary>
        private void textBoxGapTracking_Validating(object sender, CancelEventArgs e)
        {
            GeometryPageHelper.ValidatingFactor(textBoxGapTracking, RheologyGeometry.GapTemperatureCompensationDefinition, pageSettings, sender, e, errorProvider);
        }

        private void textBoxGapTracking_Validated(object sender, EventArgs e)
        {
            FactorValidated(RheologyGeometry.GapTemperatureCompensationDefinition, textBoxGapTracking);
        }

        /// <summary>
        /// All Factor fields store their value through this one helper. Miscellaneous fields call
        /// ValidatedMiscellaneous directly instead.
        /// </summary>
        private void FactorValidated(GeometryParameterDefinition parameterDefinition, TextBox valueControl)
        {
            GeometryPageHelper.ValidatedFactor(valueControl, parameterDefinition, pageSettings);
        }

        private void textBoxCompliance_Validating(object sender, CancelEventArgs e)
        {
            GeometryPageHelper.ValidatingFactor(textBoxCompliance, RheologyGeometry.ComplianceDefinition, pageSettings, sender, e, errorProvider);
        }

        private void textBoxCompliance_Validated(object sender, EventArgs e)
        {
            FactorValidated(RheologyGeometry.ComplianceDefinition, textBoxCompliance);
        }

        private void textBoxInertia_Validating(object sender, CancelEventArgs e)
        {
            GeometryPageHelper.ValidatingFactor(textBoxInertia, RheologyGeometry.InertiaDefinition, pageSettings, sender, e, errorProvider);
        }

        private void textBoxInertia_Validated(object sender, EventArgs e)
        {
            FactorValidated(RheologyGeometry.InertiaDefinition, textBoxInertia);
        }

        /// <summary>
        /// The checkbox is bound only to TestMode (checked) and VerificationMode (unchecked). Any
        /// other stored mode cannot be shown or kept once the box changes state.
        /// </summary>
        private void checkBoxThermalCompensationMode_CheckedChanged(object sender, EventArgs e)
        {
            (Geometry as RheologyGeometry).GeometryThermalCompMode = checkBoxThermalCompensationMode.Checked ? (int)RheologyGeometry.ThermalCompensationMode.TestMode
                                                                                                              : (int)RheologyGeometry.ThermalCompensationMode.VerificationMode;
        }

        private void ConstantsPage_Load(object sender, EventArgs e)
        {
            // This runs on Load so a derived page can set the checkbox text after the designer's
            // resources have been applied. The base hook does nothing.
            UpdateThermalCompensationModeCheckBoxText(checkBoxThermalCompensationMode);
        }

        /// <summary>
        /// Virtual
        /// </summary>
        protected virtual void UpdateThermalCompensationModeCheckBoxText(CheckBox checkBox)
        {
        }

        private void textBoxLowerCompliance_Validating(object sender, CancelEventArgs e)
        {
            GeometryPageHelper.ValidatingFactor(textBoxLowerCompliance, RheologyGeometry.LowerComplianceDefinition, pageSettings, sender, e, errorProvider);
        }

        private void textBoxLowerCompliance_Validated(object sender, EventArgs e)
        {
            FactorValidated(RheologyGeometry.LowerComplianceDefinition, textBoxLowerCompliance);
        }

        //Miscellaneous
        private void textBoxStressConstantFactor_Validating(object sender, CancelEventArgs e)
        {
            GeometryPageHelper.ValidatingMiscellaneous(textBoxStressConstantFactor, RheologyGeometry.StressConstantFactorDefinition, pageSettings, sender, e, errorProvider);
        }

        private void textBoxLinearStressConstantFactor_Validating(object sender, CancelEventArgs e)
        {
            GeometryPageHelper.ValidatingMiscellaneous(textBoxLinearStressConstantFactor, AresG3OSPDblWallCouette.LinearStressConstantFactorDefinition, pageSettings, sender, e, errorProvider);
        }

        private void textBoxStressConstantFactor_Validated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedMiscellaneous(textBoxStressConstantFactor, RheologyGeometry.StressConstantFactorDefinition, pageSettings);
        }

        private void textBoxLinearStressConstantFactor_Validated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedMiscellaneous(textBoxLinearStressConstantFactor, AresG3OSPDblWallCouette.LinearStressConstantFactorDefinition, pageSettings);
        }

        private void textBoxMass_Validating(object sender, CancelEventArgs e)
        {
            GeometryPageHelper.ValidatingFactor(textBoxMass, RheologyGeometry.MassDefinition, pageSettings, sender, e, errorProvider);
        }

        private void textBoxMass_Validated(object sender, EventArgs e)
        {
            FactorValidated(RheologyGeometry.MassDefinition, textBoxMass);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds the error provider and the tooltip, so they are disposed here along
            // with the page.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AresG3ConstantsPage));
            this.textBoxGapTracking = new System.Windows.Forms.TextBox();
            this.labelGapTrackingUnits = new System.Windows.Forms.Label();
            this.textBoxCompliance = new System.Windows.Forms.TextBox();
            this.labelComplianceUnits = new System.Windows.Forms.Label();
            this.labelCompliance = new System.Windows.Forms.Label();
            this.textBoxInertia = new System.Windows.Forms.TextBox();
            this.labelInertiaUnits = new System.Windows.Forms.Label();
            this.labelInertia = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.labelStressConstantFactor = new System.Windows.Forms.Label();
            this.labelMass = new System.Windows.Forms.Label();
            this.labelLowerCompliance = new System.Windows.Forms.Label();
            this.labelGapTracking = new System.Windows.Forms.Label();
            this.textBoxLinearStressConstantFactor = new System.Windows.Forms.TextBox();
            this.textBoxStressConstantFactor = new System.Windows.Forms.TextBox();
            this.textBoxMass = new System.Windows.Forms.TextBox();
            this.textBoxLowerCompliance = new System.Windows.Forms.TextBox();
            this.labelLowerComplianceUnits = new System.Windows.Forms.Label();
            this.labelMassUnits = new System.Windows.Forms.Label();
            this.checkBoxThermalCompensationMode = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxGapTracking
            // 
            resources.ApplyResources(this.textBoxGapTracking, "textBoxGapTracking");
            this.textBoxGapTracking.Name = "textBoxGapTracking";
            this.textBoxGapTracking.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxGapTracking_Validating);
            this.textBoxGapTracking.Validated += new System.EventHandler(this.textBoxGapTracking_Validated);
            // 
            // labelGapTrackingUnits
            // 
            resources.ApplyResources(this.labelGapTrackingUnits, "labelGapTrackingUnits");
            this.labelGapTrackingUnits.Name = "labelGapTrackingUnits";
            // 
            // textBoxCompliance
            // 
            resources.ApplyResources(this.textBoxCompliance, "textBoxCompliance");
            this.textBoxCompliance.Name = "textBoxCompliance";
            this.textBoxCompliance.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxCompliance_Validating);
            this.textBoxCompliance.Validated += new System.EventHandler(this.textBoxCompliance_Validated);
            // 
            // labelComplianceUnits
            // 
            resources.ApplyResources(this.labelComplianceUnits, "labelComplianceUnits");
            this.labelComplianceUnits.Name = "labelComplianceUnits";
            // 
            // labelCompliance
            // 
            resources.ApplyResources(this.labelCompliance, "labelCompliance");
            this.labelCompliance.Name = "labelCompliance";
            // 
            // textBoxInertia
            // 
            resources.ApplyResources(this.textBoxInertia, "textBoxInertia");
            this.textBoxInertia.Name = "textBoxInertia";
            this.textBoxInertia.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxInertia_Validating);
            this.textBoxInertia.Validated += new System.EventHandler(this.textBoxInertia_Validated);
            // 
            // labelInertiaUnits
            // 
            resources.ApplyResources(this.labelInertiaUnits, "labelInertiaUnits");
            this.labelInertiaUnits.Name = "labelInertiaUnits";
            // 
            // labelInertia
            // 
            resources.ApplyResources(this.labelInertia, "labelInertia");
            this.labelInertia.Name = "labelInertia";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.labelStressConstantFactor, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.labelMass, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.labelInertia, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelLowerCompliance, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelCompliance, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelGapTracking, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxLinearStressConstantFactor, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.textBoxStressConstantFactor, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.textBoxMass, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.textBoxInertia, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.textBoxGapTracking, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxLowerCompliance, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.textBoxCompliance, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelLowerComplianceUnits, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelMassUnits, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.labelInertiaUnits, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelComplianceUnits, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelGapTrackingUnits, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxThermalCompensationMode, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelStressConstantFactor
            // 
            resources.ApplyResources(this.labelStressConstantFactor, "labelStressConstantFactor");
            this.labelStressConstantFactor.Name = "labelStressConstantFactor";
            // 
            // labelMass
            // 
            resources.ApplyResources(this.labelMass, "labelMass");
            this.labelMass.Name = "labelMass";
            // 
            // labelLowerCompliance
            // 
            resources.ApplyResources(this.labelLowerCompliance, "labelLowerCompliance");
            this.labelLowerCompliance.Name = "labelLowerCompliance";
            // 
            // labelGapTracking
            // 
            resources.ApplyResources(this.labelGapTracking, "labelGapTracking");
            this.labelGapTracking.Name = "labelGapTracking";
            // 
            // textBoxLinearStressConstantFactor
            // 
            resources.ApplyResources(this.textBoxLinearStressConstantFactor, "textBoxLinearStressConstantFactor");
            this.textBoxLinearStressConstantFactor.Name = "textBoxLinearStressConstantFactor";
            this.textBoxLinearStressConstantFactor.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxLinearStressConstantFactor_Validating);
            this.textBoxLinearStressConstantFactor.Validated += new System.EventHandler(this.textBoxLinearStressConstantFactor_Validated);
            // 
            // textBoxStressConstantFactor
            // 
            resources.ApplyResources(this.textBoxStressConstantFactor, "textBoxStressConstantFactor");
            this.textBoxStressConstantFactor.Name = "textBoxStressConstantFactor";
            this.textBoxStressConstantFactor.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxStressConstantFactor_Validating);
            this.textBoxStressConstantFactor.Validated += new System.EventHandler(this.textBoxStressConstantFactor_Validated);
            // 
            // textBoxMass
            // 
            resources.ApplyResources(this.textBoxMass, "textBoxMass");
            this.textBoxMass.Name = "textBoxMass";
            this.textBoxMass.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxMass_Validating);
            this.textBoxMass.Validated += new System.EventHandler(this.textBoxMass_Validated);
            // 
            // textBoxLowerCompliance
            // 
            resources.ApplyResources(this.textBoxLowerCompliance, "textBoxLowerCompliance");
            this.textBoxLowerCompliance.Name = "textBoxLowerCompliance";
            this.textBoxLowerCompliance.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxLowerCompliance_Validating);
            this.textBoxLowerCompliance.Validated += new System.EventHandler(this.textBoxLowerCompliance_Validated);
            // 
            // labelLowerComplianceUnits
            // 
            resources.ApplyResources(this.labelLowerComplianceUnits, "labelLowerComplianceUnits");
            this.labelLowerComplianceUnits.Name = "labelLowerComplianceUnits";
            // 
            // labelMassUnits
            // 
            resources.ApplyResources(this.labelMassUnits, "labelMassUnits");
            this.labelMassUnits.Name = "labelMassUnits";
            // 
            // checkBoxThermalCompensationMode
            // 
            resources.ApplyResources(this.checkBoxThermalCompensationMode, "checkBoxThermalCompensationMode");
            this.checkBoxThermalCompensationMode.Name = "checkBoxThermalCompensationMode";
            this.checkBoxThermalCompensationMode.UseVisualStyleBackColor = true;
            this.checkBoxThermalCompensationMode.CheckedChanged += new System.EventHandler(this.checkBoxThermalCompensationMode_CheckedChanged);
            // 
            // AresG3ConstantsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "AresG2ConstantsPage";
            this.Load += new System.EventHandler(this.ConstantsPage_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

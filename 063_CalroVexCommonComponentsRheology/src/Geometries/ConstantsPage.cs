/*
 * Wizard page for three geometry factors (gap temperature compensation, compliance and inertia)
 * plus a thermal compensation mode check box. The geometry, variables handler and preferences live
 * in one page settings object that every helper call receives. CopyValuesFromGeometry needs all
 * three set; it fills each text box and units label and shows or hides each row by the geometry's
 * Show flags. Each text box is checked in its Validating handler and written back in Validated,
 * while the check box writes the mode straight to the geometry.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    public partial class ConstantsPage : UserControl, IGeometryPage
    {
        /// <summary>
        /// This shared state is passed to every GeometryPageHelper call, so the geometry, handler
        /// and preferences must be assigned before values are copied or validated.
        /// </summary>
        private readonly GeometryPageSettings _pageSettings = new GeometryPageSettings();

        public ConstantsPage()
        {
            this.InitializeComponent();
        }

        #region IGeometryPage Members

        /// <summary>
        /// The setter accepts only an object that implements IGeometryScalars. The getter returns
        /// null if the stored object is not also an IGeometry.
        /// </summary>
        public IGeometry Geometry
        {
            get { return this._pageSettings.Geometry as IGeometry; }
            set
            {
                IGeometryScalars scalars = value as IGeometryScalars;
                CheckParameter.ForNull(scalars, null);
                this._pageSettings.Geometry = scalars;
            }
        }

        public IVariablesHandler VariablesHandler
        {
            get { return this._pageSettings.VariablesHandler; }
            set { this._pageSettings.VariablesHandler = value; }
        }

        public IVariablePreferences Preferences
        {
            get { return this._pageSettings.Preferences; }
            set { this._pageSettings.Preferences = value; }
        }

        public GeometryPageType PageType
        {
            get { return GeometryPageType.Factors; }
        }

        public void CopyFromGeometry()
        {
            this.CopyValuesFromGeometry();
        }
        #endregion

        /// <summary>
        /// The geometry must be a RheologyGeometry; the three preceding checks cover the page
        /// settings the helpers read.
        /// </summary>
        public void CopyValuesFromGeometry()
        {
            CheckParameter.ForNull(this.Geometry, null);
            CheckParameter.ForNull(this.VariablesHandler, null);
            CheckParameter.ForNull(this.Preferences, null);
            RheologyGeometry geometry = this.Geometry as RheologyGeometry;
            CheckParameter.ForNull(geometry, null);
            if (geometry != null)
            {
                GeometryPageHelper.CopyFactorFromGeometry(textBoxGapTracking, labelGapTrackingUnits, RheologyGeometry.GapTemperatureCompensationDefinition,
                    this._pageSettings, toolTip1);
                this.panelGapTrackingVisible(geometry.ShowGapTemperatureCompensation);

                // The box is checked only when the mode is exactly 1. Changing Checked here raises
                // CheckedChanged, which writes 1 or 0 back to the geometry.
                checkBoxThermalCompensationMode.Checked = geometry.GeometryThermalCompMode == 1;
                checkBoxThermalCompensationMode.Visible = geometry.ShowGeometryThermalCompMode;

                GeometryPageHelper.CopyFactorFromGeometry(textBoxCompliance, labelComplianceUnits, RheologyGeometry.ComplianceDefinition, this._pageSettings,
                    toolTip1);
                this.panelComplianceVisible(geometry.ShowCompliance);

                GeometryPageHelper.CopyFactorFromGeometry(textBoxInertia, labelInertiaUnits, RheologyGeometry.InertiaDefinition, this._pageSettings, toolTip1);
                this.panelInertiaVisible(geometry.ShowInertia);
            }
        }

        /// <summary>
        /// Each row's label, text box and units label are shown or hidden together.
        /// </summary>
        private void panelGapTrackingVisible(bool show)
        {
            this.labelGapTracking.Visible = this.textBoxGapTracking.Visible = this.labelGapTrackingUnits.Visible = show;
        }

        private void panelComplianceVisible(bool show)
        {
            this.labelCompliance.Visible = this.textBoxCompliance.Visible = this.labelComplianceUnits.Visible = show;
        }

        private void panelInertiaVisible(bool show)
        {
            this.labelInertia.Visible = this.textBoxInertia.Visible = this.labelInertiaUnits.Visible = show;
        }

        /// <summary>
        /// Only visible, selectable controls are validated, so rows hidden by the Show flags are
        /// never checked. The result is false if any Validating handler cancels.
        /// </summary>
        public bool CheckPageIsValid()
        {
            return base.ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Visible);
        }

        /// <summary>
        /// The helper reports a bad entry through errorProvider and can cancel the event, which
        /// keeps focus in the box and stops Validated from running.
        /// </summary>
        private void textBoxGapTracking_Validating(object sender, CancelEventArgs e)
        {
            GeometryPageHelper.ValidatingFactor(this.textBoxGapTracking, RheologyGeometry.GapTemperatureCompensationDefinition, this._pageSettings, sender,
                e, this.errorProvider);
        }

        private void textBoxGapTracking_Validated(object sender, EventArgs e)
        {
            this.FactorValidated(RheologyGeometry.GapTemperatureCompensationDefinition, this.textBoxGapTracking);
        }

        /// <summary>
        /// This single write-back path is shared by all three text boxes and differs only in the
        /// parameter definition passed.
        /// </summary>
        private void FactorValidated(GeometryParameterDefinition parameterDefinition, TextBox valueControl)
        {
            GeometryPageHelper.ValidatedFactor(valueControl, parameterDefinition, this._pageSettings);
        }

        private void textBoxCompliance_Validating(object sender, CancelEventArgs e)
        {
            GeometryPageHelper.ValidatingFactor(this.textBoxCompliance, RheologyGeometry.ComplianceDefinition, this._pageSettings, sender, e,
                this.errorProvider);
        }

        private void textBoxCompliance_Validated(object sender, EventArgs e)
        {
            this.FactorValidated(RheologyGeometry.ComplianceDefinition, this.textBoxCompliance);
        }

        private void textBoxInertia_Validating(object sender, CancelEventArgs e)
        {
            GeometryPageHelper.ValidatingFactor(this.textBoxInertia, RheologyGeometry.InertiaDefinition, this._pageSettings, sender, e, this.errorProvider);
        }

        private void textBoxInertia_Validated(object sender, EventArgs e)
        {
            this.FactorValidated(RheologyGeometry.InertiaDefinition, this.textBoxInertia);
        }

        /// <summary>
        /// The mode is stored as 1 when checked and 0 otherwise.
        /// </summary>
        private void checkBoxThermalCompensationMode_CheckedChanged(object sender, EventArgs e)
        {
            RheologyGeometry geometry = this.Geometry as RheologyGeometry;
            CheckParameter.ForNull(geometry, null);
            if (geometry != null)
            {
                geometry.GeometryThermalCompMode = (this.checkBoxThermalCompensationMode.Checked ? 1 : 0);
            }
        }

        /// <summary>
        /// The check box caption is set on Load rather than in the constructor, so a subclass
        /// override runs once the control is loading.
        /// </summary>
        private void ConstantsPage_Load(object sender, EventArgs e)
        {
            this.UpdateThermalCompensationModeCheckBoxText(this.checkBoxThermalCompensationMode);
        }

        /// <summary>
        /// Empty hook: the base page leaves the designer text unchanged, and subclasses can
        /// override it to change the caption.
        /// </summary>
        protected virtual void UpdateThermalCompensationModeCheckBoxText(CheckBox checkBox)
        {
        }
    }
}

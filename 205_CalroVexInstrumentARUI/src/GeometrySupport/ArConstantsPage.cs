/*
 * Shows and edits one geometry's constants: gap temperature compensation, compliance, linear
 * compliance, inertia, bearing friction, stress constant factor and linear stress constant factor.
 * Geometry, VariablesHandler and Preferences are all kept in one shared _pageSettings object, and
 * every GeometryPageHelper call receives it. All three must be set before CopyValuesFromGeometry
 * runs. That method fills each text box and its units label, then shows or hides each row
 * according to the rheology geometry. Edits come back through paired Validating and Validated
 * handlers, while the two check boxes write straight onto the rheology geometry.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.InstrumentARUI.GeometrySupport {
	/// <summary>
	/// AR UI control for AR constants.
	/// </summary>
	public partial class ArConstantsPage : UserControl, IGeometryPage {
		/// <summary>
		/// Initializes a new instance of the ArConstantsPage class.
		/// </summary>
		public ArConstantsPage() {
			// Builds the controls and wires their Validating, Validated and CheckedChanged
			// handlers, so it must run before any other member touches a control.
			InitializeComponent();
		}

		/// <summary>
		/// The single settings object shared by this page and every helper call, so the copy and
		/// validation helpers all work against the same geometry, variables handler and
		/// preferences.
		/// </summary>
		private readonly GeometryPageSettings _pageSettings = new GeometryPageSettings();

        /// <summary>
        /// The getter uses an as cast, so it returns null when nothing is set or the stored object
        /// is not an IGeometry. The setter's null check runs on the IGeometryScalars cast result,
        /// so a value that lacks that interface reaches the check as null, just like a null value.
        /// </summary>
        public IGeometry Geometry {
		    get { return _pageSettings.Geometry as IGeometry; }
		    set {
				var geometryScalars = value as IGeometryScalars;
				CheckParameter.ForNull(geometryScalars, null);
				_pageSettings.Geometry = geometryScalars;
			} // set
		} // property Geometry

        /// <summary>
        /// Kept in the shared settings rather than a field, so helpers that take _pageSettings can
        /// reach it.
        /// </summary>
        public IVariablesHandler VariablesHandler {
			get { return _pageSettings.VariablesHandler; }
			set { _pageSettings.VariablesHandler = value; }
		} // property VariablesHandler

        public IVariablePreferences Preferences {
			get { return _pageSettings.Preferences; }
			set { _pageSettings.Preferences = value; }
		} // property Preferences

        /// <summary>
        /// Fixed: this page always reports itself as the constants page.
        /// </summary>
        public GeometryPageType PageType {
			get { return GeometryPageType.Constants; }
		} // property PageType

		/// <summary>
		/// Copy values from the geometry to the page.
		/// </summary>
		public void CopyFromGeometry() {
			// Delegates to CopyValuesFromGeometry, which does the actual work.
			CopyValuesFromGeometry();
		} // CopyFromGeometry

		/// <summary>
		/// Copy values from the geometry to the page.
		/// </summary>
		public void CopyValuesFromGeometry() {
			// All three prerequisites are checked before any control is touched.
			CheckParameter.ForNull(Geometry, null);
			CheckParameter.ForNull(VariablesHandler, null);
			CheckParameter.ForNull(Preferences, null);

			// This rheology geometry decides every row's visibility. Most rows follow a Show flag,
			// but the linear compliance row is shown only when the geometry is an
			// ArOspDoubleConcentricCylinders.
			var rheologyGeometry = GeometryArUiHelper.GetRheologyGeometry(Geometry);

			// Gap Temperature Compensation box
			GeometryPageHelper.CopyFactorFromGeometry(textBoxGapTracking, labelGapTrackingUnits,
				RheologyGeometry.GapTemperatureCompensationDefinition, _pageSettings, toolTip1);

			// Gap Temperature Compensation Visibility and check box
			PanelGapTrackingVisible(rheologyGeometry.ShowGapTemperatureCompensation);
			// Changing Checked raises CheckedChanged, whose handler writes the same value back to
			// the geometry, so loading the page round-trips this flag.
			checkBoxThermalCompensationMode.Checked = rheologyGeometry.GapTemperatureCompensationEnabled;
			checkBoxThermalCompensationMode.Visible = rheologyGeometry.ShowGeometryThermalCompMode;

			// Compliance box
			GeometryPageHelper.CopyFactorFromGeometry(textBoxCompliance, labelComplianceUnits,
				RheologyGeometry.ComplianceDefinition, _pageSettings, toolTip1);

			// Compliance Visibility
			PanelComplianceVisible(rheologyGeometry.ShowCompliance);

			// Linear Compliance box
			GeometryPageHelper.CopyFactorFromGeometry(textBoxLinearCompliance, labelLinearComplianceUnits,
				ArOspDoubleConcentricCylinders.LinearComplianceDefinition, _pageSettings, toolTip1);

			// Linear Compliance Visibility
			PanelLinearComplianceVisible(rheologyGeometry is ArOspDoubleConcentricCylinders);

			// Inertia box
			GeometryPageHelper.CopyFactorFromGeometry(textBoxInertia, labelInertiaUnits,
				RheologyGeometry.InertiaDefinition, _pageSettings, toolTip1);
			// Inertia follows the same copy-then-show pattern as gap tracking and compliance.
			panelInertiaVisible(rheologyGeometry.ShowInertia);

			// Friction box
			GeometryPageHelper.CopyFactorFromGeometry(textBoxFriction, labelFrictionUnits,
				GeometryArHelper.BearingFrictionDefinition, _pageSettings, toolTip1);
			// As with the thermal check box, a change here raises CheckedChanged, which pushes the
			// value back through SetBearingFrictionCorrectionEnabled.
			checkBoxFrictionEnabled.Checked = GeometryArHelper.GetBearingFrictionCorrectionEnabled(rheologyGeometry);

			// The friction row's visibility is changed only for geometries that implement
			// IArGeometryCalibration. For any other geometry, the friction controls keep whatever
			// visibility they already had.
			var calibration = rheologyGeometry as IArGeometryCalibration;
			if (calibration != null) {
				PanelFrictionVisible(calibration.AllowCalibrateBearingFriction);
			} // if

			// Stress constant
			GeometryPageHelper.CopyMiscellaneousFromGeometry(textBoxStressConstantFactor, null,
				RheologyGeometry.StressConstantFactorDefinition, _pageSettings, toolTip1);

			// Stress constant visibility
			PanelStressConstantFactorVisible(rheologyGeometry.ShowStressConstantFactor);

			// Linear Stress constant
			GeometryPageHelper.CopyMiscellaneousFromGeometry(textBoxLinearStressConstantFactor, null,
				ArOspDoubleConcentricCylinders.LinearStressConstantFactorDefinition, _pageSettings, toolTip1);

			// Linear Stress constant visibility
			PanelLinearStressConstantFactorVisible(rheologyGeometry.ShowOrthogonalStressConstantFactor);
		} // CopyValuesFromGeometry

		/// <summary>
		/// Shows or hides the fields for the gap tracking tempeature compensation.
		/// </summary>
		private void PanelGapTrackingVisible(bool show) {
			// The chained assignment gives the label, text box and units label the same
			// visibility.
			labelGapTracking.Visible = textBoxGapTracking.Visible = labelGapTrackingUnits.Visible = show;
		} // PanelGapTrackingVisible

		/// <summary>
		/// Shows or hides the fields for the compliance.
		/// </summary>
		private void PanelComplianceVisible(bool show) {
            // Same chained pattern for the compliance row.
            labelCompliance.Visible = textBoxCompliance.Visible = labelComplianceUnits.Visible = show;
        } // PanelComplianceVisible

        /// <summary>
        /// Shows or hides the fields for the linear compliance.
        /// </summary>
        private void PanelLinearComplianceVisible(bool show) {
            // Same pattern for the linear compliance row, which CopyValuesFromGeometry drives from
            // a type test.
            labelLinearCompliance.Visible = textBoxLinearCompliance.Visible = labelLinearComplianceUnits.Visible = show;
        } // PanelLinearComplianceVisible

        /// <summary>
        /// Same pattern for the inertia row.
        /// </summary>
        private void panelInertiaVisible(bool show) {
			labelInertia.Visible = textBoxInertia.Visible = labelInertiaUnits.Visible = show;
		}

		/// <summary>
		/// Shows or hides the fields for the friction compensation.
		/// </summary>
		private void PanelFrictionVisible(bool show) {
			// The friction row also includes its enable check box, so all four controls appear or
			// disappear together.
			labelFriction.Visible = textBoxFriction.Visible = labelFrictionUnits.Visible = checkBoxFrictionEnabled.Visible = show;
		} // PanelFrictionVisible

		/// <summary>
		/// Shows or hides the fields for the Stress Constant Factor.
		/// </summary>
		private void PanelStressConstantFactorVisible(bool show) {
			// Only two controls here: the stress constant row has no units label, which matches
			// the null units label passed to CopyMiscellaneousFromGeometry.
			labelStressConstantFactor.Visible = textBoxStressConstantFactor.Visible = show;

			//// No display unint control at this time
		} // PanelStressConstantFactorVisible

        /// <summary>
        /// Shows or hides the fields for the Linear Stress Constant Factor.
        /// </summary>
        private void PanelLinearStressConstantFactorVisible(bool show) {
            // Like the stress constant row, this row has no units label.
            labelLinearStressConstantFactor.Visible = textBoxLinearStressConstantFactor.Visible = show;

            //// No display unint control at this time
        } // PanelLinearStressConstantFactorVisible

        /// <summary>
        /// Raises Validating on selectable, visible child controls and returns false if any handler
        /// cancels. Hidden rows are skipped, so their text is never checked.
        /// </summary>
        public bool CheckPageIsValid() {
			return ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Visible);
		} // CheckPageIsValid

		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Called by framework.")]
		private void TextBoxGapTrackingValidating(object sender, CancelEventArgs e) {
			// Passes the event args so the helper can cancel the focus change, and passes
			// errorProvider so it can show an error next to the box.
			GeometryPageHelper.ValidatingFactor(textBoxGapTracking, RheologyGeometry.GapTemperatureCompensationDefinition, _pageSettings, sender, e, errorProvider);
		} // TextBoxGapTrackingValidating

		/// <summary>
		/// WinForms raises Validated only after Validating was not cancelled, so this runs only for
		/// accepted input.
		/// </summary>
		private void TextBoxGapTrackingValidated(object sender, EventArgs e) {
			FactorValidated(RheologyGeometry.GapTemperatureCompensationDefinition, textBoxGapTracking);
		} // TextBoxGapTrackingValidated

		/// <summary>
		/// Shared by the four factor rows (gap tracking, compliance, linear compliance, inertia,
		/// friction) so each Validated handler needs only its definition and text box.
		/// </summary>
		private void FactorValidated(GeometryParameterDefinition parameterDefinition, TextBox valueControl) {
			GeometryPageHelper.ValidatedFactor(valueControl, parameterDefinition, _pageSettings);
		} // FactorValidated

		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Called by framework.")]
		private void TextBoxComplianceValidating(object sender, CancelEventArgs e) {
			// Compliance uses the same factor validation as gap tracking, with its own parameter
			// definition.
			GeometryPageHelper.ValidatingFactor(textBoxCompliance, RheologyGeometry.ComplianceDefinition, _pageSettings, sender, e, errorProvider);
		} // TextBoxComplianceValidating

		private void TextBoxComplianceValidated(object sender, EventArgs e) {
			// Completes compliance validation through the shared factor path.
			FactorValidated(RheologyGeometry.ComplianceDefinition, textBoxCompliance);
		} // TextBoxComplianceValidated

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Called by framework.")]
        private void TextBoxLinearComplianceValidating(object sender, CancelEventArgs e) {
            // Uses the definition from ArOspDoubleConcentricCylinders, the only geometry for which
            // this row is shown.
            GeometryPageHelper.ValidatingFactor(textBoxLinearCompliance, ArOspDoubleConcentricCylinders.LinearComplianceDefinition, _pageSettings, sender, e, errorProvider);
        } // TextBoxLinearComplianceValidating

        private void TextBoxLinearComplianceValidated(object sender, EventArgs e) {
            // Completes linear compliance validation through the shared factor path.
            FactorValidated(ArOspDoubleConcentricCylinders.LinearComplianceDefinition, textBoxLinearCompliance);
        } // TextBoxLinearComplianceValidated

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Called by framework.")]
		private void TextBoxInertiaValidating(object sender, CancelEventArgs e) {
			// Inertia is validated as a factor like the other unit-bearing rows.
			GeometryPageHelper.ValidatingFactor(textBoxInertia, RheologyGeometry.InertiaDefinition, _pageSettings, sender, e, errorProvider);
		} // TextBoxInertiaValidating

		private void TextBoxInertiaValidated(object sender, EventArgs e) {
			// Completes inertia validation through the shared factor path.
			FactorValidated(RheologyGeometry.InertiaDefinition, textBoxInertia);
		} // TextBoxInertiaValidated

		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Called by framework.")]
		private void TextBoxFrictionValidating(object sender, CancelEventArgs e) {
			// The friction definition comes from GeometryArHelper rather than RheologyGeometry,
			// matching the one used when copying the value in.
			GeometryPageHelper.ValidatingFactor(textBoxFriction, GeometryArHelper.BearingFrictionDefinition, _pageSettings, sender, e, errorProvider);
		} // TextBoxFrictionValidating

		private void TextBoxFrictionValidated(object sender, EventArgs e) {
			// Completes friction validation through the shared factor path.
			FactorValidated(GeometryArHelper.BearingFrictionDefinition, textBoxFriction);
		} // TextBoxFrictionValidated

		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Called by framework.")]
		private void CheckBoxThermalCompensationModeCheckedChanged(object sender, EventArgs e) {
            // Fetches the rheology geometry again on each change and sets the flag directly,
            // without going through the validation helpers.
            GeometryArUiHelper.GetRheologyGeometry(Geometry).GapTemperatureCompensationEnabled = checkBoxThermalCompensationMode.Checked;
		} // CheckBoxThermalCompensationModeCheckedChanged

		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Called by framework.")]
		private void TextBoxStressConstantFactorValidating(object sender, CancelEventArgs e) {
			// Stress constant rows use the Miscellaneous helpers rather than the Factor ones,
			// matching CopyMiscellaneousFromGeometry, which is given no units label.
			GeometryPageHelper.ValidatingMiscellaneous(textBoxStressConstantFactor, RheologyGeometry.StressConstantFactorDefinition, _pageSettings, sender, e, errorProvider);
		} // TextBoxStressConstantFactorValidating

		private void TextBoxStressConstantFactorValidated(object sender, EventArgs e) {
			// Calls the Miscellaneous helper directly instead of going through FactorValidated,
			// because this row is not a factor.
			GeometryPageHelper.ValidatedMiscellaneous(textBoxStressConstantFactor, RheologyGeometry.StressConstantFactorDefinition, _pageSettings);
		} // TextBoxStressConstantFactorValidated

		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Called by framework.")]
		private void CheckBoxFrictionEnabledCheckedChanged(object sender, EventArgs e) {
			// The friction flag is set through GeometryArHelper rather than a property on the
			// rheology geometry, mirroring how it is read in CopyValuesFromGeometry.
			GeometryArHelper.SetBearingFrictionCorrectionEnabled(GeometryArUiHelper.GetRheologyGeometry(Geometry), checkBoxFrictionEnabled.Checked);
		} // CheckBoxFrictionEnabledCheckedChanged

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Called by framework.")]
        private void textBoxLinearStressConstantFactor_Validated(object sender, EventArgs e) {
            // Completion step for the linear stress constant, using the
            // ArOspDoubleConcentricCylinders definition.
            GeometryPageHelper.ValidatedMiscellaneous(textBoxLinearStressConstantFactor, ArOspDoubleConcentricCylinders.LinearStressConstantFactorDefinition, _pageSettings);
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Called by framework.")]
        private void textBoxLinearStressConstantFactor_Validating(object sender, CancelEventArgs e) {
            // Validation step for the linear stress constant, using the same Miscellaneous helper
            // as the stress constant row.
            GeometryPageHelper.ValidatingMiscellaneous(textBoxLinearStressConstantFactor, ArOspDoubleConcentricCylinders.LinearStressConstantFactorDefinition, _pageSettings, sender, e, errorProvider);
        }
    } // class ArConstantsPage
} // namespace

/*
 * Binds a pressure cell geometry's scalar values to the form controls built in
 * InitializeComponent. The caller sets Geometry, VariablesHandler and Preferences, then calls
 * CopyValuesFromGeometry, which fills every field and shows or hides rows according to the stored
 * bob type. Afterwards, text box Validating handlers check input through GeometryPageHelper and
 * the errorProvider, and Validated handlers write the value back. Combo box and radio button
 * handlers write straight to ConnectedGeometry. The shared _initializing flag mutes those handlers
 * while the page is being filled, and a bob type change stores the new type and then refills the
 * whole page.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.InstrumentARUI.GeometrySupport
{
    public partial class ArPressureCellDimensionsPage : UserControl, IGeometryPageAutoFill
    {
        /// <summary>
        /// Holds the geometry, variables handler and preferences; every GeometryPageHelper call
        /// receives this one object, so they all read and write the same geometry.
        /// </summary>
        private readonly GeometryPageSettings _pageSettings = new GeometryPageSettings();

        /// <summary>
        /// True only while CopyValuesFromGeometry runs. Setting Checked and SelectedIndex there
        /// raises the event handlers, and this flag stops them from writing back to the geometry or
        /// re-entering BobTypeChanged. Only the Validating handlers check it, not the Validated
        /// ones.
        /// </summary>
        private bool _initializing;

        public ArPressureCellDimensionsPage()
        {
            InitializeComponent();
        }

        #region IGeometryPage
        public IGeometry Geometry
        {
            get
            {
                return _pageSettings.Geometry as IGeometry;
            }

            set
            {
                // A value that does not implement IGeometryScalars becomes null through the as
                // cast and is passed to CheckParameter.ForNull before being stored. The getter
                // likewise yields null if the stored object is not an IGeometry.
                IGeometryScalars geometryScalars = value as IGeometryScalars;
                CheckParameter.ForNull(geometryScalars, null);
                _pageSettings.Geometry = geometryScalars;
            }
        }

        public IVariablesHandler VariablesHandler
        {
            get
            {
                return _pageSettings.VariablesHandler;
            }

            set
            {
                _pageSettings.VariablesHandler = value;
            }
        }

        public IVariablePreferences Preferences
        {
            get
            {
                return _pageSettings.Preferences;
            }

            set
            {
                _pageSettings.Preferences = value;
            }
        }

        public GeometryPageType PageType
        {
            get
            {
                // Fixed, whatever geometry is attached.
                return GeometryPageType.DimensionalPage;
            }
        }

        public void CopyFromGeometry()
        {
            // Interface entry point; all work is in the public method below.
            CopyValuesFromGeometry();
        }
        #endregion IGeometryPage

        #region Methods
        public void CopyValuesFromGeometry()
        {
            // All three settings must be assigned before the page can be filled.
            CheckParameter.ForNull(Geometry, null);
            CheckParameter.ForNull(VariablesHandler, null);
            CheckParameter.ForNull(Preferences, null);

            // Set before any control changes, because the copy steps below fire
            // SelectedIndexChanged and CheckedChanged.
            _initializing = true;
            // The bob type is stored as a double scalar and truncated to int, so 1.0 becomes 1. If
            // it matches none of the three enum values, all three flags are false and the conical,
            // vane and starch rows are all hidden.
            int bobType = (int)_pageSettings.Geometry.GetDimension(ConnectedGeometry.BobTypeDimension.ScalarId);
            bool isConical = bobType == (int)ArPressureCell.ArPressureCellBobType.Conical;
            bool isVane = bobType == (int)ArPressureCell.ArPressureCellBobType.Vane;
            bool isStarch = bobType == (int)ArPressureCell.ArPressureCellBobType.Starch;
            // Each value is copied whether or not its row will be visible, and then visibility is
            // set. Conical shows bob diameter, length and cup diameter, starch shows the
            // calibration factor, and vane shows stress constant, strain constant and fluid
            // density factor. Gap, backoff distance, material and surface finish are not tied to
            // bob type.
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxBobDiameter, unitsBobDiameter, ConcentricCylinders.BobDiameterDimension, _pageSettings, toolTip1);
            PanelBobDiameterVisible(isConical);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxLength, unitsLength, ConcentricCylinders.BobLengthDimension, _pageSettings, toolTip1);
            PanelLengthVisible(isConical);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxCupDiameter, unitsCupDiameter, ConcentricCylinders.CupDiameterDimension, _pageSettings, toolTip1);
            PanelCupDiameterVisible(isConical);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxStarchCalibrationFactor, unitsStarchCalibrationFactor, StarchCellHelper.CalibrationFactorDimension, _pageSettings, toolTip1);
            PanelStarchCalibrationFactorVisible(isStarch);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxStressConstant, unitsStressConstant, RheologyGeometry.StressConstantDimensionDefinition, _pageSettings, toolTip1);
            PanelStressConstantVisible(isVane);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxStrainConstant, unitsStrainConstant, RheologyGeometry.StrainConstantDimensionDefinition, _pageSettings, toolTip1);
            PanelStrainConstantVisible(isVane);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxFluidDensityFactor, unitsFluidDensityFactor, RheologyGeometry.FluidDensityFactorDimensionDefinition, _pageSettings, toolTip1);
            PanelFluidDensityFactorVisible(isVane);
            // Shared with the bob diameter Validated handler, so the gap display is refreshed in
            // both places.
            CopyGapValue();
            GeometryPageHelper.CopyMiscellaneousFromGeometry(textBoxBackoffDistance, unitsBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings, toolTip1);
            GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxMaterial, ConnectedGeometry.MaterialDefinition, _pageSettings, false);
            // The environmental system row is both shown and filled only when
            // ShowEnvironmentalSystem is true; otherwise the combo box keeps whatever it held.
            PanelEnvironmentalSystemVisible(ConnectedGeometry.ShowEnvironmentalSystem);
            if (ConnectedGeometry.ShowEnvironmentalSystem)
            {
                GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxEnvironmentalSystem, ConnectedGeometry.GeometryEnvironmentalSystemDefinition, _pageSettings, false);
            }
            // The serial number text is set even when its panel is about to be hidden.
            labelSerialNumber.Text = ConnectedGeometry.SerialNumber.ToString(CultureInfo.CurrentCulture);
            panelSerialNumber.Visible = ConnectedGeometry.ShowSerialNumber;
            // These compare against the literals 0, 1 and 2, not against the enum values used for
            // the flags above. Because _initializing is still set, their CheckedChanged handlers
            // do nothing here.
            radioButtonConical.Checked = (bobType == 0);
            radioButtonVane.Checked = (bobType == 1);
            radioButtonStarch.Checked = (bobType == 2);
            GeometryPageHelper.CopyDimensionFromGeometry(comboBoxMaterial, ConnectedGeometry.MaterialDefinition, _pageSettings);
            GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxSurfaceFinish, ConnectedGeometry.SurfaceFinishDefinition, _pageSettings, false);

            // Cleared last, so no handler writes to the geometry during any step above.
            _initializing = false;
        }

        /// <summary>
        /// Re-reads the gap from the geometry and enables or greys out its row according to
        /// EnableGap.
        /// </summary>
        private void CopyGapValue()
        {
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxGap, unitsGap, ConcentricCylinders.GapDimension, _pageSettings, toolTip1);
            PanelGapEnabled(ConnectedGeometry.EnableGap);
        }

        /// <summary>
        /// Each visibility helper sets the text box, units label and caption label to the same
        /// value through chained assignment.
        /// </summary>
        private void PanelBobDiameterVisible(bool show)
        {
            textBoxBobDiameter.Visible = unitsBobDiameter.Visible = labelBobDiameter.Visible = show;
        }

        private void PanelLengthVisible(bool show)
        {
            textBoxLength.Visible = unitsLength.Visible = labelLength.Visible = show;
        }

        private void PanelCupDiameterVisible(bool show)
        {
            textBoxCupDiameter.Visible = unitsCupDiameter.Visible = labelCupDiameter.Visible = show;
        }

        private void PanelStarchCalibrationFactorVisible(bool show)
        {
            textBoxStarchCalibrationFactor.Visible = unitsStarchCalibrationFactor.Visible = labelStarchCalibrationFactor.Visible = show;
        }

        private void PanelStressConstantVisible(bool show)
        {
            textBoxStressConstant.Visible = unitsStressConstant.Visible = labelStressConstant.Visible = show;
        }

        private void PanelStrainConstantVisible(bool show)
        {
            textBoxStrainConstant.Visible = unitsStrainConstant.Visible = labelStrainConstant.Visible = show;
        }

        private void PanelFluidDensityFactorVisible(bool show)
        {
            textBoxFluidDensityFactor.Visible = unitsFluidDensityFactor.Visible = labelFluidDensityFactor.Visible = show;
        }

        /// <summary>
        /// This row has no units label, so only two controls are toggled.
        /// </summary>
        private void PanelEnvironmentalSystemVisible(bool show)
        {
            comboBoxEnvironmentalSystem.Visible = labelEnvironmentalSystem.Visible = show;
        }

        /// <summary>
        /// Uses Enabled rather than Visible, so the gap row stays on screen but greyed.
        /// </summary>
        private void PanelGapEnabled(bool enable)
        {
            textBoxGap.Enabled = unitsGap.Enabled = labelGap.Enabled = enable;
        }

        public bool CheckPageIsValid()
        {
            // ValidateChildren raises Validating only on selectable, visible children, so rows
            // hidden for the current bob type are not checked. It returns false if any handler
            // cancelled.
            return ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Visible);
        }

        public void AutoFill(GeometryCodingEntry codingEntry)
        {
            // Null entries and entries for other geometry types leave the page untouched.
            if (codingEntry == null || codingEntry.GetFormGeometryType() != GeometryType.PressureCell)
            {
                return;
            }

            // Setting Checked here is outside initialization, so the matching CheckedChanged
            // handler stores the bob type and refills the page through BobTypeChanged. An unlisted
            // GeomType leaves the bob type unchanged.
            switch (codingEntry.GeomType)
            {
                case CTGeometryTypeEnum.CTG_TA_RH_PC:
                    radioButtonConical.Checked = true;
                    break;

                case CTGeometryTypeEnum.CTG_TA_RH_PCS:
                    radioButtonStarch.Checked = true;
                    break;

                case CTGeometryTypeEnum.CTG_TA_RH_PCV:
                    radioButtonVane.Checked = true;
                    break;
            }

            // An out-of-range index, such as -1 or a value equal to Items.Count, falls back to
            // index 5. Either assignment raises SelectedIndexChanged, which writes Material to the
            // geometry.
            int materialIndex = codingEntry.GetMaterialIndex();
            if (materialIndex >= 0 && materialIndex < comboBoxMaterial.Items.Count)
            {
                comboBoxMaterial.SelectedIndex = materialIndex;
            }
            else
            {
                comboBoxMaterial.SelectedIndex = 5;
            }

            // Surface is treated as one-based against the list: Surface 1 selects index 0, and
            // Surface 0 gives -1 and falls back to index 4.
            int surfaceIndex = ((int)codingEntry.Surface) - 1;
            if (surfaceIndex >= 0 && surfaceIndex < comboBoxSurfaceFinish.Items.Count)
            {
                comboBoxSurfaceFinish.SelectedIndex = surfaceIndex;
            }
            else
            {
                comboBoxSurfaceFinish.SelectedIndex = 4;
            }
        }

        /// <summary>
        /// Geometry cast to ArPressureCell; it is null for any other geometry type. The combo box
        /// and radio button handlers dereference it without a check.
        /// </summary>
        public ArPressureCell ConnectedGeometry
        {
            get
            {
                return Geometry as ArPressureCell;
            }
        }
        #endregion Methods

        #region Events

        /// <summary>
        /// The combo box handlers store the zero-based SelectedIndex directly on the geometry
        /// rather than going through GeometryPageHelper.
        /// </summary>
        private void ComboBoxMaterialSelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                ConnectedGeometry.Material = comboBoxMaterial.SelectedIndex;
            }
        }

        private void ComboBoxEnvironmentalSystemSelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                ConnectedGeometry.GeometryEnvironmentalSystem = comboBoxEnvironmentalSystem.SelectedIndex;
            }
        }

        /// <summary>
        /// Each Validating handler is skipped during initialization and otherwise passes the
        /// control, its definition, the shared settings, the cancel args and the errorProvider to
        /// the helper.
        /// </summary>
        private void TextBoxBobDiameterValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing)
            {
                return;
            }
            GeometryPageHelper.ValidatingDimension(textBoxBobDiameter, ConcentricCylinders.BobDiameterDimension, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxBobDiameterValidated(object sender, EventArgs e)
        {
            // After the bob diameter is written, the cup diameter is re-checked against it. A
            // throwaway CancelEventArgs is used, so its cancel result is ignored and cannot hold
            // focus. Then the gap row is refreshed.
            GeometryPageHelper.ValidatedDimension(textBoxBobDiameter, ConcentricCylinders.BobDiameterDimension, _pageSettings);
            System.ComponentModel.CancelEventArgs cancelEvent = new System.ComponentModel.CancelEventArgs();
            GeometryPageHelper.ValidatingDimension(textBoxCupDiameter, ConcentricCylinders.CupDiameterDimension, _pageSettings, textBoxBobDiameter, cancelEvent, errorProvider);
            CopyGapValue();
        }

        private void TextBoxLengthValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing)
            {
                return;
            }
            GeometryPageHelper.ValidatingDimension(textBoxLength, ConcentricCylinders.BobLengthDimension, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxLengthValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxLength, ConcentricCylinders.BobLengthDimension, _pageSettings);
        }

        private void TextBoxCupDiameterValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing)
            {
                return;
            }
            GeometryPageHelper.ValidatingDimension(textBoxCupDiameter, ConcentricCylinders.CupDiameterDimension, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxCupDiameterValidated(object sender, EventArgs e)
        {
            // Mirrors the bob diameter handler: once the cup diameter is stored, the bob diameter
            // is re-checked with a discarded CancelEventArgs.
            GeometryPageHelper.ValidatedDimension(textBoxCupDiameter, ConcentricCylinders.CupDiameterDimension, _pageSettings);
            System.ComponentModel.CancelEventArgs cancelEvent = new System.ComponentModel.CancelEventArgs();
            GeometryPageHelper.ValidatingDimension(textBoxBobDiameter, ConcentricCylinders.BobDiameterDimension, _pageSettings, textBoxCupDiameter, cancelEvent, errorProvider);
        }

        private void TextBoxGapValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing)
            {
                return;
            }
            GeometryPageHelper.ValidatingDimension(textBoxGap, ConcentricCylinders.GapDimension, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxGapValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxGap, ConcentricCylinders.GapDimension, _pageSettings);
        }

        private void TextBoxBackoffDistanceValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing)
            {
                return;
            }
            // Backoff distance uses the Miscellaneous helper pair and BackoffDistanceDefinition
            // rather than a dimension definition.
            GeometryPageHelper.ValidatingMiscellaneous(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxBackoffDistanceValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedMiscellaneous(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings);
        }

        private void TextBoxStressConstantValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing)
            {
                return;
            }
            GeometryPageHelper.ValidatingDimension(textBoxStressConstant, RheologyGeometry.StressConstantDimensionDefinition, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxStressConstantValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxStressConstant, RheologyGeometry.StressConstantDimensionDefinition, _pageSettings);
        }

        private void TextBoxStrainConstantValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing)
            {
                return;
            }
            GeometryPageHelper.ValidatingDimension(textBoxStrainConstant, RheologyGeometry.StrainConstantDimensionDefinition, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxStrainConstantValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxStrainConstant, RheologyGeometry.StrainConstantDimensionDefinition, _pageSettings);
        }

        private void TextBoxFluidDensityFactorValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing)
            {
                return;
            }
            GeometryPageHelper.ValidatingDimension(textBoxFluidDensityFactor, RheologyGeometry.FluidDensityFactorDimensionDefinition, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxFluidDensityFactorValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxFluidDensityFactor, RheologyGeometry.FluidDensityFactorDimensionDefinition, _pageSettings);
        }

        private void RadioButtonConicalCheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires both for the button losing its check and for the one gaining
            // it; testing Checked makes only the newly selected button act.
            if (!_initializing && radioButtonConical.Checked)
            {
                BobTypeChanged(ArPressureCell.ArPressureCellBobType.Conical);
            }
        }

        /// <summary>
        /// Wired in the designer to textBoxStarchCalibrationFactor despite the shorter handler
        /// name.
        /// </summary>
        private void TextBoxCalibrationFactorValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing)
            {
                return;
            }
            GeometryPageHelper.ValidatingDimension(textBoxStarchCalibrationFactor, StarchCellHelper.CalibrationFactorDimension, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxCalibrationFactorValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxStarchCalibrationFactor, StarchCellHelper.CalibrationFactorDimension, _pageSettings);
        }

        private void RadioButtonVaneCheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing && radioButtonVane.Checked)
            {
                BobTypeChanged(ArPressureCell.ArPressureCellBobType.Vane);
            }
        }

        private void RadioButtonStarchCheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing && radioButtonStarch.Checked)
            {
                BobTypeChanged(ArPressureCell.ArPressureCellBobType.Starch);
            }
        }

        private void BobTypeChanged(ArPressureCell.ArPressureCellBobType newBobType)
        {
            // Stores the enum as a double scalar and then refills the whole page, which applies
            // the new row visibility. For example, choosing Vane hides bob diameter, length and
            // cup diameter and shows the stress, strain and fluid density rows. Re-checking the
            // radio buttons inside the refill is inert because _initializing is set.
            _pageSettings.Geometry.SetDimension(ConnectedGeometry.BobTypeDimension.ScalarId, (double)newBobType);
            CopyValuesFromGeometry();
        }


        #endregion Events

        private void comboBoxSurfaceFinish_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores the zero-based SelectedIndex as-is, whereas AutoFill subtracts one from the
            // coding entry's Surface value before selecting.
            if (!_initializing)
            {
                ConnectedGeometry.SurfaceFinish = comboBoxSurfaceFinish.SelectedIndex;
            }
        }
    }
}

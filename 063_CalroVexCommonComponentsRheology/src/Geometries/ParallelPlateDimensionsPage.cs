/*
 * A user control that edits a parallel plate geometry's diameter, gap, trim gap, backoff distance,
 * material, environmental system, surface finish and disposable and solvent trap flags. Geometry,
 * VariablesHandler and Preferences must all be set before CopyValuesFromGeometry, which fills
 * every control from the geometry through GeometryPageHelper while _initializing is set.
 * Afterwards, control events write user changes back into the same geometry, with numeric entries
 * checked in Validating and stored in Validated. AutoFill applies a geometry coding entry to the
 * controls, and those changes reach the geometry through the same event handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using App = CalroVex.Utils.MainApp;
using InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    public partial class ParallelPlateDimensionsPage : UserControl, IGeometryPageAutoFill, IGeometryPage
    {
        /// <summary>
        /// AutoFill acts only on a coding entry whose form geometry type is in this list; any other
        /// entry is ignored.
        /// </summary>
        private List<GeometryType> _validGeometryTypes = new List<GeometryType> {
            GeometryType.ParallelPlate, GeometryType.ParallelPlate
        };

        /// <summary>
        /// True only while CopyValuesFromGeometry fills the controls; most handlers return early
        /// while it is set, so filling the controls neither validates nor writes the values back.
        /// The disposable check box and the Validated handlers have no such check.
        /// </summary>
        private bool _initializing;
        /// <summary>
        /// Holds the geometry, variables handler and preferences, and is handed to every
        /// GeometryPageHelper call so they all read and write the same geometry.
        /// </summary>
        private readonly GeometryPageSettings _pageSettings = new GeometryPageSettings();

        public ParallelPlateDimensionsPage()
        {
            // Builds the controls and wires their handlers; no values are shown until
            // CopyValuesFromGeometry runs.
            InitializeComponent();
        }

        #region Implementation of IGeometryPage

        public IGeometry Geometry
        {
            get
            {
                // Returns null when the stored geometry does not implement IGeometry.
                return _pageSettings.Geometry as IGeometry;
            }
            set
            {
                // A value that does not implement IGeometryScalars becomes null here, so it is
                // passed to the null check the same way a null value is.
                IGeometryScalars geometryDimension = value as IGeometryScalars;
                General.CheckParameter.ForNull(geometryDimension);
                _pageSettings.Geometry = geometryDimension;
            }
        }

        public Variables.IVariablesHandler VariablesHandler
        {
            get { return _pageSettings.VariablesHandler; }
            set { _pageSettings.VariablesHandler = value; }
        }
        /// <summary>
        /// Gets or sets the preferences.
        /// </summary>
        /// <value>The preferences.</value>
        public Variables.IVariablePreferences Preferences
        {
            get { return _pageSettings.Preferences; }
            set { _pageSettings.Preferences = value; }
        }

        public GeometryPageType PageType
        {
            // Always Dimensions, whatever geometry is loaded.
            get { return GeometryPageType.Dimensions; }
        }

        public void CopyFromGeometry()
        {
            CopyValuesFromGeometry();
        }

        /// <summary>
        /// Ensure the values displayed match those retrieved from the geometry
        /// </summary>
        public void CopyValuesFromGeometry()
        {
            // All three must be set first; the helpers below read units and preferences from
            // _pageSettings.
            General.CheckParameter.ForNull(Geometry);
            General.CheckParameter.ForNull(VariablesHandler);
            General.CheckParameter.ForNull(Preferences);

            _initializing = true;

            bool petLab = false;

            // When on the PetitLab instrument the largest diameter is not offered.
            if (App.App is IHasInstrument ihi && ihi.Instrument.InstrumentType == InstrumentType.PET_LAB)
            {
                petLab = true;
            }

            // The PET_LAB list is the other list without 0.06; the list supplies the entries
            // offered in the diameter drop-down.
            double[] suggestedDiameters = petLab ? new[] { 0.008, 0.02, 0.025, 0.04, 0.05 } :
                                                   new[] { 0.008, 0.02, 0.025, 0.04, 0.05, 0.06 };
            GeometryPageHelper.CopyDimensionFromGeometry(comboBoxDiameter, unitsDiameter,
                                 suggestedDiameters, ParallelPlate.DiameterDimension, _pageSettings, toolTip1);

            GeometryPageHelper.CopyDimensionFromGeometry(textBoxGap, unitsGap,
                                 ParallelPlate.GapDimension, _pageSettings, toolTip1);

            GeometryPageHelper.CopyMiscellaneousFromGeometry(
                    comboBoxMaterial, ConnectedGeometry.MaterialDefinition, _pageSettings, false);

            // When the environmental system is not shown, its label and combo are hidden and the
            // combo is left unfilled.
            PanelEnvironmentalSystemVisible(ConnectedGeometry.ShowEnvironmentalSystem);
            if (ConnectedGeometry.ShowEnvironmentalSystem)
            {
                GeometryPageHelper.CopyMiscellaneousFromGeometry(
                        comboBoxEnvironmentalSystem,
                        ConnectedGeometry.GeometryEnvironmentalSystemDefinition,
                        _pageSettings, false);

                // When on the PetitLab instrument Environmental System cannot be selected.
                comboBoxEnvironmentalSystem.Enabled = !petLab;
            }

            GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxSurfaceFinish,
                    ConnectedGeometry.SurfaceFinishDefinition, _pageSettings, false);

            checkBoxDisposable.Checked = ConnectedGeometry.Disposable;

            checkBoxSolventTrap.Checked = ConnectedGeometry.SolventTrap;

            // Shows or hides the disposable, solvent trap and surface finish controls from the
            // geometry's Show flags, after their values have been set.
            SetPanelVisibility();

            GeometryPageHelper.CopyMiscellaneousFromGeometry(textBoxBackoffDistance,
                unitsBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings, toolTip1);
            GeometryPageHelper.CopyMiscellaneousFromGeometry(textBoxTrimGap,
                unitsTrimGap, RheologyGeometry.TrimGapDefinition, _pageSettings, toolTip1);
            // Invariant culture makes the serial number text independent of the user's regional
            // settings.
            labelSerialNumber.Text = ConnectedGeometry.SerialNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
            panelSerialNumber.Visible = ConnectedGeometry.ShowSerialNumber;
            _initializing = false;

        }

        private void PanelEnvironmentalSystemVisible(bool show)
        {
            labelEnvironmentalSystem.Visible = comboBoxEnvironmentalSystem.Visible = show;
        }

        private void PanelDisposableVisible(bool show)
        {
            checkBoxDisposable.Visible = show;
        }

        private void SetPanelVisibility()
        {
            // The surface finish label and combo share one flag so a label is never shown without
            // its combo.
            checkBoxDisposable.Visible = ConnectedGeometry.ShowDisposable;
            checkBoxSolventTrap.Visible = ConnectedGeometry.ShowSolventTrap;
            comboBoxSurfaceFinish.Visible = ConnectedGeometry.ShowSurfaceFinish;
            labelSurfaceFinish.Visible = ConnectedGeometry.ShowSurfaceFinish;
        }

        public bool CheckPageIsValid()
        {
            // Raises Validating on every visible, selectable child; hidden controls such as an
            // unshown environmental system are skipped, and the result is false if any handler
            // cancels.
            return ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Visible);
        }

        public void AutoFill(GeometryCodingEntry codingEntry)
        {
            // If we don't have an entry or if it is not applicable to this page
            if (codingEntry == null || !_validGeometryTypes.Contains(codingEntry.GetFormGeometryType()))
                return;

            // DimensionA is taken as the diameter; NaN, zero or negative values leave the diameter
            // as it was.
            double diameter = codingEntry.DimensionA;
            if (!Double.IsNaN(diameter) && diameter > 0.0)
            {
                // The Validated handler is called with null sender and arguments, which it does
                // not use, so the selected diameter is stored in the geometry.
                GeometryPageHelper.ComboBoxSelectIndex(diameter, comboBoxDiameter, 
                    ParallelPlate.DiameterDimension, _pageSettings);
                // Because we don't have an easy way to call this from a different event handler.
                ComboBoxDiameterValidated(null, null);
            }

            // valid material index
            int actualMaterialIndex = codingEntry.GetMaterialIndex();
            // For example, with three materials an index of 3 or -1 falls through to the steel
            // default.
            if (actualMaterialIndex >= 0 && actualMaterialIndex < comboBoxMaterial.Items.Count)
            {
                comboBoxMaterial.SelectedIndex = actualMaterialIndex;
            }
            else
            {
                // set it to the default
                comboBoxMaterial.SelectedIndex = GeometryCodingEntry.EnumToMaterialIndex(CTMaterialEnum.mSTEEL);
            }

            // The coding entry's surface value is one-based and the combo is zero-based. For
            // example, Surface 1 selects index 0, and Surface 0 or a value above the item count
            // selects the default finish.
            if((int) codingEntry.Surface-1 >= 0 && ((int) codingEntry.Surface - 1) < comboBoxSurfaceFinish.Items.Count)
            {
                // Setting SelectedIndex raises SelectedIndexChanged, which stores the finish in
                // the geometry because _initializing is false here.
                comboBoxSurfaceFinish.SelectedIndex = (int) codingEntry.Surface - 1;
            }
            else
            {
                // set it to the default
                comboBoxSurfaceFinish.SelectedIndex = (int)ConnectedGeometry.SurfaceFinishDefinition.DefaultValue;
            }

            // Entries that do not set the solvent trap or disposable flag leave the check boxes
            // unchanged.
            if (codingEntry.SolventTrapSet)
            {
                checkBoxSolventTrap.Checked = codingEntry.SolvTrap;
            }
            if (codingEntry.DisposableSet)
            {
                checkBoxDisposable.Checked = codingEntry.Disposable;
            }
            // gap is not listed in the coding chart.
        }

        #endregion // Public Implementation

        /// <summary>
        /// Null when the page's geometry is not a ParallelPlate; every handler below dereferences
        /// it without a check.
        /// </summary>
        public ParallelPlate ConnectedGeometry
        {
            get
            {
                return _pageSettings.Geometry as ParallelPlate;
            }
        }

        #region Private Methods

        private void ComboBoxDiameterSelectedIndexChanged(object sender, EventArgs e)
        {
            if (_initializing)
                return;

            // Stores the chosen list entry in the geometry through the helper.
            GeometryPageHelper.NumericComboBoxSelectedIndexChanged(comboBoxDiameter,
                     ParallelPlate.DiameterDimension, _pageSettings);

            // Clears any error left by an earlier failed validation of the typed text.
            errorProvider.SetError((Control)sender, null);
            
        }

        private void ComboBoxDiameterTextUpdate(object sender, EventArgs e)
        {
            // Only traces the typed text; the value is checked and stored when the combo
            // validates.
            System.Diagnostics.Trace.WriteLine("ComboBoxDiameterTextUpdate " + comboBoxDiameter.Text);
        }

        private void ComboBoxDiameterValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("ComboBoxDiameterValidating " + comboBoxDiameter.Text);
            // The sender and event arguments are passed on so the helper can cancel focus change
            // and set the error icon.
            DimensionValidating(comboBoxDiameter, 
                ParallelPlate.DiameterDimension, sender, e);
        }

        private void ComboBoxDiameterValidated(object sender, EventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("ComboBoxDiameterValidated " + comboBoxDiameter.Text);
            DimensionValidated(comboBoxDiameter, ParallelPlate.DiameterDimension);
        }

        private void DimensionValidated(ComboBox comboBox, GeometryParameterDefinition parameter)
        {
            // The helper's result is not used by this page.
            if (GeometryPageHelper.ValidatedDimension(comboBox, parameter, _pageSettings))
            {
                // Stub for anything that needs be done.
            }
        }

        private void DimensionValidating(ComboBox comboBox, GeometryParameterDefinition parameter,
                                            object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Skips validation while the page is being filled, so values copied from the geometry
            // are not rejected mid-copy.
            if (_initializing)
                return;
            GeometryPageHelper.ValidatingDimension(comboBox, parameter, _pageSettings, sender, e, errorProvider);
        }

        private void ComboBoxMaterialSelectedIndexChanged(object sender, EventArgs e)
        {
            if (_initializing)
                return;
            // The material is stored as the combo index, so the item order must match the
            // geometry's material numbering; the geometry's default constants are then recomputed
            // for it.
            ConnectedGeometry.Material = comboBoxMaterial.SelectedIndex;
            ConnectedGeometry.UpdateDefaultConstants();
        }

        private void TextBoxGapValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing)
                return;
            // Cancels the focus change and sets the error icon through the helper when the gap
            // text is not accepted.
            GeometryPageHelper.ValidatingDimension(textBoxGap, ParallelPlate.GapDimension, 
                                    _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxGapValidated(object sender, EventArgs e)
        {
            // Runs only after Validating succeeded, storing the gap in the geometry.
            GeometryPageHelper.ValidatedDimension(textBoxGap, ParallelPlate.GapDimension, _pageSettings);
        }

        private void TextBoxBackoffDistanceValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing)
                return;
            // Backoff distance uses the miscellaneous helpers because it is a general rheology
            // geometry parameter, not a parallel plate dimension.
            GeometryPageHelper.ValidatingMiscellaneous(textBoxBackoffDistance, 
                RheologyGeometry.BackoffDistanceDefinition, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxBackoffDistanceValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedMiscellaneous(textBoxBackoffDistance, 
                                RheologyGeometry.BackoffDistanceDefinition, _pageSettings);
        }

        private void TextBoxTrimGapValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing)
                return;
            GeometryPageHelper.ValidatingMiscellaneous(textBoxTrimGap,
                RheologyGeometry.TrimGapDefinition, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxTrimGapValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedMiscellaneous(textBoxTrimGap,
                                RheologyGeometry.TrimGapDefinition, _pageSettings);
        }

        private void CheckBoxDisposableCheckedChanged(object sender, EventArgs e)
        {
            // Writes even during CopyValuesFromGeometry, where it stores back the value just read
            // from the geometry.
            ConnectedGeometry.Disposable = checkBoxDisposable.Checked;
        }

        private void ComboBoxEnvironmentalSystemSelectedIndexChanged(object sender, EventArgs e)
        {
            if (_initializing)
                return;

            // Stored as the combo index, matching the zero-based order used when the combo was
            // filled.
            ConnectedGeometry.GeometryEnvironmentalSystem = comboBoxEnvironmentalSystem.SelectedIndex;

            // After the environmental system changes, the material selection and backoff distance
            // are reloaded from the geometry so the page shows what it now holds, then the default
            // constants are recomputed.
            GeometryPageHelper.CopyMiscellaneousFromGeometryNoFill(comboBoxMaterial,
                                    ConnectedGeometry.MaterialDefinition, _pageSettings);
            GeometryPageHelper.CopyMiscellaneousFromGeometry(textBoxBackoffDistance,
                unitsBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings, toolTip1);

            ConnectedGeometry.UpdateDefaultConstants();
        }

        private void comboBoxSurfaceFinish_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_initializing)
                return;
            // Zero-based index; AutoFill reaches the same value by subtracting one from the coding
            // entry's surface number.
            ConnectedGeometry.SurfaceFinish = comboBoxSurfaceFinish.SelectedIndex;
        }

        private void checkBoxSolventTrap_CheckedChanged(object sender, EventArgs e)
        {
            if (_initializing)
                return;
            // Ignored while filling, so only a user change or AutoFill updates the geometry's
            // solvent trap flag.
            ConnectedGeometry.SolventTrap = checkBoxSolventTrap.Checked;
        }

        #endregion // Private Methods
    }
}

/*
 * Binds the editable fields of a concentric-cylinder geometry page to a geometry object held in
 * _pageSettings, which also carries the variables handler and preferences that every
 * GeometryPageHelper call reads. Callers set Geometry, VariablesHandler and Preferences before
 * calling CopyValuesFromGeometry, which fills the controls from the geometry. Text boxes write
 * back through their Validating/Validated pairs, and combo boxes, radio buttons and the check box
 * write back through their change events. The _initializing flag is raised while the page is being
 * filled, so those handlers don't push half-loaded control values back into the geometry. AutoFill
 * sets the controls from a coding entry and relies on those same handlers to reach the geometry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.Utils;

namespace CalroVex.InstrumentARUI.GeometrySupport
{
    public partial class ArConcentricCylindersDimensionsPage : IGeometryPageAutoFill, IGeometryPage
    {
        private readonly List<GeometryType> _validGeometryTypes = new List<GeometryType> 
            {GeometryType.ArRheologyConcentricCylinders, GeometryType.ArElectroRheologyConcentricCylinders};
        /// <summary>
        /// Shared state for every helper call on this page; its Geometry is what ConnectedGeometry
        /// casts and what all handlers write into.
        /// </summary>
        private readonly GeometryPageSettings _pageSettings = new GeometryPageSettings();

        public ArConcentricCylindersDimensionsPage()
        {
            InitializeComponent();
        }

        #region IGeometryPage_Specific

        public IGeometry Geometry
        {
            get { return _pageSettings.Geometry as IGeometry; }
            set
            {
                // A value that does not implement IGeometryScalars becomes null here and is caught
                // by the following null check instead of being stored.
                IGeometryScalars editableGeometry = value as IGeometryScalars;
                CheckParameter.ForNull(editableGeometry, "EditableGeometry");
                _pageSettings.Geometry = editableGeometry;
            }
        }

        public IVariablesHandler VariablesHandler
        {
            get { return _pageSettings.VariablesHandler; }
            set { _pageSettings.VariablesHandler = value; }
        }

        public IVariablePreferences Preferences 
        { 
            get { return _pageSettings.Preferences; }
            set { _pageSettings.Preferences = value; }
        }
        
        public GeometryPageType PageType
        {
            get { return GeometryPageType.ArConcentricCylinders; }
        }

        public void CopyFromGeometry()
        {
            CopyValuesFromGeometry();
        }

        public void CopyValuesFromGeometry()
        {
            // All three settings must be assigned before filling, since every helper call below
            // reads them through _pageSettings.
            CheckParameter.ForNull(Geometry, "Geometry");
            CheckParameter.ForNull(VariablesHandler, "VariablesHandler");
            CheckParameter.ForNull(Preferences, "Preferences");
            // Suppresses the change and Validating handlers while controls are filled; it is
            // cleared only at the end of this method.
            _initializing = true;

            GeometryPageHelper.CopyDimensionFromGeometry(textBoxBobDiameter, unitsBobDiameter, ConcentricCylinders.BobDiameterDimension, _pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxLength, unitsLength, ConcentricCylinders.BobLengthDimension, _pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxCupDiameter, unitsCupDiameter, ConcentricCylinders.CupDiameterDimension, _pageSettings, toolTip1);
            // The gap is refreshed through CopyGapValue so its enabled state follows
            // ConnectedGeometry.EnableGap.
            CopyGapValue();
            GeometryPageHelper.CopyMiscellaneousFromGeometry(textBoxBackoffDistance, unitsBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings, toolTip1);
            GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxMaterial, ConnectedGeometry.MaterialDefinition, _pageSettings, false);

            panelEnvironmentalSystem.Visible = ConnectedGeometry.ShowEnvironmentalSystem;
            if (panelEnvironmentalSystem.Visible)
            {
                GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxEnvironmentalSystem, ConnectedGeometry.GeometryEnvironmentalSystemDefinition, _pageSettings, false);
                IHasInstrument hasInstrument = MainApp.App as IHasInstrument;
                // The combo stays enabled when the application exposes no instrument, and is
                // disabled only for a Discovery instrument.
                comboBoxEnvironmentalSystem.Enabled = hasInstrument == null || hasInstrument.Instrument.InstrumentType != InstrumentType.Discovery;
            }

            panelSurfaceFinish.Visible = comboBoxSurfaceFinish.Visible = ConnectedGeometry.ShowSurfaceFinish;
            if (panelSurfaceFinish.Visible)
            {
                GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxSurfaceFinish, ConnectedGeometry.SurfaceFinishDefinition, _pageSettings, false);
            }

            checkBoxDisposable.Visible = ConnectedGeometry.ShowDisposable;
            checkBoxDisposable.Checked = ConnectedGeometry.Disposable;
            // The serial number is cast to long and formatted with the current culture, so any
            // fractional part is dropped.
            labelSerialNumber.Text = ((long)ConnectedGeometry.SerialNumber).ToString(System.Globalization.CultureInfo.CurrentCulture);
            panelSerialNumber.Visible = ConnectedGeometry.ShowSerialNumber;

            radioButtonDIN.Checked = (int)_pageSettings.Geometry.GetDimension(ConnectedGeometry.BobTypeDimension.ScalarId) == (int)ArConcentricCylinders.ArBobType.Standard;
            // Electro-rheology geometries offer only the DIN/standard bob type, so the recessed
            // and vane choices are hidden.
            if (_pageSettings.Geometry is ArElectroRheologyParallelPlate || _pageSettings.Geometry is ArElectroRheologyConcentricCylinders)
            {
                radioButtonRecessed.Visible = false;
                radioButtonVane.Visible = false;
            }

            radioButtonRecessed.Checked = (int)_pageSettings.Geometry.GetDimension(ConnectedGeometry.BobTypeDimension.ScalarId) == (int)ArConcentricCylinders.ArBobType.Recessed;
            radioButtonVane.Checked = (int)_pageSettings.Geometry.GetDimension(ConnectedGeometry.BobTypeDimension.ScalarId) == (int)ArConcentricCylinders.ArBobType.Vane;
            _initializing = false;
        }

        /// <summary>
        /// Checks if the parameters satisfy requirements , gap validation is the dymanic part
        /// </summary>
        public bool CheckPageIsValid()
        {
            // Returns false if any visible, selectable child's Validating handler cancels; hidden
            // fields such as the environmental-system or surface-finish rows are skipped.
            return ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Visible);
        }
        #endregion

        #region IGeometryPageAutoFill

        /// <summary>
        /// If the geometry passed as parameter met the restrictions, the page will
        /// be filled with the appropriate definitions.
        /// </summary>
        /// <param name="codingEntry">geometry to initialize panel</param>
        public void AutoFill(GeometryCodingEntry codingEntry)
        {
            // Entries for any other geometry type, or a null entry, leave the page unchanged.
            if (codingEntry == null || (codingEntry.GetFormGeometryType() != GeometryType.ArRheologyConcentricCylinders && 
                codingEntry.GetFormGeometryType() != GeometryType.ArElectroRheologyConcentricCylinders))
                return;

            // _initializing is not set here, so checking a radio button that was unchecked runs
            // its CheckedChanged handler, which writes the bob type and refreshes the whole page
            // through BobTypeChanged. Standard and DIN both map to the same button.
            switch (codingEntry.GeomType)
            {
                case CTGeometryTypeEnum.Standard:
                case CTGeometryTypeEnum.DIN:
                    radioButtonDIN.Checked = true;
                    break;
                case CTGeometryTypeEnum.Recessed:
                    radioButtonRecessed.Checked = true;
                    break;
                case CTGeometryTypeEnum.Vane:
                    radioButtonVane.Checked = true;
                    break;
            }            

            if (!double.IsNaN(codingEntry.DimensionA))
            {
                string valueStrA = null;
                GeometryPageHelper.ConvertValueToText(codingEntry.DimensionA, ConcentricCylinders.BobDiameterDimension, _pageSettings, out valueStrA);
                // The bob diameter's own Validating step is not run here; the Validated handler is
                // called directly to store the value, recheck the cup diameter and refresh the
                // gap.
                textBoxBobDiameter.Text = valueStrA;
                TextBoxBobDiameterValidated(null, null);
                GeometryPageHelper.ValidatedDimension(textBoxBobDiameter, ConcentricCylinders.BobDiameterDimension, _pageSettings);
            }

            if (!double.IsNaN(codingEntry.DimensionB))
            {
                string valueStrB = null;
                GeometryPageHelper.ConvertValueToText(codingEntry.DimensionB, ConcentricCylinders.BobLengthDimension, _pageSettings, out valueStrB);
                textBoxLength.Text = valueStrB;
                TextBoxLengthValidated(null, null);
            }

            int idxMaterial = codingEntry.GetMaterialIndex();
            if (idxMaterial >=0 && idxMaterial < comboBoxMaterial.Items.Count)
            {
                comboBoxMaterial.SelectedIndex = idxMaterial;
            }
            else
            {
              // An index outside the combo's range falls back to the fixed index 5.
              comboBoxMaterial.SelectedIndex = 5;
            }
            
            // Surface values are one-based against the zero-based combo; for example Surface 1
            // selects index 0, while Surface 0 gives -1 and falls back to index 4.
            int idxSurface = (int)codingEntry.Surface - 1;
            if (idxSurface >=0 && idxSurface < comboBoxSurfaceFinish.Items.Count)
            {
                comboBoxSurfaceFinish.SelectedIndex = idxSurface;
            }
            else
            {
              comboBoxSurfaceFinish.SelectedIndex = 4;
            }

            // Sets the check box without the _initializing guard, so its handler writes the value
            // into the geometry.
            checkBoxDisposable.Checked = codingEntry.Disposable;
        }
        
        #endregion

        #region Helpers and Handlers of Events

        public ConcentricCylinders ConnectedGeometry
        {
            // Null when the stored geometry is not a ConcentricCylinders, and the handlers below
            // dereference it without a check.
            get { return _pageSettings.Geometry as ConcentricCylinders; }
        }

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

        private void TextBoxBobDiameterValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing)
                return;

            GeometryPageHelper.ValidatingDimension(textBoxBobDiameter, ConcentricCylinders.BobDiameterDimension, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxBobDiameterValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxBobDiameter, ConcentricCylinders.BobDiameterDimension, _pageSettings);
            //
            // Need to validate the cup diameter because they have an interdependency
            // after we changed the value of the first one
            System.ComponentModel.CancelEventArgs eventArgs = new System.ComponentModel.CancelEventArgs();
            // Uses a fresh CancelEventArgs whose result is discarded, so a bad cup diameter only
            // shows in the error provider and does not keep focus on the bob diameter box.
            GeometryPageHelper.ValidatingDimension(textBoxCupDiameter, ConcentricCylinders.CupDiameterDimension, _pageSettings, textBoxBobDiameter, eventArgs, errorProvider); 
            CopyGapValue();
        }

        private void TextBoxLengthValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing)
                return;

            GeometryPageHelper.ValidatingDimension(textBoxLength, ConcentricCylinders.BobLengthDimension, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxLengthValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxLength, ConcentricCylinders.BobLengthDimension, _pageSettings);
        }

        private void TextBoxCupDiameterValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing)
                return;

            GeometryPageHelper.ValidatingDimension(textBoxCupDiameter, ConcentricCylinders.CupDiameterDimension, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxCupDiameterValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxCupDiameter, ConcentricCylinders.CupDiameterDimension, _pageSettings);
            //
            // Need to validate the bob diameter because they have an interdependency
            // after we changed the value of the first one
            System.ComponentModel.CancelEventArgs eventArgs = new System.ComponentModel.CancelEventArgs();
            // Mirrors the bob diameter handler in the other direction. The gap is refreshed
            // here as well, since it depends on the cup diameter too.
            GeometryPageHelper.ValidatingDimension(textBoxBobDiameter, ConcentricCylinders.BobDiameterDimension, _pageSettings, textBoxCupDiameter, eventArgs, errorProvider);
            // The gap follows from the stored dimensions, so its text and enabled state are
            // reloaded after the cup diameter changes.
            CopyGapValue();
        }
        
        private void TextBoxGapValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing)
                return;

            GeometryPageHelper.ValidatingDimension(textBoxGap, ConcentricCylinders.GapDimension, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxGapValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxGap, ConcentricCylinders.GapDimension, _pageSettings);
        }
       
        private void TextBoxBackoffDistanceValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing)
                return;
            // Update values according to the current text.
            GeometryPageHelper.ValidatingMiscellaneous(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxBackoffDistanceValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedMiscellaneous(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings);
        }

        private void CopyGapValue()
        {
            // Reloads the gap text and units from the geometry and then enables or disables the
            // label, box and units together from EnableGap.
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxGap, unitsGap, ConcentricCylinders.GapDimension, _pageSettings, toolTip1);
            PanelGapEnabled(ConnectedGeometry.EnableGap);
        }

        private void PanelGapEnabled(bool enable)
        {
            unitsGap.Enabled = labelGap.Enabled = textBoxGap.Enabled = enable;
        }

        private void RadioButtonDinCheckedChanged(object sender, EventArgs e)
        {
            if (_initializing)
                return;

            // CheckedChanged fires on both the button being cleared and the one being set; only
            // the newly checked button acts.
            if (radioButtonDIN.Checked)
            {
                BobTypeChanged(ArConcentricCylinders.ArBobType.Standard);
            }
        }

        private void RadioButtonRecessedCheckedChanged(object sender, EventArgs e)
        {
            if (_initializing)
                return;

            if (radioButtonRecessed.Checked)
            {
                BobTypeChanged(ArConcentricCylinders.ArBobType.Recessed);
            }
        }

        private void RadioButtonVaneCheckedChanged(object sender, EventArgs e)
        {
            if (_initializing)
                return;

            if (radioButtonVane.Checked)
            {
                BobTypeChanged(ArConcentricCylinders.ArBobType.Vane);
            }
        }

        private void BobTypeChanged(ArConcentricCylinders.ArBobType newBobType)
        {
            // The bob type is stored as an int dimension; the full refresh that follows re-reads
            // every field and sets the radio buttons under the _initializing guard, so it does not
            // call back into this method.
            _pageSettings.Geometry.SetDimension(ConnectedGeometry.BobTypeDimension.ScalarId, (int)newBobType);
            //
            // Need to refresh the values after the change in the bob type
            CopyValuesFromGeometry();
        }

        private void comboBoxSurfaceFinish_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                ConnectedGeometry.SurfaceFinish = comboBoxSurfaceFinish.SelectedIndex;
            }
        }

        private void checkBoxDisposable_CheckedChanged(object sender, EventArgs e)
        {
          // Unlike the other handlers this one has no _initializing check, so it also runs when
          // CopyValuesFromGeometry or AutoFill set the check box.
          ConnectedGeometry.Disposable = checkBoxDisposable.Checked;
        }

        #endregion
    }
}

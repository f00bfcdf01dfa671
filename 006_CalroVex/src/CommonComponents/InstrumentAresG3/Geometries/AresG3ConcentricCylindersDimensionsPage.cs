using System;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
    public partial class AresG3ConcentricCylindersDimensionsPage : UserControl, IGeometryPage
    {
        /// <summary>
        /// Set while controls are filled from the geometry so that change and validation handlers
        /// don't write the values being loaded back to the geometry.
        /// </summary>
        bool initializing;
        readonly GeometryPageSettings pageSettings = new GeometryPageSettings();
        public AresG3ConcentricCylindersDimensionsPage()
        {
            InitializeComponent();
        }
        public IGeometry Geometry
        {
            get => pageSettings.Geometry as IGeometry;
            set
            {
                IGeometryScalars geometryScalars = value as IGeometryScalars;
                // The "as" cast turns a value that doesn't implement IGeometryScalars into null,
                // so it is checked the same way as a null value.
                CheckParameter.ForNull(geometryScalars, null);
                pageSettings.Geometry = geometryScalars;
            }
        }

        public IVariablesHandler VariablesHandler
        {
            get => pageSettings.VariablesHandler;
            set => pageSettings.VariablesHandler = value;
        }

        public IVariablePreferences Preferences
        {
            get => pageSettings.Preferences;
            set => pageSettings.Preferences = value;
        }

        public GeometryPageType PageType => GeometryPageType.ConcentricCylinder;

        public void CopyFromGeometry()
        {
            CopyValuesFromGeometry();
        }
        /// <summary>
        /// Geometry, VariablesHandler and Preferences must all be assigned first. Every handler
        /// stays inactive until initializing is cleared at the end.
        /// </summary>
        public void CopyValuesFromGeometry()
        {
            CheckParameter.ForNull(Geometry, null);
            CheckParameter.ForNull(VariablesHandler, null);
            CheckParameter.ForNull(Preferences, null);
            initializing = true;
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxBobDiameter, unitsBobDiameter, ConcentricCylinders.BobDiameterDimension, pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxLength, unitsLength, ConcentricCylinders.BobLengthDimension, pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxCupDiameter, unitsCupDiameter, ConcentricCylinders.CupDiameterDimension, pageSettings, toolTip1);
            CopyGapValue();
            GeometryPageHelper.CopyMiscellaneousFromGeometry(textBoxBackoffDistance, unitsBackoffDistance,
                                                             RheologyGeometry.BackoffDistanceDefinition, pageSettings, toolTip1);
            GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxMaterial, ConnectedGeometry.MaterialDefinition, pageSettings);

            // The environmental system combo is filled only when it is shown.
            PanelEnvironmentalSystemVisible(ConnectedGeometry.ShowEnvironmentalSystem);
            if (ConnectedGeometry.ShowEnvironmentalSystem)
                GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxEnvironmentalSystem, ConnectedGeometry.GeometryEnvironmentalSystemDefinition, pageSettings);

            labelSerialNumber.Text = ConnectedGeometry.SerialNumber.ToString();
            panelSerialNumber.Visible = ConnectedGeometry.ShowSerialNumber;

            // The stored bob type is read as a number and cast to the enum. Each button is checked
            // only on its own match, so a value matching none of the three leaves all unchecked.
            // Setting Checked here raises CheckedChanged, which initializing keeps from calling
            // BobTypeChanged again.
            radioButtonDIN.Checked = (AresG3Couette.AresG3BobType) (int) pageSettings.Geometry.GetDimension(ConnectedGeometry.BobTypeDimension.ScalarId) == AresG3Couette.AresG3BobType.DIN;
            radioButtonRecessed.Checked = (AresG3Couette.AresG3BobType) (int) pageSettings.Geometry.GetDimension(ConnectedGeometry.BobTypeDimension.ScalarId) == AresG3Couette.AresG3BobType.Recessed;
            radioButtonVane.Checked = (AresG3Couette.AresG3BobType) (int) pageSettings.Geometry.GetDimension(ConnectedGeometry.BobTypeDimension.ScalarId) == AresG3Couette.AresG3BobType.Vane;
            initializing = false;
        }
        void PanelEnvironmentalSystemVisible(bool show)
        {
            comboBoxEnvironmentalSystem.Visible = labelEnvironmentalSystem.Visible = show;
        }
        void PanelGapVisible(bool show)
        {
            textBoxGap.Visible = unitsGap.Visible = labelGap.Visible = show;
        }
        void PanelGapEnabled(bool enable)
        {
            textBoxGap.Enabled = unitsGap.Enabled = labelGap.Enabled = enable;
        }
        void CopyGapValue()
        {
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxGap, unitsGap, ConcentricCylinders.GapDimension, pageSettings, toolTip1);
            PanelGapVisible(ConnectedGeometry.ShowGap);
            PanelGapEnabled(ConnectedGeometry.EnableGap);
        }

        /// <summary>
        /// Only visible, selectable children are validated, so a hidden gap or environmental system
        /// field does not block the page.
        /// </summary>
        public bool CheckPageIsValid()
        {
            return this.ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Visible);
        }

        /// <summary>
        /// Null when the geometry is not ConcentricCylinders.
        /// </summary>
        public ConcentricCylinders ConnectedGeometry => pageSettings.Geometry as ConcentricCylinders;

        private void comboBoxMaterial_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initializing)
                ConnectedGeometry.Material = comboBoxMaterial.SelectedIndex;
        }

        private void comboBoxEnvironmentalSystem_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initializing)
                ConnectedGeometry.GeometryEnvironmentalSystem = comboBoxEnvironmentalSystem.SelectedIndex;
        }

        private void textBoxBobDiameter_Validating(object sender, CancelEventArgs e)
        {
            if (initializing) return;
            GeometryPageHelper.ValidatingDimension(textBoxBobDiameter, ConcentricCylinders.BobDiameterDimension, pageSettings, sender, e, errorProvider);
        }

        private void textBoxBobDiameter_Validated(object sender, EventArgs e)
        {
            //Re-verify valid cup diameter:
            GeometryPageHelper.ValidatedDimension(textBoxBobDiameter, ConcentricCylinders.BobDiameterDimension, pageSettings);
            // A throwaway CancelEventArgs lets the cup check refresh its error marker without
            // cancelling the focus change away from the bob field.
            CancelEventArgs cancelEventArgs = new CancelEventArgs();
            GeometryPageHelper.ValidatingDimension(textBoxCupDiameter, ConcentricCylinders.CupDiameterDimension, pageSettings, textBoxBobDiameter, cancelEventArgs, errorProvider);
            // Reloads the gap from the geometry, along with whether it is shown and enabled, after
            // the new bob diameter is stored.
            CopyGapValue();
        }

        private void textBoxLength_Validating(object sender, CancelEventArgs e)
        {
            if (initializing) return;
            GeometryPageHelper.ValidatingDimension(textBoxLength, ConcentricCylinders.BobLengthDimension, pageSettings, sender, e, errorProvider);
        }

        private void textBoxLength_Validated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxLength, ConcentricCylinders.BobLengthDimension, pageSettings);
        }

        private void textBoxCupDiameter_Validating(object sender, CancelEventArgs e)
        {
            if (initializing) return;
            GeometryPageHelper.ValidatingDimension(textBoxCupDiameter, ConcentricCylinders.CupDiameterDimension, pageSettings, sender, e, errorProvider);
        }

        private void textBoxCupDiameter_Validated(object sender, EventArgs e)
        {
            //Re-verify valid bob diameter:
            GeometryPageHelper.ValidatedDimension(textBoxCupDiameter, ConcentricCylinders.CupDiameterDimension, pageSettings);
            // As with the bob diameter, the result of this cross-check only updates the error
            // marker.
            CancelEventArgs cancelEventArgs = new CancelEventArgs();
            GeometryPageHelper.ValidatingDimension(textBoxBobDiameter, ConcentricCylinders.BobDiameterDimension, pageSettings, textBoxCupDiameter, cancelEventArgs, errorProvider);
        }

        private void textBoxGap_Validating(object sender, CancelEventArgs e)
        {
            if (initializing) return;
            GeometryPageHelper.ValidatingDimension(textBoxGap, ConcentricCylinders.GapDimension, pageSettings, sender, e, errorProvider);
        }

        private void textBoxGap_Validated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxGap, ConcentricCylinders.GapDimension, pageSettings);
        }

        private void textBoxBackoffDistance_Validating(object sender, CancelEventArgs e)
        {
            if (initializing) return;
            GeometryPageHelper.ValidatingMiscellaneous(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, pageSettings, sender, e, errorProvider);
        }
        private void textBoxBackoffDistance_Validated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedMiscellaneous(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, pageSettings);
        }

        private void radioButtonDIN_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires on both the button being cleared and the one being set; only
            // the newly checked one writes the bob type.
            if (!initializing && radioButtonDIN.Checked)
            {
                BobTypeChanged(AresG3Couette.AresG3BobType.DIN);
            }
        }

        private void radioButtonRecessed_CheckedChanged(object sender, EventArgs e)
        {
            if (!initializing && radioButtonRecessed.Checked)
            {
                BobTypeChanged(AresG3Couette.AresG3BobType.Recessed);
            }
        }

        private void radioButtonVane_CheckedChanged(object sender, EventArgs e)
        {
            if (!initializing && radioButtonVane.Checked)
            {
                BobTypeChanged(AresG3Couette.AresG3BobType.Vane);
            }
        }

        private void BobTypeChanged(AresG3Couette.AresG3BobType newBobType)
        {
            // The bob type is stored as its integer value.
            pageSettings.Geometry.SetDimension(ConnectedGeometry.BobTypeDimension.ScalarId, (int)newBobType);
            // Reloads every field, since the shown values and the gap visibility are read back
            // from the geometry after the type changes.
            CopyValuesFromGeometry();
        }
    }
}

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    /// <summary>
    /// Control page that allows the entry of geometry dimensions for a Double Concentric Cylinders geometry
    /// </summary>
    public partial class DoubleConcentricCylindersDimensionsPage : System.Windows.Forms.UserControl, IGeometryPageAutoFill
    {
        
        // used to indicate if the illustration page is being initialized
        private bool _initializing;

        // holds page settings for our alone and the alone combination page
        private readonly GeometryPageSettings _pageSettings = new GeometryPageSettings();

        // Setting for cup diameter values
        const double _insideCupDiameterSmall = 0.0302;
        const double _outsideCupDiameterSmall = 0.037;
        const double _insideCupDiameterLarge = 0.04;
        const double _outsideCupDiameterLarge = 0.04476;

        /// <summary>
        /// constructor
        /// </summary>
        public DoubleConcentricCylindersDimensionsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Geometry that this page uses for retrieving and setting the dimensions
        /// <para><see cref="IGeometryPage.Geometry"/></para>
        /// </summary>
        public IGeometry Geometry
        {
            get
            {
                // This returns null when no geometry has been set, or when the stored scalars do
                // not also implement IGeometry.
                return _pageSettings.Geometry as IGeometry;
            }
            set
            {
                // get our IGeometryScalars pointer
                IGeometryScalars passedInGeometryScalars = value as IGeometryScalars;

                // validate the parameter
                CheckParameter.ForNull(passedInGeometryScalars, null);

                // save the scalars interface 
                _pageSettings.Geometry = passedInGeometryScalars;
            }
        }

        /// <summary>
        /// variables handler that is in use for this page
        /// <para><see cref="GeometryPageSettings.VariablesHandler"/></para>
        /// </summary>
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

        /// <summary>
        /// preferences that are currently in control of variables
        /// <para><see cref="GeometryPageSettings.Preferences"/></para>
        /// </summary>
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

        /// <summary>
        /// Is this page geometry or sample specific
        /// <para><see cref="IGeometryPage.PageType"/></para>
        /// </summary>
        public GeometryPageType PageType
        {
            get
            {
                return GeometryPageType.Dimensions;
            }
        }

        /// <summary>
        /// <para><see cref="IGeometryPage.CopyFromGeometry"/></para>
        /// </summary>
        public void CopyFromGeometry()
        {
            this.CopyValuesFromGeometry();
        }

        /// <summary>
        /// Copy values from the associated geometry to the controls on this page.
        /// </summary>
        public void CopyValuesFromGeometry()
        {
            // validate our geometry exists as expected
            CheckParameter.ForNull(Geometry, null);

            // validate our variables handler exists as expected
            CheckParameter.ForNull(VariablesHandler, null);

            // validate our preferences exist as expected
            CheckParameter.ForNull(Preferences, null);

            // turn on the initialization state
            _initializing = true;

            // Copy common dimensions from the geometry to the controls
            GeometryPageHelper.CopyDimensionFromGeometry(this.textBoxInsideBobDiameter, this.unitsInsideBobDiameter, DoubleConcentricCylinders.InsideBobDiameterDimension, _pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(this.textBoxOutsideBobDiameter, this.unitsOutsideBobDiameter, DoubleConcentricCylinders.OutsideBobDiameterDimension, _pageSettings, toolTip1);

            // The bob length is copied from the geometry rather than entered here first. It is
            // refreshed again whenever the inner cylinder height or gap is validated.
            UpdateBobLength();

            GeometryPageHelper.CopyDimensionFromGeometry(this.textBoxInnerCylinderHeight, this.unitsInnerCylinderHeight, DoubleConcentricCylinders.InnerCylinderHeightDimension, _pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(this.textBoxInsideCupDiameter, this.unitsInsideCupDiameter, DoubleConcentricCylinders.InsideCupDiameterDimension, _pageSettings, toolTip1);

            // Each optional row is hidden or shown before its value is copied, so a hidden row
            // keeps whatever text it had before.
            bool panelIsVisible = ConnectedGeometry.ShowOutsideCupDiameter;
            PanelOutsideCupDiameterVisible(panelIsVisible);
            if (panelIsVisible)
            {
                GeometryPageHelper.CopyDimensionFromGeometry(this.textBoxOutsideCupDiameter, this.unitsOutsideCupDiameter, DoubleConcentricCylinders.OutsideCupDiameterDimension, _pageSettings, toolTip1);
            }

            panelIsVisible = ConnectedGeometry.ShowGap;
            PanelGapVisible(panelIsVisible);
            if (panelIsVisible)
            {
                GeometryPageHelper.CopyDimensionFromGeometry(this.textBoxGap, this.unitsGap, DoubleConcentricCylinders.GapDimension, _pageSettings, toolTip1);
            }
            GeometryPageHelper.CopyMiscellaneousFromGeometry(this.textBoxBackoffDistance, this.unitsBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings, toolTip1);
            PanelEnvironmentalSystemVisible(ConnectedGeometry.ShowEnvironmentalSystem);

            if (ConnectedGeometry.ShowEnvironmentalSystem)
            {
                GeometryPageHelper.CopyMiscellaneousFromGeometry(this.comboBoxEnvironmentalSystem, ConnectedGeometry.GeometryEnvironmentalSystemDefinition, _pageSettings, false);
                IHasInstrument instrument = MainApp.App as IHasInstrument;
                // The environmental system can be changed unless the application reports a PEL
                // instrument. An application that does not implement IHasInstrument leaves the
                // combo box enabled.
                comboBoxEnvironmentalSystem.Enabled = instrument == null || instrument.Instrument.InstrumentType != InstrumentType.PEL;
            }

            this.labelSerialNumber.Text = ConnectedGeometry.SerialNumber.ToString(System.Globalization.CultureInfo.CurrentCulture);
            this.panelSerialNumber.Visible = ConnectedGeometry.ShowSerialNumber;
            
            // turn off initialization state
            _initializing = false;

            // set Surface Finish and Material
            this.labelSurfaceFinish.Visible = this.comboBoxSurfaceFinish.Visible = ConnectedGeometry.ShowSurfaceFinish;
            if (this.labelSurfaceFinish.Visible)
            {
                GeometryPageHelper.CopyMiscellaneousFromGeometry(this.comboBoxSurfaceFinish, ConnectedGeometry.SurfaceFinishDefinition, _pageSettings, false);
            }

            this.labelMaterial.Visible = this.comboBoxMaterial.Visible = ConnectedGeometry.ShowMaterial;
            if (this.labelMaterial.Visible)
            {
                GeometryPageHelper.CopyMiscellaneousFromGeometry(this.comboBoxMaterial, ConnectedGeometry.MaterialDefinition, _pageSettings, false);
            }
        }

        /// <summary>
        /// hide and show the Outside Cup Diameter panel
        /// </summary>
        /// <param name="show">true to show the panel</param>
        private void PanelOutsideCupDiameterVisible(bool show)
        {
            this.labelOutsideCupDiameter.Visible = this.textBoxOutsideCupDiameter.Visible = this.unitsOutsideCupDiameter.Visible = show;
        }

        /// <summary>
        /// hide and show the Gap panel
        /// </summary>
        /// <param name="show">true to show the panel</param>
        private void PanelGapVisible(bool show)
        {
            this.labelGap.Visible = this.textBoxGap.Visible = this.unitsGap.Visible = show;
        }

        /// <summary>
        /// hide and show the Environmental System panel
        /// </summary>
        /// <param name="show">true to show the panel</param>
        private void PanelEnvironmentalSystemVisible(bool show)
        {
            this.labelEnvironmentalSystem.Visible = this.comboBoxEnvironmentalSystem.Visible = show;
        }

        /// <summary>
        /// Update the Bob length, which is normally the height of the inner cylinder
        /// </summary>
        private void UpdateBobLength()
        {
            GeometryPageHelper.CopyDimensionFromGeometry(this.textBoxBobLength, this.unitsBobLength, DoubleConcentricCylinders.BobLengthDimension, _pageSettings, toolTip1);
        }

        /// <summary>
        /// determine if this page is valid
        /// <para><see cref="IGeometryPage.CheckPageIsValid"/></para>
        /// </summary>
        /// <returns>true if the page is valid</returns>
        public bool CheckPageIsValid()
        {
            // Only visible, selectable children are validated, so rows hidden for the connected
            // geometry never make the page invalid.
            return this.ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Visible);
        }


        /// <summary>Automatically fill in appropriate dimensions for the given geometry</summary>
        /// <param name="codingEntry">coding entry with which to fill-out the geometry</param>
        public void AutoFill(GeometryCodingEntry codingEntry)
        {
            if (codingEntry == null)
                return;

            GeometryType geometryType = codingEntry.GetFormGeometryType();
            // Only apply to Double Gap Cylinders.
            if (!(geometryType == GeometryType.DoubleWallCouette || geometryType == GeometryType.DoubleWallCouette))
                return;

            // Dimension A is the internal diameter
            if (!double.IsNaN(codingEntry.DimensionA) && !double.IsNaN(codingEntry.DimensionB))
            {
                string insideBobDiameterText;
                GeometryPageHelper.ConvertValueToText(codingEntry.DimensionA, DoubleConcentricCylinders.InsideBobDiameterDimension, _pageSettings, out insideBobDiameterText);
                this.textBoxInsideBobDiameter.Text = insideBobDiameterText;
                string outsideBobDiameterText;
                GeometryPageHelper.ConvertValueToText(codingEntry.DimensionB, DoubleConcentricCylinders.OutsideBobDiameterDimension, _pageSettings, out outsideBobDiameterText);
                this.textBoxOutsideBobDiameter.Text = outsideBobDiameterText;
                // Validate the entries first
                TextBoxOutsideBobDiameterValidated(null, null);
                TextBoxInsideBobDiameterValidated(null, null);

                // The small cup pair is chosen when DimensionA exceeds the small inside cup
                // diameter and DimensionB is below the small outside cup diameter. For example, A
                // = 0.032 and B = 0.035 falls here. This test runs first, so a bob matching both
                // ranges (such as A = 0.041 and B = 0.036) always gets the small cup values.
                if (codingEntry.DimensionA > _insideCupDiameterSmall && codingEntry.DimensionB < _outsideCupDiameterSmall)
                {
                    string insideCupDiameterText;
                    GeometryPageHelper.ConvertValueToText(_insideCupDiameterSmall, DoubleConcentricCylinders.InsideCupDiameterDimension, _pageSettings, out insideCupDiameterText);
                    this.textBoxInsideCupDiameter.Text = insideCupDiameterText;
                    string outsideCupDiameterText;
                    GeometryPageHelper.ConvertValueToText(_outsideCupDiameterSmall, DoubleConcentricCylinders.OutsideCupDiameterDimension, _pageSettings, out outsideCupDiameterText);
                    this.textBoxOutsideCupDiameter.Text = outsideCupDiameterText;

                    // The cup text boxes are written before either handler runs. This means each
                    // cross-check sees both new cup values and not a mix of old and new.
                    TextBoxOutsideCupDiameterValidated(null, null);
                    TextBoxInsideCupDiameterValidated(null, null);
                }
                else if (codingEntry.DimensionA > _insideCupDiameterLarge && codingEntry.DimensionB < _outsideCupDiameterLarge)
                {
                    string insideCupDiameterText;
                    GeometryPageHelper.ConvertValueToText(_insideCupDiameterLarge, DoubleConcentricCylinders.InsideCupDiameterDimension, _pageSettings, out insideCupDiameterText);
                    this.textBoxInsideCupDiameter.Text = insideCupDiameterText;
                    string outsideCupDiameterText;
                    GeometryPageHelper.ConvertValueToText(_outsideCupDiameterLarge, DoubleConcentricCylinders.OutsideCupDiameterDimension, _pageSettings, out outsideCupDiameterText);
                    this.textBoxOutsideCupDiameter.Text = outsideCupDiameterText;

                    TextBoxOutsideCupDiameterValidated(null, null);
                    TextBoxInsideCupDiameterValidated(null, null);
                }
            }

            int geometryMaterialIndex = codingEntry.GetMaterialIndex();
            if (geometryMaterialIndex >= 0 && geometryMaterialIndex < this.comboBoxMaterial.Items.Count)
            {
                this.comboBoxMaterial.SelectedIndex = geometryMaterialIndex;
            }
            else
            {
                // A material index outside the combo box range falls back to item 5. This requires
                // the combo box to hold at least six items, or setting SelectedIndex throws.
                this.comboBoxMaterial.SelectedIndex = 5;
            }

            // Surface is 1 based, the combobox index is 0 based
            int geometrySurfaceIndex = (int) codingEntry.Surface - 1;
            if (geometrySurfaceIndex >= 0 && geometrySurfaceIndex < this.comboBoxSurfaceFinish.Items.Count)
            {
                this.comboBoxSurfaceFinish.SelectedIndex = geometrySurfaceIndex;
            }
            else
            {
                // The fallback item 4 requires the surface finish combo box to hold at least five
                // items, or setting SelectedIndex throws.
                this.comboBoxSurfaceFinish.SelectedIndex = 4;
            }
        }

        /// <summary>
        /// Property returns the used DoubleConcentricCylinders.
        /// </summary>
        public DoubleConcentricCylinders ConnectedGeometry
        {
            get
            {
                // This is null when the stored geometry is not a DoubleConcentricCylinders. Every
                // member that dereferences it then throws.
                return this._pageSettings.Geometry as DoubleConcentricCylinders;
            }
        }
        /// <summary>
        /// If some text in the texbox was changed, recalculates other variables and set it in IGeometry.
        /// </summary>
        private void TextBoxInsideBobDiameterValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing) return;

            GeometryPageHelper.ValidatingDimension(this.textBoxInsideBobDiameter, DoubleConcentricCylinders.InsideBobDiameterDimension, _pageSettings, sender, e, this.errorProvider);
        }

        private void TextBoxInsideBobDiameterValidated(object sender, System.EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(this.textBoxInsideBobDiameter, DoubleConcentricCylinders.InsideBobDiameterDimension, _pageSettings);

            // Trigger validation of all dimensions
            System.ComponentModel.CancelEventArgs cancelSent = new System.ComponentModel.CancelEventArgs();
            GeometryPageHelper.ValidatingDimension(this.textBoxOutsideBobDiameter, DoubleConcentricCylinders.OutsideBobDiameterDimension, _pageSettings, this.textBoxInsideBobDiameter, cancelSent, this.errorProvider);
            GeometryPageHelper.ValidatingDimension(this.textBoxInsideCupDiameter, DoubleConcentricCylinders.InsideCupDiameterDimension, _pageSettings, this.textBoxInsideBobDiameter, cancelSent, this.errorProvider);
            // The outside cup diameter is only re-checked while its row is shown, so a hidden
            // field cannot raise an error.
            if (ConnectedGeometry.ShowOutsideCupDiameter)
            {
                GeometryPageHelper.ValidatingDimension(this.textBoxOutsideCupDiameter, DoubleConcentricCylinders.OutsideCupDiameterDimension, _pageSettings, this.textBoxInsideBobDiameter, cancelSent, this.errorProvider);
            }
        }
        /// <summary>
        /// If some text in the texbox was changed, recalculates other variables and set it in IGeometry.
        /// </summary>
        private void TextBoxOutsideBobDiameterValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing) return;

            GeometryPageHelper.ValidatingDimension(this.textBoxOutsideBobDiameter, DoubleConcentricCylinders.OutsideBobDiameterDimension, _pageSettings, sender, e, this.errorProvider);
        }

        private void TextBoxOutsideBobDiameterValidated(object sender, System.EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(this.textBoxOutsideBobDiameter, DoubleConcentricCylinders.OutsideBobDiameterDimension, _pageSettings);

            // Trigger validation of all dimensions
            System.ComponentModel.CancelEventArgs cancelSent = new System.ComponentModel.CancelEventArgs();
            GeometryPageHelper.ValidatingDimension(this.textBoxInsideBobDiameter, DoubleConcentricCylinders.InsideBobDiameterDimension, _pageSettings, this.textBoxOutsideBobDiameter, cancelSent, this.errorProvider);
            GeometryPageHelper.ValidatingDimension(this.textBoxInsideCupDiameter, DoubleConcentricCylinders.InsideCupDiameterDimension, _pageSettings, this.textBoxOutsideBobDiameter, cancelSent, this.errorProvider);
            if (ConnectedGeometry.ShowOutsideCupDiameter)
            {
                GeometryPageHelper.ValidatingDimension(this.textBoxOutsideCupDiameter, DoubleConcentricCylinders.OutsideCupDiameterDimension, _pageSettings, this.textBoxOutsideBobDiameter, cancelSent, this.errorProvider);
            }
        }

        /// <summary>
        /// If some text in the texbox was changed, recalculates other variables and set it in IGeometry.
        /// </summary>
        private void TextBoxLengthValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing) return;

            GeometryPageHelper.ValidatingDimension(this.textBoxBobLength, DoubleConcentricCylinders.BobLengthDimension, _pageSettings, sender, e, this.errorProvider);
        }

        private void TextBoxLengthValidated(object sender, System.EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(this.textBoxBobLength, DoubleConcentricCylinders.BobLengthDimension, _pageSettings);

            // There is no second guessing the length, go with the input
        }

        /// <summary>
        /// If some text in the texbox was changed, recalculates other variables and set it in IGeometry.
        /// </summary>
        private void TextBoxInnerCylinderHeightValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing) return;

            GeometryPageHelper.ValidatingDimension(this.textBoxInnerCylinderHeight, DoubleConcentricCylinders.InnerCylinderHeightDimension, _pageSettings, sender, e, this.errorProvider);
        }

        private void TextBoxInnerCylinderHeightValidated(object sender, System.EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(this.textBoxInnerCylinderHeight, DoubleConcentricCylinders.InnerCylinderHeightDimension, _pageSettings);
            // The inner cylinder height feeds the bob length, so the displayed bob length is
            // reloaded from the geometry.
            UpdateBobLength();
        }

        /// <summary>
        /// If some text in the texbox was changed, recalculates other variables and set it in IGeometry.
        /// </summary>
        private void TextBoxInsideCupDiameterValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing) return;

            GeometryPageHelper.ValidatingDimension(this.textBoxInsideCupDiameter, DoubleConcentricCylinders.InsideCupDiameterDimension, _pageSettings, sender, e, this.errorProvider);
        }

        private void TextBoxInsideCupDiameterValidated(object sender, System.EventArgs e)
        {
            // Trigger validation of all dimensions
            GeometryPageHelper.ValidatedDimension(this.textBoxInsideCupDiameter, DoubleConcentricCylinders.InsideCupDiameterDimension, _pageSettings);
            System.ComponentModel.CancelEventArgs cancelSent = new System.ComponentModel.CancelEventArgs();
            GeometryPageHelper.ValidatingDimension(this.textBoxInsideBobDiameter, DoubleConcentricCylinders.InsideBobDiameterDimension, _pageSettings, this.textBoxInsideCupDiameter, cancelSent, this.errorProvider);
            GeometryPageHelper.ValidatingDimension(this.textBoxOutsideBobDiameter, DoubleConcentricCylinders.OutsideBobDiameterDimension, _pageSettings, this.textBoxInsideCupDiameter, cancelSent, this.errorProvider);
            if (ConnectedGeometry.ShowOutsideCupDiameter)
            {
                GeometryPageHelper.ValidatingDimension(this.textBoxOutsideCupDiameter, DoubleConcentricCylinders.OutsideCupDiameterDimension, _pageSettings, this.textBoxInsideCupDiameter, cancelSent, this.errorProvider);
            }
        }

        /// <summary>
        /// If some text in the texbox was changed, recalculates other variables and set it in IGeometry.
        /// </summary>
        private void TextBoxOutsideCupDiameterValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing) return;

            GeometryPageHelper.ValidatingDimension(this.textBoxOutsideCupDiameter, DoubleConcentricCylinders.OutsideCupDiameterDimension, _pageSettings, sender, e, this.errorProvider);
        }

        private void TextBoxOutsideCupDiameterValidated(object sender, System.EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(this.textBoxOutsideCupDiameter, DoubleConcentricCylinders.OutsideCupDiameterDimension, _pageSettings);

            // Trigger validation of all dimensions
            System.ComponentModel.CancelEventArgs cancelSent = new System.ComponentModel.CancelEventArgs();
            GeometryPageHelper.ValidatingDimension(this.textBoxInsideBobDiameter, DoubleConcentricCylinders.InsideBobDiameterDimension, _pageSettings, this.textBoxOutsideCupDiameter, cancelSent, this.errorProvider);
            GeometryPageHelper.ValidatingDimension(this.textBoxOutsideBobDiameter, DoubleConcentricCylinders.OutsideBobDiameterDimension, _pageSettings, this.textBoxOutsideCupDiameter, cancelSent, this.errorProvider);
            // The outside cup diameter is the edited box here, so only the other three diameters
            // are re-checked against it.
            GeometryPageHelper.ValidatingDimension(this.textBoxInsideCupDiameter, DoubleConcentricCylinders.InsideCupDiameterDimension, _pageSettings, this.textBoxOutsideCupDiameter, cancelSent, this.errorProvider);
        }

        /// <summary>
        /// If some text in the texbox was changed, recalculates other variables and set it in IGeometry.
        /// </summary>
        private void TextBoxGapValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing) return;

            GeometryPageHelper.ValidatingDimension(this.textBoxGap, DoubleConcentricCylinders.GapDimension, _pageSettings, sender, e, this.errorProvider);
        }

        private void TextBoxGapValidated(object sender, System.EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(this.textBoxGap, DoubleConcentricCylinders.GapDimension, _pageSettings);
            // The gap feeds the bob length, so the displayed bob length is reloaded from the
            // geometry.
            UpdateBobLength();
        }
        

        /// <summary>
        /// If some text in the texbox was changed, recalculates other variables and set it in IGeometry.
        /// </summary>
        private void TextBoxBackoffDistanceValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing) return;

            GeometryPageHelper.ValidatingMiscellaneous(this.textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings, sender, e, this.errorProvider);
        }

        private void TextBoxBackoffDistanceValidated(object sender, System.EventArgs e)
        {
            GeometryPageHelper.ValidatedMiscellaneous(this.textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings);

            // There is no second guessing the length, go with the input
        }

        private void ComboBoxEnvironmentalSystemSelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_initializing) return;

            // The selected index is stored directly, so the order of the combo box items must
            // match the indices the geometry expects.
            ConnectedGeometry.GeometryEnvironmentalSystem = this.comboBoxEnvironmentalSystem.SelectedIndex;
        }

        private void comboBoxSurfaceFinish_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_initializing) return;

            // The surface finish stored here is 0 based, while the coding entry Surface used in
            // AutoFill is 1 based.
            ConnectedGeometry.SurfaceFinish = this.comboBoxSurfaceFinish.SelectedIndex;
        }

        private void ComboBoxMaterialSelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_initializing) return;

            // The material index is stored directly, so the order of the combo box items must
            // match the indices the geometry expects.
            ConnectedGeometry.Material = this.comboBoxMaterial.SelectedIndex;
        }
    }
}

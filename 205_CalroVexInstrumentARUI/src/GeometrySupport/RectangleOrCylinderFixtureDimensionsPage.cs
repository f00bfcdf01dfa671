/*
 * Provides the user control for editing a compression fixture's sample: a
 * rectangular-or-cylindrical choice, an embedded solid sample dimensions page, and the
 * environmental system, material, surface finish, solvent trap and disposable settings. The
 * Geometry, VariablesHandler and Preferences setters store each value in _pageSettings and also
 * forward it to the embedded page, so both pages work on the same objects. CopyValuesFromGeometry
 * needs all three set first; it loads the controls with _initializing raised so that the change
 * handlers do not write the loaded values back. After loading, user edits and AutoFill both change
 * the controls, and the change handlers then push each new value into the geometry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.InstrumentARUI.GeometrySupport
{
    /// <summary>
    /// Page for setting rectangular or cylindrical compression fixture dimensions.
    /// </summary>
    public partial class RectangleOrCylinderFixtureDimensionsPage : UserControl, IGeometryPageAutoFill
    {
        /// <summary>
        /// True only while CopyValuesFromGeometry runs. The combo box and check box handlers skip
        /// their geometry writes while it is set. The radio button handlers still write
        /// IsRectangular but skip the relayout.
        /// </summary>
        private bool _initializing;
        /// <summary>
        /// AutoFill ignores any coding entry whose form geometry type is not one of these two.
        /// </summary>
        private List<GeometryType> _validGeometryTypes = new List<GeometryType>{GeometryType.CompressionRheologyCylindricalRod, GeometryType.CompressionRheologyCylindricalRodDisposable};

        /// <summary>
        /// Holds the geometry, variables handler and preferences for this page; it is also passed
        /// to GeometryPageHelper when combo boxes are filled.
        /// </summary>
        private readonly GeometryPageSettings _pageSettings = new GeometryPageSettings();

        /// <summary>
        /// Initializes a new instance of the <see cref="RectangleOrCylinderFixtureDimensionsPage"/> class.
        /// </summary>
        public RectangleOrCylinderFixtureDimensionsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the geometry used to gather information for this form.
        /// </summary>
        public IGeometry Geometry
        {
            // Returns null when the stored geometry does not implement IGeometry.
            get { return _pageSettings.Geometry as IGeometry; }
            set
            {
                // A value that does not implement IGeometryScalars casts to null, so it reaches
                // the null check the same way a null value would.
                var scalars = value as IGeometryScalars;
                CheckParameter.ForNull(scalars);

                _pageSettings.Geometry = scalars;
                // The embedded page receives the original value, not the cast one.
                solidSampleDimensions.Geometry = value;
            }
        }

        /// <summary>
        /// Gets the strongly typed geometry that is connected to this.
        /// </summary>
        public DhrCompressionFixture ConnectedCompressureGeometry
        {
            // Null unless the geometry is a DhrCompressionFixture, which is why every material,
            // surface finish, solvent trap and disposable path checks it first.
            get { return _pageSettings.Geometry as DhrCompressionFixture; }
        }

        /// <summary>
        /// Gets or sets the Variables Handler.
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
                solidSampleDimensions.VariablesHandler = value;
            }
        }

        /// <summary>
        /// Gets or sets the user preferences.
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
                solidSampleDimensions.Preferences = value;
            }
        }

        /// <summary>
        /// Gets the form type, PageType.
        /// </summary>
        public GeometryPageType PageType
        {
            get
            {
                return GeometryPageType.RectangleOrCylinderFixtureDimensionsPage;
            }
        }

        /// <summary>
        /// Initializes the values of the form based on the current geometry's values.
        /// </summary>
        public void CopyFromGeometry()
        {
            CopyValuesFromGeometry();
        }

        /// <summary>
        /// Initializes the values of the form based on the current geometry's values.
        /// </summary>
        public void CopyValuesFromGeometry()
        {
            // All three properties must be assigned, in any order, before this is called.
            CheckParameter.ForNull(Geometry);
            CheckParameter.ForNull(VariablesHandler);
            CheckParameter.ForNull(Preferences);

            _initializing = true;
            // The embedded page is loaded first, so its controls hold the geometry's values before
            // the shape radio buttons trigger any layout work.
            solidSampleDimensions.CopyValuesFromGeometry();
            // Setting Checked fires the matching handler, which writes the same shape value back
            // to the geometry. The relayout is skipped here and done once at the end.
            radioButtonRectangular.Checked = IsRectangular;
            radioButtonCylindrical.Checked = !IsRectangular;
            radioButtonCylindrical.Text = RodText;
            radioButtonRectangular.Text = RectangleText;

            // The label and combo box share one visibility flag, and the combo box is filled only
            // when it is shown.
            labelEnvironmentalSystem.Visible = comboBoxEnvironmentalSystem.Visible = ConnectedGeometry.ShowEnvironmentalSystem;
            if (labelEnvironmentalSystem.Visible)
            {
                GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxEnvironmentalSystem, ConnectedGeometry.GeometryEnvironmentalSystemDefinition, _pageSettings, false);
            }

            // The material row appears only for a DhrCompressionFixture whose ShowMaterial is
            // true; the next three blocks follow the same pattern.
            labelMaterial.Visible = comboBoxMaterial.Visible = ConnectedCompressureGeometry != null && ConnectedCompressureGeometry.ShowMaterial;
            if(labelMaterial.Visible)
            {
                GeometryPageHelper.CopyDimensionFromGeometry(comboBoxMaterial, ConnectedGeometry.MaterialDefinition, _pageSettings);
            }

            labelSurfaceFinish.Visible = comboBoxSurfaceFinish.Visible = ConnectedCompressureGeometry != null && ConnectedCompressureGeometry.ShowSurfaceFinish;
            if (labelSurfaceFinish.Visible)
            {
                GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxSurfaceFinish, ConnectedGeometry.SurfaceFinishDefinition, _pageSettings, false);
            }

            checkBoxSolventTrap.Visible = ConnectedCompressureGeometry != null && ConnectedCompressureGeometry.ShowSolventTrap;
            if (checkBoxSolventTrap.Visible)
            {
                checkBoxSolventTrap.Checked = ConnectedGeometry.SolventTrap;
            }

            checkBoxDisposable.Visible = ConnectedCompressureGeometry != null && ConnectedCompressureGeometry.ShowDisposable;
            if(checkBoxDisposable.Visible)
            {
                checkBoxDisposable.Checked = ConnectedGeometry.Disposable;
            }

            // A single relayout runs after every visibility change has been made.
            ShowOrHideControls();
            _initializing = false;
        }

        /// <summary>
        /// Checks that the contents of this page are valid.
        /// </summary>
        /// <returns>True if this page is valid.</returns>
        public bool CheckPageIsValid()
        {
            // Only visible, selectable children are validated, so hidden rows such as material or
            // surface finish cannot make the page invalid.
            return this.ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Visible);
        }

        /// <summary>
        /// Autofills parameters on the form based on a geometry coding entry.
        /// </summary>
        /// <param name="codingEntry">A geometry coding entry which may differ slightly from the geometry this form was holding.</param>
        public void AutoFill(GeometryCodingEntry codingEntry)
        {
            // A null entry, or an entry of a type outside the list, leaves the page untouched.
            if (codingEntry == null || !_validGeometryTypes.Contains(codingEntry.GetFormGeometryType()))
            {
                return;
            }

            // The disposable and plain variants share a shape. Disabling panel3 locks the shape
            // choice, while any other GeomType leaves both the radio buttons and panel3 as they
            // were.
            switch (codingEntry.GeomType)
            {
                case CTGeometryTypeEnum.CompressionRheologyCylindricalRodDisposable:
                case CTGeometryTypeEnum.CompressionRheologyCylindricalRod:
                    // _initializing is false here, so the handler writes the shape to the geometry
                    // and relays out the page.
                    radioButtonCylindrical.Checked = true;
                    panel3.Enabled = false;
                    break;
                case CTGeometryTypeEnum.CompressionRheologyRectangularRodDisposable:
                case CTGeometryTypeEnum.CompressionRheologyRectangularRod:
                    radioButtonRectangular.Checked = true;
                    panel3.Enabled = false;
                    break;
            }

            if (ConnectedCompressureGeometry != null)
            {
                int materialIndex = codingEntry.GetMaterialIndex();
                // An out-of-range index falls back to the item the inline comment marks as other.
                // For example, index 9 with six items selects 5. Either choice fires the material
                // handler, which stores the index in the geometry.
                if (materialIndex >= 0 && materialIndex < comboBoxMaterial.Items.Count)
                {
                    comboBoxMaterial.SelectedIndex = materialIndex;
                }
                else
                {
                    comboBoxMaterial.SelectedIndex = 5 /* other */;
                }

                // Surface is shifted down by one, so a Surface of 1 selects index 0, and a Surface
                // of 0 gives -1, which falls back to index 4.
                int surfaceFinish = (int)codingEntry.Surface - 1;
                if (surfaceFinish >= 0 && surfaceFinish < comboBoxSurfaceFinish.Items.Count)
                {
                    comboBoxSurfaceFinish.SelectedIndex = surfaceFinish;
                }
                else
                {
                    comboBoxSurfaceFinish.SelectedIndex = 4 /* other */;
                }

                // The check box is changed only when the entry marks the value as set; otherwise
                // its current state stays.
                if (codingEntry.SolventTrapSet)
                {
                    checkBoxSolventTrap.Checked = codingEntry.SolvTrap;
                }

                if (codingEntry.DisposableSet)
                {
                    checkBoxDisposable.Checked = codingEntry.Disposable;
                }
            }
        }

        private bool IsRectangular
        {
            // A zero dimension value means rectangular. The setter writes 0 for rectangular and 1
            // for cylindrical.
            get { return RheologyGeometry.ValueZero(_pageSettings.Geometry.GetDimension(SolidSample.RectangularOrCylindricalDimension.ScalarId)); }
            set { _pageSettings.Geometry.SetDimension(SolidSample.RectangularOrCylindricalDimension.ScalarId, value ? 0 : 1); }
        }

        private string RodText
        {
            // The radio button caption comes from the geometry, so it is refreshed on every
            // CopyValuesFromGeometry.
            get { return GeometryArUiHelper.GetCylindricalText(_pageSettings.Geometry as RheologyGeometry); }
        }

        private string RectangleText
        {
            get { return GeometryArUiHelper.GetRectangleText(_pageSettings.Geometry as RheologyGeometry); }
        }

        /// <summary>
        /// Gets or sets the text shown for the Dimension on the form for the dimension labeled 'Length'.
        /// </summary>
        public String LengthText
        {
            // Passes straight through to the embedded page, which owns the label.
            get { return solidSampleDimensions.LengthText; }
            set { solidSampleDimensions.LengthText = value; }
        }

        /// <summary>
        /// Gets or sets the text shown for the Dimension on the form for the dimension labeled 'Thickness'.
        /// </summary>
        public String ThicknessText
        {
            get { return solidSampleDimensions.ThicknessText; }
            set { solidSampleDimensions.ThicknessText = value; }
        }

        /// <summary>
        /// Gets a geometry casted as an DHR Tension or Compression Fixture.
        /// </summary>
        public DhrTensionOrCompressionFixture ConnectedGeometry
        {
            // Null unless the geometry is a DhrTensionOrCompressionFixture.
            get { return _pageSettings.Geometry as DhrTensionOrCompressionFixture; }
        }


        #region Events on form
        private void radioButtonRectangular_CheckedChanged(object sender, EventArgs e)
        {
            // Switching shape raises CheckedChanged on both buttons; only the newly checked one
            // acts, so the geometry is written once per switch.
            if (radioButtonRectangular.Checked)
            {
                IsRectangular = true;
                if(!_initializing)
                    ShowOrHideControls();
            }
        }

        private void radioButtonCylindrical_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonCylindrical.Checked)
            {
                IsRectangular = false;
                if(!_initializing)
                    ShowOrHideControls();
            }
        }

        /// <summary>
        /// Layout is suspended while the embedded page shows or hides its rows, so the table lays
        /// itself out once instead of after each change.
        /// </summary>
        private void ShowOrHideControls()
        {
            tableLayoutPanelMain.SuspendLayout();

            solidSampleDimensions.ShowOrHideControls();

            tableLayoutPanelMain.ResumeLayout();
            tableLayoutPanelMain.PerformLayout();
        }

        private void comboBoxEnvironmentalSystem_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                // Stores the zero-based combo index directly as the environmental system value.
                ConnectedGeometry.GeometryEnvironmentalSystem = comboBoxEnvironmentalSystem.SelectedIndex;
            }
        }

        private void comboBoxSurfaceFinish_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_initializing && ConnectedCompressureGeometry != null)
            {
                // Stores the zero-based index, which is the same value AutoFill derives by
                // subtracting one from a coding entry's Surface.
                ConnectedCompressureGeometry.SurfaceFinish = comboBoxSurfaceFinish.SelectedIndex;
            }
        }

        private void checkBoxDisposable_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing && ConnectedCompressureGeometry != null)
            {
                ConnectedCompressureGeometry.Disposable = checkBoxDisposable.Checked;
            }
        }

        private void checkBoxSolventTrap_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing && ConnectedCompressureGeometry != null)
            {
                ConnectedCompressureGeometry.SolventTrap = checkBoxSolventTrap.Checked;
            }
        }

        private void ComboBoxMaterialSelectedIndexChanged(object sender, EventArgs e)
        {
            if(!_initializing && ConnectedCompressureGeometry != null)
            {
                // Stores the combo index as the material value, matching the index AutoFill
                // selects from the coding entry.
                ConnectedCompressureGeometry.Material = comboBoxMaterial.SelectedIndex;
            }
        }
        #endregion
    }
}

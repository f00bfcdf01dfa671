/*
 * Shows a RheoImpedanceParallelPlate geometry's dimensions and options in a WinForms page and
 * writes user edits back into it. The caller sets Geometry, VariablesHandler and Preferences,
 * which all land in the shared _pageSettings object that every GeometryPageHelper call receives,
 * and then calls CopyFromGeometry. That method fills the controls first and only then attaches the
 * handlers, so setting control values during the copy does not trigger the handlers that write
 * back into the geometry. Numeric fields commit through a Validating/Validated pair. Combo
 * selections and check boxes write straight to ConnectedGeometry, and Dispose detaches the same
 * handler list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Rheology.AR.InstrumentAR.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using System.Diagnostics;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentARUI.GeometrySupport
{
  /// <summary>
  /// This user control implements the page for changing parallel plate geometry dimensions.
  /// It allows you to view and change dimensions of a geometry.
  /// </summary>
  public partial class RheoImpedanceParallelPlateDimentionsPage : UserControl, IGeometryPageAutoFill
  {
    #region Constructor
        /// <summary>
        /// This construtor initializes the controls.
        /// </summary>
        public RheoImpedanceParallelPlateDimentionsPage()
        {
            InitializeComponent();
        }
    #endregion

    #region Properties
        /// <summary>
        /// The getter casts the stored IGeometryScalars to IGeometry and the setter casts the other
        /// way, so a non-null value that does not implement IGeometryScalars throws
        /// InvalidCastException on assignment.
        /// </summary>
        public IGeometry Geometry
        {
            get { return (IGeometry)_pageSettings.Geometry; }
            set { _pageSettings.Geometry = (IGeometryScalars)value; }
        }

        /// <summary>
        /// Like Preferences below, this only forwards to _pageSettings, which is how the helper
        /// calls reach the variables handler and unit preferences.
        /// </summary>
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
            get { return GeometryPageType.RheoImpedanceParallelPlate; }
        }
    #endregion Properties

    #region public

    /// <summary>
    /// Values are copied before the handlers are attached, so the control assignments made during
    /// the copy reach no handler of this page.
    /// </summary>
    public void CopyFromGeometry()
    {

      this.CopyValuesFromGeometry();
      this.AddEventHandlers();
    }

    /// <summary>
    /// Each of the three settings goes through CheckParameter.ForNull before any control is filled.
    /// </summary>
    public void CopyValuesFromGeometry()
    {
      // check the objects
      CheckParameter.ForNull(this.Geometry, null);
      CheckParameter.ForNull(this.VariablesHandler, null);
      CheckParameter.ForNull(this.Preferences, null);

      #region copy Dimensions

      // A fixed list of diameter choices. The helper receives it together with the diameter
      // dimension to fill the combo box.
      double[] diameters = { 0.020, 0.025, 0.040, 0.050, 0.060 };
      GeometryPageHelper.CopyDimensionFromGeometry(comboBoxDiameter, unitsDiameter, diameters, ParallelPlate.DiameterDimension, _pageSettings, toolTip1);
      GeometryPageHelper.CopyDimensionFromGeometry(textBoxGap, unitsGap, ParallelPlate.GapDimension, _pageSettings, toolTip1);

      #endregion

      #region Material

      GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxMaterial,  ConnectedGeometry.MaterialDefinition, _pageSettings, false);
      // This writes to the geometry itself, so every copy resets its environmental system to index
      // 0 before the combo is filled.
      ConnectedGeometry.GeometryEnvironmentalSystem = 0; // for ComboBox below
      // The label and the combo follow the same flag, and the combo is filled only when it is
      // shown.
      PanelEnvironmentalSystemVisible(ConnectedGeometry.ShowEnvironmentalSystem);
      if (ConnectedGeometry.ShowEnvironmentalSystem)
        GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxEnvironmentalSystem, ConnectedGeometry.GeometryEnvironmentalSystemDefinition, _pageSettings, false);

      #endregion

      #region Surface Finish

      GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxSurfaceFinish, ConnectedGeometry.SurfaceFinishDefinition, _pageSettings, false);
      
      #endregion

      #region Disposable

      checkBoxDisposable.Checked = ConnectedGeometry.Disposable;

      #endregion

      #region Solvent Trap


      checkBoxSolventTrap.Checked = ConnectedGeometry.SolventTrap;

      #endregion

      // Runs after the check boxes are set, so hidden boxes still hold the geometry's values.
      SetPanelVisibility();

      // These three combos cannot be changed by the user. AutoFill still sets material and surface
      // finish programmatically, and that raises their SelectedIndexChanged handlers, which write
      // the index into the geometry.
      comboBoxMaterial.Enabled = false;
      comboBoxEnvironmentalSystem.Enabled = false;
      comboBoxSurfaceFinish.Enabled = false;

      // The backoff distance is filled after the environmental system reset above, and it is
      // filled again whenever the environmental system selection changes.
      GeometryPageHelper.CopyMiscellaneousFromGeometry(textBoxBackoffDistance, unitsBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings, toolTip1);
      GeometryPageHelper.CopyMiscellaneousFromGeometry(textBoxTrimGap,         unitsTrimGap,         RheologyGeometry.TrimGapDefinition,         _pageSettings, toolTip1);

      // Invariant culture keeps the serial number's text the same under any UI locale. The label
      // is always filled but shown only when ShowSerialNumber is true.
      labelSerialNumber.Text = ConnectedGeometry.SerialNumber.ToString( System.Globalization.CultureInfo.InvariantCulture );
      panelSerialNumber.Visible = ConnectedGeometry.ShowSerialNumber;

      
      // Electrode spacing comes from RheoImpedanceParallelPlate rather than ParallelPlate. Its
      // units go into unitsDielectricConstantFactor, the label beside it in row 4 of the table.
      GeometryPageHelper.CopyDimensionFromGeometry(textBoxElectrodeSpacing, unitsDielectricConstantFactor, RheoImpedanceParallelPlate.ElectrodeSpacingDimension, _pageSettings, toolTip1);

    }

    /// <summary>
    /// Fields typed by the user use Validating, which can cancel and flag an error, and Validated,
    /// which commits the value. Selection and check changes commit at once. Dispose removes exactly
    /// this list, so any handler added here must also be removed there.
    /// </summary>
    private void AddEventHandlers()
    {
      comboBoxDiameter.SelectedIndexChanged += ComboBoxDiameterSelectedIndexChanged;
      comboBoxDiameter.Validating += ComboBoxDiameterValidating;
      comboBoxDiameter.Validated += ComboBoxDiameterValidated;

      comboBoxMaterial.SelectedIndexChanged += ComboBoxMaterialSelectedIndexChanged;

      textBoxGap.Validating += TextBoxGapValidating;
      textBoxGap.Validated += TextBoxGapValidated;

      textBoxBackoffDistance.Validating += TextBoxBackoffDistanceValidating;
      textBoxBackoffDistance.Validated += TextBoxBackoffDistanceValidated;

      textBoxTrimGap.Validating += TextBoxTrimGapValidating;
      textBoxTrimGap.Validated += TextBoxTrimGapValidated;

      comboBoxEnvironmentalSystem.SelectedIndexChanged += ComboBoxEnvironmentalSystemSelectedIndexChanged;

      textBoxElectrodeSpacing.Validating += TextBoxElectrodeSpacingValidating;
      textBoxElectrodeSpacing.Validated += TextBoxElectrodeSpacingValidated;

      checkBoxSolventTrap.CheckedChanged += checkBoxSolventTrap_CheckedChanged;
      checkBoxDisposable.CheckedChanged += CheckBoxDisposableCheckedChanged;

      comboBoxSurfaceFinish.SelectedIndexChanged += comboBoxSurfaceFinish_SelectedIndexChanged;
    }

    private void PanelEnvironmentalSystemVisible(bool show)
    {
      // The chained assignment gives both controls the same visibility.
      labelEnvironmentalSystem.Visible = comboBoxEnvironmentalSystem.Visible = show;
    }

    /// <summary>
    /// Hidden controls are also skipped by CheckPageIsValid, so values in hidden controls are never
    /// validated.
    /// </summary>
    private void SetPanelVisibility()
    {
      this.checkBoxDisposable.Visible = ConnectedGeometry.ShowDisposable;
      this.checkBoxSolventTrap.Visible = ConnectedGeometry.ShowSolventTrap;
      this.comboBoxSurfaceFinish.Visible   = ConnectedGeometry.ShowSurfaceFinish;
      this.labelSurfaceFinish.Visible      = ConnectedGeometry.ShowSurfaceFinish;
    }

    /// <summary>
    /// ValidateChildren raises Validating and then Validated on each visible, selectable child. A
    /// control that validates also commits its value. It returns false if any Validating handler
    /// cancelled. Disabled combos cannot be selected, so they are skipped.
    /// </summary>
    public bool CheckPageIsValid()
    {
      // Check that all controls that can be changed by the user have valid values.
      // The controls that have code in a Validating event must be checked here.
      return this.ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Visible);
    }

    /// <summary>
    /// AutoFill accepts only these geometry types.
    /// </summary>
    static private readonly IReadOnlyList<GeometryType> _validGeometryTypes = new List<GeometryType>{GeometryType.RheoImpedanceParallelPlate};
    /// <summary>
    /// AutoFill the page for the given codingEntry if it is for RheoImpedanceParallelPlate.
    /// Dialog calls this method when AutoFill button is hit.
    /// </summary>
    /// <param name="codingEntry"></param>
    public void AutoFill(GeometryCodingEntry codingEntry)
    {
        // A null entry, or one for another geometry type, leaves the page unchanged.
        if (codingEntry == null || ! _validGeometryTypes.Contains(codingEntry.GetFormGeometryType()))
        {
            return;
        }

        // A NaN or non-positive DimensionA means there is no diameter to apply, so the diameter is
        // left as is.
        double diameter = codingEntry.DimensionA;
        if (double.IsNaN(diameter) == false && diameter > 0.0)
        {
            GeometryPageHelper.ComboBoxSelectIndex(diameter, comboBoxDiameter, ParallelPlate.DiameterDimension, _pageSettings);
            // Choosing an item programmatically raises no Validated event, so the handler is
            // called directly. It ignores its arguments, so nulls are fine.
            ComboBoxDiameterValidated(null, null); // also sets the dimension in Geometry
        }

        // An out-of-range index, for example -1 or a value at or beyond Items.Count, selects the
        // index equal to MaterialType.SS316L's numeric value instead.
        int materialIndex = codingEntry.GetMaterialIndex();
        if(materialIndex >= 0 && materialIndex < comboBoxMaterial.Items.Count)
        {
            comboBoxMaterial.SelectedIndex = materialIndex;
        }
        else
        {
            comboBoxMaterial.SelectedIndex = (int)MaterialType.SS316L;
        }

        // Surface is shifted down one, so a Surface of 1 selects index 0. A Surface of 0 gives -1
        // and falls back to the index of SurfaceFinishType.Smooth.
        int surfaceVal = (int)codingEntry.Surface - 1;
        if(surfaceVal >= 0 && surfaceVal < comboBoxSurfaceFinish.Items.Count)
        {
            comboBoxSurfaceFinish.SelectedIndex = surfaceVal;
        }
        else
        {
            comboBoxSurfaceFinish.SelectedIndex = (int)SurfaceFinishType.Smooth;
        }

        // Each check box changes only when the entry marks that field as set. Otherwise the
        // current state stays.
        if(codingEntry.SolventTrapSet)
        {
            checkBoxSolventTrap.Checked = codingEntry.SolvTrap;
        }
        if(codingEntry.DisposableSet)
        {
            checkBoxDisposable.Checked = codingEntry.Disposable;
        }
    }


    #endregion

    #region Event Handlers
    /// <summary>
    /// Typecast to the konwn geometry subtype.
    /// </summary>
    public RheoImpedanceParallelPlate ConnectedGeometry
    {
      // The "as" cast returns null for any other geometry type. Every caller here dereferences it
      // without a check, so the page needs a RheoImpedanceParallelPlate.
      get { return _pageSettings.Geometry as RheoImpedanceParallelPlate; }
    }

    /// <summary>
    /// Commits the selected diameter. It also clears any error left on the combo by an earlier
    /// failed validation of typed text.
    /// </summary>
    private void ComboBoxDiameterSelectedIndexChanged(object sender, EventArgs e)
    {
      GeometryPageHelper.NumericComboBoxSelectedIndexChanged(comboBoxDiameter,ParallelPlate.DiameterDimension, _pageSettings);

      this.errorProvider.SetError((Control)sender, null);
    }

    /// <summary>
    /// The helper may set e.Cancel and show a message through errorProvider. The trace line records
    /// the text being checked.
    /// </summary>
    private void ComboBoxDiameterValidating(object sender, CancelEventArgs e)
    {
        Trace.WriteLine("ComboBoxDiameterValidating " + comboBoxDiameter.Text);
      GeometryPageHelper.ValidatingDimension(comboBoxDiameter, ParallelPlate.DiameterDimension, _pageSettings, sender, e, errorProvider);
    }

    /// <summary>
    /// WinForms raises Validated only when Validating was not cancelled, so only accepted text
    /// reaches the geometry.
    /// </summary>
    private void ComboBoxDiameterValidated(object sender, EventArgs e)
    {
        Trace.WriteLine("ComboBoxDiameterValidated " + comboBoxDiameter.Text);
        GeometryPageHelper.ValidatedDimension(comboBoxDiameter, ParallelPlate.DiameterDimension, _pageSettings);
    }

    // ComboBox Material
    // ------------------------------------------------------------------
    private void ComboBoxMaterialSelectedIndexChanged(object sender, System.EventArgs e)
    {
        // The material is stored as the combo index. With no selection, that index is -1.
        ConnectedGeometry.Material = comboBoxMaterial.SelectedIndex;
    }

    // TextBox Gap
    // ------------------------------------------------------------------
    private void TextBoxGapValidating(object sender, CancelEventArgs e)
    {
      // Same pattern as the diameter, applied to the gap dimension.
      GeometryPageHelper.ValidatingDimension(textBoxGap, ParallelPlate.GapDimension, _pageSettings, sender, e, errorProvider);
    }

    private void TextBoxGapValidated(object sender, EventArgs e)
    {
      GeometryPageHelper.ValidatedDimension(textBoxGap, ParallelPlate.GapDimension, _pageSettings);
    }


    // Backoff Distance
    // ------------------------------------------------------------------
    private void TextBoxBackoffDistanceValidating(object sender, CancelEventArgs e)
    {
      // Backoff distance and trim gap are validated against their RheologyGeometry definitions,
      // not as dimensions.
      GeometryPageHelper.ValidatingMiscellaneous(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings, sender, e, errorProvider);
    }

    private void TextBoxBackoffDistanceValidated(object sender, EventArgs e)
    {
      GeometryPageHelper.ValidatedMiscellaneous(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings);
    }

    // Trim Gap
    // ------------------------------------------------------------------
    private void TextBoxTrimGapValidating(object sender, CancelEventArgs e)
    {
      GeometryPageHelper.ValidatingMiscellaneous(textBoxTrimGap, RheologyGeometry.TrimGapDefinition, _pageSettings, sender, e, errorProvider);
    }

    private void TextBoxTrimGapValidated(object sender, EventArgs e)
    {
      GeometryPageHelper.ValidatedMiscellaneous(textBoxTrimGap, RheologyGeometry.TrimGapDefinition, _pageSettings);
    }

    /// <summary>
    /// Handles Disposable checkbox checked change.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void CheckBoxDisposableCheckedChanged(object sender, EventArgs e)
    {
        // Copies the check state into the geometry on every toggle.
        ConnectedGeometry.Disposable = checkBoxDisposable.Checked;
    }


    // ComboBox Environmental System
    // ------------------------------------------------------------------
    private void ComboBoxEnvironmentalSystemSelectedIndexChanged(object sender, EventArgs e)
    {
        // After the index is stored, the material combo is refreshed without refilling its list,
        // and the backoff distance is reloaded. Both controls then show what the geometry reports
        // after the change.
        ConnectedGeometry.GeometryEnvironmentalSystem = comboBoxEnvironmentalSystem.SelectedIndex;
        GeometryPageHelper.CopyMiscellaneousFromGeometryNoFill(comboBoxMaterial,  ConnectedGeometry.MaterialDefinition, _pageSettings);
        GeometryPageHelper.CopyMiscellaneousFromGeometry(textBoxBackoffDistance, unitsBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings, toolTip1);
    }

    //  ComboBox Surface Finish
    //----------------------------------------------------------------------------
    private void comboBoxSurfaceFinish_SelectedIndexChanged(object sender, EventArgs e)
    {
       // Stores the combo index as the geometry's surface finish.
       ConnectedGeometry.SurfaceFinish = comboBoxSurfaceFinish.SelectedIndex;
    }

    // Checkboxes
    // ------------------------------------------------------------------
    void checkBoxSolventTrap_CheckedChanged(object sender, EventArgs e)
    {
      // Copies the check state into the geometry on every toggle.
      ConnectedGeometry.SolventTrap = checkBoxSolventTrap.Checked;
    }

    // ElectrodeSpacing
    // ------------------------------------------------------------------
    private void TextBoxElectrodeSpacingValidating(object sender, CancelEventArgs e)
    {
      // Validated against the electrode spacing dimension, with errors shown through
      // errorProvider.
      GeometryPageHelper.ValidatingDimension(textBoxElectrodeSpacing, RheoImpedanceParallelPlate.ElectrodeSpacingDimension, _pageSettings, sender, e, errorProvider);
    }

    private void TextBoxElectrodeSpacingValidated(object sender, EventArgs e)
    {
      GeometryPageHelper.ValidatedDimension(textBoxElectrodeSpacing, RheoImpedanceParallelPlate.ElectrodeSpacingDimension, _pageSettings);
    }



    #endregion

    #region private class members
    /// <summary>
    /// Class used when initializing objects to avoid passing many parameters.
    /// </summary>
    readonly private GeometryPageSettings _pageSettings = new GeometryPageSettings();
    #endregion

    /// <summary>
    /// Disposes the error provider and tool tip held by components, then detaches every handler
    /// that AddEventHandlers attached. Removing a delegate that was never added, as when
    /// CopyFromGeometry was never called, does nothing.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "Because initialize.")]
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();

        #region remove Event Handlers

        comboBoxDiameter.SelectedIndexChanged -= ComboBoxDiameterSelectedIndexChanged;
        comboBoxDiameter.Validating -= ComboBoxDiameterValidating;
        comboBoxDiameter.Validated -= ComboBoxDiameterValidated;

        comboBoxMaterial.SelectedIndexChanged -= ComboBoxMaterialSelectedIndexChanged;

        textBoxGap.Validating -= TextBoxGapValidating;
        textBoxGap.Validated -= TextBoxGapValidated;
        
        textBoxBackoffDistance.Validating -= TextBoxBackoffDistanceValidating;
        textBoxBackoffDistance.Validated -= TextBoxBackoffDistanceValidated;

        textBoxTrimGap.Validating -= TextBoxTrimGapValidating;
        textBoxTrimGap.Validated -= TextBoxTrimGapValidated;

        comboBoxEnvironmentalSystem.SelectedIndexChanged -= ComboBoxEnvironmentalSystemSelectedIndexChanged;

        textBoxElectrodeSpacing.Validating -= TextBoxElectrodeSpacingValidating;
        textBoxElectrodeSpacing.Validated -= TextBoxElectrodeSpacingValidated;

        checkBoxSolventTrap.CheckedChanged -= checkBoxSolventTrap_CheckedChanged;
        checkBoxDisposable.CheckedChanged -= CheckBoxDisposableCheckedChanged;

        comboBoxSurfaceFinish.SelectedIndexChanged -= comboBoxSurfaceFinish_SelectedIndexChanged;

        #endregion

      }
      // Always runs, whether or not disposing is true, so the base control releases its own
      // resources.
      base.Dispose(disposing);
    }

  }
}

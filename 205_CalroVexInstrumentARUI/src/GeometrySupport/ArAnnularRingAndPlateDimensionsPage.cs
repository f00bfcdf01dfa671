/*
 * Code-behind for a user control that edits the dimensions of an annular ring and plate geometry:
 * inside and outside bob diameters, an optional gap, trim gap offset, backoff distance and an
 * environmental system choice. Geometry, variables handler and preferences all live in one
 * GeometryPageSettings object that every GeometryPageHelper call receives. Callers set those three
 * properties, then call CopyFromGeometry to fill the controls. Each text box has a Validating
 * handler that checks its text and reports through the error provider, and a Validated handler
 * that writes the accepted value back through the helper.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.InstrumentARUI.GeometrySupport
{
  public partial class ArAnnularRingAndPlateDimensionsPage : UserControl, IGeometryPage
  {
    public ArAnnularRingAndPlateDimensionsPage()
    {
      InitializeComponent();
    }

    #region IGeometryPage methods and properties

    public IGeometry Geometry
    {
      get => _pageSettings.Geometry as IGeometry;
      set
      {
	// Any value that does not implement IGeometryScalars becomes null here and goes to
	// CheckParameter.ForNull before anything is stored.
	IGeometryScalars geometry = value as IGeometryScalars;
	CheckParameter.ForNull(geometry, null);
	_pageSettings.Geometry = geometry;
      }
    }

    public IVariablesHandler VariablesHandler
    {
      get => _pageSettings.VariablesHandler;
      set => _pageSettings.VariablesHandler = value;
    }

    public IVariablePreferences Preferences
    {
      get => _pageSettings.Preferences;
      set => _pageSettings.Preferences = value;
    }

    public GeometryPageType PageType => GeometryPageType.TwinCone;

    public void CopyFromGeometry()
    {
      CopyValuesFromGeometry();
    }

    #endregion

    /// <summary>
    /// All three properties must be set first, because the helpers read them from the shared
    /// settings.
    /// </summary>
    public void CopyValuesFromGeometry()
    {
      CheckParameter.ForNull(Geometry, null);
      CheckParameter.ForNull(VariablesHandler, null);
      CheckParameter.ForNull(Preferences, null);

      // While this flag is set, the Validating handlers return at once and combo selection changes
      // are not written to the geometry, so filling the controls does not feed values back.
      _initializing = true;

      labelSerialNumber.Text = ConnectedGeometry.SerialNumber.ToString(CultureInfo.CurrentCulture);
      // The serial number panel is shown only when the connected geometry asks for it.
      panelSerialNumber.Visible = ConnectedGeometry.ShowSerialNumber;

      CopyDimensionsFromGeometry();

      comboBoxEnvironmentalSystem.Visible = true;
      labelEnvironmentalSystem.Visible = true;
      GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxEnvironmentalSystem, ConnectedGeometry.GeometryEnvironmentalSystemDefinition, _pageSettings, false);

      _initializing = false;
    }

    public void CopyDimensionsFromGeometry()
    {
      GeometryPageHelper.CopyDimensionFromGeometry(textBoxInsideBobDiameter, unitsInsideBobDiameter, ArAnnularRingAndPlateGeometry.InsideBobDiameterDimension, _pageSettings, toolTip1);
      GeometryPageHelper.CopyDimensionFromGeometry(textBoxOutsideBobDiameter, unitsOutsideBobDiameter, ArAnnularRingAndPlateGeometry.OutsideBobDiameterDimension, _pageSettings, toolTip1);

      // When the gap is hidden, its text box is not filled, and CheckPageIsValid also skips it
      // because only visible controls are validated.
      bool showGap = ConnectedGeometry.ShowGap;
      panelGap.Visible = showGap;

      if (showGap)
      {
	GeometryPageHelper.CopyDimensionFromGeometry(textBoxGap, unitsGap, ArAnnularRingAndPlateGeometry.GapDimension, _pageSettings, toolTip1);
      }
      GeometryPageHelper.CopyMiscellaneousFromGeometry(textBoxTrimGapOffset, unitsTrimGapOffset, RheologyGeometry.TrimGapDefinition, _pageSettings, toolTip1);
      GeometryPageHelper.CopyMiscellaneousFromGeometry(textBoxBackoffDistance, unitsBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings, toolTip1);
    }

    /// <summary>
    /// Runs the Validating handlers of visible, selectable children only and returns false if any
    /// of them cancels.
    /// </summary>
    public bool CheckPageIsValid() => ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Visible);

    private void TextBoxInsideBobDiameterValidating(object sender, CancelEventArgs e)
    {
      if (_initializing)
	return;

      GeometryPageHelper.ValidatingDimension(textBoxInsideBobDiameter, ArAnnularRingAndPlateGeometry.InsideBobDiameterDimension, _pageSettings, sender, e, errorProvider);
    }

    /// <summary>
    /// Stores the inside diameter, then checks the outside diameter against it again so the outside
    /// box's error indicator reflects the new pair. The throwaway CancelEventArgs is discarded, so
    /// that check cannot hold focus.
    /// </summary>
    private void TextBoxInsideBobDiameterValidated(object sender, EventArgs e)
    {
      GeometryPageHelper.ValidatedDimension(textBoxInsideBobDiameter, ArAnnularRingAndPlateGeometry.InsideBobDiameterDimension, _pageSettings);

      // Check inside and outside bob diameters for self consistency
      CancelEventArgs dummyE = new CancelEventArgs();
      GeometryPageHelper.ValidatingDimension(textBoxOutsideBobDiameter, ArAnnularRingAndPlateGeometry.OutsideBobDiameterDimension, _pageSettings, textBoxInsideBobDiameter, dummyE, errorProvider);
    }

    private void TextBoxOutsideBobDiameterValidating(object sender, CancelEventArgs e)
    {
      if (_initializing)
	return;

      GeometryPageHelper.ValidatingDimension(textBoxOutsideBobDiameter, ArAnnularRingAndPlateGeometry.OutsideBobDiameterDimension, _pageSettings, sender, e, errorProvider);
    }

    /// <summary>
    /// Mirror of the inside diameter handler: stores the outside diameter, then checks the inside
    /// diameter against it again.
    /// </summary>
    private void TextBoxOutsideBobDiameterValidated(object sender, EventArgs e)
    {
      GeometryPageHelper.ValidatedDimension(textBoxOutsideBobDiameter, ArAnnularRingAndPlateGeometry.OutsideBobDiameterDimension, _pageSettings);

      // Check inside and outside bob diameters for self consistency
      CancelEventArgs dummyE = new CancelEventArgs();
      GeometryPageHelper.ValidatingDimension(textBoxInsideBobDiameter, ArAnnularRingAndPlateGeometry.InsideBobDiameterDimension, _pageSettings, textBoxOutsideBobDiameter, dummyE, errorProvider);
    }

    private void TextBoxGapValidating(object sender, CancelEventArgs e)
    {
      if (_initializing)
	return;

      GeometryPageHelper.ValidatingDimension(textBoxGap, ArAnnularRingAndPlateGeometry.GapDimension, _pageSettings, sender, e, errorProvider);
    }

    private void TextBoxGapValidated(object sender, EventArgs e)
    {
      GeometryPageHelper.ValidatedDimension(textBoxGap, ArAnnularRingAndPlateGeometry.GapDimension, _pageSettings);
    }

    private void TextBoxBackoffDistanceValidating(object sender, CancelEventArgs e)
    {
      if (_initializing)
	return;

      GeometryPageHelper.ValidatingMiscellaneous(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings, sender, e, errorProvider);
    }

    private void TextBoxBackoffDistanceValidated(object sender, EventArgs e)
    {
      GeometryPageHelper.ValidatedMiscellaneous(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings);
    }

    /// <summary>
    /// Is null when the stored geometry is not an ArAnnularRingAndPlateGeometry, because of the as
    /// cast.
    /// </summary>
    public ArAnnularRingAndPlateGeometry ConnectedGeometry => _pageSettings.Geometry as ArAnnularRingAndPlateGeometry;

    bool _initializing;
    /// <summary>
    /// Shared by every helper call on the page; it is created once here and is never replaced.
    /// </summary>
    readonly GeometryPageSettings _pageSettings = new GeometryPageSettings();

    private void textBoxTrimGapOffset_Validating(object sender, CancelEventArgs e)
    {
      if (_initializing)
	return;

      GeometryPageHelper.ValidatingMiscellaneous(textBoxTrimGapOffset, RheologyGeometry.TrimGapDefinition, _pageSettings, sender, e, errorProvider);
    }

    private void textBoxTrimGapOffset_Validated(object sender, EventArgs e)
    {
      GeometryPageHelper.ValidatedMiscellaneous(textBoxTrimGapOffset, RheologyGeometry.TrimGapDefinition, _pageSettings);
    }

    /// <summary>
    /// Writes the selected index straight into the geometry as its environmental system value,
    /// except while the page is being filled.
    /// </summary>
    private void comboBoxEnvironmentalSystem_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (_initializing == false)
      {
	ConnectedGeometry.GeometryEnvironmentalSystem = comboBoxEnvironmentalSystem.SelectedIndex;
      }
    }
  }
}

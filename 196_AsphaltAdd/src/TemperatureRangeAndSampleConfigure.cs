namespace AsphaltAdd
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Windows.Forms;
  using CalroVex.CommonComponents.ApplicationSupport;
  using CalroVex.CommonComponents.FormHelper;
  using CalroVex.CommonComponents.General;
  using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
  using CalroVex.CommonComponents.Variables;

  /// <summary>
  /// Configures the two temperature ranges of an asphalt test. The scalars edited are named by
  /// TemperatureRange1ScalarId and TemperatureRange2ScalarId, set before InitializeForm; their
  /// values are checked against Limits.
  /// </summary>
  public class TemperatureRangeAndSampleConfigure : UserControl, IAsphaltForm
  {
    private WinFormScalarFormControlHelper _helper;
    private readonly GroupBox _groupBox;
    private readonly TableLayoutPanel _panel;
    private readonly Label _range1Label;
    private readonly TextBox _range1Value;
    private readonly Label _range1Units;
    private readonly Label _range2Label;
    private readonly TextBox _range2Value;
    private readonly Label _range2Units;
    private readonly ErrorProvider _errorProvider;

    public TemperatureRangeAndSampleConfigure()
    {
      _errorProvider = new ErrorProvider { ContainerControl = this };
      _range1Label = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
      _range1Value = new TextBox { Width = 80 };
      _range1Units = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
      _range2Label = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
      _range2Value = new TextBox { Width = 80 };
      _range2Units = new Label { AutoSize = true, Anchor = AnchorStyles.Left };

      _panel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 2, AutoSize = true };
      _panel.Controls.Add(_range1Label, 0, 0);
      _panel.Controls.Add(_range1Value, 1, 0);
      _panel.Controls.Add(_range1Units, 2, 0);
      _panel.Controls.Add(_range2Label, 0, 1);
      _panel.Controls.Add(_range2Value, 1, 1);
      _panel.Controls.Add(_range2Units, 2, 1);

      _groupBox = new GroupBox { Dock = DockStyle.Fill, AutoSize = true };
      _groupBox.Controls.Add(_panel);
      Controls.Add(_groupBox);
    }

    /// <summary>
    /// Gets or sets the limits the temperatures are checked against.
    /// </summary>
    public ILimitsPool Limits { get; set; }

    /// <summary>
    /// Gets or sets the scalar holding the first temperature range.
    /// </summary>
    public Guid TemperatureRange1ScalarId { get; set; }

    /// <summary>
    /// Gets or sets the scalar holding the second temperature range.
    /// </summary>
    public Guid TemperatureRange2ScalarId { get; set; }

    /// <summary>
    /// False before InitializeForm.
    /// </summary>
    public bool HasControlsInError
    {
      get { return _helper != null && _helper.HasControlsInError; }
    }

    /// <summary>
    /// Links the range boxes to the range scalars of the object. Returns the problems found, or
    /// an empty string.
    /// </summary>
    public string InitializeForm(IHasScalars scalarObject)
    {
      LinkRow(TemperatureRange1ScalarId, _range1Label, _range1Value, _range1Units);
      LinkRow(TemperatureRange2ScalarId, _range2Label, _range2Value, _range2Units);

      IVariablesHandler variablesHandler = ApplicationHelper.VariablesHandler;
      var limits = new List<ILimitsPool>();
      if (Limits != null)
      {
        limits.Add(Limits);
      }
      _helper = new WinFormScalarFormControlHelper(scalarObject.ScalarPool, variablesHandler, variablesHandler.VariablePreferences,
        limits, scalarObject as IScalarsEditable, 1, this)
      {
        IsEnabled = true,
        Form = _panel,
        ErrorProvider = _errorProvider
      };
      return _helper.InitializeForm(_panel);
    }

    public bool ValidateForm()
    {
      if (_helper == null)
      {
        return false;
      }
      _helper.ValidateForm(_panel);
      return _helper.HasControlsInError;
    }

    public void SetGroupBoxForeColor(Color newColor)
    {
      _groupBox.ForeColor = newColor;
      _range1Label.ForeColor = newColor;
      _range1Units.ForeColor = newColor;
      _range2Label.ForeColor = newColor;
      _range2Units.ForeColor = newColor;
    }

    /// <summary>
    /// Names the row's controls after the scalar so the helper links them; a row whose scalar is
    /// unknown is hidden.
    /// </summary>
    private static void LinkRow(Guid scalarId, Label label, TextBox value, Label units)
    {
      ScalarDefinition definition = ScalarManager2.Instance.GetScalarDefinition(scalarId);
      bool known = definition != null && !string.IsNullOrEmpty(definition.Name);
      label.Visible = value.Visible = units.Visible = known;
      if (known)
      {
        label.Text = definition.Name;
        value.Name = CScalarFormControlHelper.LinkPrefix + definition.Name + "_" + CScalarFormControlHelper.ValuePart;
        units.Name = CScalarFormControlHelper.LinkPrefix + definition.Name + "_" + CScalarFormControlHelper.UnitsPart;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && _helper != null)
      {
        _helper.Dispose();
        _helper = null;
      }
      base.Dispose(disposing);
    }
  }
}

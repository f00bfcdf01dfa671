/*
 * Hosts a WinForms page that edits the dimensions of a concentric-cylinder geometry held in a
 * shared GeometryPageSettings object. A caller assigns Geometry, VariablesHandler and Preferences,
 * then calls CopyFromGeometry, which uses GeometryPageHelper to fill the text boxes, unit labels
 * and combo boxes and to set which rows are visible. While the user edits, each text box's
 * Validating handler checks the entry and its Validated handler writes it back through the helper.
 * The combo boxes write their selected index straight into the geometry. An _initializing flag is
 * set during the copy so these handlers ignore values the page loads itself.
 */
namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
  using System.Windows.Forms;
  using CalroVex.CommonComponents.General;
  using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
  using CalroVex.CommonComponents.Variables;

  public class ConcentricCylindersDimensionsPage : UserControl, IGeometryPage
  {
    public ConcentricCylindersDimensionsPage()
    {
      InitializeComponent();
    }

    #region IGeometryPage Members

    /// <summary>
    /// Reads and writes the geometry held in _pageSettings. The getter yields null when the stored
    /// object does not implement IGeometry.
    /// </summary>
    public IGeometry Geometry
    {
      get { return _pageSettings.Geometry as IGeometry; }

      set
      {
        // The settings store an IGeometryScalars, so a value without that interface becomes null
        // here and goes to CheckParameter.ForNull before anything is stored.
        var geometryScalars = value as IGeometryScalars;

        CheckParameter.ForNull(geometryScalars, null);

        _pageSettings.Geometry = geometryScalars;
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
      get { return GeometryPageType.Dimensions; }
    }

    /// <summary>
    /// Forwards to CopyValuesFromGeometry, which does all the work.
    /// </summary>
    public void CopyFromGeometry()
    {
      CopyValuesFromGeometry();
    }

    /// <summary>
    /// Copy values from our geometry object into the various controls.
    /// </summary>
    public void CopyValuesFromGeometry()
    {
      // The helper calls below need all three settings, so a caller must assign Geometry,
      // VariablesHandler and Preferences before copying.
      CheckParameter.ForNull(Geometry, null);
      CheckParameter.ForNull(VariablesHandler, null);
      CheckParameter.ForNull(Preferences, null);

      // Setting text and selected indexes fires the controls' events. While this flag is set, the
      // Validating and combo handlers return without validating or writing back.
      _initializing = true;

      // Each dimension copy passes the text box, its units label, the dimension definition and the
      // tooltip together, so the value, its units and its tip all come from the same settings.
      GeometryPageHelper.CopyDimensionFromGeometry(textBoxBobDiameter,
                                                   unitsBobDiameter,
                                                   ConcentricCylinders.BobDiameterDimension,
                                                   _pageSettings,
                                                   toolTip1);

      GeometryPageHelper.CopyDimensionFromGeometry(textBoxLength,
                                                   unitsLength,
                                                   ConcentricCylinders.BobLengthDimension,
                                                   _pageSettings,
                                                   toolTip1);

      GeometryPageHelper.CopyDimensionFromGeometry(textBoxCupDiameter,
                                                   unitsCupDiameter,
                                                   ConcentricCylinders.CupDiameterDimension,
                                                   _pageSettings,
                                                   toolTip1);

      GeometryPageHelper.CopyDimensionFromGeometry(textBoxGap,
                                                   unitsGap,
                                                   ConcentricCylinders.GapDimension,
                                                   _pageSettings,
                                                   toolTip1);

      // Hidden controls are skipped by CheckPageIsValid, which validates only visible controls.
      panelGap.Visible = ConnectedGeometry.ShowGap;
      textBoxGap.Visible = ConnectedGeometry.ShowGap;
      unitsGap.Visible = ConnectedGeometry.ShowGap;

      GeometryPageHelper.CopyMiscellaneousFromGeometry(textBoxBackoffDistance,
                                                       unitsBackoffDistance,
                                                       RheologyGeometry.BackoffDistanceDefinition,
                                                       _pageSettings,
                                                       toolTip1);

      GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxMaterial,
                                                       ConnectedGeometry.MaterialDefinition,
                                                       _pageSettings,
                                                       false);

      panelEnvironmentalSystem.Visible = ConnectedGeometry.ShowEnvironmentalSystem;
      comboBoxEnvironmentalSystem.Visible = ConnectedGeometry.ShowEnvironmentalSystem;

      // The environmental-system combo is filled only when it is shown. When hidden, it keeps
      // whatever it held before.
      if (ConnectedGeometry.ShowEnvironmentalSystem)
      {
        GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxEnvironmentalSystem,
                                                         ConnectedGeometry.GeometryEnvironmentalSystemDefinition,
                                                         _pageSettings,
                                                         false);
      }

      // The serial number text is set whether or not its panel is visible.
      labelSerialNumber.Text = ConnectedGeometry.SerialNumber.ToString();
      panelSerialNumber.Visible = ConnectedGeometry.ShowSerialNumber;

      _initializing = false;
    }

    public bool CheckPageIsValid()
    {
      // ValidateChildren raises Validating on each child that is both selectable and visible. It
      // returns false when any handler sets Cancel, so the result reflects the dimension and
      // backoff checks below.
      return ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Visible);
    }

    #endregion

    /// <summary>
    /// Typed view of the stored geometry, or null when that geometry is not a ConcentricCylinders.
    /// CopyValuesFromGeometry and the combo handlers dereference it without a check.
    /// </summary>
    public ConcentricCylinders ConnectedGeometry
    {
      get { return _pageSettings.Geometry as ConcentricCylinders; }
    }

    private void ComboBoxMaterialSelectedIndexChanged(object sender, System.EventArgs e)
    {
      // Skipped while loading so that filling the list does not overwrite the stored material. The
      // selected index itself is stored as the material value.
      if (!_initializing)
      {
        ConnectedGeometry.Material = comboBoxMaterial.SelectedIndex;
      }
    }

    private void ComboBoxEnvironmentalSystemSelectedIndexChanged(object sender, System.EventArgs e)
    {
      if (!_initializing)
      {
        ConnectedGeometry.GeometryEnvironmentalSystem = comboBoxEnvironmentalSystem.SelectedIndex;
      }
    }

    /// <summary>
    /// Skips the check while the page loads values, so text set by the page is never flagged.
    /// Otherwise the helper validates the entry and can cancel the focus change through e.
    /// </summary>
    private void TextBoxBobDiameterValidating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if (_initializing)
        return;

      GeometryPageHelper.ValidatingDimension(textBoxBobDiameter,
                                             ConcentricCylinders.BobDiameterDimension,
                                             _pageSettings,
                                             sender,
                                             e,
                                             errorProvider);
    }
    /// <summary>
    /// Commits the accepted bob diameter, then checks the cup diameter again, because the cup entry
    /// is re-checked whenever the bob value changes.
    /// </summary>
    private void TextBoxBobDiameterValidated(object sender, System.EventArgs e)
    {
      GeometryPageHelper.ValidatedDimension(textBoxBobDiameter,
                                             ConcentricCylinders.BobDiameterDimension,
                                             _pageSettings);

      // A throwaway CancelEventArgs lets this cross-check reuse the Validating helper. Its Cancel
      // result is never read, so the check can only update errorProvider and cannot block focus.
      System.ComponentModel.CancelEventArgs cancel = new System.ComponentModel.CancelEventArgs();

      GeometryPageHelper.ValidatingDimension(textBoxCupDiameter,
                                             ConcentricCylinders.CupDiameterDimension,
                                             _pageSettings,
                                             textBoxBobDiameter,
                                             cancel,
                                             errorProvider);
    }

    private void TextBoxLengthValidating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if (_initializing)
        return;

      GeometryPageHelper.ValidatingDimension(textBoxLength,
                                             ConcentricCylinders.BobLengthDimension,
                                             _pageSettings,
                                             sender,
                                             e,
                                             errorProvider);
    }
    private void TextBoxLengthValidated(object sender, System.EventArgs e)
    {
      GeometryPageHelper.ValidatedDimension(textBoxLength,
                                             ConcentricCylinders.BobLengthDimension,
                                             _pageSettings);
    }
    private void TextBoxCupDiameterValidating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if (_initializing)
        return;

      GeometryPageHelper.ValidatingDimension(textBoxCupDiameter,
                                             ConcentricCylinders.CupDiameterDimension,
                                             _pageSettings,
                                             sender,
                                             e,
                                             errorProvider);
    }
    /// <summary>
    /// Mirrors the bob-diameter pair. After the cup diameter is committed, the bob diameter is
    /// re-checked with textBoxCupDiameter as sender, so both error marks stay current whichever box
    /// changes last.
    /// </summary>
    private void TextBoxCupDiameterValidated(object sender, System.EventArgs e)
    {
      GeometryPageHelper.ValidatedDimension(textBoxCupDiameter,
                                             ConcentricCylinders.CupDiameterDimension,
                                             _pageSettings);

      System.ComponentModel.CancelEventArgs cancel = new System.ComponentModel.CancelEventArgs();

      GeometryPageHelper.ValidatingDimension(textBoxBobDiameter,
                                             ConcentricCylinders.BobDiameterDimension,
                                             _pageSettings,
                                             textBoxCupDiameter,
                                             cancel,
                                             errorProvider);
    }

    /// <summary>
    /// The gap has no cross-check with the diameters; only its own entry is validated and
    /// committed.
    /// </summary>
    private void TextBoxGapValidating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if (_initializing)
        return;

      GeometryPageHelper.ValidatingDimension(textBoxGap,
                                             ConcentricCylinders.GapDimension,
                                             _pageSettings,
                                             sender,
                                             e,
                                             errorProvider);
    }

    private void TextBoxGapValidated(object sender, System.EventArgs e)
    {
      GeometryPageHelper.ValidatedDimension(textBoxGap,
                                            ConcentricCylinders.GapDimension,
                                            _pageSettings);
    }

    /// <summary>
    /// The backoff distance goes through the Miscellaneous helpers rather than the Dimension ones,
    /// matching how CopyValuesFromGeometry loads it from
    /// RheologyGeometry.BackoffDistanceDefinition.
    /// </summary>
    private void TextBoxBackoffDistanceValidating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if (_initializing)
        return;

      GeometryPageHelper.ValidatingMiscellaneous(textBoxBackoffDistance,
                                                 RheologyGeometry.BackoffDistanceDefinition,
                                                 _pageSettings,
                                                 sender,
                                                 e,
                                                 errorProvider);
    }
    private void TextBoxBackoffDistanceValidated(object sender, System.EventArgs e)
    {
      GeometryPageHelper.ValidatedMiscellaneous(textBoxBackoffDistance,
                                                RheologyGeometry.BackoffDistanceDefinition,
                                                _pageSettings);
    }

    private void RadioButtonDinCheckedChanged(object sender, System.EventArgs e)
    {
      if (_initializing || !radioButtonDIN.Checked)
      {
        return;
      }
    }

    private void RadioButtonRecessedCheckedChanged(object sender, System.EventArgs e)
    {
      if (_initializing || !radioButtonRecessed.Checked)
      {
        return;
      }
    }

    private void RadioButtonVaneCheckedChanged(object sender, System.EventArgs e)
    {
      if (_initializing || !radioButtonDIN.Checked)
      {
        return;
      }
    }

    /// <summary>
    /// Disposes the designer container, which owns errorProvider and toolTip1 because both were
    /// created with it.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout. Row 0 of tableLayoutPanel1 holds the three radio buttons spanning all
    /// three columns. Rows 1 to 7 put a label panel in column 0, the entry in column 1 and its
    /// units label in column 2, while the material and environmental combos span columns 1 and 2.
    /// Text, sizes and positions come from the resource file through ApplyResources.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConcentricCylindersDimensionsPage));
      this.errorProvider = new ErrorProvider(this.components);
      this.toolTip1 = new ToolTip(this.components);
      this.panelSerialNumber = new FlowLayoutPanel();
      this.label1 = new Label();
      this.labelSerialNumber = new Label();
      this.tableLayoutPanel1 = new TableLayoutPanel();
      this.comboBoxEnvironmentalSystem = new ComboBox();
      this.comboBoxMaterial = new ComboBox();
      this.textBoxBackoffDistance = new TextBox();
      this.unitsBackoffDistance = new Label();
      this.unitsGap = new Label();
      this.textBoxGap = new TextBox();
      this.unitsCupDiameter = new Label();
      this.textBoxCupDiameter = new TextBox();
      this.textBoxLength = new TextBox();
      this.unitsLength = new Label();
      this.textBoxBobDiameter = new TextBox();
      this.unitsBobDiameter = new Label();
      this.panelEnvironmentalSystem = new Panel();
      this.labelEnvironmentalSystem = new Label();
      this.panelDIameter = new Panel();
      this.labelBobDiameter = new Label();
      this.panelMaterial = new Panel();
      this.labelMaterial = new Label();
      this.panelLength = new Panel();
      this.labelLength = new Label();
      this.panelBackoffDistance = new Panel();
      this.labelBackoffDistance = new Label();
      this.panelCupDiameter = new Panel();
      this.labelCupDiameter = new Label();
      this.panelGap = new Panel();
      this.labelGap = new Label();
      this.flowLayoutPanel1 = new FlowLayoutPanel();
      this.radioButtonDIN = new RadioButton();
      this.radioButtonRecessed = new RadioButton();
      this.radioButtonVane = new RadioButton();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
      this.panelSerialNumber.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      this.panelEnvironmentalSystem.SuspendLayout();
      this.panelDIameter.SuspendLayout();
      this.panelMaterial.SuspendLayout();
      this.panelLength.SuspendLayout();
      this.panelBackoffDistance.SuspendLayout();
      this.panelCupDiameter.SuspendLayout();
      this.panelGap.SuspendLayout();
      this.flowLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      //
      // errorProvider
      //
      this.errorProvider.ContainerControl = this;
      //
      // panelSerialNumber
      //
      resources.ApplyResources(this.panelSerialNumber, "panelSerialNumber");
      this.panelSerialNumber.Controls.Add(this.label1);
      this.panelSerialNumber.Controls.Add(this.labelSerialNumber);
      this.panelSerialNumber.Name = "panelSerialNumber";
      //
      // label1
      //
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      //
      // labelSerialNumber
      //
      resources.ApplyResources(this.labelSerialNumber, "labelSerialNumber");
      this.labelSerialNumber.Name = "labelSerialNumber";
      //
      // tableLayoutPanel1
      //
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.comboBoxEnvironmentalSystem, 1, 7);
      this.tableLayoutPanel1.Controls.Add(this.comboBoxMaterial, 1, 6);
      this.tableLayoutPanel1.Controls.Add(this.textBoxBackoffDistance, 1, 5);
      this.tableLayoutPanel1.Controls.Add(this.unitsBackoffDistance, 2, 5);
      this.tableLayoutPanel1.Controls.Add(this.unitsGap, 2, 4);
      this.tableLayoutPanel1.Controls.Add(this.textBoxGap, 1, 4);
      this.tableLayoutPanel1.Controls.Add(this.unitsCupDiameter, 2, 3);
      this.tableLayoutPanel1.Controls.Add(this.textBoxCupDiameter, 1, 3);
      this.tableLayoutPanel1.Controls.Add(this.textBoxLength, 1, 2);
      this.tableLayoutPanel1.Controls.Add(this.unitsLength, 2, 2);
      this.tableLayoutPanel1.Controls.Add(this.textBoxBobDiameter, 1, 1);
      this.tableLayoutPanel1.Controls.Add(this.unitsBobDiameter, 2, 1);
      this.tableLayoutPanel1.Controls.Add(this.panelEnvironmentalSystem, 0, 7);
      this.tableLayoutPanel1.Controls.Add(this.panelDIameter, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.panelMaterial, 0, 6);
      this.tableLayoutPanel1.Controls.Add(this.panelLength, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.panelBackoffDistance, 0, 5);
      this.tableLayoutPanel1.Controls.Add(this.panelCupDiameter, 0, 3);
      this.tableLayoutPanel1.Controls.Add(this.panelGap, 0, 4);
      this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      //
      // comboBoxEnvironmentalSystem
      //
      this.tableLayoutPanel1.SetColumnSpan(this.comboBoxEnvironmentalSystem, 2);
      this.comboBoxEnvironmentalSystem.DropDownStyle = ComboBoxStyle.DropDownList;
      this.comboBoxEnvironmentalSystem.FormattingEnabled = true;
      resources.ApplyResources(this.comboBoxEnvironmentalSystem, "comboBoxEnvironmentalSystem");
      this.comboBoxEnvironmentalSystem.Name = "comboBoxEnvironmentalSystem";
      this.comboBoxEnvironmentalSystem.SelectedIndexChanged += new System.EventHandler(this.ComboBoxEnvironmentalSystemSelectedIndexChanged);
      //
      // comboBoxMaterial
      //
      this.tableLayoutPanel1.SetColumnSpan(this.comboBoxMaterial, 2);
      this.comboBoxMaterial.DropDownStyle = ComboBoxStyle.DropDownList;
      this.comboBoxMaterial.FormattingEnabled = true;
      resources.ApplyResources(this.comboBoxMaterial, "comboBoxMaterial");
      this.comboBoxMaterial.Name = "comboBoxMaterial";
      this.comboBoxMaterial.SelectedIndexChanged += new System.EventHandler(this.ComboBoxMaterialSelectedIndexChanged);
      //
      // textBoxBackoffDistance
      //
      resources.ApplyResources(this.textBoxBackoffDistance, "textBoxBackoffDistance");
      this.textBoxBackoffDistance.Name = "textBoxBackoffDistance";
      this.textBoxBackoffDistance.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxBackoffDistanceValidating);
      this.textBoxBackoffDistance.Validated += new System.EventHandler(this.TextBoxBackoffDistanceValidated);
      //
      // unitsBackoffDistance
      //
      resources.ApplyResources(this.unitsBackoffDistance, "unitsBackoffDistance");
      this.unitsBackoffDistance.Name = "unitsBackoffDistance";
      //
      // unitsGap
      //
      resources.ApplyResources(this.unitsGap, "unitsGap");
      this.unitsGap.Name = "unitsGap";
      //
      // textBoxGap
      //
      resources.ApplyResources(this.textBoxGap, "textBoxGap");
      this.textBoxGap.Name = "textBoxGap";
      this.textBoxGap.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxGapValidating);
      this.textBoxGap.Validated += new System.EventHandler(this.TextBoxGapValidated);
      //
      // unitsCupDiameter
      //
      resources.ApplyResources(this.unitsCupDiameter, "unitsCupDiameter");
      this.unitsCupDiameter.Name = "unitsCupDiameter";
      //
      // textBoxCupDiameter
      //
      resources.ApplyResources(this.textBoxCupDiameter, "textBoxCupDiameter");
      this.textBoxCupDiameter.Name = "textBoxCupDiameter";
      this.textBoxCupDiameter.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxCupDiameterValidating);
      this.textBoxCupDiameter.Validated += new System.EventHandler(this.TextBoxCupDiameterValidated);
      //
      // textBoxLength
      //
      resources.ApplyResources(this.textBoxLength, "textBoxLength");
      this.textBoxLength.Name = "textBoxLength";
      this.textBoxLength.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxLengthValidating);
      this.textBoxLength.Validated += new System.EventHandler(this.TextBoxLengthValidated);
      //
      // unitsLength
      //
      resources.ApplyResources(this.unitsLength, "unitsLength");
      this.unitsLength.Name = "unitsLength";
      //
      // textBoxBobDiameter
      //
      resources.ApplyResources(this.textBoxBobDiameter, "textBoxBobDiameter");
      this.textBoxBobDiameter.Name = "textBoxBobDiameter";
      this.textBoxBobDiameter.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxBobDiameterValidating);
      this.textBoxBobDiameter.Validated += new System.EventHandler(this.TextBoxBobDiameterValidated);
      //
      // unitsBobDiameter
      //
      resources.ApplyResources(this.unitsBobDiameter, "unitsBobDiameter");
      this.unitsBobDiameter.Name = "unitsBobDiameter";
      //
      // panelEnvironmentalSystem
      //
      resources.ApplyResources(this.panelEnvironmentalSystem, "panelEnvironmentalSystem");
      this.panelEnvironmentalSystem.Controls.Add(this.labelEnvironmentalSystem);
      this.panelEnvironmentalSystem.Name = "panelEnvironmentalSystem";
      //
      // labelEnvironmentalSystem
      //
      resources.ApplyResources(this.labelEnvironmentalSystem, "labelEnvironmentalSystem");
      this.labelEnvironmentalSystem.Name = "labelEnvironmentalSystem";
      //
      // panelDIameter
      //
      resources.ApplyResources(this.panelDIameter, "panelDIameter");
      this.panelDIameter.Controls.Add(this.labelBobDiameter);
      this.panelDIameter.Name = "panelDIameter";
      //
      // labelBobDiameter
      //
      resources.ApplyResources(this.labelBobDiameter, "labelBobDiameter");
      this.labelBobDiameter.Name = "labelBobDiameter";
      //
      // panelMaterial
      //
      resources.ApplyResources(this.panelMaterial, "panelMaterial");
      this.panelMaterial.Controls.Add(this.labelMaterial);
      this.panelMaterial.Name = "panelMaterial";
      //
      // labelMaterial
      //
      resources.ApplyResources(this.labelMaterial, "labelMaterial");
      this.labelMaterial.Name = "labelMaterial";
      //
      // panelLength
      //
      resources.ApplyResources(this.panelLength, "panelLength");
      this.panelLength.Controls.Add(this.labelLength);
      this.panelLength.Name = "panelLength";
      //
      // labelLength
      //
      resources.ApplyResources(this.labelLength, "labelLength");
      this.labelLength.Name = "labelLength";
      //
      // panelBackoffDistance
      //
      resources.ApplyResources(this.panelBackoffDistance, "panelBackoffDistance");
      this.panelBackoffDistance.Controls.Add(this.labelBackoffDistance);
      this.panelBackoffDistance.Name = "panelBackoffDistance";
      //
      // labelBackoffDistance
      //
      resources.ApplyResources(this.labelBackoffDistance, "labelBackoffDistance");
      this.labelBackoffDistance.Name = "labelBackoffDistance";
      //
      // panelCupDiameter
      //
      resources.ApplyResources(this.panelCupDiameter, "panelCupDiameter");
      this.panelCupDiameter.Controls.Add(this.labelCupDiameter);
      this.panelCupDiameter.Name = "panelCupDiameter";
      //
      // labelCupDiameter
      //
      resources.ApplyResources(this.labelCupDiameter, "labelCupDiameter");
      this.labelCupDiameter.Name = "labelCupDiameter";
      //
      // panelGap
      //
      resources.ApplyResources(this.panelGap, "panelGap");
      this.panelGap.Controls.Add(this.labelGap);
      this.panelGap.Name = "panelGap";
      //
      // labelGap
      //
      resources.ApplyResources(this.labelGap, "labelGap");
      this.labelGap.Name = "labelGap";
      //
      // flowLayoutPanel1
      //
      resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
      this.tableLayoutPanel1.SetColumnSpan(this.flowLayoutPanel1, 3);
      this.flowLayoutPanel1.Controls.Add(this.radioButtonDIN);
      this.flowLayoutPanel1.Controls.Add(this.radioButtonRecessed);
      this.flowLayoutPanel1.Controls.Add(this.radioButtonVane);
      this.flowLayoutPanel1.Name = "flowLayoutPanel1";
      //
      // radioButtonDIN
      //
      resources.ApplyResources(this.radioButtonDIN, "radioButtonDIN");
      this.radioButtonDIN.Name = "radioButtonDIN";
      this.radioButtonDIN.TabStop = true;
      this.radioButtonDIN.UseVisualStyleBackColor = true;
      //
      // radioButtonRecessed
      //
      resources.ApplyResources(this.radioButtonRecessed, "radioButtonRecessed");
      this.radioButtonRecessed.Name = "radioButtonRecessed";
      this.radioButtonRecessed.TabStop = true;
      this.radioButtonRecessed.UseVisualStyleBackColor = true;
      //
      // radioButtonVane
      //
      resources.ApplyResources(this.radioButtonVane, "radioButtonVane");
      this.radioButtonVane.Name = "radioButtonVane";
      this.radioButtonVane.TabStop = true;
      this.radioButtonVane.UseVisualStyleBackColor = true;
      //
      // ConcentricCylindersDimensionsPage
      //
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.tableLayoutPanel1);
      this.Controls.Add(this.panelSerialNumber);
      this.Name = "ConcentricCylindersDimensionsPage";
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
      this.panelSerialNumber.ResumeLayout(false);
      this.panelSerialNumber.PerformLayout();
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.panelEnvironmentalSystem.ResumeLayout(false);
      this.panelEnvironmentalSystem.PerformLayout();
      this.panelDIameter.ResumeLayout(false);
      this.panelDIameter.PerformLayout();
      this.panelMaterial.ResumeLayout(false);
      this.panelMaterial.PerformLayout();
      this.panelLength.ResumeLayout(false);
      this.panelLength.PerformLayout();
      this.panelBackoffDistance.ResumeLayout(false);
      this.panelBackoffDistance.PerformLayout();
      this.panelCupDiameter.ResumeLayout(false);
      this.panelCupDiameter.PerformLayout();
      this.panelGap.ResumeLayout(false);
      this.panelGap.PerformLayout();
      this.flowLayoutPanel1.ResumeLayout(false);
      this.flowLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    /// <summary>
    /// True only while CopyValuesFromGeometry runs. The Validating and combo handlers return early
    /// while it is set.
    /// </summary>
    private bool _initializing;
    /// <summary>
    /// Shows validation errors for each text box. The cross-checks in the diameter Validated
    /// handlers also write to it.
    /// </summary>
    private ErrorProvider errorProvider;
    private ToolTip toolTip1;
    private FlowLayoutPanel panelSerialNumber;
    private Label label1;
    private Label labelSerialNumber;
    private TableLayoutPanel tableLayoutPanel1;
    private ComboBox comboBoxEnvironmentalSystem;
    private ComboBox comboBoxMaterial;
    private TextBox textBoxBackoffDistance;
    private Label unitsBackoffDistance;
    private Label unitsGap;
    private TextBox textBoxGap;
    private Label unitsCupDiameter;
    private TextBox textBoxCupDiameter;
    private TextBox textBoxLength;
    private Label unitsLength;
    private TextBox textBoxBobDiameter;
    private Label unitsBobDiameter;
    private Panel panelEnvironmentalSystem;
    private Label labelEnvironmentalSystem;
    private Panel panelDIameter;
    private Label labelBobDiameter;
    private Panel panelMaterial;
    private Label labelMaterial;
    private Panel panelLength;
    private Label labelLength;
    private Panel panelBackoffDistance;
    private Label labelBackoffDistance;
    private Panel panelCupDiameter;
    private Label labelCupDiameter;
    private Panel panelGap;
    private Label labelGap;
    private FlowLayoutPanel flowLayoutPanel1;
    private RadioButton radioButtonDIN;
    private RadioButton radioButtonRecessed;
    private RadioButton radioButtonVane;
    /// <summary>
    /// Shared store behind Geometry, VariablesHandler and Preferences. It is passed to every
    /// GeometryPageHelper call so the helpers read the same geometry and units, and it is readonly
    /// so one instance lasts for the page's lifetime.
    /// </summary>
    private readonly GeometryPageSettings _pageSettings = new GeometryPageSettings();
    private System.ComponentModel.IContainer components = null;
  }
}

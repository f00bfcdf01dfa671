/*
 * Shows a settings dialog for a transient test and hands data binding, validation and OK handling
 * to a TestSettingsHelper built over mainPanel and errorProvider. On load it relabels the
 * control-parameter radio buttons, shows the panel matching the procedure's ProcedureTransVarType
 * scalar, and applies DoEnable and ShowMeasure. Both flags are read only in the Load handler, so
 * callers must set them before the form is shown.
 */
using System;
using System.Windows.Forms;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

using CalroVex.CommonComponents.InstrumentAres;

namespace CalroVex.CommonComponents.TartUI.DMAProcedures
{
  public partial class TransientTestSettingsForm : Form, ITestSettingsInitialize, ITestSettingsMeasure
  {
    public TransientTestSettingsForm ()
    {
      InitializeComponent();

      this.formHeader.Label = CalroVex.CommonComponents.TartUI.Properties.Resources.TestSettings;

      this.ShowMeasure = true;

      this.Helper = new TestSettingsHelper (this, this.mainPanel, this.errorProvider);

      // Setting DoEnable to false before loading gives a read-only view: the main panel is
      // disabled, Cancel is hidden and the helper is told as well.
      this.DoEnable = true;
    }

    public bool ShowMeasure { get; set; }

    private TestSettingsHelper Helper { get; set; }

    public void InitializeForm
      (CalroVex.CommonComponents.General.ScalarPool scalarPool,
        CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool instrumentLimits)
    {
      this.Helper.InitializeForm (scalarPool, instrumentLimits);
    }

    public bool DoEnable { get; set; }

    public bool IsRunningTest { get; set; }

    private void TestSettingsForm_Load (object sender, EventArgs e)
    {
      this.FixLabels ();

      this.ShowControlledParameters ();

      this.mainPanel.Enabled = this.DoEnable;

      this.cancelButton.Visible = this.DoEnable;

      this.dataAcquisitionPanel.Visible = this.ShowMeasure;
      this.dataAcquisitionSeparator.Visible = this.ShowMeasure;

      if (!this.DoEnable)
        this.Helper.UpdateFormEnable (this.DoEnable);
    }

    private void ShowControlledParameters ()
    {
      if (this.Helper != null)
      {
        if (this.Helper.TestScalars != null)
        {
          // Exactly one panel shows for known values: 0 shows the Hencky strain panel, 1 or 3 the
          // force panel, 2 the strain panel; any other value hides all three.
          int procedureTransVarType = this.Helper.TestScalars [TartScalarIds.ProcedureTransVarType].GetInt ();

          this.controlHenckyStrainPanel.Visible = (procedureTransVarType == 0);
          this.controlForcePanel.Visible = ((procedureTransVarType == 1) || (procedureTransVarType == 3));
          this.controlStrainPanel.Visible = (procedureTransVarType == 2);
        }
      }
    }

    private void FixLabels ()
    {
      // The Hencky and strain panels carry matching button pairs, so both pairs get the same
      // labels; only one pair is visible at a time.
      TestSettingsHelper.FixLabel (this.Link_ProcedureStrainRampCntrlParameter_0,
        Properties.Resources.DMACntrlParameterDisplacement,
        TartScalarIds.ProcedureOscillatoryLinearDisp);
      TestSettingsHelper.FixLabel (this.Link_ProcedureStrainRampCntrlParameter___0,
        Properties.Resources.DMACntrlParameterDisplacement,
        TartScalarIds.ProcedureOscillatoryLinearDisp);

      TestSettingsHelper.FixLabel (this.Link_ProcedureStrainRampCntrlParameter_1,
        Properties.Resources.DMACntrlParameterStrain,
        TartScalarIds.ProcedureTransientStrain);
      TestSettingsHelper.FixLabel (this.Link_ProcedureStrainRampCntrlParameter___1,
        Properties.Resources.DMACntrlParameterStrain,
        TartScalarIds.ProcedureTransientStrain);

      TestSettingsHelper.FixLabel (this.Link_ProcedureStrainRampCntrlParameter__0,
        Properties.Resources.DMACntrlParameterForce,
        TartScalarIds.ProcedureOscillatoryForce);

      TestSettingsHelper.FixLabel (this.Link_ProcedureStrainRampCntrlParameter__1,
        Properties.Resources.DMACntrlParameterStress,
        RheologyGeneral.RheologyScalarIds.ProcedureOscillatoryStress);
    }

    private void okButton_Click (object sender, EventArgs e)
    {
      this.Helper.OkButtonClick ();
    }

    /// <summary>
    /// Called from Dispose in the designer part, before base disposal.
    /// </summary>
    private void DisposeMain ()
    {
      if (this.Helper != null)
        this.Helper.Dispose ();
    }
  }
}

/*
 * A WinForms options panel for an instrument's gap, sample compression and gap-velocity settings.
 * The instrument constructor registers seven edit boxes with the base class, hides the
 * gap-zero-mode controls the instrument does not support, and binds the panel to cloned gap wait
 * scalars. It then trims the compression list and lays out dependent fields. Changing the
 * compression mode or any zero-mode radio button calls UpdateEnableStatus, which re-runs
 * UpdateControls. SaveDataChanges writes ScalarPool through InstrumentOptions.SetGapOptions only
 * when the instrument is idle, no errors are flagged and something changed.
 */
namespace CalroVex.InstrumentARUI.Options
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Windows.Forms;
  using CommonComponents.GeneralUI;
  using CommonComponents.InstrumentAR;
  using Rheology.AR.InstrumentARUI.Properties;

  /// <summary>
  /// Options panel dealing with gaps.
  /// </summary>
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Part of legacy code.")]
  internal class ArGapOptions : ArOptionsBase
  {
    #region Fields

    /// <summary>
    /// Used both as this control's Name in InitializeComponent and as optionsPanel.PanelName.
    /// </summary>
    public const string PanelName = "ArGapOptions";


    #endregion

    /// <summary>
    /// Builds only the designer layout: no instrument, no registered controls, no scalar binding
    /// and no visibility rules.
    /// </summary>
    public ArGapOptions()
    {
      InitializeComponent();
    }

    public ArGapOptions(CommonComponents.InstrumentAR.IInstrumentAr instrument)
      : base(instrument)
    {
      InitializeComponent();

      // The gap wait duration, tolerance and override controls in gapPanel are not passed to
      // AddControl here.
      AddControl(Link_CompressionDistance_E);
      AddControl(Link_CompressionNormalForce_E);
      AddControl(Link_CompressionVelocity_E);
      AddControl(Link_GapSetFarVelocity_E);
      AddControl(Link_GapSetNearVelocity_E);
      AddControl(Link_GapZeroNormalForce_E);
      AddControl(Link_GeneralGotoGapSetVelocity_E);

      // Layout is suspended so that the visibility changes below are laid out once, on the
      // matching ResumeLayout calls.
      optionsPanel.SuspendLayout();
      mainLayoutPanel.SuspendLayout();
      var zeroModeSupported = instrument.Supports(InstrumentCapability.GapZeroModeSetting);
      gapZeroModeBorderBox.Visible = zeroModeSupported;
      Link_GapZeroSettingMode_0.Visible = zeroModeSupported;
      // Mode 2 needs both the zero-mode capability and a DHR instrument; the other two radios need
      // only the capability.
      Link_GapZeroSettingMode_2.Visible = zeroModeSupported && instrument.IsDhrInstrument;
      Link_GapZeroSettingMode_1.Visible = zeroModeSupported;
      Link_GapZeroNormalForce_E.Visible = zeroModeSupported;
      Link_GapZeroNormalForce_U.Visible = zeroModeSupported;
      Link_GapZeroSettingMode_0.Text = instrument.IsDhrInstrument ? Resources.GapZeroMode0Dhr : Resources.GapZeroMode0Ar;
      mainLayoutPanel.ResumeLayout();
      optionsPanel.ResumeLayout();

      // ScalarPool, later passed to SetGapOptions, comes from this binding; errorProvider is what
      // AnyErrors is checked against at save time.
      InitializePanelHelper(Instrument, InstrumentOptions.InstrumentOptions.CloneScalars(ArInstrumentOptionsSection.GapWaitOption), errorProvider);
      optionsPanel.ParentPanel = this;
      optionsPanel.PanelName = PanelName;
      // The compression list is trimmed before UpdateControls, because UpdateControls casts that
      // combo's SelectedIndex.
      FixSampleCompressionList();
      UpdateControls();

      Link_ARGapHandling_L.FixWidth(25);
    }

    /// <summary>
    /// Hosts get the inner optionsPanel rather than this control, so disabling it in UpdateControls
    /// covers every setting.
    /// </summary>
    public override Panel MasterForm
    {
      get
      {
        return optionsPanel;
      }
    }

    /// <summary>
    /// Overwrite default behavior if manual change on gap is necessary.
    /// </summary>
    public override void SaveDataChanges()
    {
      // The base save always runs. The gap options are written only afterwards and only when idle:
      // a running or busy instrument skips the write even with valid changes.
      base.SaveDataChanges();
      //Fix 47568 file should be saved only when instrument is not busy and not running.
      if (!Instrument.IsRunning && !Instrument.IsBusy)
      {
        if (!AnyErrors() && AnyChanges)
        {
          InstrumentOptions.SetGapOptions(ScalarPool);
        }
      }
    }

    /// <summary>
    /// Gets called every time anything in this panel changes.
    /// </summary>
    protected override void UpdateEnableStatus()
    {
      base.UpdateEnableStatus();
      UpdateControls();
    }

    #region Private  Methods

    /// <summary>
    /// Update controls of panel.
    /// </summary>
    private void UpdateControls()
    {
      // This overrides the constructor's settings. The normal force box and unit appear only when
      // mode 1 is checked, and gapZeroModeBorderBox.Visible carries the capability check made in
      // the constructor.
      Link_GapZeroNormalForce_E.Visible = Link_GapZeroNormalForce_U.Visible = Link_GapZeroSettingMode_1.Checked && gapZeroModeBorderBox.Visible;
      Link_GapZeroSettingMode_1.Visible = Instrument.Supports(InstrumentCapability.GapZeroNormalForce) && gapZeroModeBorderBox.Visible;
      // The item index is read as the enum value, so item order must match SampleCompressionMode.
      // With no selection the index is -1, which is neither PercentTarget nor GapSet. In that case
      // the distance and velocity rows show and the normal force row stays hidden.
      var compressionMode = (SampleCompressionMode)Link_SampleCompressionMode_E.SelectedIndex;
      Link_CompressionNormalForce_D.Visible = Link_CompressionNormalForce_E.Visible = Link_CompressionNormalForce_U.Visible = (compressionMode == SampleCompressionMode.PercentTarget);
      // Distance and velocity are hidden only for GapSet, while normal force is shown only for
      // PercentTarget.
      Link_CompressionDistance_D.Visible = Link_CompressionDistance_E.Visible = Link_CompressionDistance_U.Visible = Link_CompressionVelocity_D.Visible = Link_CompressionVelocity_E.Visible = Link_CompressionVelocity_U.Visible = compressionMode != SampleCompressionMode.GapSet;

      // Busy/running state is re-read only when UpdateEnableStatus or the constructor runs.
      optionsPanel.Enabled = !Instrument.IsRunning && !Instrument.IsBusy;
    }

    /// <summary>
    /// Removes the compression modes beyond the first three when the instrument does not support gap zero normal force.
    /// </summary>
    private void FixSampleCompressionList()
    {
      // Items are removed from the end until three remain. With five items, index 4 and then index
      // 3 go. With three or fewer, nothing changes.
      if (!Instrument.Supports(InstrumentCapability.GapZeroNormalForce))
      {
        while (Link_SampleCompressionMode_E.Items.Count > 3)
        {
          Link_SampleCompressionMode_E.Items.RemoveAt(Link_SampleCompressionMode_E.Items.Count - 1);
        }
      }
    }

    #endregion Private Methods

    #region Event Handlers

    /// <summary>
    /// Wired in InitializeComponent; the same refresh path as the radio handler.
    /// </summary>
    private void SampleCompressionModeSelectedIndexChanged(object sender, EventArgs e)
    {
      UpdateEnableStatus();
    }

    /// <summary>
    /// All three zero-mode radios share this handler, so switching fires it for both the unchecked
    /// and the checked button.
    /// </summary>
    private void GapZeroSettingModeCheckedChanged(object sender, EventArgs e)
    {
      UpdateEnableStatus();
    }

    #endregion Event Handlers

    #region Windows Form Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }      
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the control tree. tableLayoutPanel3 stacks, from row 0: zero-mode box and radios,
    /// compression box, compression row, distance/velocity rows, velocities box, velocity rows, gap
    /// box and gapPanel. Most properties come from the resource file via ApplyResources.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
      Justification = "Code inserted by VS.")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
      Justification = "Code inserted by VS.")]
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArGapOptions));
      this.optionsPanel = new CalroVex.InstrumentARUI.Options.ArOptionsPanel();
      this.mainLayoutPanel = new System.Windows.Forms.Panel();
      this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
      this.gapZeroModeBorderBox = new CalroVex.Utils.OptionsBorderBox();
      this.gapZeroModeTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.Link_GapZeroNormalForce_U = new System.Windows.Forms.Label();
      this.Link_GapZeroSettingMode_1 = new System.Windows.Forms.RadioButton();
      this.Link_GapZeroSettingMode_2 = new System.Windows.Forms.RadioButton();
      this.Link_GapZeroSettingMode_0 = new System.Windows.Forms.RadioButton();
      this.Link_GapZeroNormalForce_E = new System.Windows.Forms.TextBox();
      this.gapPanel = new System.Windows.Forms.Panel();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.label5 = new System.Windows.Forms.Label();
      this.Link_ARGapWaitTolerance_E = new System.Windows.Forms.TextBox();
      this.Link_ARGapWaitTolerance_U = new System.Windows.Forms.Label();
      this.Link_AROverrideWaitForGap_E = new System.Windows.Forms.CheckBox();
      this.label2 = new System.Windows.Forms.Label();
      this.Link_ARGapWaitDuration_U = new System.Windows.Forms.Label();
      this.Link_ARGapWaitDuration_E = new System.Windows.Forms.TextBox();
      this.layoutPanelGapHandling = new System.Windows.Forms.TableLayoutPanel();
      this.Link_ARGapHandling_L = new System.Windows.Forms.ComboBox();
      this.label1 = new System.Windows.Forms.Label();
      this.velocitiesTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.Link_GeneralGotogapSetVelocity_U = new System.Windows.Forms.Label();
      this.Link_GapSetNearVelocity_U = new System.Windows.Forms.Label();
      this.Link_GapSetFarVelocity_U = new System.Windows.Forms.Label();
      this.Link_GapSetNearVelocity_D = new System.Windows.Forms.Label();
      this.Link_GeneralGotoGapSetVelocity_E = new System.Windows.Forms.TextBox();
      this.Link_GapSetFarVelocity_D = new System.Windows.Forms.Label();
      this.Link_GapSetFarVelocity_E = new System.Windows.Forms.TextBox();
      this.Link_GeneralGotoGapSetVelocity_D = new System.Windows.Forms.Label();
      this.Link_GapSetNearVelocity_E = new System.Windows.Forms.TextBox();
      this.gapBorderBox = new CalroVex.Utils.OptionsBorderBox();
      this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
      this.Link_SampleCompressionMode_E = new System.Windows.Forms.ComboBox();
      this.Link_CompressionNormalForce_D = new System.Windows.Forms.Label();
      this.Link_CompressionNormalForce_E = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.Link_CompressionNormalForce_U = new System.Windows.Forms.Label();
      this.distanceTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.Link_CompressionVelocity_E = new System.Windows.Forms.TextBox();
      this.Link_CompressionDistance_D = new System.Windows.Forms.Label();
      this.Link_CompressionDistance_E = new System.Windows.Forms.TextBox();
      this.Link_CompressionDistance_U = new System.Windows.Forms.Label();
      this.Link_CompressionVelocity_U = new System.Windows.Forms.Label();
      this.Link_CompressionVelocity_D = new System.Windows.Forms.Label();
      this.velocitiesBorderBox = new CalroVex.Utils.OptionsBorderBox();
      this.sampleCompressionBorderBox = new CalroVex.Utils.OptionsBorderBox();
      this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
      this.optionsPanel.SuspendLayout();
      this.mainLayoutPanel.SuspendLayout();
      this.tableLayoutPanel3.SuspendLayout();
      this.gapZeroModeTableLayoutPanel.SuspendLayout();
      this.gapPanel.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      this.layoutPanelGapHandling.SuspendLayout();
      this.velocitiesTableLayoutPanel.SuspendLayout();
      this.tableLayoutPanel2.SuspendLayout();
      this.distanceTableLayoutPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
      this.SuspendLayout();
      //
      // optionsPanel
      //
      resources.ApplyResources(this.optionsPanel, "optionsPanel");
      this.optionsPanel.Controls.Add(this.mainLayoutPanel);
      this.optionsPanel.Name = "optionsPanel";
      this.optionsPanel.PanelName = null;
      this.optionsPanel.ParentPanel = null;
      //
      // mainLayoutPanel
      //
      resources.ApplyResources(this.mainLayoutPanel, "mainLayoutPanel");
      this.mainLayoutPanel.Controls.Add(this.tableLayoutPanel3);
      this.mainLayoutPanel.Name = "mainLayoutPanel";
      //
      // tableLayoutPanel3
      //
      resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
      this.tableLayoutPanel3.Controls.Add(this.gapZeroModeBorderBox, 0, 0);
      this.tableLayoutPanel3.Controls.Add(this.gapZeroModeTableLayoutPanel, 0, 1);
      this.tableLayoutPanel3.Controls.Add(this.gapPanel, 0, 8);
      this.tableLayoutPanel3.Controls.Add(this.velocitiesTableLayoutPanel, 0, 6);
      this.tableLayoutPanel3.Controls.Add(this.gapBorderBox, 0, 7);
      this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel2, 0, 3);
      this.tableLayoutPanel3.Controls.Add(this.distanceTableLayoutPanel, 0, 4);
      this.tableLayoutPanel3.Controls.Add(this.velocitiesBorderBox, 0, 5);
      this.tableLayoutPanel3.Controls.Add(this.sampleCompressionBorderBox, 0, 2);
      this.tableLayoutPanel3.Name = "tableLayoutPanel3";
      //
      // gapZeroModeBorderBox
      //
      resources.ApplyResources(this.gapZeroModeBorderBox, "gapZeroModeBorderBox");
      this.gapZeroModeBorderBox.BackColor = System.Drawing.SystemColors.MenuBar;
      this.gapZeroModeBorderBox.Name = "gapZeroModeBorderBox";
      this.gapZeroModeBorderBox.TabStop = false;
      //
      // gapZeroModeTableLayoutPanel
      //
      resources.ApplyResources(this.gapZeroModeTableLayoutPanel, "gapZeroModeTableLayoutPanel");
      this.gapZeroModeTableLayoutPanel.Controls.Add(this.Link_GapZeroNormalForce_U, 5, 0);
      this.gapZeroModeTableLayoutPanel.Controls.Add(this.Link_GapZeroSettingMode_1, 2, 0);
      this.gapZeroModeTableLayoutPanel.Controls.Add(this.Link_GapZeroSettingMode_2, 1, 0);
      this.gapZeroModeTableLayoutPanel.Controls.Add(this.Link_GapZeroSettingMode_0, 0, 0);
      this.gapZeroModeTableLayoutPanel.Controls.Add(this.Link_GapZeroNormalForce_E, 4, 0);
      this.gapZeroModeTableLayoutPanel.Name = "gapZeroModeTableLayoutPanel";
      //
      // Link_GapZeroNormalForce_U
      //
      resources.ApplyResources(this.Link_GapZeroNormalForce_U, "Link_GapZeroNormalForce_U");
      this.Link_GapZeroNormalForce_U.Name = "Link_GapZeroNormalForce_U";
      //
      // Link_GapZeroSettingMode_1
      //
      resources.ApplyResources(this.Link_GapZeroSettingMode_1, "Link_GapZeroSettingMode_1");
      this.Link_GapZeroSettingMode_1.Name = "Link_GapZeroSettingMode_1";
      this.Link_GapZeroSettingMode_1.TabStop = true;
      this.Link_GapZeroSettingMode_1.UseVisualStyleBackColor = true;
      this.Link_GapZeroSettingMode_1.CheckedChanged += new System.EventHandler(this.GapZeroSettingModeCheckedChanged);
      //
      // Link_GapZeroSettingMode_2
      //
      resources.ApplyResources(this.Link_GapZeroSettingMode_2, "Link_GapZeroSettingMode_2");
      this.Link_GapZeroSettingMode_2.Name = "Link_GapZeroSettingMode_2";
      this.Link_GapZeroSettingMode_2.TabStop = true;
      this.Link_GapZeroSettingMode_2.UseVisualStyleBackColor = true;
      this.Link_GapZeroSettingMode_2.CheckedChanged += new System.EventHandler(this.GapZeroSettingModeCheckedChanged);
      //
      // Link_GapZeroSettingMode_0
      //
      resources.ApplyResources(this.Link_GapZeroSettingMode_0, "Link_GapZeroSettingMode_0");
      this.Link_GapZeroSettingMode_0.Name = "Link_GapZeroSettingMode_0";
      this.Link_GapZeroSettingMode_0.TabStop = true;
      this.Link_GapZeroSettingMode_0.UseVisualStyleBackColor = true;
      this.Link_GapZeroSettingMode_0.CheckedChanged += new System.EventHandler(this.GapZeroSettingModeCheckedChanged);
      //
      // Link_GapZeroNormalForce_E
      //
      resources.ApplyResources(this.Link_GapZeroNormalForce_E, "Link_GapZeroNormalForce_E");
      this.Link_GapZeroNormalForce_E.Name = "Link_GapZeroNormalForce_E";
      //
      // gapPanel
      //
      resources.ApplyResources(this.gapPanel, "gapPanel");
      this.gapPanel.Controls.Add(this.tableLayoutPanel1);
      this.gapPanel.Controls.Add(this.layoutPanelGapHandling);
      this.gapPanel.Name = "gapPanel";
      //
      // tableLayoutPanel1
      //
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.label5, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.Link_ARGapWaitTolerance_E, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.Link_ARGapWaitTolerance_U, 2, 0);
      this.tableLayoutPanel1.Controls.Add(this.Link_AROverrideWaitForGap_E, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.Link_ARGapWaitDuration_U, 2, 1);
      this.tableLayoutPanel1.Controls.Add(this.Link_ARGapWaitDuration_E, 1, 1);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      //
      // label5
      //
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      //
      // Link_ARGapWaitTolerance_E
      //
      resources.ApplyResources(this.Link_ARGapWaitTolerance_E, "Link_ARGapWaitTolerance_E");
      this.Link_ARGapWaitTolerance_E.Name = "Link_ARGapWaitTolerance_E";
      this.Link_ARGapWaitTolerance_E.Tag = "";
      //
      // Link_ARGapWaitTolerance_U
      //
      resources.ApplyResources(this.Link_ARGapWaitTolerance_U, "Link_ARGapWaitTolerance_U");
      this.Link_ARGapWaitTolerance_U.Name = "Link_ARGapWaitTolerance_U";
      this.Link_ARGapWaitTolerance_U.Tag = "";
      //
      // Link_AROverrideWaitForGap_E
      //
      resources.ApplyResources(this.Link_AROverrideWaitForGap_E, "Link_AROverrideWaitForGap_E");
      this.tableLayoutPanel1.SetColumnSpan(this.Link_AROverrideWaitForGap_E, 3);
      this.Link_AROverrideWaitForGap_E.Name = "Link_AROverrideWaitForGap_E";
      this.Link_AROverrideWaitForGap_E.Tag = "";
      this.Link_AROverrideWaitForGap_E.UseVisualStyleBackColor = true;
      //
      // label2
      //
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      //
      // Link_ARGapWaitDuration_U
      //
      resources.ApplyResources(this.Link_ARGapWaitDuration_U, "Link_ARGapWaitDuration_U");
      this.Link_ARGapWaitDuration_U.Name = "Link_ARGapWaitDuration_U";
      this.Link_ARGapWaitDuration_U.Tag = "";
      //
      // Link_ARGapWaitDuration_E
      //
      resources.ApplyResources(this.Link_ARGapWaitDuration_E, "Link_ARGapWaitDuration_E");
      this.Link_ARGapWaitDuration_E.Name = "Link_ARGapWaitDuration_E";
      this.Link_ARGapWaitDuration_E.Tag = "";
      //
      // layoutPanelGapHandling
      //
      resources.ApplyResources(this.layoutPanelGapHandling, "layoutPanelGapHandling");
      this.layoutPanelGapHandling.Controls.Add(this.Link_ARGapHandling_L, 1, 0);
      this.layoutPanelGapHandling.Controls.Add(this.label1, 0, 0);
      this.layoutPanelGapHandling.Name = "layoutPanelGapHandling";
      //
      // Link_ARGapHandling_L
      //
      resources.ApplyResources(this.Link_ARGapHandling_L, "Link_ARGapHandling_L");
      this.Link_ARGapHandling_L.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.Link_ARGapHandling_L.FormattingEnabled = true;
      this.Link_ARGapHandling_L.Items.AddRange(new object[] {
            resources.GetString("Link_ARGapHandling_L.Items"),
            resources.GetString("Link_ARGapHandling_L.Items1"),
            resources.GetString("Link_ARGapHandling_L.Items2")});
      this.Link_ARGapHandling_L.Name = "Link_ARGapHandling_L";
      //
      // label1
      //
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      //
      // velocitiesTableLayoutPanel
      //
      resources.ApplyResources(this.velocitiesTableLayoutPanel, "velocitiesTableLayoutPanel");
      this.velocitiesTableLayoutPanel.Controls.Add(this.Link_GeneralGotogapSetVelocity_U, 2, 2);
      this.velocitiesTableLayoutPanel.Controls.Add(this.Link_GapSetNearVelocity_U, 2, 0);
      this.velocitiesTableLayoutPanel.Controls.Add(this.Link_GapSetFarVelocity_U, 2, 1);
      this.velocitiesTableLayoutPanel.Controls.Add(this.Link_GapSetNearVelocity_D, 0, 0);
      this.velocitiesTableLayoutPanel.Controls.Add(this.Link_GeneralGotoGapSetVelocity_E, 1, 2);
      this.velocitiesTableLayoutPanel.Controls.Add(this.Link_GapSetFarVelocity_D, 0, 1);
      this.velocitiesTableLayoutPanel.Controls.Add(this.Link_GapSetFarVelocity_E, 1, 1);
      this.velocitiesTableLayoutPanel.Controls.Add(this.Link_GeneralGotoGapSetVelocity_D, 0, 2);
      this.velocitiesTableLayoutPanel.Controls.Add(this.Link_GapSetNearVelocity_E, 1, 0);
      this.velocitiesTableLayoutPanel.Name = "velocitiesTableLayoutPanel";
      //
      // Link_GeneralGotogapSetVelocity_U
      //
      resources.ApplyResources(this.Link_GeneralGotogapSetVelocity_U, "Link_GeneralGotogapSetVelocity_U");
      this.Link_GeneralGotogapSetVelocity_U.Name = "Link_GeneralGotogapSetVelocity_U";
      //
      // Link_GapSetNearVelocity_U
      //
      resources.ApplyResources(this.Link_GapSetNearVelocity_U, "Link_GapSetNearVelocity_U");
      this.Link_GapSetNearVelocity_U.Name = "Link_GapSetNearVelocity_U";
      //
      // Link_GapSetFarVelocity_U
      //
      resources.ApplyResources(this.Link_GapSetFarVelocity_U, "Link_GapSetFarVelocity_U");
      this.Link_GapSetFarVelocity_U.Name = "Link_GapSetFarVelocity_U";
      //
      // Link_GapSetNearVelocity_D
      //
      resources.ApplyResources(this.Link_GapSetNearVelocity_D, "Link_GapSetNearVelocity_D");
      this.Link_GapSetNearVelocity_D.Name = "Link_GapSetNearVelocity_D";
      //
      // Link_GeneralGotoGapSetVelocity_E
      //
      resources.ApplyResources(this.Link_GeneralGotoGapSetVelocity_E, "Link_GeneralGotoGapSetVelocity_E");
      this.Link_GeneralGotoGapSetVelocity_E.Name = "Link_GeneralGotoGapSetVelocity_E";
      //
      // Link_GapSetFarVelocity_D
      //
      resources.ApplyResources(this.Link_GapSetFarVelocity_D, "Link_GapSetFarVelocity_D");
      this.Link_GapSetFarVelocity_D.Name = "Link_GapSetFarVelocity_D";
      //
      // Link_GapSetFarVelocity_E
      //
      resources.ApplyResources(this.Link_GapSetFarVelocity_E, "Link_GapSetFarVelocity_E");
      this.Link_GapSetFarVelocity_E.Name = "Link_GapSetFarVelocity_E";
      //
      // Link_GeneralGotoGapSetVelocity_D
      //
      resources.ApplyResources(this.Link_GeneralGotoGapSetVelocity_D, "Link_GeneralGotoGapSetVelocity_D");
      this.Link_GeneralGotoGapSetVelocity_D.Name = "Link_GeneralGotoGapSetVelocity_D";
      //
      // Link_GapSetNearVelocity_E
      //
      resources.ApplyResources(this.Link_GapSetNearVelocity_E, "Link_GapSetNearVelocity_E");
      this.Link_GapSetNearVelocity_E.Name = "Link_GapSetNearVelocity_E";
      //
      // gapBorderBox
      //
      resources.ApplyResources(this.gapBorderBox, "gapBorderBox");
      this.gapBorderBox.BackColor = System.Drawing.SystemColors.MenuBar;
      this.gapBorderBox.Name = "gapBorderBox";
      this.gapBorderBox.TabStop = false;
      //
      // tableLayoutPanel2
      //
      resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
      this.tableLayoutPanel2.Controls.Add(this.Link_SampleCompressionMode_E, 2, 0);
      this.tableLayoutPanel2.Controls.Add(this.Link_CompressionNormalForce_D, 4, 0);
      this.tableLayoutPanel2.Controls.Add(this.Link_CompressionNormalForce_E, 5, 0);
      this.tableLayoutPanel2.Controls.Add(this.label3, 0, 0);
      this.tableLayoutPanel2.Controls.Add(this.Link_CompressionNormalForce_U, 6, 0);
      this.tableLayoutPanel2.Name = "tableLayoutPanel2";
      //
      // Link_SampleCompressionMode_E
      //
      resources.ApplyResources(this.Link_SampleCompressionMode_E, "Link_SampleCompressionMode_E");
      this.Link_SampleCompressionMode_E.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.Link_SampleCompressionMode_E.FormattingEnabled = true;
      this.Link_SampleCompressionMode_E.Name = "Link_SampleCompressionMode_E";
      this.Link_SampleCompressionMode_E.SelectedIndexChanged += new System.EventHandler(this.SampleCompressionModeSelectedIndexChanged);
      //
      // Link_CompressionNormalForce_D
      //
      resources.ApplyResources(this.Link_CompressionNormalForce_D, "Link_CompressionNormalForce_D");
      this.Link_CompressionNormalForce_D.Name = "Link_CompressionNormalForce_D";
      //
      // Link_CompressionNormalForce_E
      //
      resources.ApplyResources(this.Link_CompressionNormalForce_E, "Link_CompressionNormalForce_E");
      this.Link_CompressionNormalForce_E.Name = "Link_CompressionNormalForce_E";
      //
      // label3
      //
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      //
      // Link_CompressionNormalForce_U
      //
      resources.ApplyResources(this.Link_CompressionNormalForce_U, "Link_CompressionNormalForce_U");
      this.Link_CompressionNormalForce_U.Name = "Link_CompressionNormalForce_U";
      //
      // distanceTableLayoutPanel
      //
      resources.ApplyResources(this.distanceTableLayoutPanel, "distanceTableLayoutPanel");
      this.distanceTableLayoutPanel.Controls.Add(this.Link_CompressionVelocity_E, 1, 1);
      this.distanceTableLayoutPanel.Controls.Add(this.Link_CompressionDistance_D, 0, 0);
      this.distanceTableLayoutPanel.Controls.Add(this.Link_CompressionDistance_E, 1, 0);
      this.distanceTableLayoutPanel.Controls.Add(this.Link_CompressionDistance_U, 2, 0);
      this.distanceTableLayoutPanel.Controls.Add(this.Link_CompressionVelocity_U, 2, 1);
      this.distanceTableLayoutPanel.Controls.Add(this.Link_CompressionVelocity_D, 0, 1);
      this.distanceTableLayoutPanel.Name = "distanceTableLayoutPanel";
      //
      // Link_CompressionVelocity_E
      //
      resources.ApplyResources(this.Link_CompressionVelocity_E, "Link_CompressionVelocity_E");
      this.Link_CompressionVelocity_E.Name = "Link_CompressionVelocity_E";
      //
      // Link_CompressionDistance_D
      //
      resources.ApplyResources(this.Link_CompressionDistance_D, "Link_CompressionDistance_D");
      this.Link_CompressionDistance_D.Name = "Link_CompressionDistance_D";
      //
      // Link_CompressionDistance_E
      //
      resources.ApplyResources(this.Link_CompressionDistance_E, "Link_CompressionDistance_E");
      this.Link_CompressionDistance_E.Name = "Link_CompressionDistance_E";
      //
      // Link_CompressionDistance_U
      //
      resources.ApplyResources(this.Link_CompressionDistance_U, "Link_CompressionDistance_U");
      this.Link_CompressionDistance_U.Name = "Link_CompressionDistance_U";
      //
      // Link_CompressionVelocity_U
      //
      resources.ApplyResources(this.Link_CompressionVelocity_U, "Link_CompressionVelocity_U");
      this.Link_CompressionVelocity_U.Name = "Link_CompressionVelocity_U";
      //
      // Link_CompressionVelocity_D
      //
      resources.ApplyResources(this.Link_CompressionVelocity_D, "Link_CompressionVelocity_D");
      this.Link_CompressionVelocity_D.Name = "Link_CompressionVelocity_D";
      //
      // velocitiesBorderBox
      //
      resources.ApplyResources(this.velocitiesBorderBox, "velocitiesBorderBox");
      this.velocitiesBorderBox.BackColor = System.Drawing.SystemColors.MenuBar;
      this.velocitiesBorderBox.Name = "velocitiesBorderBox";
      this.velocitiesBorderBox.TabStop = false;
      //
      // sampleCompressionBorderBox
      //
      resources.ApplyResources(this.sampleCompressionBorderBox, "sampleCompressionBorderBox");
      this.sampleCompressionBorderBox.BackColor = System.Drawing.SystemColors.MenuBar;
      this.sampleCompressionBorderBox.Name = "sampleCompressionBorderBox";
      this.sampleCompressionBorderBox.TabStop = false;
      //
      // errorProvider
      //
      this.errorProvider.ContainerControl = this;
      //
      // ArGapOptions
      //
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.optionsPanel);
      this.Name = ArGapOptions.PanelName;
      this.optionsPanel.ResumeLayout(false);
      this.optionsPanel.PerformLayout();
      this.mainLayoutPanel.ResumeLayout(false);
      this.tableLayoutPanel3.ResumeLayout(false);
      this.tableLayoutPanel3.PerformLayout();
      this.gapZeroModeTableLayoutPanel.ResumeLayout(false);
      this.gapZeroModeTableLayoutPanel.PerformLayout();
      this.gapPanel.ResumeLayout(false);
      this.gapPanel.PerformLayout();
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.layoutPanelGapHandling.ResumeLayout(false);
      this.layoutPanelGapHandling.PerformLayout();
      this.velocitiesTableLayoutPanel.ResumeLayout(false);
      this.velocitiesTableLayoutPanel.PerformLayout();
      this.tableLayoutPanel2.ResumeLayout(false);
      this.tableLayoutPanel2.PerformLayout();
      this.distanceTableLayoutPanel.ResumeLayout(false);
      this.distanceTableLayoutPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    #region Fields
    private ArOptionsPanel optionsPanel;
    private CalroVex.Utils.OptionsBorderBox sampleCompressionBorderBox;
    /// <summary>
    /// Its Visible flag doubles as the zero-mode capability flag that UpdateControls reads.
    /// </summary>
    private CalroVex.Utils.OptionsBorderBox gapZeroModeBorderBox;
    private TextBox Link_GapZeroNormalForce_E;
    private Label Link_GapZeroNormalForce_U;
    /// <summary>
    /// Its SelectedIndex is treated as a SampleCompressionMode value by UpdateControls.
    /// </summary>
    private ComboBox Link_SampleCompressionMode_E;
    private Label Link_CompressionDistance_D;
    private Label Link_CompressionVelocity_D;
    private Label Link_GapSetNearVelocity_D;
    private Label Link_GapSetFarVelocity_D;
    private Label Link_GeneralGotoGapSetVelocity_D;
    private Label Link_CompressionDistance_U;
    private Label Link_CompressionVelocity_U;
    private Label Link_GapSetNearVelocity_U;
    private Label Link_GapSetFarVelocity_U;
    private Label Link_GeneralGotogapSetVelocity_U;
    private TextBox Link_CompressionVelocity_E;
    private TextBox Link_GapSetNearVelocity_E;
    private TextBox Link_GapSetFarVelocity_E;
    private TextBox Link_GeneralGotoGapSetVelocity_E;
    private CalroVex.Utils.OptionsBorderBox velocitiesBorderBox;
    private ErrorProvider errorProvider;
    private TableLayoutPanel layoutPanelGapHandling;
    private Label Link_CompressionNormalForce_D;
    private TextBox Link_CompressionNormalForce_E;
    private Label Link_CompressionNormalForce_U;
    private Panel mainLayoutPanel;
    private RadioButton Link_GapZeroSettingMode_0;
    private RadioButton Link_GapZeroSettingMode_1;
    private Panel gapPanel;
    private Label label2;
    private CheckBox Link_AROverrideWaitForGap_E;
    private Label Link_ARGapWaitDuration_U;
    private TextBox Link_ARGapWaitDuration_E;
    private Label label5;
    private Label Link_ARGapWaitTolerance_U;
    private TextBox Link_ARGapWaitTolerance_E;
    private CalroVex.Utils.OptionsBorderBox gapBorderBox;
    private ComboBox Link_ARGapHandling_L;
    private Label label1;
    private Label label3;
    private RadioButton Link_GapZeroSettingMode_2;
    private TableLayoutPanel distanceTableLayoutPanel;
    private TextBox Link_CompressionDistance_E;
    private TableLayoutPanel velocitiesTableLayoutPanel;
    private TableLayoutPanel tableLayoutPanel1;
    private TableLayoutPanel gapZeroModeTableLayoutPanel;
    private TableLayoutPanel tableLayoutPanel2;
    private TableLayoutPanel tableLayoutPanel3;
    #endregion

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
  }
}

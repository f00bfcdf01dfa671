/*
 * Shows and edits the autosampler options for a Mercury DSC instrument inside an options dialog.
 * The constructor loads the checkboxes from the instrument first and attaches the change handlers
 * afterwards, so only user edits raise the dirty flags. SaveDataChanges then writes back just the
 * flagged values. Property-change events from the Cortex and PCA nodes re-run SetEnabled. That
 * greys out the panel while the instrument is busy and locks the lid checkbox while PCA or the
 * camera is on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using CalroVex.AppCommonContainer;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentMercuryDsc.Nodes;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.Utils;

namespace CalroVex.Mercury.DSCUI.Options
{
  public sealed class DSCAutoSamplerOptions : Panel, IOptionsPanel
  {
    public static string panelName = "OptionsAutoSampler";
    private IMercuryInstrument _mercuryInstrument;
    private IDscPcaNode _pcaNode;
    private readonly TriosMercuryDSCInstrument _triosTriosDSCInstrument;
    /// <summary>
    /// Dirty flags are set by checkbox events and read by SaveDataChanges, so settings the user did
    /// not touch are never written back.
    /// </summary>
    private bool _enableAutoSamplerModified;
    private bool _leaveCoolerOnModified;
    private bool _unloadPanModified;
    private bool _discardEndOfTestModified;
    private readonly Dictionary<MercuryPanTypesEnum, string> panTypeDictionary =
      new Dictionary<MercuryPanTypesEnum, string>();
    private IContainer components;
    private CheckBox chkEnableAutosamplerLid;
    private CheckBox chkHaltResumeOnError;
    private CheckBox chkUnloadPans;
    private Button btnApply;
    private OptionsBorderBox optionsBorderBox1;
    private OptionsBorderBox optionsBorderBox2;
    private ToolTip toolTip1;
    private Label DisabledLabel;
    private CheckBox discardEndOfTestOption;
    
    public DSCAutoSamplerOptions(IInstrument instrument)
    {
      InitializeComponent();
      // If the instrument is not a TriosMercuryDSCInstrument, the cast yields null. The checkboxes
      // then keep their designer defaults and no instrument events are hooked.
      _triosTriosDSCInstrument = instrument as TriosMercuryDSCInstrument;
      if (_triosTriosDSCInstrument != null)
      {
        _mercuryInstrument = _triosTriosDSCInstrument.TheMercuryInstrument;
        _pcaNode = ((DSCInstrument) _mercuryInstrument).PCA;

        if (_mercuryInstrument.AutoSampler.IsOnline)
        {
          SetStyle(ControlStyles.DoubleBuffer, true);
          SetStyle(ControlStyles.AllPaintingInWmPaint, true);
          SetStyle(ControlStyles.ResizeRedraw, true);
          SetStyle(ControlStyles.UserPaint, true);
          SetStyle(ControlStyles.SupportsTransparentBackColor, true);
          Dock = DockStyle.Fill;
          Visible = true;
          chkEnableAutosamplerLid.Enabled = true;
          chkHaltResumeOnError.Enabled = false;
          // These values are loaded before the handlers are attached, so the assignments set no
          // dirty flag.
          chkEnableAutosamplerLid.Checked = _triosTriosDSCInstrument.TheMercuryInstrument.AutoSampler.IsEnabled;
          chkEnableAutosamplerLid.CheckStateChanged += ChkEnableAutosamplerLidOnCheckStateChanged;
          chkUnloadPans.Checked = _mercuryInstrument.Cortex.UnloadPansEndOfSequence;

          chkUnloadPans.CheckedChanged += OnChecked;

          discardEndOfTestOption.Checked = ((DSCInstrumentSettings) _mercuryInstrument.Settings).AutoDiscardPan;
          discardEndOfTestOption.CheckedChanged += OnChecked;
        }
        else
        {
          // With the autosampler offline, every child control is hidden and only DisabledLabel is
          // shown.
          foreach (Control control in this.Controls)
          {
            control.Visible = false;
          }
          DisabledLabel.Visible = true;
        }
      }

      if (_triosTriosDSCInstrument != null)
      {
        SetEnabled();
        _mercuryInstrument.Cortex.PropertyChanged += CortexOnPropertyChanged;
        _pcaNode.PropertyChanged += PcaNodeOnPropertyChanged;
      }
    }

    private void PcaNodeOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
      if (propertyChangedEventArgs.PropertyName == "IsAvailable")
      {
        SetEnabled();
      }
    }

    private void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
      // This handler runs on a thread-pool task, so all control access goes through SetEnabled's
      // InvokeRequired check or through BeginInvoke.
      Task.Factory.StartNew(() =>
      {
        if (propertyChangedEventArgs.PropertyName == "InstrumentIsBusy")
        {
          SetEnabled();
        }
        if (propertyChangedEventArgs.PropertyName == "UnloadPansEndOfSequence")
        {
          BeginInvoke(new MethodInvoker(() =>
          {
            // Reflecting the instrument's value is not a user edit.
            bool unloadPanModified = _unloadPanModified;
            // Setting Checked raises CheckedChanged, which calls OnChecked and sets
            // _unloadPanModified, so the saved value is restored straight after.
            chkUnloadPans.Checked = _mercuryInstrument.Cortex.UnloadPansEndOfSequence;
            _unloadPanModified = unloadPanModified;
          }));
        }

        if (propertyChangedEventArgs.PropertyName == "CameraEnabled")
        {
          SetEnabled();
        }
      });
    }

    private void ChkEnableAutosamplerLidOnCheckStateChanged(object sender, EventArgs eventArgs)
    {
      _enableAutoSamplerModified = true;
    }

    /// <summary>
    /// This is called from instrument event threads as well as from the UI thread. Off the UI
    /// thread, it queues the same two assignments through BeginInvoke and returns at once.
    /// </summary>
    private void SetEnabled()
    {
      if (InvokeRequired)
      {
        BeginInvoke(new MethodInvoker(() =>
        {
          Enabled = !_mercuryInstrument.Cortex.InstrumentIsBusy;
          chkEnableAutosamplerLid.Enabled = !_pcaNode.IsEnabled && !((DSCCortexNode)_mercuryInstrument.Cortex).CameraEnabled; 
        }));
        return;
      }
      // The lid checkbox stays editable only while the PCA node and the camera are both disabled,
      // which is the same test SaveDataChanges applies before writing.
      Enabled = !_mercuryInstrument.Cortex.InstrumentIsBusy;
      chkEnableAutosamplerLid.Enabled = !_pcaNode.IsEnabled && !((DSCCortexNode)_mercuryInstrument.Cortex).CameraEnabled; 
    }

    public bool Validate()
    {
      // Callers must not use Validate on this panel, because it always throws.
      throw new NotSupportedException();
    }

    public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
    {
      bool success = true;

      // The lid setting is written only when it was edited and PCA and the camera are both off.
      // For example, if the user ticks the box and PCA turns on before saving, the edit is
      // dropped.
      if (_enableAutoSamplerModified && !((DSCInstrument) _triosTriosDSCInstrument.TheMercuryInstrument).PCA.IsEnabled 
        && !((DSCCortexNode)_mercuryInstrument.Cortex).CameraEnabled)
      {
        _triosTriosDSCInstrument.TheMercuryInstrument.AutoSampler.IsEnabled = chkEnableAutosamplerLid.Checked;
      }
      if (_unloadPanModified)
      {
        _mercuryInstrument.Cortex.UnloadPansEndOfSequence = chkUnloadPans.Checked;
      }

      if (_discardEndOfTestModified)
      {
        ((DSCInstrumentSettings) _mercuryInstrument.Settings).AutoDiscardPan = discardEndOfTestOption.Checked;
      }

      // success is never set to false, so this returns true.
      return success;
    }



    private void OnChecked(object sender, EventArgs e)
    {
      // Maps the sender's Name, as set in InitializeComponent, to its dirty flag, and names
      // without a case are ignored. chkEnableAutosamplerLid reaches here through its Click
      // handler.
      string senderName = ((CheckBox)sender).Name;

      switch (senderName)
      {
        case "chkCoolerEventOff":
          _leaveCoolerOnModified = true;
          break;
        case "chkEnableAutosamplerLid":
          _enableAutoSamplerModified = true;
          break;
        case "chkUnloadPans":
          _unloadPanModified = true;
          break;
        case "discardEndOfTestOption":
          _discardEndOfTestModified = true;
          break;
      }
    }

    public Control ParentControl { get; set; }

    public string PanelName
    {
      get { return panelName; }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if ((components != null))
        {
          components.Dispose();
        }
        // This matches the constructor's guard, since the instrument events were hooked only when
        // the cast succeeded. Detaching them stops the instrument from calling into a disposed
        // control.
        if (_triosTriosDSCInstrument != null)
        {
          _mercuryInstrument.Cortex.PropertyChanged -= CortexOnPropertyChanged;
          _pcaNode.PropertyChanged -= PcaNodeOnPropertyChanged;
        }
        chkEnableAutosamplerLid.CheckStateChanged -= ChkEnableAutosamplerLidOnCheckStateChanged;
        chkUnloadPans.CheckedChanged -= OnChecked;
        discardEndOfTestOption.CheckedChanged -= OnChecked;
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The Name values set here must match the case labels in OnChecked, or edits to that checkbox
    /// will not be saved.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DSCAutoSamplerOptions));
      this.chkEnableAutosamplerLid = new System.Windows.Forms.CheckBox();
      this.chkHaltResumeOnError = new System.Windows.Forms.CheckBox();
      this.chkUnloadPans = new System.Windows.Forms.CheckBox();
      this.btnApply = new System.Windows.Forms.Button();
      this.optionsBorderBox2 = new CalroVex.Utils.OptionsBorderBox();
      this.optionsBorderBox1 = new CalroVex.Utils.OptionsBorderBox();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.DisabledLabel = new System.Windows.Forms.Label();
      this.discardEndOfTestOption = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      // chkEnableAutosamplerLid
      resources.ApplyResources(this.chkEnableAutosamplerLid, "chkEnableAutosamplerLid");
      this.chkEnableAutosamplerLid.Name = "chkEnableAutosamplerLid";
      this.chkEnableAutosamplerLid.UseVisualStyleBackColor = true;
      this.chkEnableAutosamplerLid.Click += new System.EventHandler(this.OnChecked);
      // chkHaltResumeOnError
      resources.ApplyResources(this.chkHaltResumeOnError, "chkHaltResumeOnError");
      this.chkHaltResumeOnError.Name = "chkHaltResumeOnError";
      this.chkHaltResumeOnError.UseVisualStyleBackColor = true;
      // chkUnloadPans
      resources.ApplyResources(this.chkUnloadPans, "chkUnloadPans");
      this.chkUnloadPans.Name = "chkUnloadPans";
      this.chkUnloadPans.UseVisualStyleBackColor = true;
      // btnApply
      resources.ApplyResources(this.btnApply, "btnApply");
      this.btnApply.Name = "btnApply";
      this.btnApply.UseVisualStyleBackColor = true;
      // optionsBorderBox2
      resources.ApplyResources(this.optionsBorderBox2, "optionsBorderBox2");
      this.optionsBorderBox2.BackColor = System.Drawing.SystemColors.Window;
      this.optionsBorderBox2.Name = "optionsBorderBox2";
      this.optionsBorderBox2.TabStop = false;
      // optionsBorderBox1
      resources.ApplyResources(this.optionsBorderBox1, "optionsBorderBox1");
      this.optionsBorderBox1.BackColor = System.Drawing.SystemColors.Window;
      this.optionsBorderBox1.Name = "optionsBorderBox1";
      this.optionsBorderBox1.TabStop = false;
      // DisabledLabel
      resources.ApplyResources(this.DisabledLabel, "DisabledLabel");
      this.DisabledLabel.Name = "DisabledLabel";
      // discardEndOfTestOption
      resources.ApplyResources(this.discardEndOfTestOption, "discardEndOfTestOption");
      this.discardEndOfTestOption.Name = "discardEndOfTestOption";
      this.discardEndOfTestOption.UseVisualStyleBackColor = true;
      // DSCAutoSamplerOptions
      this.BackColor = System.Drawing.SystemColors.Window;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.discardEndOfTestOption);
      this.Controls.Add(this.DisabledLabel);
      this.Controls.Add(this.chkEnableAutosamplerLid);
      this.Controls.Add(this.optionsBorderBox2);
      this.Controls.Add(this.chkHaltResumeOnError);
      this.Controls.Add(this.optionsBorderBox1);
      this.Controls.Add(this.chkUnloadPans);
      this.Controls.Add(this.btnApply);
      this.Name = "DSCAutoSamplerOptions";
      this.ResumeLayout(false);
      this.PerformLayout();

    }
  }
}

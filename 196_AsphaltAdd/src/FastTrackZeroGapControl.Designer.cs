namespace AsphaltAdd
{
  using System.ComponentModel;
  using System.Windows.Forms;
  using CalroVex.InstrumentARUI.ControlPanels;
  using CalroVex.InstrumentARUI.Panels;
  using CalroVex.CommonComponents.InstrumentAR;
  using static CalroVex.Utils.MainApp;
  using CalroVex.Utils;
  using Properties = CalroVex.Rheology.AR.FastTrackResources.Properties;

  /// <summary>
  /// This control represents FastTrack Styling's ZeroGap User Interface.
  /// </summary>
  public partial class FastTrackZeroGapControl : UserControl
  {
    #region Private variables
    private bool _autoStart = true;
    private IZeroGapHandler _handler;
    private GapStatus _status;

    /// <summary>
    /// Whether or not we have initialized with the instrument
    /// </summary>
    private bool _statusControlInitialized = false;
    #endregion

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="FastTrackZeroGapControl"/> class.
    /// </summary>
    public FastTrackZeroGapControl()
    {
      this.InitializeComponent();

      // Always create the internal container
      if (this.components == null)
      {
        this.components = new Container();
      }

      this.UpdateControls();
    }
    #endregion

    public IInstrumentAr Instrument
    {
      get
      {
        if (this.Handler != null)
        {
          return this.Handler.Instrument;
        }

        return null;
      }
    }

    #region Properties
    public bool AutoStart
    {
      get
      {
        return this._autoStart;
      }

      set
      {
        this._autoStart = value;
      }
    }

    public bool ShowHeadControlButtons
    {
      get
      {
        return this.headControl.ShowHeadControlButtons;
      }

      set
      {
        this.headControl.ShowHeadControlButtons = value;
      }
    }

    public IZeroGapHandler Handler
    {
      get
      {
        return this._handler;
      }

      set
      {
        this.DisconnectEvents();
        this._handler = value;
        if (this.Handler != null)
        {
          this.ConnectEvents();
          this.headControl.Instrument = this.Instrument;

          // if we don't have a instrument yet(like in a designer mode) don't call this
          if (this.Instrument != null && !this._statusControlInitialized)
          {
            this.statusControl.InitializePanelHelper(this.Instrument, this.Instrument.StatusScalarPool);
            this._statusControlInitialized = true;
          }

          if (AutoStart)
          {
            this.Handler.Perform();
          }
        }
      }
    }
    #endregion

    /// <summary>
    /// Disconnect events so we can be removed properly
    /// </summary>
    public void Disconnect()
    {
      this.DisconnectEvents();
      this.headControl.Disconnect();
    }

    /// <summary>
    /// Our specific Dispose.  We break it up so that derived classes can override Dispose, and then call
    /// DisposeMain
    /// directly once their cleanup is done
    /// </summary>
    protected void DisposeMain(bool disposing)
    {
      if (disposing)
      {
        this.DisconnectEvents();
      }
    }

    /// <summary>Updates the layout to show or hide the controls as appropriate for the current state.</summary>
    private void UpdateControls()
    {
      // In Visual Studio Designer (Esp. on Vista where non admin can not run Design)
      // Do not create instrument UI
      if (!this.DesignMode)
      {
        // attempting to prevent source of flicker.
        this.SuspendLayout();
        this.tableLayoutPanel1.SuspendLayout();

        this.UpdateStatusText();

        if (this.Handler != null)
        {
          this.headControl.Enabled = (this._status == GapStatus.Standby) && this.Handler.AllowUserHeadMovement;
        }
        else
        {
          this.headControl.Enabled = false;
        }

        this.headControl.Visible = this.headControl.Enabled;

        this.labelStatus.Visible = false;
        this.statusControl.Visible = false;

        // resume layout at the very end
        this.tableLayoutPanel1.ResumeLayout();
        this.tableLayoutPanel1.PerformLayout();

        this.ResumeLayout();
        this.PerformLayout();
      }
    }

    #region Event Handlers
    /// <summary>Handles the <see cref="IZeroGapHandler.GapStateChanged"/> event.</summary>
    /// <param name="sender"> The sender.</param>
    /// <param name="e"> The <see cref="ZeroGapEventArgs"/> instance containing the event data.</param>
    private void GapControlZeroGapStateChanged(object sender, ZeroGapEventArgs e)
    {
      // If this thread is not the UI thread, marshal the call to it
      if (App.InvokeRequiredForUI)
      {
        App.BeginInvokeForUI(new GapStateChangedDelegate(ZeroGapStateChanged), new object[] { e.GapState });
      }
      else
      {
        this.ZeroGapStateChanged(e.GapState);
      }
    }

    /// <summary>
    /// Zero Gap state changed.
    /// </summary>
    /// <param name="newState"> The new state.</param>
    private void ZeroGapStateChanged(GapStatus newState)
    {
      this._status = newState;

      this.UpdateControls();

      switch (this._status)
      {
        case GapStatus.ZeroGapLowerHeadComplete:
          DialogResult d = TAMessageBox.Show(this, Properties.Resources.ZeroGapTitle, Properties.Resources.ZeroGapPromptRaiseHead, MessageBoxButtons.YesNo, MessageBoxIcon.None, () => { return CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_FastTrackResources_ModalDialogDefaultResultProvider>().AsphaltAdd_FastTrackZeroGapControl_GetZeroGapChangedConfirmation(); });
          this.Handler.PromptRaiseHeadComplete(d == DialogResult.Yes);
          break;

        case GapStatus.ZeroGapRaiseHeadError:
          TAMessageBox.Show(this, Properties.Resources.ZeroGapTitle, Properties.Resources.ZeroGapCannotRaiseHead, MessageBoxIcon.None);
          this.Handler.PromptRaiseHeadComplete(false);
          break;
      }
    }

    /// <summary>
    /// Update the text in the status control.
    /// </summary>
    private void UpdateStatusText()
    {
      string statusText = string.Empty;

      switch (this._status)
      {
        case GapStatus.Zeroing:
          statusText = Properties.Resources.GapZeroInProgress;
          break;

        case GapStatus.WaitTempLimit:
          statusText = Properties.Resources.SettingTemperature;
          break;
      }

      this.labelStatus.Text = statusText;
    }

    /// <summary>
    /// Connect the events so we can deal with them
    /// </summary>
    private void ConnectEvents()
    {
      if (this.Handler != null)
      {
        this.Handler.GapStateChanged += this.GapControlZeroGapStateChanged;
      }
    }

    /// <summary>
    /// Disconnect events so we can be removed;
    /// </summary>
    private void DisconnectEvents()
    {
      if (this.Handler != null)
      {
        this.Handler.GapStateChanged -= this.GapControlZeroGapStateChanged;
      }
    }
    #endregion

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      this.DisposeMain(disposing);
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(FastTrackZeroGapControl));
      this.labelStatus = new System.Windows.Forms.Label();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.statusControl = new CalroVex.InstrumentARUI.ControlPanels.StatusControl();
      this.headControl = new CalroVex.InstrumentARUI.Panels.HeadControl();
      this.tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // labelStatus
      // 
      resources.ApplyResources(this.labelStatus, "labelStatus");
      this.labelStatus.Name = "labelStatus";
      // 
      // tableLayoutPanel1
      // 
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.labelStatus, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.statusControl, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.headControl, 0, 0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // statusControl
      // 
      resources.ApplyResources(this.statusControl, "statusControl");
      this.statusControl.Name = "statusControl";
      // 
      // headControl
      // 
      resources.ApplyResources(this.headControl, "headControl");
      this.headControl.Instrument = null;
      this.headControl.Name = "headControl";
      this.headControl.ShowHeadControlButtons = true;
      // 
      // FastTrackZeroGapControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tableLayoutPanel1);
      this.Name = "FastTrackZeroGapControl";
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    private IContainer components;
    private System.Windows.Forms.Label labelStatus;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private CalroVex.InstrumentARUI.ControlPanels.StatusControl statusControl;
    private CalroVex.InstrumentARUI.Panels.HeadControl headControl;
  }
}

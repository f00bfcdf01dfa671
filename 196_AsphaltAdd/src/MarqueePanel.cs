namespace AsphaltAdd
{
  using System.Collections.Generic;
  using CalroVex.CommonComponents.ResultsHandler;
  using System.Drawing;
  using System.Windows.Forms;
  using CalroVex.CommonComponents.InstrumentAR;
  using CalroVex.CommonComponents.InstrumentAR.Interfaces;
  using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
  using RequestCenter;
  using CalroVex.Utils;
  using Properties = CalroVex.Rheology.AR.FastTrackResources.Properties;

  /// <summary>
  /// Represents the marquee panel found across the screen for iTest
  /// </summary>
  public partial class MarqueePanel : UserControl
  {
    /// <summary>
    /// Represents the status of the instrument
    /// </summary>
    public enum InstrumentState
    {
      /// <summary>
      /// Represents an instrument with no Communication
      /// </summary>
      Offline = 0,

      /// <summary>
      /// Represents an Connected Instrument
      /// </summary>
      Idle = 1,

      /// <summary>
      /// Represents an instrument in Loading stage
      /// </summary>
      Loading = 2,

      /// <summary>
      /// Represents an instrument in Running Stage
      /// </summary>
      Running = 3
    };

    /// <summary>
    /// Delegate to No parameters
    /// </summary>
    private delegate void NoParametersDelegate();


    /// <summary>
    /// Asphalt activities handler
    /// </summary>
    private IAsphaltActivities _activitiesHandler;

    /// <summary>
    /// Instrument controller
    /// </summary>
    private IInstrument _instrument;

    /// <summary>
    /// Gets the controllers from the Instruments
    /// </summary>
    private IArInstrumentControllers InstrumentControllers
    {
      get
      {
        // Yields null when the assigned instrument does not also implement
        // IArInstrumentControllers.
        var instrument = Instrument as IArInstrumentControllers;
        return instrument;
      }
    }

    /// <summary>
    /// Sets Asphalt activities handler
    /// </summary>
    public IAsphaltActivities ActivitiesHandler
    {
      set
      {
        if (_activitiesHandler != null)
        {
          _activitiesHandler.ActivityChanged -= ActivityChanged;
        }

        _activitiesHandler = value;
        // Each assignment first removes the handler from a previously assigned one.
        _activitiesHandler.ActivityChanged += ActivityChanged;
      }
    }

    /// <summary>
    /// Gets or sets instrument controller
    /// </summary>
    public IInstrument Instrument
    {
      get
      {
        return _instrument;
      }

      set
      {
        if (_instrument != value)
        {
          // Removing a handler that was never added has no effect, so unsubscribing does not
          // depend on the online state.
          if (_instrument != null)
          {
            _instrument.RunStateChanged -= InstrumentRunStateChanged;
            // This still reads the old instrument, because _instrument is replaced only on the
            // next line.
            if (InstrumentControllers != null)
            {
              InstrumentControllers.GapControl.GapMovingStateChanged -= GapControl_GapMovingStateChanged;
            }
          }

          _instrument = value;
          if (_instrument != null && _instrument.IsOnline)
          {
            _instrument.RunStateChanged += InstrumentRunStateChanged;
            if (InstrumentControllers != null)
            {
              InstrumentControllers.GapControl.GapMovingStateChanged += GapControl_GapMovingStateChanged;
            }
          }
        }
      }
    }

    /// <summary>
    /// Colors assigned to the states
    /// </summary>
    private readonly List<Color> _colors = new List<Color>(new[] { Color.Red, Color.FromArgb(254, 251, 0), Color.FromArgb(254, 120, 0), Color.FromArgb(5, 171, 44) });

    /// <summary>
    /// Initializes a new instance of the MarqueePanel class.
    /// </summary>
    public MarqueePanel()
    {
      this.InitializeComponent();
      // Starts as Offline until an instrument reports otherwise; this also sends status 5 to the
      // external display.
      this.SetState(InstrumentState.Offline, Properties.Resources.StatusOfflineText);
    }

    /// <summary>
    /// Sets the message
    /// </summary>
    public string Message
    {
      set
      {
        if (this.messageLabel.InvokeRequired)
        {
          // Invoke blocks the calling thread until the label has been updated on the UI thread.
          this.messageLabel.Invoke(new MethodInvoker(() =>
          {
            this.messageLabel.Text = value;
          }));
          return;
        }

        this.messageLabel.Text = value;
      }
    }

    /// <summary>
    /// Dispose the Components
    /// </summary>
    protected void DisposeMain()
    {
      if (_activitiesHandler != null)
      {
        _activitiesHandler.ActivityChanged -= ActivityChanged;
      }

      if (_instrument != null)
      {
        _instrument.RunStateChanged -= InstrumentRunStateChanged;

        // Removing a handler that was never added has no effect, so the online state is not
        // checked.
        if (InstrumentControllers != null)
        {
          InstrumentControllers.GapControl.GapMovingStateChanged -= GapControl_GapMovingStateChanged;
        }
      }
    }

    /// <summary>
    /// Set the state of the Panel with given state and text
    /// </summary>
    /// <param name="state">current state</param>
    /// <param name="stateText">current state text</param>
    public void SetState(InstrumentState state, string stateText)
    {
      // The image list and _colors are both indexed by the enum value, so each needs one entry per
      // state, in enum order (0 to 3).
      this.statusIcon.Image = this.imageList.Images[(int)state];
      this.stateLabel.Text = stateText;
      this.stateLabel.ForeColor = _colors[(int)state];

      // Status codes go by stateText first, because CleanUp uses the Running state with different
      // text. For example, Running with cleaning-up text sends 7, not 2.
      int requestState = -1;

      if (stateText == Properties.Resources.StatusCleaningUpText)
      {
        requestState = 7;
      }
      else if (stateText == Properties.Resources.StatusLoadingText)
      {
        requestState = 6;
      }
      else if (stateText == Properties.Resources.StatusRunningText)
      {
        requestState = 2;
      }
      else if (stateText == Properties.Resources.StatusOfflineText)
      {
        requestState = 5;
      }
      else if (state == InstrumentState.Idle)
      {
        requestState = 4;
      }

      // When no mapping matches, requestState stays -1 and no request is sent. Zero would also be
      // skipped.
      if (requestState > 0)
      {
        Request request = new Request()
        {
          Facility = "ExternalDisplay",
          Command = "RealtimeStatusChanged",
          InfoEx = new Dictionary<string, object> { { "status", requestState } }
        };
        RequestCenter.Manager.HandleRequest(request);
      }
    }

    /// <summary>
    /// Handles the instrument run state changed event
    /// </summary>
    /// <param name="sender">Sender object</param>
    /// <param name="e">Event Argument</param>
    private void InstrumentRunStateChanged(object sender, RunStateEventArgs e)
    {
      this.ShowInstrumentState();
    }

    /// <summary>
    /// Handles the ActivityChanged Event
    /// </summary>
    /// <param name="sender">Sender Object</param>
    /// <param name="e">Event Arguments</param>
    private void ActivityChanged(object sender, System.EventArgs e)
    {
      this.ShowInstrumentState();
    }

    /// <summary>
    /// Handles the gap motion state change event.
    /// </summary>
    /// <param name="sender">Sender object.</param>
    /// <param name="e">Event arguments.</param>
    private void GapControl_GapMovingStateChanged(object sender, GapMovingStateChangedEventArgs e)
    {
      this.ShowInstrumentState();
    }

    /// <summary>
    /// Shows the instrument state
    /// </summary>
    private void ShowInstrumentState()
    {
      if (this.InvokeRequired)
      {
        // BeginInvoke queues the call without blocking the instrument or activity thread that
        // raised the event.
        this.BeginInvoke(new NoParametersDelegate(this.ShowInstrumentState));
        return;
      }

      if (this.Instrument != null)
      {
        var stateSet = false;

        // This assumes ActivitiesHandler was set before any event arrives; otherwise
        // _activitiesHandler is null here.
        if (this._activitiesHandler.CurrentActivity == AsphaltActivityType.Run)
        {
          if (this._activitiesHandler.ActivityHandler is IAsphaltRun runActivity)
          {
            switch (runActivity.RunStage)
            {
              case AsphaltRunStage.Load:
                this.SetState(InstrumentState.Loading, Properties.Resources.StatusLoadingText);
                stateSet = true;
                break;

              case AsphaltRunStage.RunTest:
                this.SetState(InstrumentState.Running, Properties.Resources.StatusRunningText);
                stateSet = true;
                break;

              case AsphaltRunStage.CleanUp:
                // Cleaning up uses the Running icon and colour, and the text alone distinguishes
                // it.
                this.SetState(InstrumentState.Running, Properties.Resources.StatusCleaningUpText);
                stateSet = true;
                break;
            }
          }
        }

        // This applies outside a run activity, or for any run stage not listed above.
        if (!stateSet)
        {
          // Without IInstrumentActivity, fixed resource texts are used. With it, the instrument's
          // own RealTimeStatus text is shown and then matched against the resource texts.
          var ia = this.Instrument as IInstrumentActivity;
          if (ia == null)
          {
            // Busy or running takes priority over the online check, so a busy offline instrument
            // still shows Running.
            if (this.Instrument.IsBusy || this.Instrument.IsRunning)
            {
              this.SetState(InstrumentState.Running, Properties.Resources.StatusRunningText);
              return;
            }

            if (!_instrument.IsOnline)
            {
              this.SetState(InstrumentState.Offline, Properties.Resources.StatusOfflineText);
              return;
            }

            this.SetState(InstrumentState.Idle, Properties.Resources.StatusIdleText);
            return;
          }

          if (_instrument.IsBusy || _instrument.IsRunning)
          {
            this.SetState(InstrumentState.Running, ia.RealTimeStatus);
          }
          else
          {
            this.SetState(_instrument.IsOnline ? InstrumentState.Idle : InstrumentState.Offline, ia.RealTimeStatus);
          }
        }
      }
    }
  }
}

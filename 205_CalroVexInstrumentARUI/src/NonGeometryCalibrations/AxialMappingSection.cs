using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.InstrumentARUI.Panels;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.Utils;
using Resources = CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources;
using System.Collections.Generic;
using RequestCenter;
using CalroVex.Misc.CustomControls;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Rheology.AR.InstrumentARUI;
using static CalroVex.Utils.MainApp;

namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
  /// <summary>
  /// Class for the Axial Mapping Section panel
  /// </summary>
  public partial class AxialMappingSection : ArCalibrationSectionBase, IRequestHandler
  {
    /// <summary>
    /// Delegate used to marshal calibration state changes onto the UI thread
    /// </summary>
    /// <param name="oldState">The previous state</param>
    private delegate void CalibrationStateChangedDelegate(CalibratingState oldState);

    /// <summary>
    /// Constructor
    /// </summary>
    public AxialMappingSection()
    {
      InitializeComponent();
      Expander = controlExpanderStoreAlignment;
    }

    /// <summary>
    /// MasterForm
    /// </summary>
    protected override Control MasterForm
    {
      get
      {
        return panelLocalValues;
      }
    }

    /// <summary>
    /// OnConnected
    /// </summary>
    protected override void OnConnected()
    {
      base.OnConnected();

      // The handler may be missing; ForAsFailure reports that, and the null check keeps the panel
      // usable with all controls disabled.
      CalibrationHandler = ArInstrument.GetHandler("ARAxialMapping") as ICalibrationBase;
      CheckParameter.ForAsFailure(CalibrationHandler, "CalibrationHandler as ICalibrationBase");

      if (CalibrationHandler != null)
      {
        // Hand off stuff to subcontrols
        axialMappingControlExistingAlignment.CalibrationHandler = CalibrationHandler;

        CalibrationHandler.CalibrationStateChanged += CalibrationHandlerOnCalibrationStateChanged;

        InitializePanelHelper(Instrument, components, CalibrationHandler.ScalarPool);
      }

      UpdateControls();

      IGeometryManager geometryManager = InstrumentGeometry.GeometryManager;
      if (geometryManager != null)
      {
        geometryManager.SelectedGeometryChanged += GeometryManagerSelectedGeometryChanged;
      }

      // Re-evaluates the required-calibration state every minute while idle, so State can change
      // without any calibration event.
      App.IdleScheduler.AddClientForIdleProcessing(0, new TimeSpan(0, 1, 0), CheckMappingRequired);
      RequestCenter.RequestCenter.Manager.RegisterHandler(this);
    }

    /// <summary>
    /// Call back when the current selected geometry changes
    /// </summary>
    /// <param name="sender">Sender of event</param>
    /// <param name="e">Event arguments containing the new geometry</param>
    private void GeometryManagerSelectedGeometryChanged(object sender, AppDocEventArgs e)
    {
      UpdateControls();
    }

    /// <summary>
    /// Updates the enabled state of controls
    /// </summary>
    protected override void UpdateControls()
    {
      // Controls are only usable on the master instrument with a handler; otherwise everything
      // actionable is disabled below.
      if (CalibrationHandler != null && Instrument.IsMaster)
      {
        // Calibrate buttons stay disabled while the instrument is busy or running, even when the
        // handler itself is idle or completed.
        bool isBusy = Instrument.IsBusy || Instrument.IsRunning;

        cancelButtonStoreAlignment.Enabled = CalibrationHandler.IsCalibrating || CalibrationHandler.IsWaitingForAccept;
        cancelButtonExistingAlignment.Enabled = CalibrationHandler.IsCalibrating || CalibrationHandler.IsWaitingForAccept;
        calibrateButtonStoreAlignment.Enabled = (CalibrationHandler.IsIdle || CalibrationHandler.IsCompleted) && !isBusy;
        calibrateButtonExistingAlignment.Enabled = (CalibrationHandler.IsIdle || CalibrationHandler.IsCompleted) && !isBusy;
        axialMappingControlExistingAlignment.Enabled = !isBusy;

        promptStoreAlignment.Visible = CalibrationHandler.IsIdle || CalibrationHandler.IsCompleted;
        promptExistingAlignment.Visible = CalibrationHandler.IsIdle || CalibrationHandler.IsCompleted;

        // Hide controls if head alignment is skipped
        bool skipAlignment = CalibrationHandler as IAxialMapping is { } axialMapCalHandler && axialMapCalHandler.SkipHeadAlignment;

        if (skipAlignment)
        {
          panelAlignmentDate.Visible = false;
          controlExpanderStoreAlignment.Visible = false;
          panelCalibrationStoreAlignment.Visible = false;
        }

        // Enable "bring existing mapping online" controls based on existing mapping position availability
        bool isHeadAlignPosAvail = false;
        // MinValue marks "no date"; it is shown as an empty label rather than a formatted minimum
        // date.
        DateTime headAlignmentDate = DateTime.MinValue;
        if (Instrument is IArInstrumentControllers instrumentControllers
            && instrumentControllers.MotorControl is IArMotorControlHeadAlignment motorControlHeadAlignment)
        {
          isHeadAlignPosAvail = skipAlignment || motorControlHeadAlignment.IsHeadAlignmentPositionValid;
          if (isHeadAlignPosAvail)
          {
            headAlignmentDate = motorControlHeadAlignment.HeadAlignmentDate;
          }
        }

        // Collapsing before disabling prevents an expanded group whose controls cannot be used.
        if (!isHeadAlignPosAvail)
        {
          controlExpanderExistingAlignment.ExpandedState = false;
        }

        controlExpanderExistingAlignment.Enabled = isHeadAlignPosAvail;
        if (isHeadAlignPosAvail)
        {
          labelHeadAlignmentDate.Text = headAlignmentDate != DateTime.MinValue
                                          ? headAlignmentDate.ToString(System.Globalization.CultureInfo.CurrentCulture)
                                          : string.Empty;
          labelHeadAlignmentDate.Visible = true;
        }
        else
        {
          labelHeadAlignmentDate.Visible = false;
        }

        RheologyGeometry geometry = InstrumentGeometry.CurrentGeometry;

        // Tare gap applies only to the three bending fixtures and is hidden during a run, which
        // also keeps DoTareGap false for other geometries.
        checkBoxTareGap.Visible = (geometry is DhrThreePointBendingFixture || geometry is DhrMixedClampBendingFixture || geometry is DhrClampedBendingFixture) && !CalibrationHandler.IsCalibrating;
      }
      else
      {
        cancelButtonStoreAlignment.Enabled = false;
        cancelButtonExistingAlignment.Enabled = false;
        calibrateButtonStoreAlignment.Enabled = false;
        calibrateButtonExistingAlignment.Enabled = false;
        axialMappingControlExistingAlignment.Enabled = false;
        labelHeadAlignmentDate.Visible = false;
      }

      // Without an instrument the state is Unknown instead of being computed from the calibration.
      State = Instrument != null
        ? CalibrationState
        : CalibrationRequiredState.Unknown;
    }

    /// <summary>
    /// Handles the state change event on the calibration handler
    /// Reflects the change in the UI
    /// </summary>
    /// <param name="sender">The 'sender' object</param>
    /// <param name="e">The event arguments</param>
    private void CalibrationHandlerOnCalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
    {
      // Marshall back onto the UI thread if we are not already on it.
      if (InvokeRequired)
      {
        BeginInvoke(new CalibrationStateChangedDelegate(OnCalibrationStateChanged), e.OldState);
      }
      else
      {
        OnCalibrationStateChanged(e.OldState);
      }
    }

    /// <summary>
    /// Sets he UI staes when the calibration state changes
    /// </summary>
    /// <param name="oldState">The previous state</param>
    private void OnCalibrationStateChanged(CalibratingState oldState)
    {
      // UpdateControls runs before the failure check so buttons and prompts already reflect the
      // new state when the failure message is shown.
      UpdateOnCalibrationStateChanged();
      UpdateControls();

      bool hasFailed = false;

      // Check for a failure and event state
      if (CalibrationHandler.CalibratingState == CalibratingState.Failed && !CalibrationHandler.FailReason.IsUserAborted)
      {
        InformCalibrationFailed(Resources.AxialMappingTitle, true);

        hasFailed = true;
      }

      // Is the calibration handler idle on startup of Running to idle because of success
      if (!CalibrationHandler.IsCalibrating
          && oldState != CalibratingState.Idle
          && CalibrationHandler.CalibratingState != CalibratingState.Idle)
      {
        //open verification panel
        if (!hasFailed)
        {
          bool existingMappingWrite = false;
          if (CalibrationHandler as IAxialMapping is { } axialMapCalHandler)
          {
            existingMappingWrite = axialMapCalHandler.StoreHeadAlignment;
          }
          // After a successful store-alignment run the existing-alignment group is opened so the
          // user can go straight on to bringing the mapping online; any other finish collapses the
          // calibration view.
          if (existingMappingWrite)
          {
            controlExpanderStoreAlignment.ExpandedState = false;
            controlExpanderExistingAlignment.ExpandedState = true;
          }
          else
          {
            ShowCalibration = false;
          }
        }
        else
        {
          ShowCalibration = false;
        }
      }
    }

    /// <summary>
    /// Ensures only the "perform calibration" or "bring existing mapping online" group 
    /// is expanded when panel is opened to reflect the needed user action
    /// </summary>
    /// <param name="sender">Object sending the notification</param>
    /// <param name="e">Event arguments</param>
    private void AxialMappingSectionLoad(object sender, EventArgs e)
    {
      if (!DesignMode)
      {
        // On load only the store-alignment group may be open, and only when ShowCalibration is
        // set; the existing-alignment group always starts closed.
        controlExpanderStoreAlignment.ExpandedState = ShowCalibration;
        controlExpanderExistingAlignment.ExpandedState = false;
        UpdateControls();
      }
    }


    /// <summary>
    /// Opens Axial Mapping Reference Gap
    /// </summary>
    /// <param name="sender">Object that sent the event</param>
    /// <param name="e">Event arguments</param>
    private void CalibrateButtonStoreAlignmentClick(object sender, EventArgs e)
    {
      CalibrateButtonClick(true);
    }

    /// <summary>
    /// Opens Axial Mapping from Store Head Alignment Position
    /// </summary>
    /// <param name="sender">Object that sent the event</param>
    /// <param name="e">Event arguments</param>
    private void CalibrateButtonExistingAlignmentClick(object sender, EventArgs e)
    {
      CalibrateButtonClick(false);
    }

    /// <summary>
    /// Displays a message box for proper conditions for axial mapping.
    /// </summary>
    private void CalibrateButtonClick(bool doStoreHeadAlignment)
    {
      bool isSucccessful = true;

      IArRealTimeParameters realTimePars = ArInstrument.RealTimeParameters as IArRealTimeParameters;
      CheckParameter.ForAsFailure(realTimePars, "RealTimeParameters as IArRealTimeParameters");

      // The gap check and the touchscreen page apply only to the existing-alignment run; a
      // store-alignment run skips straight to starting calibration.
      if (!doStoreHeadAlignment && realTimePars != null)
      {
        bool isGapValid = realTimePars.IsGapValid;

        if (!isGapValid)
        {
          // The user must answer Yes to continue with an invalid gap; No leaves isSucccessful
          // false so nothing is started. The provider lambda supplies the answer when dialogs are
          // answered automatically.
          isSucccessful = TAMessageBox.ShowWithRequest(
            this,
            Resources.RotationalMappingTitle,
            Resources.RotationalMappingGapWarning,
            MessageBoxButtons.YesNo,
            MessageBoxIcon.Warning,
            () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_InstrumentARUI_ModalDialogDefaultResultProvider>().InstrumentARUI_NonGeometryCalibrations_AxialMappingSection_PromptRotationalMappingGapWarning()) == DialogResult.Yes;
        }

        if (isSucccessful)
        {
          // Automatically set the touchscreen instruction panel to "Go To Read Position with Lowered Geometry"
          SetTouchscreenCalibrationPage(4);
        }
      }

      // If the calibration was not Cancelled, continue on to start the calibration process
      if (isSucccessful)
      {
        // Both flags must be set before StartCalibration, since the handler reads them once the
        // run begins; DoTareGap is only true when the tare option is shown for a bending fixture.
        if (CalibrationHandler as IAxialMapping is var axialMapCalHandler && axialMapCalHandler is not null)
        {
          axialMapCalHandler.StoreHeadAlignment = doStoreHeadAlignment;
          axialMapCalHandler.DoTareGap = checkBoxTareGap.Visible && checkBoxTareGap.Checked;
        }

        StartCalibration(false);
      }
    }

    /// <summary>
    /// CancelButtonClick
    /// </summary>
    /// <param name="sender">Sender of the button Notification</param>
    /// <param name="e">Event Arguments</param>
    private void CancelButtonClick(object sender, EventArgs e)
    {
      CancelCalibration();
    }

    /// <summary>
    /// Disconnect
    /// </summary>
    protected override void Disconnect()
    {
      // Unsubscribes the same events, idle client and request handler registered in OnConnected so
      // a disposed panel is not called back.
      if (CalibrationHandler != null)
      {
        CalibrationHandler.CalibrationStateChanged -= CalibrationHandlerOnCalibrationStateChanged;

        IGeometryManager geometryManager = InstrumentGeometry.GeometryManager;

        if (geometryManager != null)
        {
          geometryManager.SelectedGeometryChanged -= GeometryManagerSelectedGeometryChanged;
        }
      }

      App.IdleScheduler.RemoveClientForIdleProcessing(CheckMappingRequired);
      RequestCenter.RequestCenter.Manager.RemoveHandler(this);
    }

    /// <summary>
    /// The ShowCalibrationChanged method
    /// </summary>
    protected override void OnShowCalibrationChanged()
    {
      base.OnShowCalibrationChanged();

      if (!controlExpanderExistingAlignment.IsDisposed)
      {
        controlExpanderExistingAlignment.ExpandedState = false;
      }
    }

    /// <summary>
    /// Updates the state of the calibration
    /// </summary>
    public override void OnRunStateChanged()
    {
      if (controlExpanderExistingAlignment != null && !controlExpanderExistingAlignment.IsDisposed)
      {
        if (DoCloseExpander)
        {
          controlExpanderExistingAlignment.ExpandedState = false;
        }

        // The existing-alignment group is disabled while the instrument is busy or running.
        controlExpanderExistingAlignment.Enabled = Instrument != null && !Instrument.IsBusy && !Instrument.IsRunning;
      }

      base.OnRunStateChanged();
    }

    /// <summary>
    /// Called when the expander is opened
    /// </summary>
    /// <param name="sender">Sender of the notification</param>
    /// <param name="e">Event arguments</param>
    private void ExpanderExistingAlignmentExpandedStateChanged(object sender, EventArgs e)
    {
      if (controlExpanderExistingAlignment != null && !controlExpanderExistingAlignment.IsDisposed)
      {
        // Only opening refreshes the local values panel; collapsing does nothing.
        if (controlExpanderExistingAlignment.ExpandedState)
        {
          if (PanelHelper != null)
          {
            PanelHelper.UpdateForm(MasterForm as Panel);
          }

          OnExpanderOpened();
        }
      }
    }

    /// <summary>
    /// Re-evaluates mapping requirement
    /// </summary>
    /// <param name="sender">Event sender</param>
    /// <param name="e">Event arguments</param>
    private void CheckMappingRequired(object sender, EventArgs e)
    {
      State = CalibrationState;
    }

    /// <summary>
    /// Visible changed event for Print Panel
    /// </summary>
    /// <param name="sender">Notification from Print Panel</param>
    /// <param name="e">Arguments for event</param>
    private void panelCalibrationStoreAlignment_VisibleChanged(object sender, EventArgs e) 
    {
            
      // The two VisibleChanged handlers together send page 0 only when neither calibration panel
      // is visible, so closing one group while the other is open does not blank the display.
      if (panelCalibrationStoreAlignment.Visible)
      {
        SetTouchscreenCalibrationPage(2);
      }
      else if(!panelCalibrationExistingAlignment.Visible)
      {
        SetTouchscreenCalibrationPage(0);
      }
    }

    /// <summary>
    /// Sends the calibration instruction page to show on the external display
    /// </summary>
    /// <param name="calInstructionType">The instruction page to be displayed</param>
    public void SetTouchscreenCalibrationPage(int calInstructionType)
    {
      int geomTypeCode = 0;

      RheologyGeometry instrGeometry = Instrument is IArInstrumentGeometry instrArInstrumentGeometry ? instrArInstrumentGeometry.SelectedGeometry : null;

      // Instruction pages are geometry-specific, so they are shown only when the panel geometry
      // matches the geometry selected on the instrument; otherwise page 0 is sent with code 0.
      if (Geometry != null && instrGeometry != null && Geometry.Type == instrGeometry.Type )
      {
        switch (Geometry.Type)
        {
        case GeometryType.DhrClampedBendingFixture:
          geomTypeCode = 0;
          break;
        case GeometryType.DhrCompactTensionFixture:
          geomTypeCode = 1;
          break;
        case GeometryType.DhrMixedClampBendingFixture:
          geomTypeCode = 2;
          break;
        case GeometryType.DhrThreePointBendingFixture:
          geomTypeCode = 3;
          break;
        case GeometryType.Forced_20mm:
          geomTypeCode = 4;
          break;
        case GeometryType.Forced_8mm:
          geomTypeCode = 5;
          break;
        case GeometryType.Forced_12mm:
          geomTypeCode = 6;
          break;
        // An unlisted geometry type sends no request at all, leaving the touchscreen on whatever
        // page it last showed.
        default:
          return;
        }
      }
      else
      {
        // The geometries are not relevant. So we should just show a blank page.
        calInstructionType = 0;
      }

      // Falls back to 5 when the scalar pool has no calibration time, so the display always
      // receives a CalTime value.
      int calTime = 5;
      if (CalibrationHandler != null && CalibrationHandler.ScalarPool.ContainsScalar(ARScalarIds.ARCalibrationTime))
      {
        calTime = ((SuperValue)CalibrationHandler.ScalarPool.GetScalar(ARScalarIds.ARCalibrationTime)).GetInt();
      }

      int tareGap = checkBoxTareGap.Checked ? 1 : 0;
      RequestCenter.RequestCenter.Manager.HandleRequest(new Request
      {
          Facility = "ExternalDisplay",
          Command = "CalInstructionChanged",
          InfoEx = new Dictionary<string, object>
          {
              { "CalInstruction", calInstructionType },
              { "GeometryTypeCode", geomTypeCode },
              { "CalTime", calTime },
              { "TareGap", tareGap },
          }
      });
    }

    /// <summary>
    /// Visible changed event for Main Panel
    /// </summary>
    /// <param name="sender">Notification from Main Panel</param>
    /// <param name="e">Arguments for event</param>
    private void panelCalibrationExistingAlignment_VisibleChanged(object sender, EventArgs e)
    {

      if (panelCalibrationExistingAlignment.Visible)
      {
        SetTouchscreenCalibrationPage(3);
      }
      else if (!panelCalibrationStoreAlignment.Visible)
      {
        SetTouchscreenCalibrationPage(0);
      }
    }

    /// <summary>
    /// Handle Cal commands from the External Display
    /// </summary>
    /// <param name="request">The generic communicator request object</param>
    /// <returns>Whether or not the request handling was successful</returns>
    /// <remarks>This is required by the IRequestHandler interface. This allows this class to be added to the request center, so that
    /// it can subscribe to and process requests from the Request Center for CalAction values</remarks>
    public bool HandleRequest(IRequest request)
    {
      // Only ExternalDisplay CalAction requests are claimed; returning false for anything else
      // lets other registered handlers process them.
      if (request.Facility == "ExternalDisplay" && request.Command == "CalAction")
      {
        // Get the provided property value from the request
        if (request.InfoEx["CalAction"] is string calAction)
        {
            // TareGap is read and unboxed before the action is known, so every CalAction request,
            // including Cancel and Close, must carry a bool TareGap entry or this cast throws.
            bool tareGap = (bool)request.InfoEx["TareGap"];
            switch (calAction)
            {
            case "Cancel":
              CancelCalibration();
              return true;
            case "Close":
              return true; // No action needed
            case "AxialMappingReadPos":
              // Setting the check box before CalibrateButtonClick matters because DoTareGap is
              // taken from checkBoxTareGap at that point, and only counts if the box is visible.
              checkBoxTareGap.Checked = tareGap;
              CalibrateButtonClick(true);
              return true;
            case "AxialMappingCal":
              CalibrateButtonClick(false);
              return true;
          }
        }
      }

      return false;
    }
  }
}

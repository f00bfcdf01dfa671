/*
 * Runs the DMA inertia phase calibration as a state machine over InstrCalBase. CalStart runs the
 * "InertiaPhase" script and shows a tick-based progress bar. A pause or error while calibrating
 * moves to CalDone, which builds a DMAInertiaPhaseCalc from the instrument and shows its residual.
 * CalCommit writes the fit constants, commits through calFileWorker1 and saves the file.
 * PushCalState forwards each resulting state to the base and can chain a follow-on state through
 * oldState, so one call may walk several states. inertiaPhaseCalc exists only after a CalDone
 * step.
 */
using System.ComponentModel;
using System.Drawing;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.DMACommand;
using CalroVex.AresLink.TartDBWrapper;
using static CalroVex.Utils.MainApp;



namespace CalroVex.CommonComponents.TartUI.DMACalibration.InstrCal {
  /// <summary>
  /// InertiaPhaseCal implements the DMA Inertia Phase Calibration
  /// </summary>
  public class InertiaPhaseCal : InstrCalBase {
    /// <summary>
    /// Progress counter, advanced once per UpdateUI call while calibrating and reset to 0 on
    /// CalStart.
    /// </summary>
    int iTimerTicks;
    DMAInertiaPhaseCalc inertiaPhaseCalc;
    /// <summary>
    /// Progress bar length; it grows by 5 whenever the counter reaches it.
    /// </summary>
    int TotalTicks = 640;
    /// <summary>
    /// Set on commit and consumed by the next UpdateUI, which then redraws the result or prompt
    /// text.
    /// </summary>
    bool updateCalStateFlag = false;

    private System.ComponentModel.IContainer components = null;
    private CalroVex.AresLink.TartDBWrapper.CalFileWorker calFileWorker1;

    public InertiaPhaseCal() {
      InitializeComponent();
    }

    public InertiaPhaseCal(IDMACalSection calSection)
      : base(calSection) {
      InitializeComponent();
      SetImage(DMACalResources.Dual_Cantilever_0);
      CalDoneSummary = DMACalResources.InertiaPhaseCal_Completed;
      HideCurrentSummaryRow = true;
    }

    /// <summary>
    /// Needs a completed CalDone step, since inertiaPhaseCalc is only created there.
    /// </summary>
    public bool DoRevert() {
      bool b = inertiaPhaseCalc.DoRevertToOld(calFileWorker1);
      return b;
    }

    public override void HandleCalSectionEvents(bool bHandle) {
      base.HandleCalSectionEvents(bHandle);

      // Unhooking section events also resets any running calibration.
      if (!bHandle)
        PushCalState(CalRunState.CalReset);
    }

    /// <summary>
    /// Refresh test prmpt and time
    /// </summary>
    public override void InitCalibrationText() {

      CalPrompt = DMACalResources.InertiaPhasePrompt;
      CalTimeLabelTwo = DMACalResources.InertiaPhaseCal_time;
      CalTimeLabel = DMACalResources.InertiaPhaseCal_time;
    }

    public override void SetCalibrationText() {
      // The chi-squared of the fit is shown as the residual, in engineering notation.
      string res = DoubleFormatter.Format(inertiaPhaseCalc.ChiSqr, DoubleFormatter.DoubleFormat.Engineering, 12, 6, false);
      setCalculated(DMACalResources.InertiaPhaseCal_ResidualString, res, "");

      // update complete summary
      CalDoneSummary = DMACalResources.InertiaPhaseCal_CalSummary;
      if (calSection.RunState == CalRunState.CalComplete)
        CalDoneSummary = DMACalResources.InertiaPhaseCal_CalCommitted;
    }

    protected override bool PushCalState(CalRunState runState) {
      bool bStateResult = false;
      CalRunState oldState = CalRunState.None;

      // Each case picks the state handed to the base in runState and may set oldState as a
      // follow-on. For example, a failed calculation in CalDone pushes CalError, then CalReset,
      // whose own follow-on pushes Idle.
      switch (runState) {
        case CalRunState.Idle:
          bStateResult = true;
          break;
        case CalRunState.CalStart:
          CompletedFlag = false;
          HandleInstrRunStateEvents(true);  // handle instrument run state
          bStateResult = doScript("InertiaPhase");
          iTimerTicks = 0;
          // Restores the length that UpdateUI may have grown during an earlier run.
          TotalTicks = 640;
          runState = bStateResult ? CalRunState.Calibrate : CalRunState.CalError;
          break;
        case CalRunState.CalDone:
          bool bResult = doInertiaPhaseCalc();
          SetCalibrationText();
          runState = bResult ? CalRunState.CalDone : CalRunState.CalError;
          if (!bResult)
            oldState = CalRunState.CalReset;
          bStateResult = true;
          break;
        case CalRunState.CalCommit:
          calFileWorker1.Init(calSection.DmaInstr.SuperTart, CalModeTypes.ktInertiaPhaseDma);
          bStateResult = doInertiaPhaseCommit();
          // The file is saved only once committed. The save result is ignored; only the commit
          // result decides whether the state becomes Idle or CalError.
          if (bStateResult)
            doFileSave();

          // Defers the result-text refresh to the next UpdateUI.
          updateCalStateFlag = true;

          calSection.ShowCurrentValueInHeader();

          // The base sees CalCommit here, then Idle or CalError after the switch.
          base.PushCalState(runState);
          runState = (bStateResult ? CalRunState.Idle : CalRunState.CalError);
          bStateResult = true;
          HandleInstrRunStateEvents(false);  // handle instrument run state
          CompletedFlag = true;
          break;
        case CalRunState.CalReset:
          stopTest();
          bStateResult = HandleInstrRunStateEvents(false);  // notify test stopped
          oldState = CalRunState.Idle;
          PokeDMAStatus(DMAStatus.NoDMAStatus);
          break;
      }

      TweakFlag = true;
      // The overridden HandleInstrRunStateEvents always returns true, so a CalReset always reaches
      // the base; a state with no case leaves bStateResult false, and nothing is pushed.
      if (bStateResult) {
        base.PushCalState(runState);
        if (oldState != CalRunState.None)
          PushCalState(oldState);
      }
      return bStateResult;
    }

    protected override void UpdateUI() {
      base.UpdateUI();

      CalRunState localstate = calSection.RunState;

      CanCancelButton = (localstate != CalRunState.Idle && localstate != CalRunState.None);

      if (calSection.RunState == CalRunState.Calibrate) {
        // The counter is passed before it is incremented; after the call with 639 it is 640, so
        // TotalTicks becomes 645 and the bar stays just short of full.
        UpdateTicks(iTimerTicks++, TotalTicks);
        if (iTimerTicks >= TotalTicks)
          TotalTicks += 5;
      }

      if (updateCalStateFlag)
        updateCalStateUI();
    }

    private void updateCalStateUI() {
      // Cleared first, so the refresh runs once per commit.
      updateCalStateFlag = false;

      if (calSection.RunState == CalRunState.CalWaiting
          || calSection.RunState == CalRunState.CalDone
          || calSection.RunState == CalRunState.CalComplete)
        SetCalibrationText();
      else
        InitCalibrationText();

      SetCalTab(calSection.RunState);
    }

    /// <summary>
    /// manage instrument run state machine.  Responds to
    /// the Wait for IGO state (for interrupt logic) and the Paused State (for automation)
    /// </summary>
    /// <param name="pushRunState"> RunState enum value for instrument run state</param>
    protected override void PushRunState(RunState pushRunState) {
      TweakFlag = true;
      base.PushRunState(pushRunState);

      // A pause or error during calibration ends data collection and starts the calculation
      // through CalDone.
      if ((pushRunState == RunState.Paused || pushRunState == RunState.Error)
          && calSection.RunState == CalRunState.Calibrate)
        App.BeginInvokeForUI(new PushCalStateDelagete(PushCalState), CalRunState.CalDone);
    }

    protected override bool HandleInstrRunStateEvents(bool bHandle) {
      // Display is suppressed exactly while run-state events are handled.
      SupressDisplay = bHandle;
      base.HandleInstrRunStateEvents(bHandle);
      if (!bHandle)
        PokeDMAStatus(DMAStatus.NoDMAStatus);
      // Always true, which lets the CalReset case in PushCalState proceed.
      return true;
    }

    protected bool stopTest() {
      return calSection.DmaInstr.StopTest(false);
    }

    protected override void HandleTouchscreenStop() {
      base.HandleTouchscreenStop();

      PokeDMAStatus(DMAStatus.NoDMAStatus);
      // Only Idle is pushed; the Idle case does no teardown itself.
      App.BeginInvokeForUI(new PushCalStateDelagete(PushCalState), CalRunState.Idle);
    }

    #region do the calcs
    private double RSqr { get { return inertiaPhaseCalc.RSqr; } }

    private double RSqrOld { get { return inertiaPhaseCalc.RSqrOld; } }

    bool doInertiaPhaseCalc() {
      // Builds a new calculator each time, so the results of an earlier run are dropped.
      inertiaPhaseCalc = new DMAInertiaPhaseCalc(calSection.DmaInstr);
      return (inertiaPhaseCalc.DoCalculate());
    }

    bool doInertiaPhaseCommit() {
      inertiaPhaseCalc.UpdateCalStamp();

      ISuperTartDB tart = calSection.DmaInstr.SuperTart;
      // The constants are written and dumped before DoCommit, whatever the commit then returns.
      DMACalibrationConsts.SetDouble(tart, FloatConst.kfDmaInertiaRSqr, inertiaPhaseCalc.RSqr);
      DMACalibrationConsts.SetDouble(tart, FloatConst.kfDmaInertiaChiSqr, inertiaPhaseCalc.ChiSqr);
      DMACalibrationConsts.SetDouble(tart, FloatConst.kfDmaInertiaDevMax, inertiaPhaseCalc.DevMax);
      DMACalibrationConsts.DumpDoubles(tart);

      return inertiaPhaseCalc.DoCommit(calFileWorker1);
    }

    bool doFileSave() {
      inertiaPhaseCalc.SaveInertiaPhaseFile();
      // Always returns true.
      return (true);
    }
    #endregion

    #region Component Designer generated code

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.calFileWorker1 = new CalroVex.AresLink.TartDBWrapper.CalFileWorker();
      this.SuspendLayout();
      // 
      // calFileWorker1
      // 
      this.calFileWorker1.CalState = CalroVex.AresLink.TartDBWrapper.CalStateTypes.CalStateNone;
      // 
      // InertiaPhaseCal
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "InertiaPhaseCal";
      this.ResumeLayout(false);
    }

    #endregion

  }
}

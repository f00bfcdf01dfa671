/*
 * Drives the DMA leveling calibration as a small state machine on top of InstrCalBase. Starting
 * runs the "DMALeveling" instrument script, subscribes to instrument run-state events and opens a
 * LevelingMatrix log, which is published as the instrument's last waveform matrix. Committing
 * stamps the leveling date on the instrument and then resets. A reset stops the log and the test,
 * unhooks events and returns to None. commitFlag carries across these steps so that a reset after
 * a commit does not mark the calibration as needed again.
 */
using System;
using System.ComponentModel;

using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection;
using CalroVex.CommonComponents.InstrumentAresG2;
using static CalroVex.Utils.MainApp;
using CalroVex.CommonComponents.InstrumentAresG2.DMACommand;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.TartUI.Properties;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.InstrCal {
  /// <summary>
  /// DMALevelingCal implements the DMA Leveling Calibration
  /// </summary>
  public class DMALevelingCal : InstrCalBase {
    /// <summary>
    /// Created afresh by startLog for each run and set back to null by stopLog; while it exists,
    /// its Matrix is the instrument's last waveform matrix.
    /// </summary>
    private LevelingMatrix levelingMatrix;

    private System.ComponentModel.IContainer components = null;
    /// <summary>
    /// Cleared on CalStart and set by acceptCalNotify; a reset that finds it false marks the
    /// calibration as CalNeeded.
    /// </summary>
    private bool commitFlag;

    public DMALevelingCal() {
      InitializeComponent();
    }

    public DMALevelingCal(IDMACalSection calSection)
      : base(calSection) {
      InitializeComponent();
    }

    /// <summary>
    /// Calibration state is changed
    /// </summary>
    public override void InitCalibrationText() {

      // Only None and Idle set the button text; Calibrate and CalDone change just the prompt, and
      // any other state shows its raw name as the prompt.
      switch (calSection.RunState) {
        case CalRunState.None:
        case CalRunState.Idle:
          CalPrompt = DMACalResources.Leveling_Prompt;
          CalibrationButtonText = DMACalResources.BtnStart;
          break;
        case CalRunState.Calibrate:
          CalPrompt = DMACalResources.Leveling_Calibration;
          break;
        case CalRunState.CalDone:
          CalPrompt = DMACalResources.Leveling_Caldone;
          break;
        default:
          CalPrompt = "calSection.RunState = " + calSection.RunState.ToString();
          break;
      }

      CalTimeLabel = string.Empty;
    }


    /// <summary>
    /// Calibration state is Pushed 
    /// </summary>
    /// <param name="runState"></param>
    protected override bool PushCalState(CalRunState runState) {
      bool bStateResult = false;
      CalRunState oldState = CalRunState.None;

      string sMsg = "DMALevelingCal.PushCalState: " + runState.ToString();
      calSection.DmaInstr.Notify(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info, TartInstrError.NoError, sMsg);

      // Only CalStart, CalCommit and CalReset are handled here; any other state, such as the
      // CalDone queued by PushRunState, falls through with bStateResult false, so only the
      // notification above takes effect.
      switch (runState) {
        case CalRunState.CalStart:
          PokeDMAStatus(DMAStatus.DmaCal);
          commitFlag = false;
          HandleInstrRunStateEvents(true);  // handle instrument run state
          SupressDisplay = true;

          bStateResult = doScript("DMALeveling");
          // A script that fails to start puts the section in CalError instead of Calibrate.
          calSection.RunState = (bStateResult ? CalRunState.Calibrate : CalRunState.CalError);
          startLog();
          break;
        case CalRunState.CalCommit:
          // Runs first so commitFlag is already true when the nested CalReset checks it.
          acceptCalNotify();
          base.PushCalState(runState);
          // The nested call does the UI refresh; at this level bStateResult stays false, so the
          // block after the switch is skipped.
          PushCalState(CalRunState.CalReset);  // restart again
          break;
        case CalRunState.CalReset:
          // A section already in CalDone is restarted with CalStart instead of being torn down.
          if (calSection.RunState == CalRunState.CalDone)
            PushCalState(CalRunState.CalStart);
          else {
            stopLog();
            calSection.DmaInstr.StopTest(false);
            // This return value decides whether the UI is refreshed after the switch.
            bStateResult = HandleInstrRunStateEvents(false); // handle instrument run state
            SupressDisplay = false;
            calSection.RunState = CalRunState.None;

            // Without a commit in this run, the calibration stays flagged as needed.
            if (!commitFlag) calSection.CalState = CalibrationRequiredState.CalNeeded;
            PokeDMAStatus(DMAStatus.NoDMAStatus);
            oldState = CalRunState.None;
            base.PushCalState(oldState);
          }
          break;
      }

      // Buttons and prompt are refreshed only after a successful start or teardown.
      if (bStateResult) {
        UpdateUI();
        InitCalibrationText();
      }

      return bStateResult;
    }

    /// <summary>
    /// Update text, progress bar
    /// </summary>
    protected override void UpdateUI() {
      var localstate = calSection.RunState;

      base.UpdateUI();

      CancelBtnText = DMACalResources.BtnAbort;

      // Start is disabled only while calibrating, Cancel is disabled only when Idle or None, and
      // Accept is enabled only while calibrating.
      CanStartButton = (localstate != CalRunState.Calibrate);
      CanCancelButton = (localstate != CalRunState.Idle && localstate != CalRunState.None);
      CanAcceptButton = (localstate == CalRunState.Calibrate);
    }

    /// <summary>
    /// Instrument run state changes
    /// </summary>
    /// <param name="pushRunState"> RunState enum value for instrument run state</param>
    protected override void PushRunState(RunState pushRunState) {
      base.PushRunState(pushRunState);

      // A pause or instrument error during calibration ends the run with a reset, handed to
      // App.BeginInvokeForUI rather than called directly.
      if (calSection.RunState == CalRunState.Calibrate)
        if (pushRunState == RunState.Paused || pushRunState == RunState.Error)
          App.BeginInvokeForUI(new PushCalStateDelagete(PushCalState), CalRunState.CalReset);

      // An error also queues CalDone, whether or not a calibration is running.
      if (pushRunState == RunState.Error)
        App.BeginInvokeForUI(new PushCalStateDelagete(PushCalState), CalRunState.CalDone);
    }

    /* Data Log */
    private void startLog() {
      // Stops any previous matrix before replacing it, so a repeated start does not leave the old
      // log running.
      if (levelingMatrix != null) levelingMatrix.StopLog();
      levelingMatrix = new LevelingMatrix(calSection.DmaInstr);
      levelingMatrix.StartLog();
      calSection.DmaInstr.SetLastWaveformMatrix(levelingMatrix.Matrix, AresG2PointDataDefs.PointGraphLevellingCalibration);
    }

    private void stopLog() {
      // Null and Guid.Empty below clear the published matrix along with the log.
      levelingMatrix.StopLog();
      levelingMatrix = null;

      calSection.DmaInstr.SetLastWaveformMatrix(null, Guid.Empty);
    }

    /* commit cal */
    private void acceptCalNotify() {
      commitFlag = true;
      var tart = calSection.DmaInstr.SuperTart;
      // DateTime.ToFileTime gives a Windows file time (100-nanosecond intervals since 1601 UTC),
      // stored here as an unsigned 64-bit value.
      tart.SetObject(TocDef.tdCalLevelDate, ((ulong)DateTime.Now.ToFileTime()));
      tart.PushObjectToServer(TocDef.tdCalLevelDate);
      // Waits for the transfer before reporting completion and refreshing the header.
      tart.WaitTx(TocDef.tdCalLevelDate);
      calSection.DmaInstr.Notify(Common.PublicInterfaces.Utils.Enums.NotificationLevel.OpComplete, TartInstrError.Aff_Complete, Properties.Resources.CalibrationCompleted);

      calSection.ShowCurrentValueInHeader();
    }


    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      //
      // DMALevelingCal
      //
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

    }
    #endregion
  }
}

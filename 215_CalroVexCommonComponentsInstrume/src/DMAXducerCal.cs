/*
 * Drives a normal-force transducer calibration as a state machine whose current state is kept in a
 * scalar bucket, so the GUI can see it. Caller commands enter through DoCmd, which starts motor
 * moves, acquisition-zero and transducer acquisition. Hardware state, motor position, force
 * samples and motor-current samples arrive as change events; OnMotPosChanged, onMeasuredForceChng,
 * onMotorCurrentChng and cmdTick react to them and move the state forward. Force and current
 * samples fill 20-wide circular windows, and their average and spread decide when the zero and
 * loaded readings are stable. From those averages and the operator-entered applied force a new
 * scale factor is computed and, on commit, pushed to the server with a temperature reference and a
 * timestamp. InitCal must run first because it subscribes the handlers, and EndCal removes them.
 */
using System;
using System.Windows.Forms;

using CalroVex.AresLink;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

using CalroVex.PublicInterfaces.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.ISLCode;
using System.Diagnostics;
using OpId = CalroVex.ISLCode.BaseOp.OpId;


namespace CalroVex.CommonComponents.InstrumentAresG2
{
  //-------------------------------------------------------
  //-------------------------------------------------------
  public sealed class DMAXducerCal : AresCalWrapper
  {
    /// <summary>
    /// Transducer control of the instrument, cast to the concrete G2 type; its scalars supply the
    /// normalized force value whose changes feed the force window, and it issues the
    /// acquisition-zero commands.
    /// </summary>
    readonly AresG2TransducerControl aresXducer;

    //-------------------------------------------------------
    //-------------------------------------------------------
    public DMAXducerCal(IInstrument instr)
      : base(instr, AresG2ScalarPoolIds.AresXducerCal) 
    {
      // The instrument is cast with as, so an instrument of another type leaves ares null and the
      // next line throws. Scalars are registered before the instrument's calibration bucket is
      // read.
      this.ares = base.Instr as AresG2Instrument;
      this.aresXducer = (AresG2TransducerControl)this.ares.TransducerControl;
      this.tart = this.ares.SuperTart;
      initScalars();
      // The starting factor comes from the instrument's calibration scalars rather than this
      // wrapper's own bucket; InitCal later reloads it from this wrapper's Scalars.
      ScalarBucket mediator = ares.CalScalars.Bucket;

      // assume the cal was done an correct
      CurrForceFactor = TartScalar.GetScalar(TdNormScale, mediator).GetDouble();

      // Both motor-current readings start as NaN, so calcMagnetForceConst returns false until a
      // zero and a loaded current have been recorded. ScalarsDone is one of the states from which
      // IsValidCmd allows CmdAbsPos.
      MotorCurrWt = Double.NaN;
      MotorCurrZero = Double.NaN;
      CalState = DMAXducerCalState.ScalarsDone;
    }

    /// <summary>
    /// Number of samples in each moving window used for the force and motor-current statistics.
    /// </summary>
    const int measWidth = 20;
    /// <summary>
    /// Counts force samples since the last reset in DoCmd; its value modulo measWidth picks the
    /// slot to overwrite, and TickCnt exposes it.
    /// </summary>
    int iTick;
    int iTickCurrent = 0;
    /// <summary>
    /// Set once calcNewNormCal has run; IsValidCmd allows CalCommited only while it is true, and
    /// the Init and RunZeroForce commands clear it.
    /// </summary>
    bool bForceSet;
    /// <summary>
    /// Keeps cmdTick from issuing the return move more than once per commit; CommitCal clears it
    /// just before entering CalCommited.
    /// </summary>
    bool bCommitPosIssued;

    readonly AresG2Instrument ares;

    /// <summary>
    /// Circular buffers holding the last measWidth force samples and motor-current samples.
    /// </summary>
    readonly double[] forceSet = new double[measWidth];
    readonly double[] currentSet = new double[measWidth];

    const double motorTargetPosition = 12.5;  // mm for DMA calibration
    const double dmaNominalForceConst = 2047.7; // in kg, force DMA constant with 300 gram weight
    const double slopFactor = 1.1;  // +- percent slop factor to correction
    /// <summary>
    /// calcNewNormCal accepts a new factor only when it lies strictly between minNormal and
    /// maxNormal.
    /// </summary>
    const double maxNormal = 4500.0;  // max sanity force normal correction
    const double minNormal = 1500.0;  // min sanity force normal correction
    const double mmToMicrons = 1000.0;
    const double gmToKg = 0.001;  // grams to kilograms

    /// <summary>
    /// Accepts the current factor when it lies within a factor of 1.1 of the nominal constant,
    /// bounds included. With 2047.7 the range is about 1861.5 to 2252.47, so 2000 passes and 2300
    /// fails.
    /// </summary>
    public bool SanityCheck()
    {
      Boolean bGood = true;

      if (CurrForceFactor > 1.1 * dmaNominalForceConst)
        bGood = false;
      else if (CurrForceFactor < dmaNominalForceConst / 1.1)
        bGood = false;

      return bGood;
    }
    //-------------------------------------------------------
    //-------------------------------------------------------
    TocDef TdNormScale { get { return TocDef.CCalFullScale_TqZero_4FullScale; } }
    TocDef TdNormForce { get { return TocDef.CObs_FORC_XDCR_6RSA_NORM; } }
    /// <summary>
    /// Ratio of applied force to measured net force from the last calcNewNormCal; a value of 1.0
    /// means the current factor already matches.
    /// </summary>
    public double CorrectionFactor { get; set; }
    /// <summary>
    /// True when the correction lies outside 0.9 to 1.1, for example 1.15 or 0.85; values exactly
    /// at either bound do not warn.
    /// </summary>
    public Boolean CommitWarningFlag { get { return CorrectionFactor > slopFactor || CorrectionFactor < 0.9; } }

    //-------------------------------------------------------
    //-------------------------------------------------------
    protected override void initScalars()
    {
      // Registers each named scalar with its storage type, then gives each one a starting value;
      // the base registration runs first.
      base.initScalars();
      AppendScalar("CalStateDMA", CalStateDMAG, ValueStorageType.Enum);
      AppendScalar("CalStateCmdDMA", CalStateCmdDMAG, ValueStorageType.Enum);
      AppendScalar("CurrNormFactorDMA", CurrForceFactorDMAG, ValueStorageType.Float);
      AppendScalar("ForceAppliedDMA", ForceAppliedDMAG, ValueStorageType.Float);
      AppendScalar("ForceMeasuredDMA", ForceMeasuredDMAG, ValueStorageType.Float);
      AppendScalar("ForceZerodDMA", ForceZerodDMAG, ValueStorageType.Float);
      AppendScalar("ForceAvgDMA", ForceAvgDMAG, ValueStorageType.Float);
      AppendScalar("ForceRSDDMA", ForceRSDDMAG, ValueStorageType.Float);
      AppendScalar("RSDGoalDMA", RSDGoalDMAG, ValueStorageType.Float);
      AppendScalar("MeasureTimeDMA", MeasureTimeDMAG, ValueStorageType.Float);
      AppendScalar("NewForceFactorDMA", NewForceFactorDMAG, ValueStorageType.Float);


      // ForceApplied starts at 1000 and RSDGoal at 0.5, and these two are the only scalars marked
      // editable below.
      AddBucket(CalStateDMAG, 0);
      AddBucket(CalStateCmdDMAG, 0);
      AddBucket(CurrForceFactorDMAG, 0.0);
      AddBucket(ForceAppliedDMAG, mmToMicrons);  // Force Applied in force direction
      AddBucket(ForceMeasuredDMAG, 0.0);
      AddBucket(ForceZerodDMAG, 0.0);
      AddBucket(ForceAvgDMAG, 0.0);
      AddBucket(ForceRSDDMAG, 0.0);
      AddBucket(RSDGoalDMAG, 0.5);
      AddBucket(MeasureTimeDMAG, 0.0);
      AddBucket(NewForceFactorDMAG, 0.0);
      base.Bucket.SetAllScalarsVisible(true);
      base.Bucket[ForceAppliedDMAG].Editable = true;
      base.Bucket[RSDGoalDMAG].Editable = true;

    }

    //-------------------------------------------------------
    //-------------------------------------------------------
    protected override void killScalars()
    {
      base.killScalars();
    }

    //-------------------------------------------------------
    //-------------------------------------------------------
    public override void CommitCal()
    {
      // Acquisition is stopped before the clear and save commands are sent. The state becomes
      // CalCommited only if both operations are acknowledged, otherwise CalAbort. Either way the
      // return-move guard is cleared, so after a successful commit cmdTick can move the motor
      // once.
      var bSuccess = false;
      stopAcqTrans();  // stop the calibration mode

      Tart.SetCmdOpRemote(OpId.OP_XDCR_CLEAR);
      if (Tart.WaitTx(TocDef.GCOp_OP_1))
      {
        Tart.SetCmdOpRemote(OpId.OP_SEND_TOMCO_CALIBRATION);  // save the scalars
        if (Tart.WaitTx(TocDef.GCOp_OP_1))      
            bSuccess = true;
      }
      
      bCommitPosIssued = false;
      CalState = bSuccess ? DMAXducerCalState.CalCommited : DMAXducerCalState.CalAbort;
    }

    //-------------------------------------------------------
    //-------------------------------------------------------
    void onMeasuredForceChng(object sender, SuperValueChangedEventArgs e)
    {
      // Each change of the normalized force scalar adds one sample, scaled by a fixed constant;
      // ForceAvg derived from these samples is later compared with ForceApplied.
      var fCurr = aresXducer.CurrentRSANorm*101.9716213;

      forceSet[iTick % measWidth] = fCurr;
      ++iTick;

      // Statistics start only after more than measWidth samples have arrived. After 20 samples
      // iTick is 20 and nothing is computed; the 21st sample overwrites slot 0, so the window then
      // holds samples 2 to 21.
      if (iTick > measWidth)
      {
        var fDiffSum = 0.0;
        var fDiff2Sum = 0.0;
        for (var i = 0; i < measWidth; ++i)
        {
          var fValue = forceSet[i];
          fDiffSum  += fValue;
          fDiff2Sum += fValue * fValue;
        }
        ForceAvg = fDiffSum / measWidth;
        // Population standard deviation from the sums, not divided by the average. A window of
        // twenty 500.0 values gives ForceAvg 500 and ForceRSD 0, below the default goal of 0.5. If
        // rounding makes the bracket slightly negative, Math.Sqrt returns NaN and the RSD
        // comparisons in cmdTick fail.
        ForceRSD = Math.Sqrt((fDiff2Sum - measWidth * ForceAvg * ForceAvg) / measWidth);
        // Every sample after the window fills drives the state machine, so the RunZeroForce and
        // RunMeasForce checks are re-evaluated at the force sample rate.
        cmdTick();
      }

      // Published on every sample, including the first measWidth, so the GUI shows the live
      // reading before any statistics exist.
      ForceMeasured = fCurr;  // attach force to GUI
    }

    //-------------------------------------------------------
    //-------------------------------------------------------
    void onMotorCurrentChng(ITartWrap tw, TocDef tdChng)
    {
      // Reads the applied motor current percentage registered in InitCal and feeds it into its own
      // window with a separate counter, using the same 21-sample start rule as the force window.
      var mec_applied_current_pct = Tart.TartDic[TocDef.CEs_MECH_APPLIED_CURRENT_PCT].GetDouble();
      var motorCurr = mec_applied_current_pct;
      currentSet[iTickCurrent % measWidth] = motorCurr;
      ++iTickCurrent;

      if (iTickCurrent > measWidth)
      {
        var iSum = 0.0;
        var iSum2 = 0.0;
        for (var i = 0; i < measWidth; ++i)
        {
          var fValue = currentSet[i];
          iSum += fValue;
          iSum2 += fValue * fValue;
        }
        MotorCurrAvg = iSum / measWidth;
        // Unlike ForceRSD, this spread is divided by the average, so an average of 0 makes it
        // infinite or NaN. This handler does not call cmdTick; cmdTick reads MotorCurrAvg when the
        // force becomes stable.
        MotorCurrRsd = Math.Sqrt((iSum2 - measWidth * MotorCurrAvg * MotorCurrAvg) / measWidth)/MotorCurrAvg;
      }

    }

    //-------------------------------------------------------
    //-------------------------------------------------------
    public override void InitCal()
    {
      // Marks the instrument busy and subscribes every handler before any command is sent, so
      // state changes caused by the commands below reach cmdTick and OnMotPosChanged.
      base.Instr.IsBusy = true;
      var sVal = (SuperValue)aresXducer.Scalars[TartScalar.toGuid(TocDef.CObs_FORC_XDCR_6RSA_NORM)];
      sVal.SuperValueChanged += onMeasuredForceChng;

      // we need the transducer running
      Tart.TartDic[TocDef.CALIB_XDCR_STATE].OnValueChanged += onAcqMotOpChng;
      Tart.TartDic[TocDef.CEs_MECH_STATE_STATUS].OnValueChanged += onAcqMotOpChng;
      Tart.TartDic[TocDef.CEs_MECH_POSITION_MM].OnValueChanged += OnMotPosChanged;

      // set up the conversion ratio and remember it for conversion back from Calibration Option
      CurrForceFactor = Scalars[TartScalar.toGuid(TdNormScale)].GetDouble();

      // The current percentage is added to the dictionary before its handler is attached.
      Tart.TartDic.Add(TocDef.CEs_MECH_APPLIED_CURRENT_PCT, false);
      Tart.TartDic[TocDef.CEs_MECH_APPLIED_CURRENT_PCT].OnValueChanged += onMotorCurrentChng;

      //Push the normal force zero filter configuration
      Tart.SetObject(TocDef.CAL_CONSTANT_PARM_CNT, 25);
      Tart.PushObjectToServer(TocDef.CAL_CONSTANT_PARM_CNT);
      Tart.WaitTx(TocDef.CAL_CONSTANT_PARM_CNT);

      // get the tranducer blinking
      Tart.SetCmdOpRemote(OpId.OP_SHOW_TERMINAL);
      Tart.WaitTx(TocDef.GCOp_OP_1);

      // CAL_OP is pushed without a WaitTx, unlike the neighbouring writes; EndCal sets it back to
      // 0.
      tart.SetObject(TocDef.CAL_OP, 36);
      tart.PushObjectToServer(TocDef.CAL_OP);

      //Select the GUI Normal Force output range for the normal force calibration
      Tart.SetObject(TocDef.CCfi_NORMAL_FORCE_XDCR_CAL_OPTION, 1);
      Tart.PushObjectToServer(TocDef.CCfi_NORMAL_FORCE_XDCR_CAL_OPTION);
      Tart.WaitTx(TocDef.CCfi_NORMAL_FORCE_XDCR_CAL_OPTION);

      // kick xducer onto acquision
      Tart.SetCmdOpRemote(OpId.OP_XDCR_CLEAR);  // remove the SOFT_ZERO condition
      Tart.WaitTx(TocDef.GCOp_OP_1);
    }

    /// <summary>
    /// Acts only while the state is CmdAbsPos. Once the motor is within 0.01 mm of 12.5 mm and its
    /// state reads OP_OP_0, acquisition-zero starts: 12.495 gives 0.005 and proceeds if the motor
    /// is idle, while 12.52 keeps waiting. The return move after a commit never triggers this,
    /// because that state is CalCommited.
    /// </summary>
    void OnMotPosChanged(ITartWrap tw, TocDef tdChng)
    {
      if (CalState == DMAXducerCalState.CmdAbsPos)
      {
        var motPos = (Tart.TartDic[TocDef.CEs_MECH_POSITION_MM] as TartValue).GetDouble();
        Trace.WriteLine("MOT_POSIT: " + motPos.ToString());
        var dMove = Math.Abs(motPos - motorTargetPosition);
        if (dMove < 0.01 && MotorOp == OpId.OP_OP_0)
          DoCmd(DMAXducerCalState.RunAcqZero);
      }
    }

    /// <summary>
    /// Any change of the transducer calibration state or of the motor state re-evaluates the state
    /// machine.
    /// </summary>
    void onAcqMotOpChng(ITartWrap tw, TocDef tdChng)
    {
      cmdTick();
    }


    //-------------------------------------------------------
    //-------------------------------------------------------
    public override void ResetCal() // reset calibration results
    {
      // Clears only the displayed zero, measured and new-factor values; the state, the averages
      // and the motor-current values are left as they are.
      ForceZerod = 0.0;
      ForceMeasured = 0.0;
      NewForceFactor = 0.0;
    }

    //-------------------------------------------------------
    //-------------------------------------------------------
    public override void EndCal()
    {
      // Reverses InitCal: clears busy, detaches every handler InitCal attached, clears
      // acquisition-zero, then issues the transducer clear. cmdTick also calls it once an abort
      // has settled.
      base.Instr.IsBusy = false;

      var sVal = (SuperValue)aresXducer.Scalars[TartScalar.toGuid(TocDef.CObs_FORC_XDCR_6RSA_NORM)];
      sVal.SuperValueChanged -= onMeasuredForceChng;
      Tart.TartDic[TocDef.CEs_MECH_APPLIED_CURRENT_PCT].OnValueChanged -= onMotorCurrentChng;

      Tart.TartDic[TocDef.CALIB_XDCR_STATE].OnValueChanged -= onAcqMotOpChng;
      Tart.TartDic[TocDef.CEs_MECH_STATE_STATUS].OnValueChanged -= onAcqMotOpChng;
      Tart.TartDic[TocDef.CEs_MECH_POSITION_MM].OnValueChanged -= OnMotPosChanged;

      clearAcqZero();

      tart.SetObject(TocDef.CAL_OP, 0);  // exit TOMCO monitor normal forces
      tart.PushObjectToServer(TocDef.CAL_OP);

      // stop transducer acquisition
      Tart.SetCmdOpRemote(OpId.OP_XDCR_CLEAR);  // remove the SOFT_ZERO condition
      Tart.WaitTx(TocDef.GCOp_OP_1);
  
    }
    // -------------------------------------------------------
    // --------------
    public Boolean calcNewNormCal()
    {
      // Ratio of the entered applied force to the net measured force, the loaded average minus the
      // zero taken as an absolute value. Example: applied 300, ForceAvg 450 and ForceZerod 150
      // give 300/300 = 1.0, so a current factor of 2047.7 stays 2047.7 and the result is true. A
      // ratio of 2.5 gives about 5119 and returns false.
      var fRatio = ForceApplied/Math.Abs(ForceAvg-ForceZerod); 
      CorrectionFactor = fRatio;
      NewForceFactor = CurrForceFactor*fRatio;
      // bForceSet becomes true whether or not the range check below passes.
      bForceSet = true;
      // Equal ForceAvg and ForceZerod make the ratio infinite, or NaN when ForceApplied is also 0;
      // both fail this range test and return false.
      return NewForceFactor>minNormal && NewForceFactor<maxNormal;
    }
    // -------------------------------------------------------
    // --------------
    public Boolean calcMagnetForceConst()
    {
      if (Double.IsNaN(MotorCurrWt) || Double.IsNaN(MotorCurrZero))
        return false;
      
      // Applied force per unit of motor-current change between the loaded and zero readings; for
      // example 300 over (40 - 10) gives 10.
      MotorCurrConst = ForceApplied / (MotorCurrWt - MotorCurrZero);
      return true;
    }
    // -------------------------------------------------------
    // --------------
    public void commitNormCal()
    {
      commitCalDMA(true);
    }

    public void resetTransducerScaling()
    {
      // Restores the nominal constant and commits it through the normal path, timestamp included.
      NewForceFactor = dmaNominalForceConst;
      commitNormCal();
    }

    // -------------------------------------------------------
    // --------------
    public int TickCnt { get { return iTick; } }

    // -------------------------------------------------------
    public Boolean IsValidCmd(DMAXducerCalState cs)
    {
      // Tells callers whether a command is allowed in the current state. CmdAbsPos is allowed from
      // ScalarsDone or ForceCalDone, RunZeroForce from Init, RunMeasForce from ZeroForce and
      // ApplyForceCal from ForceCalDone. CalAbort is allowed while zeroing, while measuring or
      // after a bad value, and CalCommited once a factor has been computed. Every other command,
      // including ones not listed, returns false.
      switch (cs)
      {
        case DMAXducerCalState.Init:
          return false;
        case DMAXducerCalState.RunAcqZero:
          return false;
        case DMAXducerCalState.AcqZero:
          return false;
        case DMAXducerCalState.RunAcqTrans:
          return false;
        case DMAXducerCalState.CmdAbsPos:
          return isState(new DMAXducerCalState[]{DMAXducerCalState.ScalarsDone,DMAXducerCalState.ForceCalDone});
        case DMAXducerCalState.RunZeroForce:
          return isState(new DMAXducerCalState[]{DMAXducerCalState.Init});
        case DMAXducerCalState.ZeroForce:
          return false;
        case DMAXducerCalState.RunMeasForce:
          return isState(new DMAXducerCalState[]{DMAXducerCalState.ZeroForce});
        case DMAXducerCalState.ForceCalDone:
          return false;
        case DMAXducerCalState.CalCommited:
          return bForceSet;
        case DMAXducerCalState.ApplyForceCal:
          return isState(new DMAXducerCalState[]{DMAXducerCalState.ForceCalDone});
        case DMAXducerCalState.CalAbort:
          return isState(new DMAXducerCalState[]{DMAXducerCalState.RunMeasForce,DMAXducerCalState.RunZeroForce,DMAXducerCalState.CalBadValue});
      }
      return false;
    }

    // -------------------------------------------------------
    private Boolean isState(DMAXducerCalState[] states)
    {
      // True when CalState equals any entry; an empty array gives false.
      foreach (var s in states)
        if (s == CalState)
          return true;
      return false;
    }

    private void Notify(String msg)
    {
      // Posts an information-level notification under the transducer normal-calibration error
      // code.
      ares.Notify(NotificationLevel.Information, TartInstrError.XducerNormCal, msg);
    }
    
    //--------------------------------------------------------
    public Boolean IsAcqOn { get { return XducerOp == OpId.OP_XD_CALI_NORMAL; } }

    //--------------------------------------------------------
    private void startAcqTrans()
    {
      // Starts normal calibration acquisition with a fixed argument list built from
      // CalibrationData constants, waits for acknowledgement, then issues the motor go command,
      // and sets the state to Init. When cmdTick calls this, it overwrites Init with RunAcqTrans
      // right afterwards.
      Tart.TraceCmd = true;

      // changed to 50Hz
      UVar [] wargs = new UVar[]{new UVar((uint)0),new UVar((uint)CalibrationData.FREQ_50HZ_CODE),
        new UVar((uint)0),new UVar((uint)CalibrationData.MEASURE_TIME_DIV_10000_DEFAULT),
        new UVar((uint)CalibrationData.FIXED_TIME_DIV_10000_DEFAULT),
        new UVar(0),  //setup_response_count0,setup_response_count1);
        new UVar(0)};  //setup_response_sample0,setup_response_sample1);
      Tart.SetCmdOpRemote(OpId.OP_XD_CALI_NORMAL, wargs);
      Tart.WaitTx(TocDef.GCOp_OP_1);

      Tart.SetCmdOpRemote(OpId.OP_MOTOR_TRANS_GO);
      Tart.WaitTx(TocDef.GCOp_OP_1);

      CalState = DMAXducerCalState.Init;
    }

    //-------------------------------------------------------
    private void startCmdAbsPos(DMAXducerCalState endState)
    {
      // Commands the motor to the 12.5 mm target, passed as a float with the relative-position
      // mode argument, then issues go. endState lets one routine serve both CmdAbsPos during setup
      // and CalCommited after a commit.
      Tart.TraceCmd = true;
      const float sCalAbsPos = (float)motorTargetPosition;

      UVar[] wargs = new UVar[] { new UVar((uint)0),
        new UVar((uint)ArgDef.WM_MODE_REL_POSITION_MM),
        new UVar(sCalAbsPos)};
      Tart.SetCmdOpRemote(OpId.OP_MOT_NRML_POSIT_MIN, wargs);
      Tart.WaitTx(TocDef.GCOp_OP_1);

      Tart.SetCmdOpRemote(OpId.OP_MOTOR_TRANS_GO);
      Tart.WaitTx(TocDef.GCOp_OP_1);

      CalState = endState;
    }

    //-------------------------------------------------------
    // go for an acq zero cal
    private void startAcqZero()
    {
      // Raises the motor bandwidth first, then asks the transducer for a motor-torque acquisition
      // zero; cmdTick then waits for XducerOp to enter the acquisition-zero state and later return
      // to OP_OP_0.
      doMotorBandwidthHigh();  // we need higher torsional bandwidth for static

      // kick it into ACQ mode
      aresXducer.DoAcqZero(0, ArgDef.ACQZERO_MOTOR_TORQUE);
      Tart.WaitTx(TocDef.GCOp_OP_1);
    }

    private void clearAcqZero()
    {
      // Cancels acquisition-zero using the clear argument; EndCal calls this during cleanup.
      aresXducer.DoAcqZero(0, ArgDef.ACQZERO_CLEAR);
      Tart.WaitTx(TocDef.GCOp_OP_1);
    }


    //-------------------------------------------------------
    private void stopAcqTrans()
    {
      // Stops calibration acquisition and puts the motor into the mid-position wait state, waiting
      // on each step; CommitCal and the AbortFlag command both use it.
      Tart.SetCmdOpRemote(OpId.OP_XD_CALI_STOP, new UVar((uint)0));
      Tart.WaitTx(TocDef.GCOp_OP_1);

      Tart.SetCmdOpRemote(OpId.OP_MOTOR_TRANS_DONE, new UVar((uint)MotorStates.MID_POS_WAIT_STATE));
      Tart.WaitTx(TocDef.GCOp_OP_1);
    }

    //-------------------------------------------------------
    private Boolean doMotorBandwidthHigh()
    {
      // Sends the static-torque maximum-bandwidth mode with a 1000 timeout argument through
      // SetCmdOp rather than SetCmdOpRemote, and returns whether the acknowledgement arrived.
      var sBandwidth = ArgDef.MECH_OP_MODE_MO_STATIC_TORQ_MAX_BANDWIDTH;
      var sTimeout = 1000;
      var wargs = new UVar[] { new UVar(sBandwidth), new UVar(sTimeout) };
      tart.SetCmdOp(OpId.OP_MECH_OP_MODE, wargs);
      return Tart.WaitTx(TocDef.GCOp_OP_1);
    }


    //-------------------------------------------------------
    // all commands are given here
    public Boolean DoCmd(DMAXducerCalState cmd)
    {
      // Records the request in CalStateCmd and then acts on it. It does not consult IsValidCmd and
      // always returns true, so callers that need the state rules must check IsValidCmd first.
      // Commands without a case, such as CalAbort, only update CalStateCmd.
      Trace.WriteLine("DoCmd: " + cmd.ToString());
      CalStateCmd = cmd;
      switch (cmd)
      {
        case DMAXducerCalState.InitScalars:
          InitCal();
          break;
        case DMAXducerCalState.RunCmdAbsPos:
          // RunCmdAbsPos is stored before the move so it is visible during the blocking waits;
          // startCmdAbsPos then leaves the state at CmdAbsPos, where OnMotPosChanged waits for the
          // motor to arrive.
          CalState = DMAXducerCalState.RunCmdAbsPos;
          startCmdAbsPos(DMAXducerCalState.CmdAbsPos);
          break;
        case DMAXducerCalState.RunAcqZero:
          CalState = cmd;
          startAcqZero(); // zero position
          break;
        case DMAXducerCalState.RunAcqTrans:
          startAcqTrans();
          break;
        case DMAXducerCalState.Init:
          CalState = cmd;
          bForceSet = false;
          break;
        case DMAXducerCalState.RunZeroForce:
          // Resetting both counters restarts both windows, so cmdTick calls driven by force
          // samples resume only after 21 fresh samples.
          bForceSet = false;
          iTick = 0;
          iTickCurrent = 0;
          CalState = cmd;
          break;
        case DMAXducerCalState.RunMeasForce:
          // Measuring without a recorded zero puts the state into CalError instead of starting.
          if (CalState != DMAXducerCalState.ZeroForce)
            CalState = DMAXducerCalState.CalError;
          else
          {
            iTick = 0;
            iTickCurrent = 0;
            CalState = cmd;
          }
          break;
        // ApplyForceCal and ResetDBValue both commit through commitCalDMA, which decides the
        // resulting state.
        case DMAXducerCalState.ApplyForceCal:
          // submit the calibration data
          commitNormCal();
          break;
        case DMAXducerCalState.BadDBValue:
          CalState = cmd;
          break;
        case DMAXducerCalState.ResetDBValue:
          resetTransducerScaling();
          break;
        case DMAXducerCalState.AbortFlag:
          // The abort is recorded first; cmdTick finishes with EndCal once the transducer reports
          // OP_OP_0.
          CalState = cmd;
          stopAcqTrans();
          break;
      }
      Trace.WriteLine("DoCmd exit in CalState: " + CalState.ToString());
      return true;
    }

    //-------------------------------------------------------
    private void setMotorTempRef()
    {
      // Reads the motor temperature, reports it with five decimals, and writes it as the
      // magnet-temperature reference; commitCalDMA pushes the same object again along with the
      // scale values.
      var motTemp = Tart.TartDic.GetTV(TocDef.CEi_MECH_MOTOR_TEMP_CENTIDEG).GetDouble();
      Notify(String.Format("MagTemp correction reference temperature: {0} C", motTemp.ToString("F05")));
      Tart.SetObject(TocDef.CCalFullScale_TqFS2_MagTemp_RefTemp, (float)motTemp);
      Tart.PushObjectToServer(TocDef.CCalFullScale_TqFS2_MagTemp_RefTemp);
      Tart.WaitTx(TocDef.CCalFullScale_TqFS2_MagTemp_RefTemp);
    }

    //-------------------------------------------------------
    private void updateNormCalStamp()
    {
      // Stores the local time as a Windows file time, a 64-bit count of 100-nanosecond intervals,
      // in the normal-force last-calibration object.
      var nFileTime = DateTime.Now.ToFileTime();
      Tart.SetObject(TocDef.CAL_NORMAL_LAST_CAL_DATE_TIME, (UInt64)nFileTime);
      Tart.PushObjectToServer(TocDef.CAL_NORMAL_LAST_CAL_DATE_TIME);
      Tart.WaitTx(TocDef.CAL_NORMAL_LAST_CAL_DATE_TIME);
    }

    //-------------------------------------------------------
    private void updateTqCalStamp()
    {
      // Same as the normal stamp, but written to the torque last-calibration object.
      var nFileTime = DateTime.Now.ToFileTime();
      Tart.SetObject(TocDef.CAL_TORQUE_LAST_CAL_DATE_TIME, (UInt64)nFileTime);
      Tart.PushObjectToServer(TocDef.CAL_TORQUE_LAST_CAL_DATE_TIME);
      Tart.WaitTx(TocDef.CAL_TORQUE_LAST_CAL_DATE_TIME);
    }

    //-------------------------------------------------------
    //-------------------------------------------------------
    public void commitCalDMA(Boolean bSetCompliance) // commit a DMA cal
    {
      // Sets the temperature reference first, then writes the new factor into two full-scale
      // objects and one tenth of it into the axial spring constant; a factor of 2047.7 writes
      // 204.77 there.
      setMotorTempRef();

      var fVal = NewForceFactor;

      Tart.SetObject(TocDef.CCalFullScale_TqZero_4FullScale, (float)fVal);

      Tart.SetObject(TocDef.CCalFullScale_prAxialForceZero_4FS, (float)fVal);

      Tart.SetObject(TocDef.CCalFullScale_CrAxialSpringConst_prAxialSpringConst, (float)(fVal/10.0));

      // All four objects are pushed before any wait; only the acknowledgement of the first one,
      // checked below, decides between committing and CalTimeOut.
      Tart.PushObjectToServer(TocDef.CCalFullScale_TqZero_4FullScale);
      Tart.PushObjectToServer(TocDef.CCalFullScale_prAxialForceZero_4FS);
      Tart.PushObjectToServer(TocDef.CCalFullScale_CrAxialSpringConst_prAxialSpringConst);
      Tart.PushObjectToServer(TocDef.CCalFullScale_TqFS2_MagTemp_RefTemp);

      // write result back out
      if (tart.WaitTx(TocDef.CCalFullScale_TqZero_4FullScale))
      {
        Notify(String.Format("Force Scaling: {0}", fVal.ToString("F05")));
        // CommitCal sets CalCommited or CalAbort. The timestamp and CurrForceFactor are updated
        // after it in either case, so the new factor becomes the base for the next correction.
        CommitCal();

        updateNormCalStamp();
        CurrForceFactor = NewForceFactor;
      }
      else
        CalState = DMAXducerCalState.CalTimeOut;
    }

    //-------------------------------------------------------
    //-------------------------------------------------------
    public Boolean cmdTick()
    {
      // Advances the state machine by one step from the current state and the latest transducer
      // and motor states; states with no case are left unchanged. Hardware state events call it,
      // as does every force sample after the window fills, and it always returns false.
      Trace.Write("cmdTick: " + CalState.ToString());
      Trace.WriteLine(" Mot: " + MotorOp.ToString() + " XducerOp: " + XducerOp.ToString());
      switch (CalState)
      {
        // Setup path: RunAcqZero waits for the transducer to enter acquisition-zero, and AcqZero
        // waits for it to finish. Acquisition then starts, and RunAcqTrans waits for it to run
        // before settling in Init.
        case DMAXducerCalState.RunAcqZero:
          if (XducerOp == OpId.OP_XD_CALI_ACQZERO_NORMAL) // we are ready for zero position
          {
            CalState = DMAXducerCalState.AcqZero;
          }
          break;
        case DMAXducerCalState.AcqZero:
          if (XducerOp == OpId.OP_OP_0)
          {
            startAcqTrans();
            CalState = DMAXducerCalState.RunAcqTrans;
          }
          break;
        case DMAXducerCalState.RunAcqTrans:
          if (XducerOp == OpId.OP_XD_CALI_NORMAL) // the transducer is ready for acq
          {
            // start measuring
            CalState = DMAXducerCalState.Init;
          }
          break;
        case DMAXducerCalState.Init:  // wait for input
          break;
        case DMAXducerCalState.RunZeroForce:  // wait for input
          Trace.WriteLine("ForceRSD: " + ForceRSD.ToString() + " RSDGoal: " + RSDGoal.ToString());
          // The zero force and the zero motor current are both taken at the same stable moment.
          if (ForceRSD < RSDGoal) // if stable, record force zero
          {
            CalState = DMAXducerCalState.ZeroForce;
            ForceZerod = ForceAvg;
            MotorCurrZero = MotorCurrAvg;
          }
          break;
        case DMAXducerCalState.RunMeasForce:  // wait for input
          // The loaded current is stored before the calculations because calcMagnetForceConst
          // needs it. Through short-circuit evaluation, calcMagnetForceConst runs only when
          // calcNewNormCal returns true.
          if (ForceRSD < RSDGoal) // if stable, record measured force
          {
            MotorCurrWt = MotorCurrAvg;
            if (calcNewNormCal()&&calcMagnetForceConst())
            {
              CalState = DMAXducerCalState.ForceCalDone;
              
            }
            else
              CalState = DMAXducerCalState.CalBadValue;
          }
          break;
        case DMAXducerCalState.CalCommited:  // wait for input
          // After a commit, once the transducer is idle, the motor is sent back to the target
          // once, and the state stays CalCommited.
          if (XducerOp == OpId.OP_OP_0 && !bCommitPosIssued) // we are ready for absolute command
          {
            bCommitPosIssued = true;
            startCmdAbsPos(DMAXducerCalState.CalCommited);
          }
          break;
        case DMAXducerCalState.AbortFlag:  // wait for input
          // After an abort, the transducer reaching OP_OP_0 ends the session and detaches the
          // handlers.
          if (XducerOp == OpId.OP_OP_0) // we are ready for absolute command
          {
            CalState = DMAXducerCalState.DoneFlag;
            EndCal();
          }
          break;
      }
      return false;
    }
    public DMAXducerCalState CalState
    {
      // Stored as an int in the bucket so the GUI sees it; reads cast it back to the enum.
      get { return (DMAXducerCalState)Bucket[CalStateDMAG].GetInt(); }
      set { Bucket[CalStateDMAG].SetNumericValue((int)value); }
    }


    /// <summary>
    /// The last command passed to DoCmd, stored in the bucket the same way as CalState.
    /// </summary>
    public DMAXducerCalState CalStateCmd
    {
      get { return (DMAXducerCalState)Bucket[CalStateCmdDMAG].GetInt(); }
      set { Bucket[CalStateCmdDMAG].SetNumericValue((int)value); }
    }

    public double CurrForceFactor
    {
      get { return Bucket[CurrForceFactorDMAG].GetDouble(); }
      set { Bucket[CurrForceFactorDMAG].SetNumericValue(value); }
    }

    public double ForceApplied
    {
      get { return Bucket[ForceAppliedDMAG].GetDouble(); }
      set { Bucket[ForceAppliedDMAG].SetNumericValue(value); }
    }

    public double ForceMeasured
    {
      get { return Bucket[ForceMeasuredDMAG].GetDouble(); }
      set { Bucket[ForceMeasuredDMAG].SetNumericValue(value); }
    }

    public double ForceZerod
    {
      get { return Bucket[ForceZerodDMAG].GetDouble(); }
      set { Bucket[ForceZerodDMAG].SetNumericValue(value); }
    }

    public double ForceAvg{
      get { return Bucket[ForceAvgDMAG].GetDouble(); }
      set { Bucket[ForceAvgDMAG].SetNumericValue(value); }
    }
    
    public double ForceRSD{
      get { return Bucket[ForceRSDDMAG].GetDouble(); }
      set { Bucket[ForceRSDDMAG].SetNumericValue(value); }
    }


    /// <summary>
    /// The motor-current values are plain properties rather than bucket scalars.
    /// </summary>
    public double MotorCurrZero { get; set; }
    public double MotorCurrWt { get; set; }
    public double MotorCurrAvg { get; set; }
    public double MotorCurrRsd { get; set; }
    public double MotorCurrConst { get; set; }

    /// <summary>
    /// Read directly from the live position value in the dictionary.
    /// </summary>
    public double MotorPosn
    {
      get { return Tart.TartDic[TocDef.CEs_MECH_POSITION_MM].GetDouble(); }
    }

    public double RSDGoal
    {
      get { return Bucket[RSDGoalDMAG].GetDouble(); }
      set { Bucket[RSDGoalDMAG].SetNumericValue(value); }
    }

    public double MeasureTime
    {
      get { return Bucket[MeasureTimeDMAG].GetDouble(); }
      set { Bucket[MeasureTimeDMAG].SetNumericValue(value); }
    }

    public double NewForceFactor
    {
      get { return Bucket[NewForceFactorDMAG].GetDouble(); }
      set { Bucket[NewForceFactorDMAG].SetNumericValue(value); }
    }


    /// <summary>
    /// The current transducer calibration state and motor state, read from the dictionary as
    /// operation codes; cmdTick and OnMotPosChanged compare them with OpId values.
    /// </summary>
    OpId XducerOp { get { return (OpId)(Tart.TartDic[TocDef.CALIB_XDCR_STATE] as TartValue).GetInt(); } }
    OpId MotorOp { get { return (OpId)(Tart.TartDic[TocDef.CEs_MECH_STATE_STATUS] as TartValue).GetInt(); } }


    /// <summary>
    /// Bucket keys created with Guid.NewGuid when the class is first used, so all instances share
    /// them and they differ between runs.
    /// </summary>
    public static Guid CalStateDMAG = Guid.NewGuid();
    public static Guid CalStateCmdDMAG = Guid.NewGuid();
    public static Guid CurrForceFactorDMAG = Guid.NewGuid();
    public static Guid ForceAppliedDMAG = Guid.NewGuid();
    public static Guid ForceMeasuredDMAG = Guid.NewGuid();
    public static Guid ForceZerodDMAG = Guid.NewGuid();
    public static Guid ForceAvgDMAG = Guid.NewGuid();
    public static Guid ForceRSDDMAG = Guid.NewGuid();
    public static Guid RSDGoalDMAG = Guid.NewGuid();
    public static Guid MeasureTimeDMAG = Guid.NewGuid();
    public static Guid NewForceFactorDMAG = Guid.NewGuid();
    public static Guid NewNormFactorG = Guid.NewGuid();

  };
  //-------------------------------------------------------
}

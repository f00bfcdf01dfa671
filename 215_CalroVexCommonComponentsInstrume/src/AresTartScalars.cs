/*
 * Bridges an Ares instrument's TART object database and the scalar buckets the rest of the
 * application reads. The constructor runs initScalars, which registers plain bucket scalars and
 * TART-backed scalars through a TartValueScalarDictionary and then records which of them count as
 * option scalars. Value-change handlers on TART objects turn firmware version words into display
 * strings, refresh the ISE delay timing and act on the semaphore register written by the
 * instrument's sequence program. Each semaphore request is either handled at once and acknowledged
 * by writing WaitClear back to that register, or parked under uiLock until HandleUISemaphore
 * passes it to the UI. Other members push sequence step tables, calibration timestamps, ISE status
 * vectors and skip or override requests to the server, and expose the status-vector scalars.
 */
using BaseOp = CalroVex.ISLCode.BaseOp;
namespace CalroVex.CommonComponents.InstrumentAresG2 {
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Text;
  using System.Threading;

  using Flee.PublicTypes;

  using CalroVex.AresLink.TartDBWrapper;
  using CalroVex.AresLink.Toc09Def;
  using CalroVex.CommonComponents.General;
  using CalroVex.CommonComponents.InstrumentAresG2.DMACommand;
  using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
  using CalroVex.CommonComponents.InstrumentAresG2.Properties;
  using CalroVex.CommonComponents.InstrumentAresG2.Realtime;
  using CalroVex.CommonComponents.RheologyGeneral;
  using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
  using CalroVex.CommonComponents.Variables;
  using CalroVex.ISLCode;
  using CalroVex.Common.PublicInterfaces.Utils.Enums;
  using CalroVex.Utils;

  /// <summary>
  /// Owns the scalar bucket identified by TartBucketGuid and adds TART-specific scalars on top of
  /// what InstrControlBase registers in its own initScalars.
  /// </summary>
  public sealed class AresTartScalars : InstrControlBase, ITartInstrControlBase, IStatusScalars {

    public static Guid TartBucketGuid = new Guid("29DF83D8-48A3-4c98-9E56-462F9BBB6231");

    #region private members
    /// <summary>
    /// Database taken from the Ares instrument in the constructor; every push, wait and subscribe
    /// call goes through it cast to ITartWrap.
    /// </summary>
    private readonly ISuperTartDB tart;
    /// <summary>
    /// Created inside initScalars, so any code that runs before initScalars sees it as null; maps
    /// each appended TocDef to the Guid of its scalar, which mergeTocDefOptions relies on.
    /// </summary>
    private TartValueScalarDictionary tvsd;
    private readonly AresG2Instrument ares;
    private readonly DMAStatusScalars dmaStatus;
    /// <summary>
    /// Re-entry flag for HandleUISemaphore; a call that arrives while a previous one is still
    /// running returns without doing anything.
    /// </summary>
    private bool inUISemaphore;

    /// <summary>
    /// Filled only by mergeTocDefOptions at the end of initScalars and returned as-is by
    /// OptionScalarSet.
    /// </summary>
    private readonly List<Guid> optionScalarSet = new List<Guid>();

    /// <summary>
    /// Datalog, text, scratch, sampling, interim-result and error objects appended to tvsd without
    /// a change handler; the four ERR_K entries later get onIseInfoChng attached in initScalars.
    /// </summary>
    private readonly TocDef[] tdScalars = new[] { TocDef.TOC09_EV_DATALOG_MAXPERIOD, TocDef.TOC09_EV_DATALOG_MINPTSPERDECADE, TocDef.TOC09_EV_DATALOG_MAXPTSPERDECADE,
      TocDef.TOC09_EV_DATALOG_CURR_PRESET, TocDef.TOC09_TV_INSTR_TEXT_E, TocDef.TOC09_TV_INSTR_TEXT_A, TocDef.TOC09_TV_INSTR_TEXT_S,
      TocDef.TOC09_EV_DATALOG_FREQ_TORQUECOMP, TocDef.TOC09_EV_DATALOG_STRESSSTRAIN_LENGTH,  TocDef.TOC09_EV_DATALOG_STRESSSTRAIN_WIDTH, 
      TocDef.TOC09_EV_DATALOG_STRESSSTRAIN_DEPTH, TocDef.TOC09_EV_DATALOG_STRESSSTRAIN_VOLTAGECOMP, TocDef.TOC09_SCRATCH1000,
      TocDef.TOC09_SCRATCH2000, TocDef.TOC09_EV_DATALOG_PRESET_METHOD, TocDef.TOC09_EV_DATALOG_PRESET_VALUE, 
      TocDef.TOC09_EV_DATALOG_SINEVOLTAGE,  TocDef.TOC09_AVG_SAMPLING_RATE, TocDef.TOC09_AVG_SAMPLING_PERIOD, TocDef.TOC09_ST_AMALGAM_TIME,
      TocDef.TOC09_ST_AMALGAM_STRAIN, TocDef.TOC09_ST_AMALGAM_GAP,  TocDef.TOC09_INTERIM_RES1,  TocDef.TOC09_INTERIM_RES2,  TocDef.TOC09_INTERIM_RES3,  TocDef.TOC09_INTERIM_RES4,
      TocDef.TOC09_ARBYWAVE_PHASE_DIFF, TocDef.TOC09_ERR_KRC, TocDef.TOC09_ERR_KIC, TocDef.TOC09_ERR_KRCIM, TocDef.TOC09_ERR_KICIM
    };
    /// <summary>
    /// EOT status objects, appended with the extra true flag that the EOT command scalars also use.
    /// </summary>
    private readonly TocDef[] tdEOTScalars = new[] { TocDef.TOC09_EOT_XDUCER_STATUS, TocDef.TOC09_EOT_TEMPSTATUS, TocDef.TOC09_EOT_PIC_FILL_STATUS, TocDef.TOC09_EOT_GASVALVE_STATUS,
      TocDef.TOC09_EOT_TEMPVALUE, TocDef.TOC09_EOT_TEMPWAIT, TocDef.TOC09_EOT_RSA_TEMP_STATUS,  TocDef.TOC09_EOT_TOOL_EXP_MODE};

    /// <summary>
    /// Extra scalar ids appended to the base class list by SaveScalarSet.
    /// </summary>
    private readonly Guid[] saveScalarIds = {TartScalarIds.ActiveOptionID, RheologyScalarIds.ProcedureDETADeviceID, RheologyScalarIds.ProcedureUVDeviceID,
      TartScalarIds.EnableOSPFlag, RheologyScalarIds.ProcedureERDeviceID, TartScalarIds.EOTGasSourceCmd, TartScalarIds.EOTTempActionCmd, TartScalarIds.EOTXducerCmd,
      TartScalarIds.EOTRSAXducerCmd, TartScalarIds.EOTXducerMode 
    };

    /// <summary>
    /// Candidates for the option scalar set; mergeTocDefOptions keeps only entries that tvsd
    /// actually holds, so a TocDef that was never appended is skipped.
    /// </summary>
    private readonly TocDef[] tdOptions = new[] { TocDef.TOC09_TV_AppVerDSP, TocDef.TOC09_TV_AppVerCE, TocDef.TOC09_TV_AppVerPW, TocDef.TOC09_TV_AppVerLC,
      TocDef.TOC09_TV_AppVerST, TocDef.TOC09_TV_AppVerMo, TocDef.TOC09_TV_AppVerXDuc, TocDef.TOC09_TV_AppVerPF, TocDef.TOC09_TV_AppVerEnv, TocDef.TOC09_TV_AppVerFCO,
      TocDef.TOC09_TV_AppVerGPIB, TocDef.TOC09_TV_AppVerExtPW, TocDef.TOC09_TV_AppVerExtCE, TocDef.TOC09_TV_AppVerExtDSP, TocDef.TOC09_TV_AppVerText,
      TocDef.TOC09_MM_APPVER_DMA_IFACE, TocDef.TOC09_MM_APPVER_DMA_POWER, TocDef.TOC09_MM_APPVER_GCA,
      TocDef.TOC09_TV_INSTR_TEXT_E, TocDef.TOC09_TV_INSTR_TEXT_A, TocDef.TOC09_TV_INSTR_TEXT_S, TocDef.TOC09_SCRATCH1000, TocDef.TOC09_SCRATCH2000
    };

    /// <summary>
    /// Text objects that UpdateInstrTextScalars copies from their bucket scalars back to the
    /// server.
    /// </summary>
    private readonly TocDef[] instrTextSCalars = new[] { TocDef.TOC09_TV_INSTR_TEXT_S, TocDef.TOC09_TV_INSTR_TEXT_E, TocDef.TOC09_TV_INSTR_TEXT_A };

    // match each version scalar with it's TD (for notification)
    private readonly Dictionary<TocDef, Guid> versionDic = new Dictionary<TocDef, Guid>();

    /// <summary>
    /// Semaphore parked for the UI, written by pushUISemphore and read by HandleUISemaphore, both
    /// under uiLock; Idle means nothing is pending.
    /// </summary>
    private Seq1Semaphore uiSemaphore = Seq1Semaphore.Idle;

    private readonly object uiLock = new object();

    /// <summary>
    /// Float half of the ISE status vector, sized to statArrayLength and pushed to the server as
    /// TOC09_ACT_FSTAT by pushIseStatus.
    /// </summary>
    private readonly float[] fStat = new float[8];

    // shared lock for average analysis
    private readonly object statLock = new object();

    // Guids as written into the ISE creation file
    private readonly Guid featuresAvailableID = TartScalar.toGuid(TocDef.TOC09_SCRATCH1000);
    /// <summary>
    /// Scratch objects reused as feature-bit words; both ids are also in tdScalars and tdOptions,
    /// so their values arrive through tvsd.
    /// </summary>
    private readonly Guid featuresEnabledID = TartScalar.toGuid(TocDef.TOC09_SCRATCH2000);

    // arrays for ISE status vectors
    private readonly int[] iStat = new int[8];

    /// <summary>
    /// Gap and temperature samples captured by toolExpansionPoint between the ToolExpanT1 and
    /// ToolExpanT2 semaphores.
    /// </summary>
    private double gapOne, gapTwo, tempOne, tempTwo;

    /// <summary>
    /// Length of both iStat and fStat; the clearing loops depend on it matching those arrays.
    /// </summary>
    private const int statArrayLength = 8;
    // generic long time ago for Ares tests
    private const double longTimeAgo = -1000;

    // guids indexed with two-byte code of ISL VARI.DAT_TEXT_IND code.
    private readonly Guid[] variableTextGuidIndex = new Guid[] { Guid.Empty, Guid.Empty, RheologyVariableConstants.ProcedureGapPausePrompt};
    #endregion private members

    #region public members

    // minimum constructor
    public AresTartScalars(IInstrument instr) : base(instr, TartBucketGuid) {

      // Requires an AresG2Instrument: for any other IInstrument the cast yields null and the next
      // line throws a NullReferenceException.
      ares = instr as AresG2Instrument;
      tart = ares.SuperTart;

      // Created before initScalars runs, passing this instance to the DMA status scalars.
      dmaStatus = new DMAStatusScalars(instr, this);
      initScalars();
    }

    /// <summary>
    /// Registration order matters: tvsd must exist before any AppendScalar call, and
    /// mergeTocDefOptions must come last so every option TocDef has already been appended.
    /// </summary>
    protected override void initScalars() {
      // call base class init first
      base.initScalars();

      // 00. StatusStat Text [0] determines mode of stat vector -> int
      AddBucket(TartScalarIds.StatusStatMode, 0);

      // we must add the two bytes to the server for asynchronous communications
      Tart.TartDic.Add(TocDef.TOC09_MM_GPIB_OPTION_MASK);
      // Bare TartDic entries like these have no bucket scalar; they are read directly through
      // GetTV, for example by GPIBEnabled.
      Tart.TartDic.Add(TocDef.TOC09_MM_PROF_ENA);
      Tart.TartDic.Add(TocDef.TOC09_MM_PROF);

      // add UV Scale Factor for GCA920 usage
      AddBucket(RheologyScalarIds.UVScaleFactor, 0);

      // From here on TART-backed scalars go through tvsd, while plain scalars keep using
      // AddBucket.
      tvsd = new TartValueScalarDictionary(this);

      // scalars associated with datalog, none with null OnValueChanged event
      foreach (TocDef td in tdScalars) tvsd.AppendScalar(td);

      // Guid.Empty and a null handler leave the dictionary to choose the scalar id and attach no
      // change callback.
      foreach (TocDef td in tdEOTScalars) tvsd.AppendScalar(td, Guid.Empty, null, true);

      // software versions must use TartValue paired with AddBucket as they are registers (RegScalars) but
      // not valid until Scan Rate is selected, so they must always be available when asked at startup
      addVersionScalar(TocDef.TOC09_TV_AppVerDSP, TartScalarIds.AresDSPVer);
      // Each call appends the TocDef with onVersionChng, creates the display scalar with the
      // uninitialised text and records the pair in versionDic for the handler to look up.
      addVersionScalar(TocDef.TOC09_TV_AppVerCE, TartScalarIds.AresCEVer);
      addVersionScalar(TocDef.TOC09_TV_AppVerPW, TartScalarIds.AresPwrVer);
      addVersionScalar(TocDef.TOC09_TV_AppVerLC, TartScalarIds.AresLinCodrVer);
      addVersionScalar(TocDef.TOC09_TV_AppVerST, TartScalarIds.AresStepperVer);
      addVersionScalar(TocDef.TOC09_TV_AppVerMo, TartScalarIds.AresMotorVer);
      addVersionScalar(TocDef.TOC09_TV_AppVerXDuc, TartScalarIds.AresXducerPRTVer);
      addVersionScalar(TocDef.TOC09_TV_AppVerPF, TartScalarIds.AresPhaseFireVer);
      addVersionScalar(TocDef.TOC09_TV_AppVerEnv, TartScalarIds.AresEnvVer);
      addVersionScalar(TocDef.TOC09_TV_AppVerFCO, TartScalarIds.AresFCOVer);
      addVersionScalar(TocDef.TOC09_TV_AppVerGPIB, TartScalarIds.AresGPIBVer);
      addVersionScalar(TocDef.TOC09_TV_AppVerExtPW, TartScalarIds.InfoVerExtPrt10);
      addVersionScalar(TocDef.TOC09_TV_AppVerExtCE, TartScalarIds.InfoVerExtPrt11);
      addVersionScalar(TocDef.TOC09_TV_AppVerExtDSP, TartScalarIds.InfoVerExtPrt12);
      addVersionScalar(TocDef.TOC09_TV_AppVerText, TartScalarIds.InfoVerExtPrt13);
      addVersionScalar(TocDef.TOC09_MM_APPVER_DMA_IFACE, TartScalarIds.InfoVerDmaIface14);
      addVersionScalar(TocDef.TOC09_MM_APPVER_DMA_POWER, TartScalarIds.InfoVerDmaPower15);
      addVersionScalar(TocDef.TOC09_MM_APPVER_GCA, TartScalarIds.InfoVerGca16);
      addVersionScalar(TocDef.TOC09_MM_APPVER_SPARE, TartScalarIds.InfoVerSpare17);

      // ISL triggered semaphore setup
      tvsd.AppendScalar(TocDef.TOC09_REG_SEMA1, new TartValue.ValueChanged(onSemaphoreChng));

      // 05. ToolExpansionCalc
      AddBucket(TartScalarIds.ToolExpansionCalc, 0d);

      // EOT direct actions

      AddBucket(TartScalarIds.EOTGasSourceCmd, 0);

      AddBucket(TartScalarIds.EOTTempActionCmd, 0);

      AddBucket(TartScalarIds.EOTXducerCmd, 0);

      AddBucket(TartScalarIds.EOTRSAXducerCmd, 0);

      AddBucket(TartScalarIds.EOTXducerMode, 0);

      // Same TocDef as the TOC09_EOT_TEMPVALUE entry in tdEOTScalars, here given an explicit
      // scalar id for the temperature command.
      tvsd.AppendScalar(TocDef.TOC09_EOT_TEMPVALUE, TartScalarIds.EOTTemperatureCmd, null, true);

      // Added to the bucket with no initial value, unlike the AddBucket calls around them.
      Bucket.Add(RheologyScalarIds.ControlAutoTensionMode);
      Bucket.Add(RheologyScalarIds.ControlAutoTensionStateType);
      Bucket.Add(RheologyScalarIds.ControlAutoTensionCommandedForce);

      // List at end of init of options enabled scalars

      AddBucket(TartScalarIds.ActiveOptionID, 0);

      AddBucket(TartScalarIds.EnableOSPFlag, 0);

      AddBucket(RheologyScalarIds.ProcedureDETADeviceID, 0);

      AddBucket(RheologyScalarIds.ProcedureUVDeviceID, 0);

      AddBucket(RheologyScalarIds.ProcedureERDeviceID, 0);

      // The three ER limits are TART-backed with explicit ids, whereas the DETA limits below are
      // plain bucket scalars with fixed defaults.
      tvsd.AppendScalar(TocDef.TOC09_MM_DESIRED_ER_VOLTAGE, RheologyScalarIds.ProcedureMaxERVolts, null, true);

      tvsd.AppendScalar(TocDef.TOC09_MM_DESIRED_ER_FREQ, RheologyScalarIds.ProcedureMaxERFreq, null, true);

      tvsd.AppendScalar(TocDef.TOC09_MM_DESIRED_ER_MINRATE, RheologyScalarIds.ProcedureMinERFreq, null, true);

      AddBucket(RheologyScalarIds.ProcedureDETAMaxVoltage, 10d);

      AddBucket(RheologyScalarIds.ProcedureDETAMaxFrequency, 1e6);

      AddBucket(RheologyScalarIds.ProcedureDETAMinFrequency, 20d);

      // Status  Vector scalars 
      // these scalars' suffix names mirror those in the C code up to the first underscore
      // eg StatusText1, StatusWhatToDisplay, StatusRequiredValue, StatusCurrentValue
      AddBucket(ScalarIds.StatusText1, "");

      AddBucket(ScalarIds.StatusTimeLeft, 0);

      // A two-slot list: slot 0 is read by StatusTimeTaken and slot 1 by StatusTotalTime, starting
      // at 5 and 10.
      AddBucket(ScalarIds.StatusTimeTaken);
      ((ValueList)Bucket[ScalarIds.StatusTimeTaken]).Count = 2;
      ((ValueList)Bucket[ScalarIds.StatusTimeTaken]).SetValue(0, 5);
      ((ValueList)Bucket[ScalarIds.StatusTimeTaken]).SetValue(1, 10);

      // bits from StatusWhatToDisplay to control realtime display by operator
      AddBucket(ScalarIds.StatusWhatToDisplay, 0);

      AddBucket(ScalarIds.StatusRequiredValue, 0d);

      AddBucket(ScalarIds.StatusCurrentValue, 0d);

      // Two-slot list holding the current point in slot 0 and the total in slot 1, matching
      // StatusPointNumber and StatusPointTotal.
      AddBucket(ScalarIds.StatusPointNumber);
      ((ValueList)Bucket[ScalarIds.StatusPointNumber]).Count = 2;
      ((ValueList)Bucket[ScalarIds.StatusPointNumber]).SetValue(0, 0);
      ((ValueList)Bucket[ScalarIds.StatusPointNumber]).SetValue(1, 1000);

      AddBucket(ScalarIds.StatusPointsLeft, 555);

      // Sequence tables used by SetStepVector, SetStepVectorIndex and SetRepeatCount.
      Tart.TartDic.Add(TocDef.TOC09_FV_SEQP_STEP_NUM);
      Tart.TartDic.Add(TocDef.TOC09_FV_SEQP_REPEAT_COUNT_EXEC_CODE);

      // Attached only when the key exists in TartDic; all four ERR_K objects share onIseInfoChng,
      // which reads only KRC and KIC whichever of them changed.
      if (Tart.TartDic.HasKey(TocDef.TOC09_ERR_KRC)) Tart.TartDic[TocDef.TOC09_ERR_KRC].OnValueChanged += new TartValue.ValueChanged(onIseInfoChng);

      if (Tart.TartDic.HasKey(TocDef.TOC09_ERR_KIC)) Tart.TartDic[TocDef.TOC09_ERR_KIC].OnValueChanged += new TartValue.ValueChanged(onIseInfoChng);

      if (Tart.TartDic.HasKey(TocDef.TOC09_ERR_KRCIM)) Tart.TartDic[TocDef.TOC09_ERR_KRCIM].OnValueChanged += new TartValue.ValueChanged(onIseInfoChng);

      if (Tart.TartDic.HasKey(TocDef.TOC09_ERR_KICIM)) Tart.TartDic[TocDef.TOC09_ERR_KICIM].OnValueChanged += new TartValue.ValueChanged(onIseInfoChng);

      // Low and high address bytes combined by TartVer.
      Tart.TartDic.Add(TocDef.TOC09_TV_ADDR_LO);
      Tart.TartDic.Add(TocDef.TOC09_TV_ADDR_HI);
      Tart.TartDic.Add(TocDef.TOC09_EV_DATALOG_FREQ_FREQCOMP);

      // finalize the options

      mergeTocDefOptions(tdOptions);
    }
    #endregion public members

    #region properties

    /// <summary>
    /// Exposes the DMA status helper created in the constructor.
    /// </summary>
    internal DMAStatusScalars DMAStatus {
      get { return (dmaStatus); }
    }

    // list of ISE settings from the run file
    public override List<Guid> SaveScalarSet {
      // Base ids come first, followed by saveScalarIds in their declared order.
      get {
        List<Guid> list = base.SaveScalarSet;
        list.AddRange(saveScalarIds);
        return list;
      }
    }

    public override List<Guid> OptionScalarSet {
      get { return (optionScalarSet); }
    }

    /// <summary>
    /// Converts TocDefs into scalar Guids through tvsd; order follows the array, and a TocDef that
    /// tvsd lacks adds nothing.
    /// </summary>
    private void mergeTocDefOptions(TocDef[] tds) {
      foreach (TocDef td in tds) {
        if (tvsd.ContainsKey(td)) optionScalarSet.Add(tvsd[td]);
      }
    }

    /// <summary>
    /// Builds a 16-bit value with the low byte from ADDR_LO and the high byte from ADDR_HI; for
    /// example bytes 0x34 and 0x12 give 0x1234, which is 4660.
    /// </summary>
    public int TartVer {
      get {
        byte b1 = GetTV(TocDef.TOC09_TV_ADDR_LO).GetByte();
        byte b2 = GetTV(TocDef.TOC09_TV_ADDR_HI).GetByte();
        int ret = b1 | (b2 << 8);
        return (ret);
      }
    }
    #endregion properties

    #region public methods

    /// <summary>
    /// For each of the three text objects, takes the bucket string, truncates it to the object's
    /// quantity on the server (a 20-character string with a limit of 16 keeps its first 16) and
    /// pushes it without waiting for the transfer.
    /// </summary>
    public void UpdateInstrTextScalars() {
      foreach (TocDef td in instrTextSCalars) {
        Guid textId = TartScalar.toGuid(td);
        string objStr = ((SuperValue)Bucket[textId]).GetString();
        int maxLen = ((ITartWrap)Tart).GetObjQty(td);
        if (objStr.Length > maxLen) objStr = objStr.Substring(0, maxLen);
        GetTV(td).SetValue(objStr);
        ((ITartWrap)Tart).PushObjectToServer(td);
      }
    }

    // update starts SW upgrade if required
    public void UpdatePICCode() {
      ((ITartWrap)Tart).SetCmdOpRemote(BaseOp.OpId.UpgradePIC, new UVar(1u));
    }

    /// <summary>
    /// Calibration TocDef waiting for the CalDateTime semaphore; it is reset to NIL once
    /// logCalDateTime has used it.
    /// </summary>
    public TocDef ActiveCalTD { get; set; }

    /// <summary>
    /// Reads the TEXT_S object directly from the database rather than from its bucket scalar.
    /// </summary>
    public string Location { get { return ((string)((ITartWrap)Tart).GetObject(TocDef.TOC09_TV_INSTR_TEXT_S)); } }

    /// <summary>
    /// Returns false without writing anything when the repeat/exec object has type NONE. Otherwise
    /// it fills every slot up to the object's quantity: for slot i within the list, the step-number
    /// object gets i and the repeat/exec object gets the list value; past the list they get -1 and
    /// 0. With list {7, 9} and quantity 4 this writes {0, 1, -1, -1} and {7, 9, 0, 0}. Both objects
    /// are pushed and then waited for.
    /// </summary>
    public bool SetStepVector(List<int> seqStepNum) {
      if ((TartCast)((ITartWrap)Tart).GetObjType(TocDef.TOC09_FV_SEQP_REPEAT_COUNT_EXEC_CODE) != TartCast.NONE) {
        int objQty = ((ITartWrap)Tart).GetObjQty(TocDef.TOC09_FV_SEQP_REPEAT_COUNT_EXEC_CODE);
        int steps = ((ITartWrap)Tart).GetObjQty(TocDef.TOC09_FV_SEQP_STEP_NUM);
        for (int i = 0; i < objQty; i++) {
          int stepVal = (i < seqStepNum.Count) ? seqStepNum[i] : 0;
          int repVal = (i < seqStepNum.Count) ? i : -1;
          ((ITartWrap)Tart).SetObject(TocDef.TOC09_FV_SEQP_STEP_NUM, i, repVal);
          ((ITartWrap)Tart).SetObject(TocDef.TOC09_FV_SEQP_REPEAT_COUNT_EXEC_CODE, i, stepVal);
        }
        ((ITartWrap)Tart).PushObjectToServer(TocDef.TOC09_FV_SEQP_STEP_NUM);
        ((ITartWrap)Tart).PushObjectToServer(TocDef.TOC09_FV_SEQP_REPEAT_COUNT_EXEC_CODE);
        ((ITartWrap)Tart).WaitTx(TocDef.TOC09_FV_SEQP_STEP_NUM);
        ((ITartWrap)Tart).WaitTx(TocDef.TOC09_FV_SEQP_REPEAT_COUNT_EXEC_CODE);
        return (true);
      } else return (false);
    }

    /// <summary>
    /// Writes v element by element from index 0 and returns the result of waiting for the transfer;
    /// entries beyond v.Length keep their current values.
    /// </summary>
    public bool SetStepVectorIndex(int[] v) {
      int cnt = v.Length;
      for (int i = 0; i < cnt; i++)
        ((ITartWrap)Tart).SetObject(TocDef.TOC09_FV_SEQP_STEP_NUM, i, v[i]);

      ((ITartWrap)Tart).PushObjectToServer(TocDef.TOC09_FV_SEQP_STEP_NUM);

      return (((ITartWrap)Tart).WaitTx(TocDef.TOC09_FV_SEQP_STEP_NUM));
    }

    /// <summary>
    /// Keeps the low 16 bits of the existing entry and places repeatCnt in the high 16 bits; an
    /// entry of 0x00030005 with repeatCnt 7 becomes 0x00070005. stepInd must be a valid index into
    /// the array read from the server.
    /// </summary>
    public bool SetRepeatCount(int stepInd, int repeatCnt) {
      int[] ary = (int[])((ITartWrap)Tart).GetObject(TocDef.TOC09_FV_SEQP_REPEAT_COUNT_EXEC_CODE);
      int exCode = ary[stepInd];
      int mask = ((int)exCode) & 0xFFFF;
      mask |= (repeatCnt << 16);
      ((ITartWrap)Tart).SetObject(TocDef.TOC09_FV_SEQP_REPEAT_COUNT_EXEC_CODE, stepInd, mask);
      ((ITartWrap)Tart).PushObjectToServer(TocDef.TOC09_FV_SEQP_REPEAT_COUNT_EXEC_CODE);
      return (((ITartWrap)Tart).WaitTx(TocDef.TOC09_FV_SEQP_REPEAT_COUNT_EXEC_CODE));
    }

    /// <summary>
    /// Acts only in the IseDelay and PreShearDelay modes. With KRC at 30 and KIC at 100, total time
    /// becomes 100, time taken 70 and time left 30; the StatusTimeLeft setter clamps negative
    /// results to zero.
    /// </summary>
    private void onIseInfoChng(ITartWrap tw, TocDef tdChng) {
      if (StatMode == StatVectorMode.IseDelay || StatMode == StatVectorMode.PreShearDelay) {
        int startTime = (GetTV(TocDef.TOC09_ERR_KRC).GetInt());
        int endTime = (GetTV(TocDef.TOC09_ERR_KIC).GetInt());
        StatusTotalTime = endTime;
        StatusTimeTaken = endTime - startTime;
        StatusTimeLeft = StatusTotalTime - StatusTimeTaken;
      }
    }

    /// <summary>
    /// Must be called after tvsd exists; adding the same TocDef twice makes versionDic.Add throw an
    /// ArgumentException.
    /// </summary>
    private void addVersionScalar(TocDef td, Guid id) {
      tvsd.AppendScalar(td, new TartValue.ValueChanged(onVersionChng));
      AddBucket(id, Resources.VersionScalarUninit);
      versionDic.Add(td, id);
    }

    /// <summary>
    /// Reads the CE and DSP display strings set by onVersionChng, so before any version change
    /// arrives it reports the uninitialised text.
    /// </summary>
    public void PostVersionNotification() {
      string cegument = ((SuperValue)Bucket[versionDic[TocDef.TOC09_TV_AppVerCE]]).GetString();
      string dspgument = ((SuperValue)Bucket[versionDic[TocDef.TOC09_TV_AppVerDSP]]).GetString();
      string notifyStr = string.Format(Resources.AresTartScalars_VersionNotify, cegument, dspgument);
      if (!Instr.IsMaster) notifyStr += Resources.AresTartScalars_NonMaster;
      ares.Notify(29005, EvtSeverity.Info, notifyStr, false);
    }

    // converts the version scalar into its display string
    private void onVersionChng(ITartWrap tw, TocDef tdChng) {
      // The upper 16 bits, taken as unsigned, are added to 2000 and the lower 16 bits split into
      // hundreds and remainder: an upper half of 5 and a lower half of 304 give V2005.3.4. A zero
      // word yields the unknown text.
      if (versionDic.ContainsKey(tdChng)) {
        string str;
        int val = GetTV(tdChng).GetInt();
        if (val == 0) str = Resources.VersionScalarUnknown;
        else {
          int yr = 2000 + (int)(((uint)val & 0xffff0000) >> 16);
          int val2 = (int)(val & 0x0000ffff);
          int mon = (val2 / 100);
          int day = (val2 - (mon * 100));
          // Out-of-range parts fall back to V2000.1.1; a month or day of zero is not caught by
          // this check.
          if (day > 31 || mon > 12 || yr > 2100) {
            day = 1;
            mon = 1;
            yr = 2000;
          }
          str = string.Format("V{0}.{1}.{2}", yr, mon, day);
        }
        ((SuperValue)Bucket[versionDic[tdChng]]).SetValue(str);
      }
    }

    // semaphore tells instrument to do special things outside of TART
    private void onSemaphoreChng(ITartWrap tw, TocDef tdChng) {
      // The register's integer is cast straight to Seq1Semaphore; values with no matching case
      // fall through doSemaphore without effect.
      Seq1Semaphore seq = (Seq1Semaphore)(GetTV(tdChng).GetInt());
      try {
        // Only the master instrument reacts, and only while running or completing; in every other
        // state the request is left in the register untouched.
        if (Instr.IsRunning && Instr.IsMaster) doSemaphore(seq);
        // ISL code can do only allowed semaphores while test completing
        else if (Instr.RunState == RunState.Completing && Instr.IsMaster)
          doSemaphore(seq);
      } catch (Exception e) {
        string message = "onSemaphoreChng() Exception: " + seq.ToString() + " : " + e.Message;
        ares.Notify(NotificationLevel.Error, TartInstrError.SemaphoreException, message);
        // After reporting the failure, writes WaitClear so the register no longer holds the
        // request that failed.
        pushSemaphore(Seq1Semaphore.WaitClear);
      }
    }

    /// <summary>
    /// Writes the value, pushes it and blocks until the transfer is done, so callers continue only
    /// after the acknowledgement has been sent.
    /// </summary>
    private void pushSemaphore(Seq1Semaphore seq) {
      ((ITartWrap)tart).SetObject(TocDef.TOC09_REG_SEMA1, (int)seq);
      ((ITartWrap)tart).PushObjectToServer(TocDef.TOC09_REG_SEMA1);
      ((ITartWrap)tart).WaitTx(TocDef.TOC09_REG_SEMA1);
    }

    /// <summary>
    /// Most cases finish with WaitClear as the acknowledgement; the UI cases only park the request
    /// for HandleUISemaphore, and WaitClear and ScriptState do nothing here.
    /// </summary>
    private void doSemaphore(Seq1Semaphore seq) {
      switch (seq) {
        case Seq1Semaphore.CreepPreTest:
          if (Instr is AresG2Instrument) {
            // The acknowledgement is written only when DoCreepPreTest returns true; otherwise the
            // register keeps CreepPreTest.
            if ((Instr as AresG2Instrument).DoCreepPreTest()) pushSemaphore(Seq1Semaphore.WaitClear);
          }
          break;

        case Seq1Semaphore.WaitStart:
          // wait (one second), for Tart program to start in Seq1 mode
          Thread.Sleep(1000);
          // Blocks the calling handler thread for one second before acknowledging.
          pushSemaphore(Seq1Semaphore.WaitClear);
          break;

        case Seq1Semaphore.WaitClear:
        // delay tests call here every time through Seq1, put delay in Seq here
        break;

        case Seq1Semaphore.ToolExpanT1:
        case Seq1Semaphore.ToolExpanT2:
        // Create Tool Expansion
        pushSemaphore(toolExpansionPoint(seq));
          break;

        case Seq1Semaphore.ArbyWave:
        // Arby request an arby wave
        ArbyHdlr hdlr = new ArbyHdlr();
          // The wave is sent only if building it succeeds, but the acknowledgement is pushed
          // either way.
          if (hdlr.BuildArbyWave(Instr as ITartInstrument)) hdlr.SendWave(Instr as ITartInstrument);
          pushSemaphore(Seq1Semaphore.WaitClear);
          break;

        case Seq1Semaphore.DataLogOn:
        case Seq1Semaphore.DataLogOnTq:
        case Seq1Semaphore.DataLogOnVel:
        // DataLog started
        pushSemaphore(Seq1Semaphore.WaitClear);
          // After acknowledging, switches the four listed objects to the fast subscription rate
          // and then records which semaphore started the log before enabling it; the DataLog steps
          // are skipped when DataLog is null.
          SetFastAcq(true);
          if (ares.DataLog != null) {
            ares.DataLog.Trigger = seq;
            ares.DataLog.LogOn = true;
          }
          break;

        case Seq1Semaphore.DataLogPause:
        // state did not change
        pushSemaphore(Seq1Semaphore.WaitClear);
          if (ares.DataLog != null) ares.DataLog.LogOn = false;
          break;

        case Seq1Semaphore.DataLogOff:
        // DataLog finished
        pushSemaphore(Seq1Semaphore.WaitClear);
          // Restores the slower subscription rate set by SetFastAcq(false) before stopping the
          // log.
          SetFastAcq(false);
          if (ares.DataLog != null) ares.DataLog.LogOn = false;
          break;

        case Seq1Semaphore.CalDateTime:
        // acknowledge a calibration has commenced
        logCalDateTime();
          pushSemaphore(Seq1Semaphore.WaitClear);
          break;
        case Seq1Semaphore.ImpairCalDT:
          // HD Motor+Toolset deflection calibration started, pushed this semaphore to assign status string to the correct cal type
          logCalDateTime(TocDef.TOC09_CAL_IMPAIR_NOVM_DT);
          pushSemaphore(Seq1Semaphore.WaitClear);
          break;
        case Seq1Semaphore.MotorMapCalDT:
          logCalDateTime(TocDef.TOC09_CAL_MOTORMAP_DT);
          pushSemaphore(Seq1Semaphore.WaitClear);
          break;

        case Seq1Semaphore.RSAMagTemp1:
        case Seq1Semaphore.RSAMagTemp2:
        case Seq1Semaphore.RSACompCal1:
        case Seq1Semaphore.RSACompCal2:
        case Seq1Semaphore.RSACompCal3:
          // Parked for the UI; the acknowledgement is written later by HandleUISemaphore once the
          // UI reports the request as handled.
          pushUISemphore(seq);
          break;

        case Seq1Semaphore.OspInertiaCal:
          pushUISemphore(seq);
          break;

        case Seq1Semaphore.DMAUpdateLength:
        // Clamp geometry is updated from the running instrument before acknowledging.
        DMAClampGeometry.UpdateRunningClampGapVolume(ares);
          pushSemaphore(Seq1Semaphore.WaitClear);
          break;

        case Seq1Semaphore.DMAUpdateMeasLength:
        DMAClampGeometry.UpdateMeasureClampGapVolume(ares);
          pushSemaphore(Seq1Semaphore.WaitClear);
          break;

        case Seq1Semaphore.DMAMeasureOscStart:
          // Static handler call, followed by the acknowledgement.
          DMAManualScalar.HandleManualOscStart();
          pushSemaphore(Seq1Semaphore.WaitClear);
          break;

        case Seq1Semaphore.OspForcePos:
        case Seq1Semaphore.OspFilterCal:
        case Seq1Semaphore.DMAFPosCalStepStart:
        case Seq1Semaphore.DMAFPosCalStepDone:
        case Seq1Semaphore.DMAFPosCalDone:
        case Seq1Semaphore.DMAInertiaMassDone:
        case Seq1Semaphore.DMAInertiaPhaseDone:
        case Seq1Semaphore.DMABearingRampDone:
        case Seq1Semaphore.DMATempPrompt:
          // Like the RSA cases above, these stay pending until HandleUISemaphore sees them
          // handled.
          pushUISemphore(seq);
          break;

        case Seq1Semaphore.ScriptState:
        break;
      }
    }

    // UI semaphore handled at the bottom of the R Loop
    private void pushUISemphore(Seq1Semaphore seq) {
      // Overwrites any request still pending, so only the latest parked semaphore reaches the UI.
      lock (uiLock) {
        uiSemaphore = seq;
      }
    }

    /// <summary>
    /// Passes the parked semaphore to the UI while holding uiLock; when the UI reports it handled,
    /// the slot is reset to Idle and WaitClear is written to the register. The nested
    /// pushUISemphore call takes uiLock again, which works because Monitor locks are re-entrant for
    /// the same thread.
    /// </summary>
    public void HandleUISemaphore() {
      if (!inUISemaphore) {
        inUISemaphore = true;
        lock (uiLock) {
          if (ares.TartUI.HandleUISemaphore(uiSemaphore)) {
            pushUISemphore(Seq1Semaphore.Idle);
            pushSemaphore(Seq1Semaphore.WaitClear);
          }
        }
        inUISemaphore = false;
      }
    }

    /// <summary>
    /// Consumes ActiveCalTD: logs against it, then resets it to NIL; returns false when nothing was
    /// set.
    /// </summary>
    private bool logCalDateTime() {
      if (ActiveCalTD != TocDef.NIL) {
        bool ret = logCalDateTime(ActiveCalTD);
        ActiveCalTD = TocDef.NIL;
        return (ret);
      } else return (false);
    }

    /// <summary>
    /// Writes only when the object exists as a UINT64: it posts the info message, stores
    /// DateTime.Now as a Windows file time (100-nanosecond ticks, converted to UTC), pushes and
    /// waits. Success also clears ActiveCalTD, even when calTD was passed in explicitly.
    /// </summary>
    private bool logCalDateTime(TocDef calTD) {

      if (calTD != TocDef.NIL) {
        if (((ITartWrap)Tart).GetObjType(calTD) == TartCast.UINT64) {
          LogCalType(calTD);
          ((ITartWrap)Tart).SetObject(calTD, (ulong)(DateTime.Now.ToFileTime()));
          ((ITartWrap)Tart).PushObjectToServer(calTD);
          ((ITartWrap)Tart).WaitTx(calTD);
          ActiveCalTD = TocDef.NIL;
          return (true);
        }
      }
      return (false);
    }

    /// <summary>
    /// Maps the calibration TocDef to an info message; the RSA cases and any unlisted TocDef stay
    /// Unknown and post nothing.
    /// </summary>
    public void LogCalType(TocDef tdCal) {
      AresInfoMsg infoMsg = AresInfoMsg.Unknown;
      switch (tdCal) {
        case TocDef.TOC09_CAL_IMPAIR_NOVM_DT:
          infoMsg = AresInfoMsg.ImpairmentsDone;
          break;
        case TocDef.TOC09_CAL_MOTORMAP_DT:
          infoMsg = AresInfoMsg.MotorMapDone;
          break;
        case TocDef.TOC09_CAL_PHASE_DT:
          infoMsg = AresInfoMsg.PhaseCalDone;
          break;
        case TocDef.TOC09_CAL_MOTOR_TQ_CORR_DT:
          infoMsg = AresInfoMsg.MotorTorqueCorrDone;
          break;
        case TocDef.TOC09_CAL_OSP_INERTIA_CORR_DT:
          infoMsg = AresInfoMsg.OSPInertiaDone;
          break;
        case TocDef.TOC09_CAL_OSP_PHASE_DT:
          infoMsg = AresInfoMsg.OSPPhaseCalDone;
          break;
        case TocDef.TOC09_RSA_MAGTEMPCAL_DT:
        break;
        case TocDef.TOC09_RSA_COMPSTATIC_DT:
        break;
        case TocDef.TOC09_RSA_COMPDYNAMIC_DT:
        break;
      }
      if (infoMsg != AresInfoMsg.Unknown)
        ares.InfoMsg(infoMsg);
    }

    /// <summary>
    /// Clears both vectors, seeds two integer slots with fixed values and pushes them;
    /// FlushIseStateVectors does the same without the seeding.
    /// </summary>
    public void InitIseStateVectors() {
      for (int i = 0; i < statArrayLength; i++) {
        iStat[i] = 0;
        fStat[i] = 0;
      }
      iStat[0] = 1;
      iStat[4] = 404;

      pushIseStatus();
    }
    public void FlushIseStateVectors() {
      for (int i = 0; i < statArrayLength; i++) {
        iStat[i] = 0;
        fStat[i] = 0;
      }
      pushIseStatus();
    }

    /// <summary>
    /// Pushes both vectors without waiting for the transfer to finish.
    /// </summary>
    private void pushIseStatus() {
      ((ITartWrap)Tart).SetObject(TocDef.TOC09_ACT_ISTAT, iStat);
      ((ITartWrap)Tart).SetObject(TocDef.TOC09_ACT_FSTAT, fStat);
      ((ITartWrap)Tart).PushObjectToServer(TocDef.TOC09_ACT_ISTAT);
      ((ITartWrap)Tart).PushObjectToServer(TocDef.TOC09_ACT_FSTAT);
    }

    // only performance_datalog uses fast acquire (50ms)
    public void SetFastAcq(bool bFast) {
      // The same four objects are toggled on and off by the DataLog semaphore cases.
      TocDef[] ids = new[] { TocDef.TOC09_AVG_MACHINE_STATUS, TocDef.TOC09_RD_TORQUE_FORCE, TocDef.TOC09_ERD_RD_FMEAS, TocDef.TOC09_ERD_RD_FFORCE };
      int acqRate = bFast ? 1 : 4;
      foreach (TocDef td in ids)
        ((ITartWrap)tart).SetTimedSubscribe(td, acqRate);
    }

    /// <summary>
    /// ToolExpanT1 stores the first gap and temperature and clears the second pair. ToolExpanT2
    /// stores the second pair and writes gap change divided by temperature change, divided by 1000:
    /// gaps 1000 and 1050 at temperatures 25 and 75 give 0.001. Equal temperatures make the double
    /// division produce infinity or NaN rather than throwing.
    /// </summary>
    private Seq1Semaphore toolExpansionPoint(Seq1Semaphore seq) {

      double gapValue = GetTV(TocDef.TOC09_MM_GAP_SERVO).GetDouble();
      double tempValue = GetTV(TocDef.TOC09_EV_TEMPERATURE_MONITOR).GetDouble();
      if (seq == Seq1Semaphore.ToolExpanT1) {
        gapOne = gapValue;
        tempOne = tempValue;
        gapTwo = 0;
        tempTwo = 0;
        return (Seq1Semaphore.WaitClear);
      } else if (seq == Seq1Semaphore.ToolExpanT2) {
        gapTwo = gapValue;
        tempTwo = tempValue;
        double cValue = (gapTwo - gapOne) / (tempTwo - tempOne) / 1000.0d;
        ((SuperValue)Bucket[TartScalarIds.ToolExpansionCalc]).SetValue(cValue);
        return (Seq1Semaphore.WaitClear);
      }
      return (Seq1Semaphore.WaitClear);
    }

    public ISuperTartDB Tart { get { return (tart); } }

    public TartValueScalarDictionary TartScalarDic { get { return (tvsd); } }

    /// <summary>
    /// Every TART read in this class goes through this lookup on the shared dictionary.
    /// </summary>
    private TartValue GetTV(TocDef td) { return (Tart.TartDic.GetTV(td)); }

    #region jam impl
    /// <summary>
    /// Writes WaitClear only when the register holds ScriptState; true is returned in both
    /// branches.
    /// </summary>
    public bool ResumeTest() {
      Seq1Semaphore seq = (Seq1Semaphore)GetTV(TocDef.TOC09_REG_SEMA1).GetInt();
      if (seq == Seq1Semaphore.ScriptState) {
        pushSemaphore(Seq1Semaphore.WaitClear);
        return (true);
      } else return (true);
    }

    /// <summary>
    /// For NGDMA with no skip type in the script state, reads the skip type that ISL keeps in the
    /// jam vector and, for SkipFlag, sets the jam skip flag to 2. The switch below still uses the
    /// script state's skip type, which in that case remains None.
    /// </summary>
    public bool GoToNext() {

      if (InstrScriptState.SkipType == SkipTypeId.None && ares.InstrType == TartInstrType.NGDMA) {
        // the SkipType mode is kept in ISL as an int, here we convert this to the enum SkipTypeId
        SkipTypeId skipType = (SkipTypeId)(ares.JamVector.GetJamInt(JamTestInt.JamSkipType));
        // The ISE delay skips for NG-DMA are handled here
        if (skipType == SkipTypeId.SkipFlag) {
          ares.JamVector.SetJamInt(JamTestInt.JamSkipFlag, 2);
        }
      }

      switch (InstrScriptState.SkipType) {
        case SkipTypeId.SkipFlag:
          // The skip path writes 2 into the skip-flag register, whereas Override writes 1.
          return jamScriptRegInt(ScriptRegDef.SkipFlag, 2);
        case SkipTypeId.GapStop:
          return (ares.StageControl.DoCmd(StageCommand.GapStop));
        case SkipTypeId.Semaphor:
          Seq1Semaphore seq = (Seq1Semaphore)GetTV(TocDef.TOC09_REG_SEMA1).GetInt();
          if (seq == Seq1Semaphore.ScriptState)
            pushSemaphore(Seq1Semaphore.WaitClear);
          return (true);
        // must skip semaphore before setting delay t-reg 
        case SkipTypeId.DelaySkip:
          jamScriptRegInt(ScriptRegDef.SkipFlag, 2);
          // Backdates the delay time register to longTimeAgo after the skip flag has been set.
          return (jamScriptRegTimeZero(ScriptRegDef.DelayTReg, longTimeAgo));
        case SkipTypeId.AcqAbort:
          // Sends the remote Abort op and returns its result.
          return ((ITartWrap)tart).SetCmdOpRemote(BaseOp.OpId.Abort, new UVar(0));
        case SkipTypeId.None:
          // abort only while the oscillator is on
          if (ares.TransducerControl.XducerStatus == XDucerStatusDef.OscillatorOn) {
            return ((ITartWrap)tart).SetCmdOpRemote(BaseOp.OpId.Abort, new UVar(0));
          }
          break;
        case SkipTypeId.ArbyAbort:
          // Sets the skip flag and backdates the first time register before sending Abort; only
          // the Abort result is returned.
          jamScriptRegInt(ScriptRegDef.SkipFlag, 2);
          jamScriptRegTimeZero(ScriptRegDef.TimeReg1, longTimeAgo);
          return (((ITartWrap)tart).SetCmdOpRemote(BaseOp.OpId.Abort, new UVar(0)));

      }
      return false;
    }

    /// <summary>
    /// Each override type writes one register, issues a stage command or releases a ScriptState
    /// semaphore; unlisted types return false.
    /// </summary>
    public bool Override() {
      Trace.WriteLine(" ************** OverrideType: " + InstrScriptState.OverrideType);
      switch (InstrScriptState.OverrideType) {
        case OverrideTypeId.SkipFlag:
          // Writes 1, unlike the 2 that the GoToNext skip paths use.
          return jamScriptRegInt(ScriptRegDef.SkipFlag, 1);
        case OverrideTypeId.GapStop:
          return (ares.StageControl.DoCmd(StageCommand.GapStop));
        case OverrideTypeId.Delay:
          return jamScriptRegTimeZero(ScriptRegDef.DelayTReg, longTimeAgo);
        case OverrideTypeId.Semaphor:
          Seq1Semaphore seq = (Seq1Semaphore)GetTV(TocDef.TOC09_REG_SEMA1).GetInt();
          if (seq == Seq1Semaphore.ScriptState)
            pushSemaphore(Seq1Semaphore.WaitClear);
          return true;
      }
      return false;
    }

    /// <summary>
    /// Reads and writes the script state held on the Ares instrument object, so GoToNext and
    /// Override always see the instrument's current value.
    /// </summary>
    private ScriptState InstrScriptState {
      get { return ares.InstrScriptState; }
      set { ares.InstrScriptState = value; }
    }

    /// <summary>
    /// Wraps the register number from regDef as a single-value RegValue, sets it and pushes it;
    /// returns true whatever the push does.
    /// </summary>
    private bool jamScriptRegInt(ScriptRegDef regDef, int iVal) {
      RegValue rv = new RegValue((int)regDef, 1, (ITartWrap)tart);
      rv.SetValue(iVal);
      rv.PushToServer();
      return true;
    }

    /// <summary>
    /// Sets a time value in place of an integer; callers here pass longTimeAgo, and the default is
    /// 0.
    /// </summary>
    private bool jamScriptRegTimeZero(ScriptRegDef regDef, double timeVal = 0) {
      RegValue rv = new RegValue((int)regDef, 1, (ITartWrap)tart);
      rv.SetTime(timeVal);
      rv.PushToServer();
      return true;
    }
    #endregion jam impl
    // AresFeaturesID change
    public AresFeatureBits FeatureBitsAvailable { get { return ((AresFeatureBits)(((SuperValue)base.Scalars[featuresAvailableID]).GetInt())); } }
    /// <summary>
    /// Both feature words are read from the scratch scalars and cast to the flag enum.
    /// </summary>
    public AresFeatureBits FeatureBitsEnabled { get { return ((AresFeatureBits)(((SuperValue)base.Scalars[featuresEnabledID]).GetInt())); } }
    public AresFeaturesID ActiveFeature {
      get {
        // The active option id is stored as an int bucket scalar and cast to AresFeaturesID.
        return ((AresFeaturesID)(((SuperValue)base.Scalars[TartScalarIds.ActiveOptionID]).GetInt()));
      }
    }

    public bool OSPEnabled {
      get { return (((SuperValue)base.Scalars[TartScalarIds.EnableOSPFlag]).GetBool()); }
      set { ((SuperValue)base.Scalars[TartScalarIds.EnableOSPFlag]).SetValue(value); }
    }

    public bool GPIBEnabled {
      get {
        int profGpib = GetTV(TocDef.TOC09_MM_GPIB_OPTION_MASK).GetInt();
        // Only bit 0 of the option mask is tested; a mask of 3 reports GPIB enabled, a mask of 2
        // does not.
        return ((profGpib & 0x00000001) == 0x00000001);
      }
    }

    /// <summary>
    /// A non-zero program id in slot 3 is looked up through the UI. With a zero program id, a
    /// non-zero register number in slot 4 supplies the text from that register, and otherwise slot
    /// 5 is split into a variable index (upper 16 bits) and a text index (lower 16 bits). For
    /// example, 0x00020005 selects variable 2 and text 5 and turns on flashing. If all three slots
    /// are zero the result is an empty string.
    /// </summary>
    private string getIseStatusString(int[] istat) {
      string text = "";
      int progName = istat[3];
      if (progName == 0) {
        int reg = istat[4];
        uint index = (uint)(istat[5]);
        if (reg != 0) {
          RegValue regVal = new RegValue(reg, 1, (ITartWrap)tart);
          regVal.FromTart();
          // Any register type other than STRING yields a message that names the type instead of
          // text.
          if (regVal.TC == TartCast.STRING) text = regVal.GetString();
          else text = "Bad MsgReg: " + regVal.TC.ToString();
        } else if (index != 0) {
          // the 0xFFFF0000 covers up to 64K text IDs
          int varInd = (int)((index & 0xFFFF0000) >> 16);
          int textInd = (int)(index & 0x0000FFFF);
          setFlashText(true);
          text = handleVariableText(varInd, textInd);
        }
      } else text = ares.TartUI.GetStatusStringText(progName);
      return (text);
    }

    // flashing text indicates error, operator should close wait-until dialog box via OSK, or via abort/stop test
    private void setFlashText(bool bFlash) {
      // Only bit 0x40 is changed; the other display bits are preserved.
      if (bFlash) StatusWhatToDisplay |= 0x40;
      else StatusWhatToDisplay &= ~0x40;
    }

    // Variable ISL guids to be added here as required, not all variables are in the variablesmanager at the moment
    private string handleVariableText(int iVarIndex, int iTextIndex) {
      // Index 0 and anything at or beyond the table length are rejected, as is a text index
      // outside the switch-text array, and each rejection returns the fallback text.
      if (iVarIndex > 0 && iVarIndex < variableTextGuidIndex.Length) {
        Guid targetId = variableTextGuidIndex[iVarIndex];
        IVariableDisplay varFind = VariablesManager.Instance.FindVariable(targetId);
        IVariablesHandler varhndlr = (MainApp.App as IVariablesApp).VariablesHandler;
        string[] replacementText = varFind.GetSwitchText(varhndlr.VariablePreferences, null);
        if (iTextIndex >= 0 && iTextIndex < replacementText.Length) return replacementText[iTextIndex];
      }
      return "Unresolved Variable Text";
    }
    #endregion

    #region UI support

    /// <summary>
    /// Stored as an int bucket scalar; onIseInfoChng checks it to decide whether to update timing.
    /// </summary>
    public StatVectorMode StatMode {
      get { return ((StatVectorMode)(((SuperValue)Bucket[TartScalarIds.StatusStatMode]).GetInt())); }
      set { ((SuperValue)Bucket[TartScalarIds.StatusStatMode]).SetValue((int)value); }
    }
    public string StatusText1 {
      get { return (((SuperValue)Bucket[ScalarIds.StatusText1]).GetString()); }
      set { ((SuperValue)Bucket[ScalarIds.StatusText1]).SetValue(value); }
    }

    public int StatusTimeLeft {
      get { return (((SuperValue)Bucket[ScalarIds.StatusTimeLeft]).GetInt()); }
      // Negative values are stored as 0, so a timing update where time taken exceeds the total
      // shows no time left.
      set { int newVal = (value > 0) ? value : 0; ((SuperValue)Bucket[ScalarIds.StatusTimeLeft]).SetValue(newVal); }
    }
    public int StatusTimeTaken {
      get { return (((ValueList)Bucket[ScalarIds.StatusTimeTaken]).GetInt(0)); }
      set { ((ValueList)Bucket[ScalarIds.StatusTimeTaken]).SetValue(0, value); }
    }
    /// <summary>
    /// Shares the StatusTimeTaken list scalar, using slot 1.
    /// </summary>
    public int StatusTotalTime {
      get { return (((ValueList)Bucket[ScalarIds.StatusTimeTaken]).GetInt(1)); }
      set { ((ValueList)Bucket[ScalarIds.StatusTimeTaken]).SetValue(1, value); }
    }

    public double StatusRequiredValue {
      get { return ((((SuperValue)Bucket[ScalarIds.StatusRequiredValue]).GetDouble())); }
      set { ((SuperValue)Bucket[ScalarIds.StatusRequiredValue]).SetValue(value); }
    }

    public double StatusCurrentValue {
      get { return ((((SuperValue)Bucket[ScalarIds.StatusCurrentValue]).GetDouble())); }
      set { ((SuperValue)Bucket[ScalarIds.StatusCurrentValue]).SetValue(value); }
    }

    /// <summary>
    /// Point number for Steady state sweeps or point SURps
    /// </summary>
    public int StatusPointNumber {
      get { return ((((SuperValue)Bucket[ScalarIds.StatusPointNumber]).GetInt())); }
      // The point setters write inside a bucket transaction, whereas the earlier status setters do
      // not.
      set { using (Transaction.On(Bucket)) { ((ValueList)Bucket[ScalarIds.StatusPointNumber]).SetValue(0, value); } }
    }

    /// <summary>
    /// Total point for Steady state sweeps or total point for SURps
    /// </summary>
    public int StatusPointTotal {
      // Slot 1 of the StatusPointNumber list, initialised to 1000 in initScalars.
      get { return ((((ValueList)Bucket[ScalarIds.StatusPointNumber]).GetInt(1))); }
      set { using (Transaction.On(Bucket)) { ((ValueList)Bucket[ScalarIds.StatusPointNumber]).SetValue(1, value); } }
    }

    public int StatusPointsLeft {
      get { return ((((SuperValue)Bucket[ScalarIds.StatusPointsLeft]).GetInt())); }
      set { using (Transaction.On(Bucket)) { ((SuperValue)Bucket[ScalarIds.StatusPointsLeft]).SetValue(value); } }
    }

    public int StatusWhatToDisplay {
      get { return ((((SuperValue)Bucket[ScalarIds.StatusWhatToDisplay]).GetInt())); }
      // Holds display-control bits, including the 0x40 flashing bit toggled by setFlashText.
      set { using (Transaction.On(Bucket)) { ((SuperValue)Bucket[ScalarIds.StatusWhatToDisplay]).SetValue(value); } }
    }

    #endregion
  }
}

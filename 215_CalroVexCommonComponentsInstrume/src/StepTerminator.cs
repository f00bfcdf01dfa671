#region Using Directives

#region Namespace Using Directives
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using CalroVex.PublicInterfaces.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
#endregion // Namespace Using Directives

#region Class Reference Using Directives
using AresVariablesG2 = CalroVex.CommonComponents.InstrumentAresG2.AresG2Variables;
using RvConsts = CalroVex.CommonComponents.RheologyGeneral.RheologyVariableConstants;
using TartWrap = CalroVex.AresLink.TartDBWrapper.TartWrap;
using TdbID = CalroVex.AresLink.TartDBWrapper.AresG2ID;
#endregion // Class Reference Using Directives

#endregion // Using Directives

namespace CalroVex.CommonComponents.InstrumentAresG2
  {
  /// <summary>
  /// Terminates data collection loop if a specified abort variable is outside of 
  /// specified limits, or equilibrium is achieved for a between a specified number 
  /// of data points (within a certain tolerance).
  /// </summary>
  public class StepTerminator : IStepTerminator
    {
    #region Fields
    readonly ITartInstrument tartInstr;
    private TartWrap.RxTrig rxTrig;
    bool    bAbortOn  = false;
    Guid    abortVarId = System.Guid.Empty;
    CalroVex.CommonComponents.Variables.Variable abortVar = null;
    double  abortValue = 0.0,
            abortMax       = double.MaxValue,
            abortMin       = double.MinValue;
    bool    bEquilOn   = false;
    Guid    equilVarId = System.Guid.Empty;
    CalroVex.CommonComponents.Variables.Variable equilVar = null;
    double  equilTol   = 0.0;
    int     equilCnt   = 0;
    List<double> equilList = null;
    string termMsg = null;
    //
    readonly object lockFlag = new object();
    /// <summary>FLGAG THREAD aware compute object dirty</summary>
    bool dirtyFlag = false;
    bool isDirty
      {
      get { lock (lockFlag) return dirtyFlag; }
      set { lock (lockFlag) dirtyFlag = value; }
      }
    #endregion Fields
    #region Constants
    /// <summary>Common field in TestSaveItems table</summary>
    const int stepTermEventId = 1111;
    #endregion Constants
    #region Constructors

    /// <summary>
    /// Ctor embedded IStepTerminator (by concrete class) 
    /// </summary>
    public StepTerminator(ITartInstrument tartInstr)
      {
      this.tartInstr = tartInstr;
      initTart(tartInstr.SuperTart);
      }

    void initTart(CalroVex.AresLink.TartDBWrapper.ISuperTartDB tart)
      {
      tart.SetTimedSubscribe(CalroVex.AresLink.Toc09Def.TocDef.TOC09_StepTermIntData, TartWrap.SyncRate._100ms);
      tart.SetTimedSubscribe(CalroVex.AresLink.Toc09Def.TocDef.TOC09_StepTermFloatData, TartWrap.SyncRate._100ms);
      rxTrig = stepTermUpdateRx;
      tart.SetRxTrig(15, rxTrig); // Mainframe audit channel
      tart.RegisterRxTrig(CalroVex.AresLink.Toc09Def.TocDef.TOC09_StepTermIntData, 15);
      tart.RegisterRxTrig(CalroVex.AresLink.Toc09Def.TocDef.TOC09_StepTermFloatData, 15);
      }
    // Signature defined for SetRxTrig method
    int stepTermUpdateRx(IntPtr TcxPtr, int ObjId, int iStart, int iEnd)
      {
      return 1; // handled so don't call the handlers
      }
    #endregion Constructors
    #region IStepTerminator interface overrides

    /// <summary>
    /// Check for equilibrium or abort conditions. If encountered, stop the rheometer
    /// if we are live and running.
    /// </summary>
    /// <param name="rm">Results matrix for the run (i.e. for the ResultsManager)</param>
    /// <returns>false if we had a condition such that we needed to abort.</returns>
    public bool CheckPoint(CalroVex.CommonComponents.ResultsHandler.ResultsMatrix rm)
      {
      // Only a running instrument is checked; returning false here does not log an event or change
      // step.
      if(tartInstr.RunState != CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.RunState.Running)
        return false;
      // ReBuildInfo runs on the checking thread, so the flag only marks that the settings need
      // re-reading.
      if(isDirty)
        {
        ReBuildInfo();
        isDirty = false;
        }
      // return true if no termination criteria were hit.
      bool bGoNextStep = true;
      int iptCheck;
      // The reads, AddVariable calls and checks happen inside one transaction on the results
      // matrix.
      using (var tfl = CalroVex.CommonComponents.General.Transaction.On(rm))
        {
        iptCheck = whatPointToCheck(rm);
        if (iptCheck >= 0)
          {
          if (abortVar != null && bAbortOn)
            {
            // Adding the variable to the matrix ensures GetDouble can read a column for it.
            if (!rm.ContainsVariable(abortVar.Id)) rm.AddVariable(abortVar.Id);
            bGoNextStep = checkTerminate(iptCheck, rm); // aborted - end of current step
            } // Abort
          // Equilibrium is only evaluated when the abort check did not already end the step.
          if (equilVar != null && bEquilOn && bGoNextStep)
            {
            if (!rm.ContainsVariable(equilVar.Id)) rm.AddVariable(equilVar.Id);
            bGoNextStep = checkEquil(iptCheck, rm);
            } // Equilibrium
          } // there's data
        } // transaction over
      if (!bGoNextStep)
        {
        string msg =  rm.Zone.Name + " " + termMsg;
        MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, (ushort)TAResult.StepAborted, msg, null);
        addEvent(rm, iptCheck, msg);
        // When a test is queued on the instrument, the step change is suppressed and that is
        // logged as a second event instead.
        if(!TestCached)
          tartInstr.GoToNext();
        else
          {
          msg = Properties.Resources.StepTerminator_CheckPoint__Suppressing_step_change_due_to_queued_step;
          MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, (ushort)TAResult.TerminatorSuppressed, msg, null);
          addEvent(rm, iptCheck, msg);
          }
        // After a termination both checks stay off until ReBuildInfo reloads the settings.
        reset(); // just doesn't resolve equil with new variable
        } // did terminate
      return bGoNextStep;
      }
    /// <summary>
    /// Determine which point to check by step proceedure type. Usually its just the current point
    /// but for stepwave's it needs to be the most recent point with a non-zero wave position
    /// </summary>
    int whatPointToCheck(CalroVex.CommonComponents.ResultsHandler.ResultsMatrix rm)
      {
      // PointCount 0 gives -1, which CheckPoint treats as no data.
      int iptCheck = rm.PointCount - 1; // always current point except for:
      if (rm.Zone.ProcedureType == CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.FlowTest
        && rm.Zone.RampType == (int)AresG2RampType.MultiWave)
        {
        Guid waveCheck = MultiWaveCheckId;  // this is the variable for current wave pos, angle, temperature, ...
        // For multi-wave flow tests, walk back past points whose wave position is zero; if all are
        // zero the result is -1.
        do
          {
          double v = rm.GetDouble(waveCheck, iptCheck);
          if(v != 0.0)
            break;
          else
            iptCheck--;
          } while (iptCheck >= 0);
        }
      return iptCheck; // -1 event we don't have accumulated data
      }
    /// <summary>lazy ctor Variable on first use </summary>
    Guid MultiWaveCheckId
      {
      get 
        {
        // Guid.Empty marks not yet resolved, so the lookup happens once per instance.
        if(multiWaveId == Guid.Empty)
          {
          var varId = (tartInstr.InstrumentType == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.Gemini) 
            ? CalroVex.AresLink.Toc09Def.TocDef.TOC09_WavePositionLin_DATA // 224
            : CalroVex.AresLink.Toc09Def.TocDef.TOC09_WavePositionRot_DATA;
          multiWaveId = AresVariablesG2.GetVariable((AresG2VariableIndex)varId);
          }
        return multiWaveId;
        }
      }
    Guid multiWaveId = Guid.Empty;
    /// <summary>
    /// Add the event to the EventDisplayGrid
    /// </summary>
    /// <param name="rm">The ResultsMatrix associated with the current Step</param>
    /// <param name="ipt">Point no. to associate event with</param>
    void addEvent(CalroVex.CommonComponents.ResultsHandler.ResultsMatrix rm, int ipt, string evtStr)
      {
      CalroVex.CommonComponents.ResultsHandler.ResultsMatrix rmEvt = rm.Zone.InstrumentEvents;
      if (rmEvt.AddPoint())
        {
        // The event time comes from point ipt of the step results; with no points the event row is
        // added but left unset.
        if (rm.PointCount > 0)
          {
          int iResultPointToUse = ipt;
          double time = rm.GetDouble(CalroVex.CommonComponents.Variables.VariableConstants.ExperimentTimeSeconds,
                                     iResultPointToUse);
          int iPointToSet = rmEvt.PointCount - 1;
          rmEvt.SetValue(CalroVex.CommonComponents.Variables.VariableConstants.TimeSeconds,
                         iPointToSet,
                         time,
                         CalroVex.CommonComponents.ResultsHandler.FromExperiment.Current);
          rmEvt.SetValue(CalroVex.CommonComponents.Variables.VariableConstants.EventId,
                          iPointToSet,
                          stepTermEventId,
                          CalroVex.CommonComponents.ResultsHandler.FromExperiment.Current);
          rmEvt.SetValue(CalroVex.CommonComponents.Variables.VariableConstants.EventDescription,
                          iPointToSet,
                          evtStr,
                          CalroVex.CommonComponents.ResultsHandler.FromExperiment.Current);
          }
        }
      }
    /// <summary>
    /// After Start/Step, re-read instrument values. This resets the equil class-level equilCnt and equilTol
    /// values.
    /// </summary>
    /// <returns>true if successful.</returns>
    public bool ReBuildInfo()
      {
      int[] tdRes = (int[])tartInstr.SuperTart.GetObject(CalroVex.AresLink.Toc09Def.TocDef.TOC09_StepTermIntData);
      float[] tdResPrec = (float[])tartInstr.SuperTart.GetObject(CalroVex.AresLink.Toc09Def.TocDef.TOC09_StepTermFloatData);

      if(tdRes != null && tdResPrec != null)
        {
        // first Ordinal position is agregate flags
        int i32Flags = tdRes[0];

        // Bit 0 of the flags word enables the abort check; bits 1 and 2 select whether the single
        // abort value acts as the lower or the upper limit.
        bAbortOn = ((i32Flags & 0x1) == 1);
        // Words 1..4 hold the abort variable Guid, word 5 the equilibrium settings and words 6..9
        // the equilibrium Guid, so tdRes must have at least 10 entries.
        abortVarId  = buildGuid(tdRes, 1);
        abortValue  = tdResPrec[0];
        // An unselected limit stays at double.MinValue/MaxValue so that side never trips. With
        // both bits set, min and max are equal and any value other than exactly abortValue
        // terminates.
        abortMin    = ((i32Flags & 0x2) == 2) ? abortValue : double.MinValue;
        abortMax    = ((i32Flags & 0x4) == 4) ? abortValue : double.MaxValue;
        // A None variable disables the check; abortVar keeps whatever it held before, so
        // CheckPoint relies on bAbortOn as well.
        if (abortVarId == RvConsts.NoneVariable)
          bAbortOn = false;
        else
          abortVar = CalroVex.CommonComponents.Variables.VariablesManager.Instance.FindVariable(abortVarId);

        equilVarId = buildGuid(tdRes, 6);
        var i32_5 = tdRes[5];
        bEquilOn  = (i32_5 & 0x1) == 1;
        // Word 5 packs the enable flag in bit 0 and the point count in the remaining bits; e.g.
        // 0x15 gives enabled with a count of 10.
        equilCnt  = i32_5 >> 1;
        // The instrument sends the tolerance as a percent; 2.5 becomes 0.025 to compare with the
        // fractional spread in checkEquil.
        equilTol  = tdResPrec[1] / 100.0; // PCTF
        if (equilVarId == RvConsts.NoneVariable)
          bEquilOn = false;
        else
          equilVar = CalroVex.CommonComponents.Variables.VariablesManager.Instance.FindVariable(equilVarId);

        return true;
        } // query ok
      return false;
      }
    #endregion IStepTerminator interface overrides
    #region Private methods
    bool TestCached => ((AresG2Instrument)tartInstr).JamVector.CheckTestCached();
    /// <summary>
    /// Check to see if the value of the abortVar is such that we should terminate the step.
    /// </summary>
    /// <param name="rm">The RM storing the abort variable</param>
    /// <returns>false is terminate</returns>
    bool checkTerminate(int ipt, CalroVex.CommonComponents.ResultsHandler.ResultsMatrix rm)
      {
      if(bAbortOn )
        {
        // The read value replaces abortValue, which ReBuildInfo set from the limit.
        abortValue = rm.GetDouble(abortVarId, ipt);
        if (abortValue < abortMin)
          {
          termMsg = String.Format(Properties.Resources.StepTerminator_LessThan,
                                  getVarName(abortVar),
                                  getValueStr(abortVarId, abortValue),
                                  getValueStr(abortVarId, abortMin));
          return false;
          }
        if (abortValue > abortMax)
          {
          termMsg = String.Format(Properties.Resources.StepTerminator_GreaterThan,
                                  getVarName(abortVar),
                                  getValueStr(abortVarId, abortValue),
                                  getValueStr(abortVarId, abortMax));
          return false;
          }
        }
      return true;  // non termination
      }
    /// <summary>
    /// If applicable, determine if abortVar has equilibrated or not.
    /// </summary>
    /// <param name="rm">The RM for the abortVar</param>
    /// <returns>true if the abortVar has equilibrated (or this method does not apply)</returns>
    bool checkEquil(int ipt, CalroVex.CommonComponents.ResultsHandler.ResultsMatrix rm)
      {
      // Needs strictly more points than equilCnt; with equilCnt 0 the list would be empty and
      // Max() would throw, so the count must be positive when enabled.
      if (bEquilOn && rm.PointCount > equilCnt && ipt >= equilCnt)
        {
        equilList = new List<double>(equilCnt);
        for (int j = 0; j < equilCnt; j++)
          {
          // Takes the latest equilCnt points ending at ipt, going backwards.
          double objCur = rm.GetDouble(equilVarId, (ipt - j));
          equilList.Add(objCur);
          }
        double max  = equilList.Max();
        double min  = equilList.Min();
        double avg  = Math.Abs(equilList.Average());
        // Spread relative to the mean magnitude: values 99, 100, 101 give 2/100 = 0.02. A zero
        // mean yields 0, which counts as settled.
        double diff = (avg != 0.0) ? (max - min) / avg : 0.0;
        // Still changing by more than the tolerance, so keep collecting.
        if( diff > equilTol)
          return true;
        else
          {
          termMsg =  String.Format(Properties.Resources.StepTerminator_Equil,
                               getVarName(equilVar),
                               formatDbl(diff));
          return false;
          }
        }
      return true;  // non termination
      }
    /// <summary>
    /// Reset so there is no termination
    /// </summary>
    void reset()
      {
      bAbortOn = bEquilOn = false;
      abortVarId = equilVarId = System.Guid.Empty;
      abortValue = 0.0;
      abortMax   = double.MaxValue;
      abortMin   = double.MinValue;
      equilTol   = 0.0;
      equilCnt   = 0;
      }
    #endregion Private methods
    #region Conversions and Formatters
    /// <summary>
    /// Convert 4 uints w/o any ordering for Endian to reconstitute Guid objs
    /// </summary>
    /// <param name="ii">Array of 6 ints to grab from</param>
    /// <param name="iOff">The offset to start grabbing</param>
    /// <returns>The buitl Guid</returns>
    public static Guid buildGuid(int[] ii, int iOff)
      {
      // Each int is split low byte first into 4 bytes, 16 bytes in all, and passed to the Guid
      // byte-array constructor; iOff+3 must be inside the array.
      uint[] uivals = new uint[ 4];
      for (int i = 0; i < (4); i++)
        uivals[i] = (uint)ii[i + iOff];
      var bytArr = new byte[16];
      for (int i = 0; i < (4); i++)
        {
        int ioff = 4 * i;
        uint uival = uivals[i];
        bytArr[ioff + 0] = (byte)((uival & 0x000000ff));
        bytArr[ioff + 1] = (byte)((uival & 0x0000ff00) >> 8);
        bytArr[ioff + 2] = (byte)((uival & 0x00ff0000) >> 16);
        bytArr[ioff + 3] = (byte)((uival & 0xff000000) >> 24);
        }
      return new Guid(bytArr);
      }
    /// <summary>
    /// Get the formatted value of a comparison variable.
    /// </summary>
    /// <param name="val">Value of value to format</param>
    /// <param name="varId">Variable id value</param>
    /// <returns>The formatted value</returns>
    protected string getValueStr(Guid varId, double val)
      {
      CalroVex.CommonComponents.Variables.IVariablesHandler varsH = tartInstr.TartUI.VariablesHandler;
      CalroVex.CommonComponents.Variables.IVariablePreferences prefs = tartInstr.TartUI.VariablesHandler.VariablePreferences;
      CalroVex.CommonComponents.Variables.IVariableDisplay varDisplay = varsH.GetVariable(varId);
      return varDisplay.Format(val, prefs, null, false, 0, false);
      }
    /// <summary>
    /// Get the name of the Variable
    /// </summary>
    /// <param name="var">The Variable</param>
    /// <returns>Its name</returns>
    protected string getVarName(CalroVex.CommonComponents.Variables.Variable var)
      {
      return var.GetCurrentName(null, null, null);
      }
    /// <summary>
    /// Format a double value for the equilibrium pct to 3 decimal places
    /// </summary>
    protected string formatDbl(double val)
      {
      return CalroVex.CommonComponents.General.DoubleFormatter.Format(val, CalroVex.CommonComponents.General.DoubleFormatter.DoubleFormat.G, 8, 3, false);
      }

    #endregion Conversions and Formatters
    }
  }

/*
 * Registers the ARES-G3 general scalars with the base control class, and through a
 * TartValueScalarDictionary ties callbacks to the version objects and the Seq1 semaphore in the
 * instrument's TART database. Version values are decoded into text as they change. Most semaphores
 * posted by the running ISL program are acknowledged by writing WaitClear back, while UI ones are
 * parked in uiSemaphore until HandleUISemaphore passes them on. Host writes follow one pattern:
 * SetObject, PushObjectToServer, then usually WaitTx. GoToNext and Override act on the script by
 * jamming registers, stopping the stage, aborting or clearing the semaphore, chosen by skip or
 * override type.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG3.Realtime;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.ISLCode;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using BaseOp = CalroVex.ISLCode.BaseOp;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// General scalars of an ARES-G3: instrument options (active option, OSP), the ISE status
    /// vector shown to the operator, software versions, the step vector of the running sequence
    /// and the Seq1 semaphore the ISL program uses to ask the host for actions.
    /// </summary>
    public sealed class AresTartScalars : InstrControlBase, ITartInstrControlBase, IStatusScalars
    {
        /// <summary>
        /// Passed to the base constructor as the id of this class's bucket.
        /// </summary>
        public static Guid TartBucketGuid = new Guid("29DF83D8-48A3-4c98-9E56-462F9BBB6231");

        /// <summary>
        /// Length of both iStat and fStat; InitIseStateVectors writes iStat[4], so it must stay
        /// above 4.
        /// </summary>
        private const int statArrayLength = 8;
        // generic long time ago for Ares tests
        private const double longTimeAgo = -1000;

        private readonly ISuperTartDB tart;
        private readonly AresG3Instrument ares;
        private TartValueScalarDictionary tvsd;
        /// <summary>
        /// Set while HandleUISemaphore runs, so a call made while one is in progress returns at
        /// once without touching the UI.
        /// </summary>
        private bool inUISemaphore;
        /// <summary>
        /// Last UI semaphore stored by doSemaphore, Idle when none is pending; written and read
        /// under uiLock.
        /// </summary>
        private Seq1Semaphore uiSemaphore = Seq1Semaphore.Idle;
        private readonly object uiLock = new object();

        /// <summary>
        /// Returned as is by OptionScalarSet; initScalars puts only ActiveOptionID and
        /// EnableOSPFlag in it, while all five option ids go into saveScalarIds.
        /// </summary>
        private readonly List<Guid> optionScalarSet = new List<Guid>();

        /// <summary>
        /// Appended to the base class's list on every read of SaveScalarSet.
        /// </summary>
        private readonly Guid[] saveScalarIds = { TartScalarIds.ActiveOptionID, RheologyScalarIds.ProcedureDETADeviceID, RheologyScalarIds.ProcedureUVDeviceID,
            TartScalarIds.EnableOSPFlag, RheologyScalarIds.ProcedureERDeviceID };

        // match each version scalar with its TD (for notification)
        private readonly Dictionary<TocDef, Guid> versionDic = new Dictionary<TocDef, Guid>();

        // arrays for ISE status vectors
        private readonly int[] iStat = new int[statArrayLength];
        /// <summary>
        /// pushIseStatus sends iStat and fStat whole, so every slot is written on each push.
        /// </summary>
        private readonly float[] fStat = new float[statArrayLength];

        /// <summary>
        /// The two gap and temperature readings of a tool expansion measurement: ToolExpanT1 sets
        /// the first pair and zeroes the second, ToolExpanT2 sets the second and uses both.
        /// </summary>
        private double gapOne, gapTwo, tempOne, tempTwo;

        /// <summary>
        /// instr must be an AresG3Instrument; otherwise the as cast leaves ares null and reading
        /// SuperTart throws a NullReferenceException.
        /// </summary>
        public AresTartScalars(IInstrument instr) : base(instr, TartBucketGuid)
        {
            ares = instr as AresG3Instrument;
            tart = ares.SuperTart;
            // Runs after tart is assigned because initScalars adds objects to Tart.TartDic.
            initScalars();
        }

        protected override void initScalars()
        {
            base.initScalars();

            // Backs StatMode, starting at 0.
            AddBucket(TartScalarIds.StatusStatMode, 0);

            // Created before addVersionScalar and the semaphore registration, which both append to
            // it.
            tvsd = new TartValueScalarDictionary(this);

            // software versions, shown as text once the instrument reports them
            addVersionScalar(TocDef.INFO_VER_DSP, TartScalarIds.AresDSPVer);
            addVersionScalar(TocDef.INFO_VER_WINCE, TartScalarIds.AresCEVer);

            // ISL triggered semaphore
            tvsd.AppendScalar(TocDef.SEQ1_SEMAPHORE, new TartValue.ValueChanged(onSemaphoreChng));

            // Holds the coefficient toolExpansionPoint computes on ToolExpanT2; stays 0 until
            // then.
            AddBucket(TartScalarIds.ToolExpansionCalc, 0d);

            // options
            AddBucket(TartScalarIds.ActiveOptionID, 0);
            AddBucket(TartScalarIds.EnableOSPFlag, 0);
            AddBucket(RheologyScalarIds.ProcedureDETADeviceID, 0);
            AddBucket(RheologyScalarIds.ProcedureUVDeviceID, 0);
            AddBucket(RheologyScalarIds.ProcedureERDeviceID, 0);
            // The DETA limits start at 10, 1e6 and 20; they get buckets but are in neither the
            // option set nor saveScalarIds.
            AddBucket(RheologyScalarIds.ProcedureDETAMaxVoltage, 10d);
            AddBucket(RheologyScalarIds.ProcedureDETAMaxFrequency, 1e6);
            AddBucket(RheologyScalarIds.ProcedureDETAMinFrequency, 20d);
            optionScalarSet.Add(TartScalarIds.ActiveOptionID);
            optionScalarSet.Add(TartScalarIds.EnableOSPFlag);

            // Status vector scalars
            AddBucket(ScalarIds.StatusText1, "");
            AddBucket(ScalarIds.StatusTimeLeft, 0);
            // Time taken is a two-element list: element 0 is time taken and element 1 is total time.
            AddBucket(ScalarIds.StatusTimeTaken);
            ((ValueList)Bucket[ScalarIds.StatusTimeTaken]).Count = 2;
            AddBucket(ScalarIds.StatusWhatToDisplay, 0);
            // Point number is a two-element list: element 0 is the point and element 1 the total.
            AddBucket(ScalarIds.StatusPointNumber);
            ((ValueList)Bucket[ScalarIds.StatusPointNumber]).Count = 2;
            AddBucket(ScalarIds.StatusPointsLeft, 0);

            // Step index and step vector are read and written by the step vector methods; location
            // and serial number by Location and UpdateInstrTextScalars.
            Tart.TartDic.Add(TocDef.SEQ1_STEPINDEX);
            Tart.TartDic.Add(TocDef.SEQ1_STEPVECTOR);
            Tart.TartDic.Add(TocDef.INFO_LOCATION);
            Tart.TartDic.Add(TocDef.INFO_SERIALNO);
            Tart.TartDic.Add(TocDef.ExpMaxRate);
        }

        public override List<Guid> SaveScalarSet
        {
            get
            {
                // Each read takes the base list and appends saveScalarIds to it.
                List<Guid> list = base.SaveScalarSet;
                list.AddRange(saveScalarIds);
                return list;
            }
        }

        public override List<Guid> OptionScalarSet
        {
            // Hands out the field itself, so a caller that changes the list changes this
            // instance's set.
            get { return optionScalarSet; }
        }

        public ISuperTartDB Tart { get { return tart; } }

        public TartValueScalarDictionary TartScalarDic { get { return tvsd; } }

        private TartValue GetTV(TocDef td) { return Tart.TartDic.GetTV(td); }

        /// <summary>
        /// Casts the location object to string; UpdateInstrTextScalars is the path that writes it.
        /// </summary>
        public string Location { get { return (string)((ITartWrap)Tart).GetObject(TocDef.INFO_LOCATION); } }

        /// <summary>
        /// The calibration date object stamped when the ISL program posts the CalDateTime semaphore.
        /// </summary>
        public TocDef ActiveCalTD { get; set; }

        /// <summary>
        /// Pushes the instrument location and serial number from the control scalars to the
        /// instrument, cut to the length the instrument objects hold.
        /// </summary>
        public void UpdateInstrTextScalars()
        {
            pushInstrText(TocDef.INFO_LOCATION, ScalarIds.InstrumentLocation);
            pushInstrText(TocDef.INFO_SERIALNO, ScalarIds.InstrumentSerialNumber);
        }

        private void pushInstrText(TocDef td, Guid textId)
        {
            ITartWrap tw = Tart;
            // An instrument whose control scalars lack this id is left untouched.
            if (!ares.ControlScalars.ContainsScalar(textId)) return;
            // A null control value is written as an empty string.
            string objStr = ares.ControlScalars[textId].GetString() ?? "";
            // GetObjQty gives the object's length: for a 16-character object, a 20-character text
            // is cut to its first 16.
            int maxLen = tw.GetObjQty(td);
            if (objStr.Length > maxLen) objStr = objStr.Substring(0, maxLen);
            tw.SetObject(td, objStr);
            tw.PushObjectToServer(td);
        }

        // starts a software upgrade of the PIC if required
        public void UpdatePICCode() { ((ITartWrap)Tart).SetCmdOpRemote(BaseOp.OpId.UpgradePIC, new UVar(1u)); }

        public AresFeaturesID ActiveFeature
        {
            // Casts the stored int to AresFeaturesID with no range check, so an unknown number
            // yields an undefined enum value.
            get { return (AresFeaturesID)(((SuperValue)Scalars[TartScalarIds.ActiveOptionID]).GetInt()); }
        }

        public bool OSPEnabled
        {
            get { return ((SuperValue)Scalars[TartScalarIds.EnableOSPFlag]).GetBool(); }
            set { ((SuperValue)Scalars[TartScalarIds.EnableOSPFlag]).SetValue(value); }
        }

        #region versions

        /// <summary>
        /// The callback decodes changes, the bucket starts as the uninitialised text, and
        /// versionDic lets onVersionChng find the bucket; registering the same td twice makes
        /// Dictionary.Add throw.
        /// </summary>
        private void addVersionScalar(TocDef td, Guid id)
        {
            tvsd.AppendScalar(td, new TartValue.ValueChanged(onVersionChng));
            AddBucket(id, Resources.VersionScalarUninit);
            versionDic.Add(td, id);
        }

        public void PostVersionNotification()
        {
            // Until the instrument reports a version, its bucket still holds the uninitialised
            // text, and that text is what the notice shows.
            string ceVersion = ((SuperValue)Bucket[versionDic[TocDef.INFO_VER_WINCE]]).GetString();
            string dspVersion = ((SuperValue)Bucket[versionDic[TocDef.INFO_VER_DSP]]).GetString();
            string notifyStr = string.Format(Resources.AresTartScalars_VersionNotify, ceVersion, dspVersion);
            // A non-master instrument gets an extra note appended.
            if (!Instr.IsMaster) notifyStr += Resources.AresTartScalars_NonMaster;
            ares.Notify(29005, EvtSeverity.Info, notifyStr, false);
        }

        // Versions are packed as years since 2000 in the high 16 bits and month*100+day in the low 16 bits.
        private void onVersionChng(ITartWrap tw, TocDef tdChng)
        {
            // Only objects registered through addVersionScalar are decoded.
            if (!versionDic.ContainsKey(tdChng)) return;
            string str;
            int val = GetTV(tdChng).GetInt();
            // Zero means no version was reported.
            if (val == 0) str = Resources.VersionScalarUnknown;
            else
            {
                // The uint cast makes the shift logical, so a set top bit does not sign-extend;
                // the high half alone gives yr, up to 2000 + 65535.
                int yr = 2000 + (int)(((uint)val & 0xffff0000) >> 16);
                int val2 = val & 0x0000ffff;
                int mon = val2 / 100;
                int day = val2 - (mon * 100);
                // Out-of-range parts fall back to V2000.1.1; a low half of 1340, for example,
                // splits into month 13 and day 40 and is replaced.
                if (day > 31 || mon > 12 || yr > 2100)
                {
                    day = 1;
                    mon = 1;
                    yr = 2000;
                }
                str = string.Format("V{0}.{1}.{2}", yr, mon, day);
            }
            ((SuperValue)Bucket[versionDic[tdChng]]).SetValue(str);
        }

        #endregion versions

        #region step vector

        /// <summary>
        /// Writes the exec code of each sequence step and its step index; unused slots get exec code 0
        /// and index -1. Returns false when the instrument has no step vector.
        /// </summary>
        public bool SetStepVector(List<int> seqStepNum)
        {
            ITartWrap tw = Tart;
            // An object type of NONE means the instrument has no step vector, so nothing is
            // written.
            if (tw.GetObjType(TocDef.SEQ1_STEPVECTOR) == TartCast.NONE) return false;
            // Every slot up to the object length is written, so steps left from an earlier
            // sequence are cleared.
            int objQty = tw.GetObjQty(TocDef.SEQ1_STEPVECTOR);
            for (int i = 0; i < objQty; i++)
            {
                // With three steps and five slots, slots 0 to 2 get the codes and indexes 0 to 2,
                // and slots 3 and 4 get 0 and -1; steps past the object length are dropped.
                int stepVal = (i < seqStepNum.Count) ? seqStepNum[i] : 0;
                int repVal = (i < seqStepNum.Count) ? i : -1;
                tw.SetObject(TocDef.SEQ1_STEPINDEX, i, repVal);
                tw.SetObject(TocDef.SEQ1_STEPVECTOR, i, stepVal);
            }
            // Both objects are pushed before waiting on either; the WaitTx results are ignored, so
            // the result is true whenever the vector exists.
            tw.PushObjectToServer(TocDef.SEQ1_STEPINDEX);
            tw.PushObjectToServer(TocDef.SEQ1_STEPVECTOR);
            tw.WaitTx(TocDef.SEQ1_STEPINDEX);
            tw.WaitTx(TocDef.SEQ1_STEPVECTOR);
            return true;
        }

        public bool SetStepVectorIndex(int[] v)
        {
            ITartWrap tw = Tart;
            // Writes v from slot 0 and leaves later slots as they were; the result is WaitTx for
            // the index object.
            for (int i = 0; i < v.Length; i++)
                tw.SetObject(TocDef.SEQ1_STEPINDEX, i, v[i]);
            tw.PushObjectToServer(TocDef.SEQ1_STEPINDEX);
            return tw.WaitTx(TocDef.SEQ1_STEPINDEX);
        }

        /// <summary>
        /// The repeat count occupies the high 16 bits and the exec code the low 16 bits of a step.
        /// </summary>
        public bool SetRepeatCount(int stepInd, int repeatCnt)
        {
            ITartWrap tw = Tart;
            // Starts from the step vector value GetObject returns, keeping that step's exec code.
            int[] ary = (int[])tw.GetObject(TocDef.SEQ1_STEPVECTOR);
            int mask = ary[stepInd] & 0xFFFF;
            // A step holding 0x00030007 (repeat 3, code 7) with repeatCnt 5 becomes 0x00050007;
            // the old repeat bits are masked off before the new count is ORed in.
            mask |= (repeatCnt << 16);
            tw.SetObject(TocDef.SEQ1_STEPVECTOR, stepInd, mask);
            tw.PushObjectToServer(TocDef.SEQ1_STEPVECTOR);
            return tw.WaitTx(TocDef.SEQ1_STEPVECTOR);
        }

        #endregion step vector

        #region ISE status vectors

        public void InitIseStateVectors()
        {
            for (int i = 0; i < statArrayLength; i++)
            {
                iStat[i] = 0;
                fStat[i] = 0;
            }
            // After the clear, only these two integer slots are non-zero.
            iStat[0] = 1;
            iStat[4] = 404;
            pushIseStatus();
        }

        /// <summary>
        /// Same as InitIseStateVectors but leaves every slot zero.
        /// </summary>
        public void FlushIseStateVectors()
        {
            for (int i = 0; i < statArrayLength; i++)
            {
                iStat[i] = 0;
                fStat[i] = 0;
            }
            pushIseStatus();
        }

        private void pushIseStatus()
        {
            ITartWrap tw = Tart;
            tw.SetObject(TocDef.SEQ1_INTSTAT, iStat);
            tw.SetObject(TocDef.SEQ1_FLTSTAT, fStat);
            tw.PushObjectToServer(TocDef.SEQ1_INTSTAT);
            // No WaitTx here, unlike the semaphore and step vector writes.
            tw.PushObjectToServer(TocDef.SEQ1_FLTSTAT);
        }

        #endregion ISE status vectors

        #region semaphores

        private void onSemaphoreChng(ITartWrap tw, TocDef tdChng)
        {
            // Read outside the try, so a failure here is not caught by the handler below.
            Seq1Semaphore seq = (Seq1Semaphore)(GetTV(tdChng).GetInt());
            try
            {
                // Semaphores are acted on only by the master instrument while running or completing.
                if ((Instr.IsRunning || Instr.RunState == RunState.Completing) && Instr.IsMaster)
                    doSemaphore(seq);
            }
            catch (Exception e)
            {
                // Any exception from doSemaphore is notified and WaitClear is written back, so the
                // semaphore is still cleared on the instrument.
                string message = "onSemaphoreChng() Exception: " + seq.ToString() + " : " + e.Message;
                ares.Notify(NotificationLevel.Error, TartInstrError.SemaphoreException, message);
                pushSemaphore(Seq1Semaphore.WaitClear);
            }
        }

        private void pushSemaphore(Seq1Semaphore seq)
        {
            ITartWrap tw = Tart;
            // Writing WaitClear through here is how each handled semaphore is acknowledged; WaitTx
            // makes the method wait for the transmit.
            tw.SetObject(TocDef.SEQ1_SEMAPHORE, (int)seq);
            tw.PushObjectToServer(TocDef.SEQ1_SEMAPHORE);
            tw.WaitTx(TocDef.SEQ1_SEMAPHORE);
        }

        private void doSemaphore(Seq1Semaphore seq)
        {
            switch (seq)
            {
                case Seq1Semaphore.WaitStart:
                    // wait (one second) for the program to start in Seq1 mode
                    Thread.Sleep(1000);
                    // The one-second sleep runs on the thread that delivered the callback, before
                    // the acknowledgement.
                    pushSemaphore(Seq1Semaphore.WaitClear);
                    break;

                case Seq1Semaphore.ToolExpanT1:
                case Seq1Semaphore.ToolExpanT2:
                    // toolExpansionPoint records the reading first and always returns WaitClear.
                    pushSemaphore(toolExpansionPoint(seq));
                    break;

                case Seq1Semaphore.DataLogOn:
                case Seq1Semaphore.DataLogOnTq:
                case Seq1Semaphore.DataLogOnVel:
                    // Acknowledged before the data log changes; with no DataLog the semaphore is
                    // still cleared.
                    pushSemaphore(Seq1Semaphore.WaitClear);
                    if (ares.DataLog != null)
                    {
                        ares.DataLog.Trigger = seq;
                        ares.DataLog.LogOn = true;
                    }
                    break;

                case Seq1Semaphore.DataLogPause:
                case Seq1Semaphore.DataLogOff:
                    pushSemaphore(Seq1Semaphore.WaitClear);
                    if (ares.DataLog != null) ares.DataLog.LogOn = false;
                    break;

                case Seq1Semaphore.CalDateTime:
                    // acknowledge a calibration has commenced
                    logCalDateTime();
                    // logCalDateTime waits for its own transmit, so the stamp reaches the
                    // instrument before this acknowledgement.
                    pushSemaphore(Seq1Semaphore.WaitClear);
                    break;

                case Seq1Semaphore.ImpairCalDT:
                case Seq1Semaphore.MotorMapCalDT:
                    // Acknowledged with no host action.
                    pushSemaphore(Seq1Semaphore.WaitClear);
                    break;

                case Seq1Semaphore.RSAMagTemp1:
                case Seq1Semaphore.RSAMagTemp2:
                case Seq1Semaphore.RSACompCal1:
                case Seq1Semaphore.RSACompCal2:
                case Seq1Semaphore.RSACompCal3:
                case Seq1Semaphore.OspInertiaCal:
                case Seq1Semaphore.OspForcePos:
                case Seq1Semaphore.OspFilterCal:
                case Seq1Semaphore.DMAFPosCalStepStart:
                case Seq1Semaphore.DMAFPosCalStepDone:
                case Seq1Semaphore.DMAFPosCalDone:
                case Seq1Semaphore.DMAInertiaMassDone:
                case Seq1Semaphore.DMAInertiaPhaseDone:
                case Seq1Semaphore.DMABearingRampDone:
                case Seq1Semaphore.DMATempPrompt:
                    // UI semaphores are stored here; HandleUISemaphore clears the instrument side
                    // once the UI has dealt with them.
                    pushUISemaphore(seq);
                    // Not acknowledged here, so the instrument keeps the semaphore until
                    // HandleUISemaphore succeeds; a newer UI semaphore overwrites one still
                    // pending.
                    break;

                // WaitClear needs nothing; ScriptState stays set until ResumeTest, GoToNext or Override.
                default:
                    break;
            }
        }

        private void pushUISemaphore(Seq1Semaphore seq)
        {
            // uiLock orders this write against HandleUISemaphore, which holds the same lock while
            // the UI handles the value.
            lock (uiLock)
            {
                uiSemaphore = seq;
            }
        }

        public void HandleUISemaphore()
        {
            if (inUISemaphore) return;
            inUISemaphore = true;
            lock (uiLock)
            {
                // When the UI reports it handled the value, the stored value returns to Idle and
                // WaitClear is written; otherwise it stays stored for the next call.
                // pushUISemaphore takes uiLock again, which the owning thread may do.
                if (ares.TartUI.HandleUISemaphore(uiSemaphore))
                {
                    pushUISemaphore(Seq1Semaphore.Idle);
                    pushSemaphore(Seq1Semaphore.WaitClear);
                }
            }
            inUISemaphore = false;
        }

        private Seq1Semaphore toolExpansionPoint(Seq1Semaphore seq)
        {
            // Reads the current stage gap and sample temperature at the moment the semaphore
            // arrives.
            double gapValue = ares.StageControl.CurrentGap;
            double tempValue = ares.TempControl.SampleTemp;
            if (seq == Seq1Semaphore.ToolExpanT1)
            {
                gapOne = gapValue;
                tempOne = tempValue;
                gapTwo = 0;
                tempTwo = 0;
            }
            else if (seq == Seq1Semaphore.ToolExpanT2)
            {
                gapTwo = gapValue;
                // Gaps of 1000 and 1150 at 25 and 175 degrees give 150 / 150 / 1000 = 0.001; equal
                // temperatures divide by zero and give infinity or NaN rather than an exception.
                tempTwo = tempValue;
                // gap change per degree, divided by 1000
                double cValue = (gapTwo - gapOne) / (tempTwo - tempOne) / 1000.0d;
                ((SuperValue)Bucket[TartScalarIds.ToolExpansionCalc]).SetValue(cValue);
            }
            return Seq1Semaphore.WaitClear;
        }

        /// <summary>
        /// Stamps ActiveCalTD (a UINT64 object) with the local time as a file time; ActiveCalTD is
        /// consumed once.
        /// </summary>
        private void logCalDateTime()
        {
            // Cleared before the checks, so a posted ActiveCalTD is used once and dropped even
            // when it fails them.
            TocDef calTD = ActiveCalTD;
            ActiveCalTD = (TocDef)0;
            // (TocDef)0 means no calibration object is pending.
            if (calTD == (TocDef)0) return;
            ITartWrap tw = Tart;
            // Objects of any other type are skipped.
            if (tw.GetObjType(calTD) != TartCast.UINT64) return;
            LogCalType(calTD);
            // ToFileTime converts the local time to a Windows file time, stored as ulong.
            tw.SetObject(calTD, (ulong)DateTime.Now.ToFileTime());
            tw.PushObjectToServer(calTD);
            tw.WaitTx(calTD);
        }

        /// <summary>
        /// Posts the info message that matches a finished calibration.
        /// </summary>
        public void LogCalType(TocDef tdCal)
        {
            AresInfoMsg infoMsg = AresInfoMsg.Unknown;
            // Only TD_NTN_CALIBRATION_SHIP_SN has a message; any other object leaves Unknown and
            // nothing is posted.
            if (tdCal == TocDef.TD_NTN_CALIBRATION_SHIP_SN)
                infoMsg = AresInfoMsg.OSPInertiaDone;
            if (infoMsg != AresInfoMsg.Unknown)
                ares.InfoMsg(infoMsg);
        }

        #endregion semaphores

        #region jam impl

        public bool ResumeTest()
        {
            // Only ScriptState is cleared; any other semaphore is left alone, and the result is
            // true either way.
            Seq1Semaphore seq = (Seq1Semaphore)GetTV(TocDef.SEQ1_SEMAPHORE).GetInt();
            if (seq == Seq1Semaphore.ScriptState)
                pushSemaphore(Seq1Semaphore.WaitClear);
            return true;
        }

        public bool GoToNext()
        {
            // The script state's skip type picks the action; the SkipFlag, DelaySkip and ArbyAbort
            // paths write 2 to the skip flag register.
            switch (ares.InstrScriptState.SkipType)
            {
                case SkipTypeId.SkipFlag:
                    return jamScriptRegInt(ScriptRegDef.SkipFlag, 2);
                case SkipTypeId.GapStop:
                    // Returns the stage command's result.
                    return ares.StageControl.DoCmd(StageCommand.Stop);
                case SkipTypeId.Semaphor:
                    return ResumeTest();
                case SkipTypeId.DelaySkip:
                    // the skip flag is set first so the delay register is reset only after the skip is in place
                    jamScriptRegInt(ScriptRegDef.SkipFlag, 2);
                    // Returns the delay jam's result and ignores the skip flag's.
                    return jamScriptRegTimeZero(ScriptRegDef.DelayTReg, longTimeAgo);
                case SkipTypeId.AcqAbort:
                    // Abort is sent with argument 0, whereas UpdatePICCode sends UpgradePIC with
                    // 1.
                    return ((ITartWrap)tart).SetCmdOpRemote(BaseOp.OpId.Abort, new UVar(0));
                case SkipTypeId.None:
                    // abort only while the oscillator is on
                    if (ares.TransducerControl.XducerStatus == XDucerStatusDef.OscillatorOn)
                        return ((ITartWrap)tart).SetCmdOpRemote(BaseOp.OpId.Abort, new UVar(0));
                    // With the oscillator off, None falls through to return false.
                    break;
                case SkipTypeId.ArbyAbort:
                    jamScriptRegInt(ScriptRegDef.SkipFlag, 2);
                    jamScriptRegTimeZero(ScriptRegDef.TimeReg1, longTimeAgo);
                    // The skip flag and TimeReg1 are jammed before the abort; only the abort's
                    // result is returned.
                    return ((ITartWrap)tart).SetCmdOpRemote(BaseOp.OpId.Abort, new UVar(0));
            }
            // Skip types without a case return false.
            return false;
        }

        public bool Override()
        {
            // Types without a case return false.
            switch (ares.InstrScriptState.OverrideType)
            {
                case OverrideTypeId.SkipFlag:
                    // Override sets the skip flag to 1, whereas GoToNext uses 2 for a skip.
                    return jamScriptRegInt(ScriptRegDef.SkipFlag, 1);
                case OverrideTypeId.GapStop:
                    return ares.StageControl.DoCmd(StageCommand.Stop);
                case OverrideTypeId.Delay:
                    // Unlike DelaySkip in GoToNext, only the delay register is jammed and the skip
                    // flag is untouched.
                    return jamScriptRegTimeZero(ScriptRegDef.DelayTReg, longTimeAgo);
                case OverrideTypeId.Semaphor:
                    return ResumeTest();
            }
            return false;
        }

        private bool jamScriptRegInt(ScriptRegDef regDef, int iVal)
        {
            // A one-element RegValue at the register's index; the method returns true whatever the
            // push does.
            RegValue rv = new RegValue((int)regDef, 1, (ITartWrap)tart);
            rv.SetValue(iVal);
            rv.PushToServer();
            return true;
        }

        private bool jamScriptRegTimeZero(ScriptRegDef regDef, double timeVal = 0)
        {
            // Every caller here passes longTimeAgo, so the default 0 is not used within this
            // class.
            RegValue rv = new RegValue((int)regDef, 1, (ITartWrap)tart);
            rv.SetTime(timeVal);
            rv.PushToServer();
            return true;
        }

        #endregion jam impl

        #region UI support

        public StatVectorMode StatMode
        {
            // Stored as an int in the StatusStatMode bucket and cast back to StatVectorMode.
            get { return (StatVectorMode)(((SuperValue)Bucket[TartScalarIds.StatusStatMode]).GetInt()); }
            set { ((SuperValue)Bucket[TartScalarIds.StatusStatMode]).SetValue((int)value); }
        }

        public string StatusText1
        {
            get { return ((SuperValue)Bucket[ScalarIds.StatusText1]).GetString(); }
            set { ((SuperValue)Bucket[ScalarIds.StatusText1]).SetValue(value); }
        }

        public int StatusTimeLeft
        {
            get { return ((SuperValue)Bucket[ScalarIds.StatusTimeLeft]).GetInt(); }
            // Negative time left is stored as zero.
            set { ((SuperValue)Bucket[ScalarIds.StatusTimeLeft]).SetValue(value > 0 ? value : 0); }
        }

        public int StatusTimeTaken
        {
            // StatusTimeTaken and StatusTotalTime use elements 0 and 1 of one list, which relies
            // on Count being set to 2 in initScalars.
            get { return ((ValueList)Bucket[ScalarIds.StatusTimeTaken]).GetInt(0); }
            set { ((ValueList)Bucket[ScalarIds.StatusTimeTaken]).SetValue(0, value); }
        }

        public int StatusTotalTime
        {
            get { return ((ValueList)Bucket[ScalarIds.StatusTimeTaken]).GetInt(1); }
            set { ((ValueList)Bucket[ScalarIds.StatusTimeTaken]).SetValue(1, value); }
        }

        public int StatusPointNumber
        {
            // StatusPointTotal below reads element 1 of this same list.
            get { return ((ValueList)Bucket[ScalarIds.StatusPointNumber]).GetInt(0); }
            set { ((ValueList)Bucket[ScalarIds.StatusPointNumber]).SetValue(0, value); }
        }

        public int StatusPointTotal
        {
            get { return ((ValueList)Bucket[ScalarIds.StatusPointNumber]).GetInt(1); }
            set { ((ValueList)Bucket[ScalarIds.StatusPointNumber]).SetValue(1, value); }
        }

        public int StatusPointsLeft
        {
            get { return ((SuperValue)Bucket[ScalarIds.StatusPointsLeft]).GetInt(); }
            set { ((SuperValue)Bucket[ScalarIds.StatusPointsLeft]).SetValue(value); }
        }

        public int StatusWhatToDisplay
        {
            get { return ((SuperValue)Bucket[ScalarIds.StatusWhatToDisplay]).GetInt(); }
            set { ((SuperValue)Bucket[ScalarIds.StatusWhatToDisplay]).SetValue(value); }
        }

        #endregion UI support
    }
}

/*
 * Keeps a pool of editable scalars in step with two shared instrument arrays: an integer status
 * array and a float setpoint array of live-editable test parameters. A receive trigger copies
 * incoming arrays into local buffers under seqTestLock and bumps counters and change bits. The run
 * thread then calls ToScalars to show the scalars of active parameters and load their scaled
 * values. Editing a scalar marks its parameter Dirty, and FromScalars on the UI thread writes each
 * Dirty value back in device units, then pushes the setpoint array and a pending bit mask. Float
 * element i belongs to parameter id i and to mask bit i-1.
 */
using System;
using System.Collections.Generic;

using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using static CalroVex.AresLink.TartDBWrapper.TartWrap;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.ISLCode.BaseOp;

using Info = CalroVex.CommonComponents.InstrumentAresG2.Properties.Resources;
using Ids = CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds;
using Ipp = CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    public class JamScalarList : IJamVector, IScalarsViewable, ITransactionable
    {
        private static Guid JamBucketId = new Guid("4862224F-603D-49E0-98C6-1755E657A3DE");
        
        /// <summary>
        /// Guards iSeqTest, fSeqTest, the three update counters, jamParamUpdateBits and testCached,
        /// because the receive callback writes them while the run and UI threads read them;
        /// seqState is read and written without it.
        /// </summary>
        private readonly object seqTestLock = new object();
        
        private readonly ITartInstrument tartInstr;
        private ISuperTartDB tart;
        private ScalarPool jamPool;
        private RxTrig rxTrig;

        /// <summary>
        /// One bit per float element whose received value differed from the local copy, bit i-1 for
        /// element i; ToScalars takes the mask and resets it to None in one locked step.
        /// </summary>
        private JamTestStateBits jamParamUpdateBits = JamTestStateBits.None;

        /// <summary>
        /// Receive counters for the float and integer arrays; each receive adds one, while the flag
        /// properties report "greater than zero" and reset them to 0 or 1.
        /// </summary>
        private int tartUpdateValueCnt;
        private int tartUpdateStatusCnt;
        /// <summary>
        /// Bumped by each scalar edit in s_SuperValueChanged so the run thread's ToScalars can see
        /// that an edit happened.
        /// </summary>
        private int scalarEditCnt;
        private bool testCached;
        private const int seqTestArrayLength = 32;
        /// <summary>
        /// Number of parameter id values the loops walk; the shared arrays themselves hold
        /// seqTestArrayLength elements.
        /// </summary>
        private const int jamTestIdCount = 25;

        /// <summary>
        /// Local copy of the integer status array, indexed by JamTestInt values such as ProcInd,
        /// JamType and JamPending.
        /// </summary>
        private readonly Int32[] iSeqTest = new Int32[seqTestArrayLength];
        /// <summary>
        /// Local copy of the setpoint array in device units, indexed by JamTestId value; element 0
        /// is never written by a receive.
        /// </summary>
        private readonly Single[] fSeqTest = new Single[seqTestArrayLength];
        /// <summary>
        /// Edit state per parameter, indexed by id value plus one through GetJamState and
        /// SetJamState.
        /// </summary>
        private readonly JamState[] seqState = new JamState[seqTestArrayLength];

        /// <summary>
        /// Active mask last applied to scalar visibility; starting at UnInit makes the first status
        /// pass compare against that value rather than a received mask.
        /// </summary>
        private JamTestStateBits jamBitsVis = JamTestStateBits.UnInit;
        
        /// <summary>
        /// Maps each pooled scalar id back to the parameter it edits, filled in initScalars.
        /// </summary>
        private Dictionary<Guid, JamTestId> scalarJamDict;
        
        public event ScalarEditDone OnScalarEditDone;
        public event ProcIndexChange OnProcIndexChange;

        public delegate void ProcIndexChange(Int32 iProc);
        public delegate void ScalarEditDone(JamTestId jti, Scalar s);

        /// <summary>
        /// Builds the pool and id map before subscribing, then hooks the process index event so the
        /// instrument hears when a new step starts.
        /// </summary>
        public JamScalarList(ITartInstrument tartInstr)
        {
            this.tartInstr = tartInstr;
            this.tart = tartInstr.SuperTart;
            this.initScalars();
            this.initTart(tart);
            this.OnProcIndexChange += new ProcIndexChange(this.JamScalarList_OnProcIndexChange);
        }
        /// <summary>
        /// Forwards a process index change to the instrument; the null-conditional makes this a
        /// no-op for any instrument that is not an AresG2Instrument.
        /// </summary>
        private void JamScalarList_OnProcIndexChange(int iProc)
        {
            (tartInstr as AresG2Instrument)?.OnStepRunStarted();
        }

        /// <summary>
        /// Subscribes to the status, setpoint and sequence state objects, then routes receives of
        /// the first two through trigger slot 14 to jamTestUpdateRx; the sequence state is only
        /// polled, by CheckTestCached.
        /// </summary>
        private void initTart(ISuperTartDB tartIn)
        {
            this.tart = tartIn;
            tart.SetTimedSubscribe(TocDef.toc_Seq_Test, 4);
            tart.SetTimedSubscribe(TocDef.toc_Seq_Test_SP, 4);
            tart.SetTimedSubscribe(TocDef.toc_Seq_State, 4);
            
            // Kept in a field so the delegate handed to SetRxTrig stays referenced for as long as
            // this object lives.
            this.rxTrig = new RxTrig(jamTestUpdateRx);
            tart.SetRxTrig(14, rxTrig);
            tart.RegisterRxTrig(TocDef.toc_Seq_Test, 14);
            tart.RegisterRxTrig(TocDef.toc_Seq_Test_SP, 14);
        }

        /// <summary>
        /// Creates the pool with its own TransactionManager and fills it with the scalars of every
        /// parameter id in the loop range.
        /// </summary>
        private void initScalars()
        {
            this.jamPool = new ScalarPool(JamBucketId);
            this.scalarJamDict = new Dictionary<Guid, JamTestId>();
            TransactionManager tm = new TransactionManager();
            this.jamPool.TransactionManager = tm;
            // Ids whose getScalarIdList result is empty add nothing; Dictionary.Add throws if two
            // ids return the same scalar id.
            for (int i = 0; i < jamTestIdCount; i++)
            {
                JamTestId jti = (JamTestId)i;
                List<Guid> scalIds = getScalarIdList(jti);
                foreach (var item in scalIds)
                {
                    this.jamPool.MainBucket.Add(item);
                    this.scalarJamDict.Add(item, jti);
                }
            }

            // Every pooled scalar becomes editable and reports changes, so any edit marks its
            // parameter Dirty.
            foreach (var item in this.jamPool.MainBucket)
            {
                item.Editable = true;
                item.SuperValueChanged += new EventHandler<SuperValueChangedEventArgs>(this.s_SuperValueChanged);
            }
        }
        /// <summary>
        /// Marks the edited scalar's parameter Dirty, counts the edit for the run thread and raises
        /// OnScalarEditDone; senders that are not pooled scalars are ignored.
        /// </summary>
        private void s_SuperValueChanged(object sender, SuperValueChangedEventArgs e)
        {
            Scalar s = sender as Scalar;
            if (s != null)
            {
                if (scalarJamDict.ContainsKey(s.Id))
                {
                    JamTestId jti = scalarJamDict[s.Id];
                    SetJamState(jti, JamState.Dirty);
                    this.scalarEditCnt++; // need to let run thread know
                    this.OnScalarEditDone?.Invoke(jti, s);
                }
            }
        }
        /// <summary>
        /// Bit for an id is one below its value, matching float element numbering: id 3 gives 1
        /// &lt;&lt; 2 = 4.
        /// </summary>
        public static JamTestStateBits JamBits(JamTestId jti)
        {
            return(JamTestStateBits)(1 << ((int)jti - 1));
        }

        #region properties

        /// <summary>
        /// Reads true after any receive of the setpoint array; ToScalars sets it false before
        /// acting so later receives raise it again.
        /// </summary>
        public bool UpdateValueFlag
        {
            get
            {
                lock (seqTestLock)
                {
                    return tartUpdateValueCnt > 0;
                }
            }
            set
            {
                lock (seqTestLock)
                {
                    tartUpdateValueCnt = value ? 1 : 0;
                }
            }
        }
        
        /// <summary>
        /// Reads true after any receive of the status array; consumed by the visibility pass of
        /// ToScalars.
        /// </summary>
        public bool UpdateStatusFlag
        {
            get
            {
                lock (seqTestLock)
                {
                    return tartUpdateStatusCnt > 0;
                }
            }
            set
            {
                lock (seqTestLock)
                {
                    tartUpdateStatusCnt = value ? 1 : 0;
                }
            }
        }
        /// <summary>
        /// Reads true after any scalar edit; ToScalars clears it and uses it only when no received
        /// value changed.
        /// </summary>
        public bool UpdateEditFlag
        {
            get
            {
                lock (seqTestLock)
                {
                    return scalarEditCnt > 0;
                }
            }
            set
            {
                lock (seqTestLock)
                {
                    scalarEditCnt = value ? 1 : 0;
                }
            }
        }
        /// <summary>
        /// Index is the id value plus one, so with 32 slots any id value up to 30 fits.
        /// </summary>
        public JamState GetJamState(JamTestId jti)
        {
            return seqState[(int)jti + 1];
        }
        public void SetJamState(JamTestId jti, JamState js)
        {
            seqState[(int)jti + 1] = js;
        }
        /// <summary>
        /// Scalars not in the map always report Clean.
        /// </summary>
        public JamState GetScalarJamState(Scalar s)
        {
            return this.scalarJamDict.ContainsKey(s.Id) ? this.GetJamState(this.scalarJamDict[s.Id]) : JamState.Clean;
        }
        
        /// <summary>
        /// Dirty as soon as any id value from 0 to 24 is Dirty, otherwise Clean.
        /// </summary>
        public JamState State
        {
            get
            {
                for (int i = 0; i < jamTestIdCount; i++)
                {
                    if (GetJamState((JamTestId)i) == JamState.Dirty)
                        return JamState.Dirty;
                }
                return JamState.Clean;
            }
        }
        
        /// <summary>
        /// Locked access to the received-change mask; Reset assigns UnInit through it.
        /// </summary>
        public JamTestStateBits JamParamUpdate
        {
            get
            {
                lock (seqTestLock)
                {
                    return this.jamParamUpdateBits;
                }
            }
            set
            {
                lock (seqTestLock)
                {
                    this.jamParamUpdateBits = value;
                }
            }
        }
        public Int32 JamVectorSize
        {
            get
            {
                return seqTestArrayLength;
            }
        }
        /// <summary>
        /// Step index from the integer array; jamTestUpdateRx raises OnProcIndexChange when a
        /// receive changes it.
        /// </summary>
        public Int32 ProcIndex
        {
            get
            {
                return testIntDef(JamTestInt.ProcInd);
            }
        }
        public AresTestID TestType
        {
            get
            {
                return (AresTestID)testIntDef(JamTestInt.TestType);
            }
        }
        /// <summary>
        /// Mask of parameters the device currently accepts edits for; ToScalars uses it for both
        /// visibility and which values to load.
        /// </summary>
        public JamTestStateBits JamBitsActive
        {
            get
            {
                return (JamTestStateBits)testIntDef(JamTestInt.JamType);
            }
        }
        public JamTestStateBits JamBitsPending
        {
            get
            {
                return (JamTestStateBits)testIntDef(JamTestInt.JamPending);
            }
        }
        public JamTestStateBits JamBitsDone
        {
            get
            {
                return (JamTestStateBits)testIntDef(JamTestInt.JamDone);
            }
        }
        
        public bool TestCached
        {
            get
            {
                lock (seqTestLock)
                {
                    return this.testCached;
                }
            }
            set
            {
                lock (seqTestLock)
                {
                    this.testCached = value;
                }
            }
        }

        #endregion properties
        
      
        /// <summary>
        /// Copies all 32 setpoints under the lock; the caller's array must hold at least 32
        /// elements or indexing throws.
        /// </summary>
        public void GetJamVector(double[] jamVec)
        {
            lock (seqTestLock)
            {
                for (int i = 0; i < seqTestArrayLength; i++)
                    jamVec[i] = this.fSeqTest[i];
            }
        }
        public void GetJamVector(float[] jamVec)
        {   
            lock (seqTestLock)
            {
                for (int i = 0; i < seqTestArrayLength; i++)
                    jamVec[i] = this.fSeqTest[i];
            }
        }
        
        /// <summary>
        /// Sends chosen setpoints one element at a time, then replaces the device's pending mask
        /// with jamBits; always returns true.
        /// </summary>
        public bool PutJamVector(double[] jamVec, JamTestStateBits jamBits)
        {
            int bitChk = 1;

            lock (this.seqTestLock)
            {
                // Starts at element 1 with bitChk at bit 0, so jamBits 0b101 sends elements 1 and
                // 3 and leaves element 2 alone.
                for (int i = 1; i < seqTestArrayLength; i++)
                {
                    if (((int)jamBits & bitChk) == bitChk)
                    {
                        float fVal = (float)(jamVec[i]);
                        this.fSeqTest[i] = fVal;
                        this.tart.SetObject(TocDef.toc_Seq_Test_SP, i, fVal);
                        this.tart.PushObjectToServer(TocDef.toc_Seq_Test_SP, i);
                        // Waits for each element's transmission before moving on, all while
                        // holding the lock.
                        this.tart.WaitTx(TocDef.toc_Seq_Test_SP, i, i);
                    }
                    bitChk = bitChk << 1;
                }
                // The pending mask is replaced by jamBits, not combined with earlier bits.
                this.iSeqTest[(int)(JamTestInt.JamPending)] = (int)jamBits;
                this.tart.SetObject(TocDef.toc_Seq_Test, (int)JamTestInt.JamPending, (int)jamBits);
                this.tart.PushObjectToServer(TocDef.toc_Seq_Test, (int)JamTestInt.JamPending);
                this.tart.WaitTx(TocDef.toc_Seq_Test, (int)JamTestInt.JamPending, (int)JamTestInt.JamPending);
            }

            return true;
        }

        /// <summary>
        /// Applies received state to the scalars and returns true when the visible list or values
        /// changed, or when an edit happened.
        /// </summary>
        public Boolean ToScalars() // called from run thread
        {
            bool retVal = false;
            if (UpdateStatusFlag)
            {
                UpdateStatusFlag = false;
                // Visibility is rebuilt only when the active mask differs from the last one
                // applied.
                if (JamBitsActive != this.jamBitsVis)
                {
                    this.jamBitsVis = JamBitsActive;
                    JamTestStateBits localBits = JamBitsActive;
                    for (int iJti = 0; iJti < jamTestIdCount; iJti++)
                    {
                        JamTestStateBits bitChk = (JamTestStateBits)(1 << iJti);

                        // Loop index iJti covers bit iJti and therefore parameter id iJti + 1.
                        JamTestId jti = (JamTestId)(iJti + 1);
                        List<Guid> scalIds = getScalarIdList(jti);
                        bool jamVis = (bitChk & localBits) == bitChk;
                        foreach (var id in scalIds)
                        {
                            // The ContainsScalar check skips ids that were never added to the
                            // pool.
                            if (this.jamPool.ContainsScalar(id))
                                this.jamPool[id].Visible = jamVis;
                        }
                    }
                    retVal = true;
                }
            }
            if (UpdateValueFlag)
            {
                UpdateValueFlag = false;
                bool editChg = UpdateEditFlag;
                UpdateEditFlag = false;
                JamTestStateBits pendingBits;
                lock (seqTestLock)
                {
                    // Taking and clearing the mask in one locked step keeps bits from a receive
                    // that arrives later for the next pass.
                    pendingBits = this.jamParamUpdateBits;
                    this.jamParamUpdateBits = JamTestStateBits.None;
                }
                bool jamChg = pendingBits != JamTestStateBits.None;
                if (jamChg)
                {
                    int vecSize = this.JamVectorSize;
                    double[] jamVec = new double[vecSize];

                    GetJamVector(jamVec);
                    // Loads every active parameter from the full vector, not only the ones that
                    // changed, and marks each Clean since its scalar now matches the device.
                    JamTestStateBits localBits = JamBitsActive;
                    for (int iJti = 0; iJti < jamTestIdCount; iJti++)
                    {
                        JamTestStateBits bitChk = (JamTestStateBits)(1 << iJti);

                        JamTestId jti = (JamTestId)(iJti + 1);
                        List<Guid> scalIds = getScalarIdList(jti);
                        bool jamVis = (bitChk & localBits) == bitChk;
                        foreach (var id in scalIds)
                        {
                            if (this.jamPool.ContainsScalar(id) && jamVis)
                            {
                                // Device value times factor gives the scalar value: a Stress entry
                                // of 500 becomes 0.1 * 500 = 50.
                                double sd = toScalarFactor(jti) * jamVec[iJti + 1];
                                this.jamPool[id].SetNumericValue(sd);
                                SetJamState(jti, JamState.Clean);
                            }
                        }
                    }
                    retVal = true;
                }
                else if (editChg)
                {
                    // An edit with no incoming value change still returns true so the caller
                    // refreshes.
                    UpdateEditFlag = false;
                    retVal = true;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Re-reads the setpoint array as if it had just arrived, then sets the change mask to
        /// UnInit, replacing any bits the re-read collected.
        /// </summary>
        public void Reset()
        {
            this.jamTestUpdateRx(new IntPtr(0), (int)TocDef.toc_Seq_Test_SP, 0, 0);
            this.JamParamUpdate = JamTestStateBits.UnInit;
        }

        /// <summary>
        /// Sends every Dirty scalar to the device in device units and publishes which parameters
        /// were sent as the pending mask; always returns true.
        /// </summary>
        public bool FromScalars() // called from ui thread
        {
            
            // The whole pass, including sends and waits, runs under the lock; GetJamVector takes
            // the same lock again, which Monitor allows on one thread.
            lock (seqTestLock)
            {
                JamTestStateBits localBits = JamTestStateBits.None;
                Int32 vecSize = this.JamVectorSize;
                float[] jamVec = new float[vecSize];

                // Starts from the last received values so parameters that are not Dirty go out
                // unchanged.
                GetJamVector(jamVec);
                foreach (var item in this.jamPool.MainBucket)
                {
                    if (scalarJamDict.ContainsKey(item.Id))
                    {
                        JamTestId jti = scalarJamDict[item.Id];
                        if (GetJamState(jti) == JamState.Dirty)
                        {
                            // Divides by the same factor ToScalars multiplies by: a Stress scalar
                            // of 50 becomes 50 / 0.1 = 500.
                            float fVal = (float)(item.GetNumericValue() / toScalarFactor(jti));
                            // The old value is taken from the vector before the next line
                            // overwrites it, so the message shows the value before and after the
                            // edit.
                            notifyJam(item, jamVec[(int)jti] * toScalarFactor(jti));
                            jamVec[(int)jti] = fVal;
                            localBits |= JamBits(jti);

                            // The temperature setpoint is also applied directly and ends Done;
                            // every other parameter ends Override.
                            if (handleISEPoke(jti, fVal))
                                SetJamState(jti, JamState.Done);
                            else
                                SetJamState(jti, JamState.Override);
                        }
                    }
                }
                // fSeqTest is not updated here, so a later receive carrying these values flags
                // them as changed in jamParamUpdateBits.
                this.tart.SetObject(TocDef.toc_Seq_Test_SP, vecSize, jamVec);
                this.tart.PushObjectToServer(TocDef.toc_Seq_Test_SP);
                this.tart.WaitTx(TocDef.toc_Seq_Test_SP);

                // The pending mask holds only this pass's bits, so it becomes None when nothing
                // was Dirty.
                this.iSeqTest[(int)(JamTestInt.JamPending)] = (int)localBits;
                this.tart.SetObject(TocDef.toc_Seq_Test, (int)JamTestInt.JamPending, (int)localBits);
                this.tart.PushObjectToServer(TocDef.toc_Seq_Test, (int)JamTestInt.JamPending);
                this.tart.WaitTx(TocDef.toc_Seq_Test, (int)JamTestInt.JamPending, (int)JamTestInt.JamPending);
            }
            return true;
        }
        /// <summary>
        /// Reads the local copy without taking the lock.
        /// </summary>
        public Int32 GetJamInt(JamTestInt jti)
        { 
            return this.iSeqTest[(int)jti];
        }
        
        /// <summary>
        /// Stores one entry, then pushes the whole integer array without taking the lock or waiting
        /// for the transmission.
        /// </summary>
        public void SetJamInt(JamTestInt jti, Int32 ival)
        {
            this.iSeqTest[(int)jti] = ival;
            this.tart.SetObject(TocDef.toc_Seq_Test, this.iSeqTest);
            this.tart.PushObjectToServer(TocDef.toc_Seq_Test);
        }

        /// <summary>
        /// Returns true only for the temperature setpoint, after starting an isothermal hold at x;
        /// other ids do nothing and return false.
        /// </summary>
        private bool handleISEPoke(JamTestId jti, double x)
        {
            if (jti == JamTestId.TempSetPt)
            {                
                (tartInstr.TempControl as AresG2TemperatureControl).DoIsoTherm(x, 0.0f);
            }
            else
                return false;
            return true;
        }
        
        /// <summary>
        /// Posts an informational message built from the resource format with the variable name,
        /// the old value and the scalar's current value.
        /// </summary>
        private void notifyJam(Scalar s, double oldValue)
        {
            String info = string.Format(Info.JamScalarList_NotifyMsg, VariableName(s), FormatScalar(s, oldValue), FormatScalar(s));
            (tartInstr as AresG2Instrument).InfoMsg(AresInfoMsg.JamParam, info);
        }

        /// <summary>
        /// Formats the event text from the first scalar of the id and element 3 of f, scaled by the
        /// id's factor; an id with no scalars makes scalIds[0] throw.
        /// </summary>
        public String BuildJamEvent(JamTestId jti, Single[] f)
        {
            List<Guid> scalIds = getScalarIdList(jti); // test name is the first
            Guid gid = scalIds[0];
            double v = f[3] * toScalarFactor(jti);
            String info = string.Format(Info.JamScalarList_EventMsg, VariableName(gid), FormatScalar(gid, v));
            return info;
        }
        
        #region static routines

        public static String FormatScalar(Scalar s, double dv)
        {
            return FormatScalar(s.Id, dv);
        }
        /// <summary>
        /// Formats the value and its current units through the scalar's linked variable and user
        /// preferences, joined by one space; scalars with no variable give "none".
        /// </summary>
        public static String FormatScalar(Guid sid, double dv)
        {
            IVariablesHandler vh = ((IVariablesApp)Ipp.App).VariablesHandler;
            IVariablePreferences vp = vh.VariablePreferences;
            var sd = ScalarManager2.Instance.GetScalarDefinition(sid);
            if ( sd.VariableId != Guid.Empty)
            {
                var v = vh.GetVariable(sd.VariableId);
                String valStr = v.Format(dv, vh.VariablePreferences, null, false, 0, false);
                String unitStr = v.GetCurrentUnits(vp, null);
                return string.Format("{0} {1}", valStr, unitStr);
            }
            else
                return "none";
        }
        /// <summary>
        /// Non-numeric scalars give "---" instead of a value.
        /// </summary>
        public static String FormatScalar(Scalar s)
        {
            if (s.IsNumeric)
                return FormatScalar(s, s.GetNumericValue());
            else
                return "---";
        }
         
        /// <summary>
        /// Uses the linked variable's current display name, or the scalar definition's own name
        /// when no variable is linked.
        /// </summary>
        public static string VariableName(Guid sid)
        {
            IVariablesHandler vh = ((IVariablesApp)Ipp.App).VariablesHandler;
            var sd = ScalarManager2.Instance.GetScalarDefinition(sid);
            if (sd.VariableId != Guid.Empty)
            {
                var v = vh.GetVariable(sd.VariableId);
                return v.GetCurrentName(vh.VariablePreferences, "{0}", null) ;
            }
            else
                return sd.Name;
        }
        public static string VariableName(Scalar s)
        {
            return VariableName(s.Id);
        }
        
        #endregion
        
        #region comm

        // code to respond to external jam updates from dsp toc
        // i.e. any custom step hitting a jam param
        private Int32 jamTestUpdateRx(IntPtr TcxPtr, Int32 ObjId, Int32 iStart, Int32 iEnd)
        {
            // Both routed objects arrive here; any other object id is ignored and still returns 1.
            TocDef toc = (TocDef)ObjId;            
            
            if (toc == TocDef.toc_Seq_Test)
            {
                object payload = this.tart.GetObject(TocDef.toc_Seq_Test);
                Int32[] inIArr = (Int32[])payload;

                // Compared before the copy below, so ProcIndex still returns the previous step
                // index at this point.
                bool iProcChg = !(inIArr[0] == this.ProcIndex);

                lock (this.seqTestLock)
                {
                    for (int i = 0; i < JamScalarList.seqTestArrayLength; i++)
                        this.iSeqTest[i] = inIArr[i];

                    // Counts every receive, even one where nothing changed, so the status pass in
                    // ToScalars still runs and checks the active mask.
                    this.tartUpdateStatusCnt += 1;
                }
                // The event is raised after the lock is released, with the newly stored index.
                if (iProcChg)
                    OnProcIndexChange?.Invoke(this.ProcIndex);
            }

            else if (toc == TocDef.toc_Seq_Test_SP)
            {
                object payload = this.tart.GetObject(TocDef.toc_Seq_Test_SP);
                float[] inFArr = (float[])payload;
                lock (this.seqTestLock)
                {
                    for (int i = 1; i < JamScalarList.seqTestArrayLength; i++) // skip internal ord
                    {
                        if (this.fSeqTest[i] != inFArr[i])
                        {
                            this.fSeqTest[i] = inFArr[i];
                            // A changed element i sets bit i-1: a new value at element 4 sets bit
                            // 3.
                            this.jamParamUpdateBits |= (JamTestStateBits)(1 << (i - 1));
                        }
                    }
                    // Counts every receive even when no element changed; ToScalars then finds an
                    // empty mask and loads nothing.
                    this.tartUpdateValueCnt += 1;
                }
            }
            return 1;
        }


        /// <summary>
        /// Reports cached only when the instrument error object reads OpInstr, the network error
        /// object is not OpSeqWait, and bit 0 of the sequence state is set.
        /// </summary>
        public bool CheckTestCached()
        {
            OpId opInstr = (OpId)this.tart.GetObject(TocDef.toc_rlog_Instr_Err);
            bool cached = false;
            if (opInstr == OpId.OpInstr)
            {
                OpId opNet = (OpId)this.tart.GetObject(TocDef.toc_rlog_Net_Err);
                if (opNet != OpId.OpSeqWait)
                {
                    int seqState = (int)this.tart.GetObject(TocDef.toc_Seq_State);
                    cached = (seqState & 1) == 1;
                }
            }
            return cached;
        }
        
        #endregion

        #region internal private convenience routines
    
        /// <summary>
        /// Locked read of one integer-array entry, shared by the status properties.
        /// </summary>
        private int testIntDef(JamTestInt itd)
        {
            lock (this.seqTestLock)
                return this.iSeqTest[(int)itd];
        }
        
        /// <summary>
        /// Each listed id maps to exactly one scalar id in a new list; any other value, including
        /// 0, returns an empty list.
        /// </summary>
        private static List<Guid> getScalarIdList(JamTestId jti)
        {
            switch (jti)
            {
                case JamTestId.TempSetPt:
                    return new List<Guid> { Ids.ProcedureTemperature };
                case JamTestId.Freq:
                    return new List<Guid> { Ids.ProcedureAngularFrequency };
                case JamTestId.Strain:
                    return new List<Guid> { TartScalarIds.ProcedureJamStrain };
                case JamTestId.Stress:
                    return new List<Guid> { Ids.ProcedureStress };
                case JamTestId.StdyRate:
                    return new List<Guid> { TartScalarIds.ProcedureStdyOscRate };
		        case JamTestId.MaxTime:
                    return new List<Guid> { Ids.ProcedureTotalTimeRelaxation };
		        case JamTestId.ATForce:
                    return new List<Guid> { Ids.ProcedureAutoTensionCommandedForce };
		        case JamTestId.ATWindow:
                    return new List<Guid> { Ids.ProcedureAutoTensionSensitivity };
		        case JamTestId.TotalTime:
                    return new List<Guid> { Ids.ProcedureTotalTime };
		        case JamTestId.LastStrain:
                    return new List<Guid> { Ids.ProcedureFinalStrain };
		        case JamTestId.LastFreq:
                    return new List<Guid> { Ids.ProcedureEndAngularFrequency };
		        case JamTestId.LastTemp:
                    return new List<Guid> { Ids.ProcedureEndTemperature };
		        case JamTestId.MWStrain:
                    return new List<Guid> { Ids.ProcedureStrainAdjust };
		        case JamTestId.MeasTime:
                    return new List<Guid> { Ids.ProcedureSecondsPerSample };
		        case JamTestId.SoakTime:
                    return new List<Guid> { Ids.ProcedureEquilibrationTimeAtEnd };
		        case JamTestId.StdyEqTime:
                    return new List<Guid> { Ids.ProcedureDelayBeforeMeasure };
		        case JamTestId.StdyAvgTime:
                    return new List<Guid> { Ids.ProcedureMeasurementTime };
		        case JamTestId.LastStdyRate:
                    return new List<Guid> { Ids.ProcedureEndShearRate };
		        case JamTestId.TempStepSize:
                    return new List<Guid> { Ids.ProcedureTemperatureSteps };
		        case JamTestId.FreqHz:
                    return new List<Guid> { Ids.ProcedureFrequency };
		        case JamTestId.LastStdyVel:
                    return new List<Guid> { Ids.ProcedureEndAngularVelocity };
		        case JamTestId.OSPStrn:
                    return new List<Guid> { TartScalarIds.ProcedureOrthoStrain };
		        case JamTestId.LastOSPStrn:
                    return new List<Guid> { TartScalarIds.ProcedureEndOrthoStrain };
		        case JamTestId.Displacement:
                    return new List<Guid> { Ids.ProcedureOscillatoryDisplacement };
                default:
                    return new List<Guid>();
            }
        }
    
        /// <summary>
        /// Multiplier from device value to scalar value; Stress uses 0.1, both auto-tension ids use
        /// 9.80665e-3, and all others pass through unchanged.
        /// </summary>
        private static double toScalarFactor(JamTestId jti)
        {
            switch (jti)
            {
                case JamTestId.Stress:
                    return 0.1;
                case JamTestId.ATForce:
                    return 9.80665e-3;
                case JamTestId.ATWindow:
                    return 9.80665e-3;
            }
            return 1.0;
        }


        #endregion 
        #region interface conformance

        /// <summary>
        /// The view and transaction members all forward to the pool, so views see only scalars
        /// ToScalars made visible.
        /// </summary>
        public List<ScalarLocation> VisibleScalars
        {
            get { return this.jamPool.VisibleScalars; }
        }
        public Scalar GetScalar(ScalarLocation location)
        {
            return this.jamPool.GetScalar(location);
        }
        
        public TransactedEventsManager Events
        {
            get { return this.jamPool.Events; }
        }
        /// <summary>
        /// Transactions use the TransactionManager that initScalars attached to the pool.
        /// </summary>
        public int StartTransaction()
        {
            return this.jamPool.TransactionManager.StartTransaction();
        }
        public int StartTransaction(bool exceptionOnTimeout, int milliSeconds)
        {
            return jamPool.TransactionManager.StartTransaction(exceptionOnTimeout, milliSeconds);
        }
        public int EndTransaction()
        {
            return this.jamPool.TransactionManager.EndTransaction();
        }

        #endregion conformance
    }
}

/*
 * Mirrors the tart database's jam test parameters into editable scalars and sends edits back.
 * Construction builds a scalar pool with the scalars that getScalarIdList gives for each jam test.
 * It also registers jamTestUpdateRx on receive trigger 14 for the integer set object and the float
 * update object. Received data lands in iSeqTest and fSeqTest under seqTestLock and raises
 * counters and per-slot change bits. ToScalars consumes those flags to update scalar visibility
 * and values. A user edit marks its test Dirty, and FromScalars pushes the dirty values plus a
 * bitmask of changed tests back to the server.
 */
namespace CalroVex.CommonComponents.InstrumentAresG3
{
    using System;
    using System.Collections.Generic;
    using CalroVex;
    using CalroVex.Rheology.ARES.TartDBWrapperG3;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.RheologyGeneral;
    using TartScalarIds = CalroVex.CommonComponents.InstrumentAres.TartScalarIds;

    public class JamScalarList : IJamVector, IScalarsViewable, ITransactionable
    {
        /// <summary>
        /// Identifies the scalar pool built in initScalars.
        /// </summary>
        static Guid JamBucketId = new Guid("4862224F-603D-49E0-98C6-1755E657A3DE");
        public delegate void ProcIndexChange(int iProc);
        public delegate void ScalarEditDone(JamTestId jti, Scalar s);
        /// <summary>
        /// Raised by s_SuperValueChanged after an edited scalar has marked its test Dirty.
        /// </summary>
        public event ScalarEditDone OnScalarEditDone;
        /// <summary>
        /// Raised by jamTestUpdateRx when the first received integer differs from the cached
        /// procedure index; the constructor attaches its own handler.
        /// </summary>
        public event ProcIndexChange OnProcIndexChange;
        readonly ITartInstrument tartInstr;
        ISuperTartDB tart;
        /// <summary>
        /// Guards the cached vectors, counters, change bits and testCached, which jamTestUpdateRx
        /// writes and the public accessors and ToScalars and FromScalars read.
        /// </summary>
        readonly object seqTestLock = new object();
        ScalarPool jamPool;
        /// <summary>
        /// These counters grow by one per received update or edit; the flag properties treat any
        /// nonzero value as true, and their setters reset the count to 0 or 1.
        /// </summary>
        int tartUpdateValueCnt;
        int tartUpdateStatusCnt;
        int scalarEditCnt;
        /// <summary>
        /// Bit i-1 is set when float slot i changed in a received update; ToScalars clears the bits
        /// after copying the values into scalars.
        /// </summary>
        JamTestStateBits jamParamUpdateBits = JamTestStateBits.None;
        /// <summary>
        /// Both cached vectors have 32 slots, and a float slot index equals the JamTestId value, so
        /// id 1 uses slot 1 and bit 0.
        /// </summary>
        const int seqTestArrayLength = 32;
        readonly int[] iSeqTest = new int[seqTestArrayLength];
        readonly float[] fSeqTest = new float[seqTestArrayLength];
        /// <summary>
        /// Indexed by the JamTestId value plus one, see GetJamState.
        /// </summary>
        readonly JamState[] seqState = new JamState[seqTestArrayLength];
        /// <summary>
        /// Maps each pool scalar id back to its jam test; filled in initScalars.
        /// </summary>
        Dictionary<Guid, JamTestId> scalarJamDict;
        /// <summary>
        /// Holds the active bits last applied to visibility; ToScalars recomputes visibility only
        /// when the received active bits differ from this value.
        /// </summary>
        JamTestStateBits jamBitsVis = JamTestStateBits.UnInit;
        bool testCached = false;

        public JamScalarList(ITartInstrument tartInstr)
        {
            this.tartInstr = tartInstr;
            this.tart = tartInstr.SuperTart;
            this.initScalars();
            this.initTart(this.tart);
            // With this handler attached, every procedure index change is passed on to an
            // AresG3Instrument as OnStepRunStarted.
            OnProcIndexChange += JamScalarList_OnProcIndexChange;
        }

        /// <summary>
        /// Reads the integer slot chosen by the JamTestInt value, under the shared lock.
        /// </summary>
        private int testIntDef(JamTestInt itd)
        {
            lock (this.seqTestLock)
                return this.iSeqTest[(int)itd];
        }

        private void JamScalarList_OnProcIndexChange(int iProc)
        {
            // Only an AresG3Instrument is notified; for any other instrument type the change is
            // ignored.
            if (this.tartInstr as AresG3Instrument is AresG3Instrument aresInst)
                aresInst.OnStepRunStarted();
        }

        private void initTart(ISuperTartDB tartIn)
        {
            this.tart = tartIn;
            // do time-based subscribes...
            this.tart.SetTimedSubscribe(TocDef.JAM_TEST_VAL_SET_TC, 4);
            this.tart.SetTimedSubscribe(TocDef.JAM_TEST_VAL_UPDATE_TC, 4);
            // CheckTestCached later reads this state entry from TartDic.
            this.tart.TartDic.Add(TocDef.JAM_TEST_STATE_TC);
            // Trigger 14 routes received data to jamTestUpdateRx; both jam objects are bound to
            // it, so one handler serves the integer set object and the float update object.
            this.tart.SetRxTrig(14, jamTestUpdateRx);
            this.tart.RegisterRxTrig(TocDef.JAM_TEST_VAL_SET_TC, 14);
            this.tart.RegisterRxTrig(TocDef.JAM_TEST_VAL_UPDATE_TC, 14);
        }
        private void initScalars()
        {
            // The pool gets its own TransactionManager, which the ITransactionable methods forward
            // to.
            this.jamPool = new ScalarPool(JamBucketId);
            this.scalarJamDict = new Dictionary<Guid, JamTestId>();
            TransactionManager tm = new TransactionManager();
            this.jamPool.TransactionManager = tm;

            // Ids 0 to 24 are cast and looked up, and an id with no case in getScalarIdList adds
            // nothing; Dictionary.Add throws if two tests map to the same scalar id.
            for (int i = 0; i < 25; i++)
            {
                JamTestId jti = (JamTestId)i;
                var varSidList = getScalarIdList(jti);

                foreach (var sid in varSidList)
                {
                    this.jamPool.MainBucket.Add(sid);
                    this.scalarJamDict.Add(sid, jti);
                }
            }
            // Each pool scalar is made editable and wired to s_SuperValueChanged, so that an edit
            // marks its test Dirty.
            foreach (var s in this.jamPool.MainBucket)
            {
                s.Editable = true;
                s.SuperValueChanged += s_SuperValueChanged;
            }
        }

        private void s_SuperValueChanged(object sender, SuperValueChangedEventArgs e)
        {
            // A scalar outside scalarJamDict is ignored; otherwise its test becomes Dirty and the
            // edit counter makes UpdateEditFlag read true before listeners get the test id and
            // scalar.
            if (sender is Scalar s)
            {
                if (this.scalarJamDict.ContainsKey(s.Id))
                {
                    JamTestId jti = this.scalarJamDict[s.Id];
                    this.SetJamState(jti, JamState.Dirty);
                    ++this.scalarEditCnt;
                    if (null != this.OnScalarEditDone)
                        this.OnScalarEditDone(jti, s);
                }
            }
        }

        public static JamTestStateBits JamBits(JamTestId jti)
        {
            // Test ids map from bit 0 upward: JamTestId value 3 gives 1 << 2, bit value 4. This
            // matches the slot i to bit i-1 pairing in jamTestUpdateRx and PutJamVector.
            return (JamTestStateBits)(1 << ((int)jti - 1));
        }

        #region IJamVector Members
        /// <summary>
        /// Becomes true when jamTestUpdateRx receives the float object; ToScalars clears it.
        /// </summary>
        public bool UpdateValueFlag
        {
            get
            {
                lock (this.seqTestLock)
                    return (0 != this.tartUpdateValueCnt);
            }
            set
            {
                lock (this.seqTestLock)
                    this.tartUpdateValueCnt = (value) ? 1 : 0;
            }
        }
        /// <summary>
        /// Becomes true when jamTestUpdateRx receives the integer object; ToScalars clears it
        /// before recomputing visibility.
        /// </summary>
        public bool UpdateStatusFlag
        {
            get
            {
                lock (this.seqTestLock)
                    return (0 != this.tartUpdateStatusCnt);
            }
            set
            {
                lock (this.seqTestLock)
                    this.tartUpdateStatusCnt = (value) ? 1 : 0;
            }
        }
        /// <summary>
        /// Becomes true after a scalar edit; ToScalars reads it and clears it when a value update
        /// is processed.
        /// </summary>
        public bool UpdateEditFlag
        {
            get
            {
                lock (this.seqTestLock)
                    return (0 != this.scalarEditCnt);
            }
            set
            {
                lock (this.seqTestLock)
                    this.scalarEditCnt = (value) ? 1 : 0;
            }
        }

        public JamState GetJamState(JamTestId jti)
        {
            // The state is stored at the id plus one: id 0 uses seqState[1] and id 24 uses
            // seqState[25], all within the 32 slots.
            return this.seqState[(int)jti + 1];
        }
        public void SetJamState(JamTestId jti, JamState js)
        {
            this.seqState[(int)jti + 1] = js;
        }
        public JamState GetScalarJamState(Scalar s)
        {
            // A scalar not tied to a jam test reports Clean.
            return (this.scalarJamDict.ContainsKey(s.Id)) ?
                this.GetJamState(this.scalarJamDict[s.Id]) : JamState.Clean;
        }

        public JamState State
        {
            get
            {
                // Checks ids 0 through 24; the first Dirty one makes the whole list Dirty.
                for (int i = 0; i < 25; i++)
                {
                    if (JamState.Dirty == this.GetJamState((JamTestId)i))
                        return JamState.Dirty;
                }
                return JamState.Clean;
            }
        }

        public JamTestStateBits JamParamUpdate
        {
            get
            {
                // Nonzero means received float slots have not yet been copied into scalars.
                lock (this.seqTestLock)
                    return this.jamParamUpdateBits;
            }
            set
            {
                lock (this.seqTestLock)
                    this.jamParamUpdateBits = value;
            }
        }
        public int JamVectorSize { get { return JamScalarList.seqTestArrayLength; } }

        public int ProcIndex { get { return this.testIntDef(JamTestInt.ProcInd); } }
        public AresTestID TestType { get { return (AresTestID)this.testIntDef(JamTestInt.TestType); } }
        /// <summary>
        /// Holds one bit per active test, bit i-1 for id i; ToScalars uses these bits both for
        /// visibility and to choose which values to copy.
        /// </summary>
        public JamTestStateBits JamBitsActive { get { return (JamTestStateBits)this.testIntDef(JamTestInt.JamType); } }
        public JamTestStateBits JamBitsPending { get { return (JamTestStateBits)this.testIntDef(JamTestInt.JamPending); } }
        public JamTestStateBits JamBitsDone { get { return (JamTestStateBits)this.testIntDef(JamTestInt.JamDone); } }
        public bool TestCached { get { lock (this.seqTestLock) { return this.testCached; } } set { lock (this.seqTestLock) { this.testCached = value; } } }

        public void GetJamVector(double[] jamVec)
        {
            // Copies all 32 slots, so a caller's array shorter than 32 throws
            // IndexOutOfRangeException; the float overload below behaves the same.
            lock (this.seqTestLock)
            {
                for (int i = 0; i < JamScalarList.seqTestArrayLength; i++)
                    jamVec[i] = this.fSeqTest[i];
            }
        }
        public void GetJamVector(float[] jamVec)
        {
            lock (this.seqTestLock)
            {
                for (int i = 0; i < JamScalarList.seqTestArrayLength; i++)
                    jamVec[i] = this.fSeqTest[i];
            }
        }

        public bool PutJamVector(double[] jamVec, JamTestStateBits jamBits)
        {
            // Each slot from 1 to 31 whose bit is set is cached, pushed as a single element and
            // waited on; slot 0 is never sent. For example, jamBits 5 sends slots 1 and 3. The
            // method returns true in every case.
            int bits = 1;
            lock (this.seqTestLock)
            {
                for (int i = 1; i < JamScalarList.seqTestArrayLength; i++)
                {
                    if (bits == ((int)jamBits & bits))
                    {
                        float fv = (float)jamVec[i];
                        this.fSeqTest[i + 0] = fv;
                        this.tart.SetObject(TocDef.JAM_TEST_VAL_UPDATE_TC, i + 0, fv);
                        this.tart.PushObjectToServer(TocDef.JAM_TEST_VAL_UPDATE_TC, i + 0);
                        this.tart.WaitTx(TocDef.JAM_TEST_VAL_UPDATE_TC, i + 0, i + 0);
                    }
                    // bits walks 1, 2, 4 and on alongside i, so bit i-1 gates slot i.
                    bits <<= 1;
                }
                // up the parameter mod bits
                this.iSeqTest[3] = (int)jamBits;
                this.tart.SetObject(TocDef.JAM_TEST_VAL_SET_TC, 3, (int)jamBits);
                this.tart.PushObjectToServer(TocDef.JAM_TEST_VAL_SET_TC, 3);
                this.tart.WaitTx(TocDef.JAM_TEST_VAL_SET_TC, 3, 3);
            }
            return true;
        }

        public bool ToScalars()
        {
            // Ends up true when visibility or values were changed or an edit was recorded, telling
            // the caller to refresh the view.
            bool scalarsChanged = false;

            if (this.UpdateStatusFlag)
            {
                this.UpdateStatusFlag = false;
                // Visibility is recomputed only when the active bits changed since they were last
                // applied.
                if (this.JamBitsActive != this.jamBitsVis)
                {
                    this.jamBitsVis = this.JamBitsActive;
                    JamTestStateBits jtStatusBits = this.JamBitsActive;
                    for (int i = 0; i < 25; i++)
                    {
                        // Bit i controls test id i+1, as in JamBits.
                        JamTestStateBits testBit = (JamTestStateBits)(1 << i);
                        JamTestId jti = (JamTestId)(i + 1);
                        var varSidList = getScalarIdList(jti);
                        bool vis = (testBit == (testBit & jtStatusBits));
                        foreach (var vid in varSidList)
                        {
                            // Ids whose scalar is not in the pool are skipped.
                            if (this.jamPool.ContainsScalar(vid))
                                this.jamPool[vid].Visible = vis;
                        }
                    }
                    scalarsChanged = true;
                }
            }
            if (this.UpdateValueFlag)
            {
                this.UpdateValueFlag = false;
                // The edit flag is read and cleared here, so an edit is only reported together
                // with a received value update.
                bool editDone = this.UpdateEditFlag;
                this.UpdateEditFlag = false;

                // Values are copied only when jamTestUpdateRx left change bits pending; otherwise
                // only an edit is reported.
                bool paramUpdate = (0 != (int)this.JamParamUpdate);

                if (paramUpdate)
                {
                    int jv = this.JamVectorSize;
                    double[] jamVec = new double[jv];

                    // The snapshot and the clearing share one lock, so bits set by a later receive
                    // survive for the next call; GetJamVector re-enters the same lock, which
                    // Monitor allows.
                    lock (this.seqTestLock)
                    {
                        this.GetJamVector(jamVec); // do local get
                        this.jamParamUpdateBits = JamTestStateBits.None;
                    }
                    JamTestStateBits jtStatusBits = this.JamBitsActive;

                    for (int i = 0; i < 25; i++)
                    {
                        JamTestStateBits testBit = (JamTestStateBits)(1 << i);
                        JamTestId jti = (JamTestId)(i + 1);
                        var varSidList = getScalarIdList(jti);
                        // Only scalars of active tests get new values; the others keep their
                        // previous values.
                        bool active = (testBit == (testBit & jtStatusBits));
                        foreach (var vid in varSidList)
                        {
                            if (this.jamPool.ContainsScalar(vid) & active)
                            {
                                double factor = toScalarFactor(jti);
                                // The raw slot is multiplied by the factor: a raw stress of 250
                                // becomes 25.
                                double dval = factor * jamVec[i + 1];
                                this.jamPool[vid].SetNumericValue(dval);
                                // Setting Clean after the write leaves the test Clean even if the
                                // write raises SuperValueChanged and marks it Dirty.
                                this.SetJamState(jti, JamState.Clean);
                            }
                        }
                    }
                    scalarsChanged = true;
                }
                else if (editDone) // not bits changed ..maybe an edit or state change only
                {
                    this.UpdateEditFlag = false;
                    scalarsChanged = true;
                }
            }
            return scalarsChanged;
        }
        public void Reset()
        {
            // Runs the receive path as if a float update arrived, which re-reads the server object
            // into the cache, then overwrites the change bits that call collected with UnInit.
            this.jamTestUpdateRx(IntPtr.Zero, (int)TocDef.JAM_TEST_VAL_UPDATE_TC, 0, 0);
            this.JamParamUpdate = JamTestStateBits.UnInit;
        }
        public bool FromScalars()
        {
            lock (this.seqTestLock)
            {
                // gather all dirty jam tests as one big vector and jam bits
                JamTestStateBits jamBits = JamTestStateBits.None;
                int jv = this.JamVectorSize;
                float[] jamVec = new float[jv];

                // Starting from the cached vector means clean slots are sent back with their
                // current values.
                this.GetJamVector(jamVec); // do local get

                foreach (var s in this.jamPool.MainBucket)
                {
                    if (this.scalarJamDict.ContainsKey(s.Id))
                    {
                        JamTestId jti = this.scalarJamDict[s.Id];
                        if (JamState.Dirty == this.GetJamState(jti))
                        {
                            // Converting a scalar back to raw divides by the factor, so a stress
                            // of 25 becomes 250. The old value for the message is the cached raw
                            // value times the factor, read before the slot is overwritten.
                            float dval = (float)(s.GetNumericValue() / toScalarFactor(jti));
                            this.notifyJam(s, jamVec[(int)jti] * toScalarFactor(jti));
                            jamVec[(int)jti] = dval;
                            jamBits |= JamBits(jti);
                            // Only the temperature set point is applied directly and becomes Done;
                            // the others become Override, and either way the test is no longer
                            // Dirty and is not sent again.
                            if (this.handleISEPoke(jti, dval))
                                this.SetJamState(jti, JamState.Done);
                            else
                                this.SetJamState(jti, JamState.Override);
                        }
                    }
                }
                // up the test parameter values
                this.tart.SetObject(TocDef.JAM_TEST_VAL_UPDATE_TC, jv, jamVec);
                // The whole 32-slot vector is pushed and waited on before the mask is sent.
                this.tart.PushObjectToServer(TocDef.JAM_TEST_VAL_UPDATE_TC);
                this.tart.WaitTx(TocDef.JAM_TEST_VAL_UPDATE_TC);
                // up the parameter mod bits
                this.iSeqTest[3] = (int)jamBits;
                this.tart.SetObject(TocDef.JAM_TEST_VAL_SET_TC, 3, (int)jamBits);
                this.tart.PushObjectToServer(TocDef.JAM_TEST_VAL_SET_TC, 3);
                this.tart.WaitTx(TocDef.JAM_TEST_VAL_SET_TC, 3, 3);
            }

            return true;
        }
        public int GetJamInt(JamTestInt jti)
        {
            return this.iSeqTest[(int)jti];
        }
        public void SetJamInt(JamTestInt jti, int ival)
        {
            // Changes one slot but pushes the whole integer array; unlike PutJamVector, this
            // method does not wait for the transmission.
            lock (this.seqTestLock)
            {
                this.iSeqTest[(int)jti] = ival;
                this.tart.SetObject(TocDef.JAM_TEST_VAL_SET_TC, this.iSeqTest);
                this.tart.PushObjectToServer(TocDef.JAM_TEST_VAL_SET_TC);
            }
        }

        /// <summary>
        /// Only TempSetPt acts: it calls DoIsoTherm on the AresG3TemperatureControl with the new
        /// value and 0.0 and returns true; every other id returns false without doing anything.
        /// </summary>
        private bool handleISEPoke(JamTestId jti, double x)
        {
            if (JamTestId.TempSetPt == jti)
            {
                (this.tartInstr.TempControl as AresG3TemperatureControl)
                    .DoIsoTherm(x, 0.0);
            }
            else
                return false;

            return true;
        }
        private void notifyJam(CalroVex.CommonComponents.General.Scalar s, double oldValue)
        {
            // Fills the resource format with the variable name, the old value and the current
            // value, each formatted in preferred units, and sends it as a JamParam info message.
            string nm = string.Format(CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.JamScalarList_NotifyMsg,
                VariableName(s), FormatScalar(s, oldValue), FormatScalar(s));
            (this.tartInstr as AresG3Instrument).InfoMsg(AresInfoMsg.JamParam, nm);
        }
        public string BuildJamEvent(JamTestId jti, float jamValue)
        {
            var varSidList = getScalarIdList(jti);
            // Uses the test's first scalar id; a test with an empty list makes this indexer throw
            // ArgumentOutOfRangeException.
            var vid = varSidList[0];
            string nm = string.Format(CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.JamScalarList_EventMsg,
                VariableName(vid), FormatScalar(vid, jamValue));
            return nm;
        }

        public static string FormatScalar(Scalar s, double dv)
        {
            return FormatScalar(s.Id, dv);
        }

        /// <summary>
        /// Formats the value under the user's variable preferences and appends the current units
        /// after a space; it returns "none" when the scalar definition has no variable.
        /// </summary>
        public static string FormatScalar(Guid sid, double dv)
        {
            CalroVex.CommonComponents.Variables.IVariablesHandler vh =
                ((CalroVex.CommonComponents.Variables.IVariablesApp)CalroVex.Utils.MainApp.App).VariablesHandler;
            var vPref = vh.VariablePreferences;
            var sd = ScalarManager2.Instance.GetScalarDefinition(sid);
            if (Guid.Empty != sd.VariableId)
            {
                var v = vh.GetVariable(sd.VariableId);
                string nv = v.Format(dv, vh.VariablePreferences);
                string sunit = v.GetCurrentUnits(vPref);
                return string.Format("{0} {1}", nv, sunit);
            }
            return "none";
        }

        public static string FormatScalar(Scalar s)
        {
            // A non-numeric scalar is shown as "---".
            if (s.IsNumeric)
                return FormatScalar(s, s.GetNumericValue());
            return "---";
        }

        /// <summary>
        /// Returns the variable's current display name when the definition has a variable, and
        /// otherwise the definition's own name.
        /// </summary>
        public static string VariableName(Guid sid)
        {
            CalroVex.CommonComponents.Variables.IVariablesHandler vh =
                ((CalroVex.CommonComponents.Variables.IVariablesApp)CalroVex.Utils.MainApp.App).VariablesHandler;
            var sd = ScalarManager2.Instance.GetScalarDefinition(sid);
            if (Guid.Empty != sd.VariableId)
            {
                var v = vh.GetVariable(sd.VariableId);
                var vPref = vh.VariablePreferences;
                string nm = v.GetCurrentName(vPref);
                return nm;
            }
            return sd.Name;
        }
        public static string VariableName(Scalar s)
        {
            return VariableName(s.Id);
        }
        /// <summary>
        /// Callback registered on trigger 14; ObjId selects which jam object arrived, any other id
        /// is ignored, and the method returns 1 in every case.
        /// </summary>
        int jamTestUpdateRx(IntPtr TcxPtr, int ObjId, int iStart, int iEnd)
        {
            TocDef id = (TocDef)ObjId;

            if (TocDef.JAM_TEST_VAL_SET_TC == id)
            {
                var ores = this.tart.GetObject(TocDef.JAM_TEST_VAL_SET_TC);
                int[] iseq = (int[])ores;
                // The comparison runs before the copy, because ProcIndex reads the cache that the
                // copy overwrites; the event fires after the lock is released, carrying the new
                // index.
                bool procIndexChanged = (iseq[0] != this.ProcIndex);
                lock (this.seqTestLock)
                {
                    for (int i = 0; i < seqTestArrayLength; i++)
                        this.iSeqTest[i] = iseq[i];
                    // Signals the visibility stage of ToScalars.
                    ++this.tartUpdateStatusCnt;
                }
                if (procIndexChanged && null != this.OnProcIndexChange)
                    this.OnProcIndexChange(this.ProcIndex);
            }
            else if (TocDef.JAM_TEST_VAL_UPDATE_TC == id)
            {
                var ores = this.tart.GetObject(TocDef.JAM_TEST_VAL_UPDATE_TC);
                float[] fseq = (float[])ores;

                lock (this.seqTestLock)
                {
                    // Slot 0 is skipped. Each differing slot sets bit i-1, so a change in slot 5
                    // sets bit value 16, and the bits accumulate until ToScalars clears them.
                    for (int i = 1; i < seqTestArrayLength; i++)
                    {
                        if (fSeqTest[i] != fseq[i])
                        {
                            fSeqTest[i] = fseq[i];
                            jamParamUpdateBits |= (JamTestStateBits)(1 << (i - 1));
                        }
                    }
                    ++this.tartUpdateValueCnt;
                }
            }
            return 1;
        }

        public bool CheckTestCached()
        {
            // Returns true only when the current op is RUN_CMD, signal 0 is not RUN_DATA_ACQ and
            // bit 0 of the jam test state is set; any exception while reading the entries leaves
            // false.
            bool retVal = false;
            try
            {
                var opId = (CalroVex.ISLCode.BaseOp.OpId)this.tart.TartDic[TocDef.CURRENT_OP_INDEX_TC].GetInt();
                if (ISLCode.BaseOp.OpId.RUN_CMD == opId)
                {
                    var ssig = (CalroVex.ISLCode.BaseOp.OpId)this.tart.TartDic[TocDef.SIG_0_TC].GetInt();
                    if (ISLCode.BaseOp.OpId.RUN_DATA_ACQ != ssig)
                    {
                        int procAction = this.tart.TartDic[TocDef.JAM_TEST_STATE_TC].GetInt();
                        retVal = (1 == (procAction & 1));
                    }
                }
            }
            catch { }
            return retVal;
        }
        /// <summary>
        /// Builds a new list on each call, with one scalar per known test; an unlisted id gives an
        /// empty list, which adds or updates nothing.
        /// </summary>
        static List<Guid> getScalarIdList(JamTestId jti)
        {
            switch (jti)
            {
                case JamTestId.TempSetPt:
                    return new List<Guid> { RheologyScalarIds.ProcedureTemperature };
                case JamTestId.Freq:
                    return new List<Guid> { RheologyScalarIds.ProcedureAngularFrequency };
                case JamTestId.Strain:
                    return new List<Guid> { TartScalarIds.ProcedureJamStrain };
                case JamTestId.Stress:
                    return new List<Guid> { RheologyScalarIds.ProcedureStress };
                case JamTestId.StdyRate:
                    return new List<Guid> { RheologyScalarIds.ProcedureStdyOscRate };
                case JamTestId.MaxTime:
                    return new List<Guid> { RheologyScalarIds.ProcedureTotalTimeRelaxation };
                case JamTestId.ATForce:
                    return new List<Guid> { RheologyScalarIds.ProcedureAutoTensionCommandedForce };
                case JamTestId.ATWindow:
                    return new List<Guid> { RheologyScalarIds.ProcedureAutoTensionSensitivity };
                case JamTestId.TotalTime:
                    return new List<Guid> { RheologyScalarIds.ProcedureTotalTime };
                case JamTestId.LastStrain:
                    return new List<Guid> { RheologyScalarIds.ProcedureFinalStrain };
                case JamTestId.LastFreq:
                    return new List<Guid> { RheologyScalarIds.ProcedureEndAngularFrequency };
                case JamTestId.LastTemp:
                    return new List<Guid> { RheologyScalarIds.ProcedureEndTemperature };
                case JamTestId.MWStrain:
                    return new List<Guid> { RheologyScalarIds.ProcedureStrainAdjust };
                case JamTestId.MeasTime:
                    return new List<Guid> { RheologyScalarIds.ProcedureSecondsPerSample };
                case JamTestId.SoakTime:
                    return new List<Guid> { RheologyScalarIds.ProcedureEquilibrationTimeAtEnd };
                case JamTestId.StdyEqTime:
                    return new List<Guid> { RheologyScalarIds.ProcedureDelayBeforeMeasure };
                case JamTestId.StdyAvgTime:
                    return new List<Guid> { RheologyScalarIds.ProcedureMeasurementTime };
                case JamTestId.LastStdyRate:
                    return new List<Guid> { RheologyScalarIds.ProcedureEndShearRate };
                case JamTestId.TempStepSize:
                    return new List<Guid> { RheologyScalarIds.ProcedureTemperatureSteps };
                case JamTestId.FreqHz:
                    return new List<Guid> { RheologyScalarIds.ProcedureFrequency };
                case JamTestId.LastStdyVel:
                    return new List<Guid> { RheologyScalarIds.ProcedureEndAngularVelocity };
                case JamTestId.OSPStrn:
                    return new List<Guid> { RheologyScalarIds.ProcedureOrthoStrain };
                case JamTestId.LastOSPStrn:
                    return new List<Guid> { RheologyScalarIds.ProcedureEndOrthoStrain };
                case JamTestId.Displacement:
                    return new List<Guid> { RheologyScalarIds.ProcedureOscillatoryDisplacement };
                default:
                    return new List<Guid>();
            }
        }

        /// <summary>
        /// A raw value times this factor gives the scalar value, and FromScalars divides by it: an
        /// ATForce raw value of 1000 becomes 9.80665. Every other test uses 1.0 and is left
        /// unscaled.
        /// </summary>
        static double toScalarFactor(JamTestId jti)
        {
            switch (jti)
            {
                case JamTestId.Stress:
                    return 0.1;
                case JamTestId.ATForce:
                    return 0.00980665;
                case JamTestId.ATWindow:
                    return 0.00980665;
            }
            return 1.0;
        }

        #endregion
        #region IScalarsViewable Members

        /// <summary>
        /// Delegates to the pool, whose visibility ToScalars sets from the active bits.
        /// </summary>
        public List<ScalarLocation> VisibleScalars
        {
            get
            {
                return this.jamPool.VisibleScalars;
            }
        }

        public Scalar GetScalar(ScalarLocation location)
        {
            return this.jamPool.GetScalar(location);
        }

        public TransactedEventsManager Events
        {
            get
            {
                return this.jamPool.Events;
            }
        }

        #endregion
        #region ITransactionable Members

        public int StartTransaction()
        {
            // Transactions run on the pool's TransactionManager created in initScalars.
            return this.jamPool.TransactionManager.StartTransaction();
        }

        public int StartTransaction(bool exceptionOnTimeout, int milliSeconds)
        {
            return this.jamPool.TransactionManager.StartTransaction(exceptionOnTimeout, milliSeconds);
        }

        public int EndTransaction()
        {
            return this.jamPool.TransactionManager.EndTransaction();
        }

        #endregion
    }
}

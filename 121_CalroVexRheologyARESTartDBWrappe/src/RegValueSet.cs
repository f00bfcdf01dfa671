/*
 * Keeps a dictionary of instrument registers keyed by register index, filled from the register
 * table through an ITartWrap and refreshed by an update trigger that the constructor registers.
 * FillUsedRegs rebuilds the whole set. The Add overloads insert single registers without replacing
 * existing ones. TartRegUpdate refreshes or adds each register in a changed range, then raises
 * OnValueChanged. A register spanning several segments sits under its first index only, and both
 * loops jump past its remaining indices.
 */
using System.Collections.Generic;
using CalroVex.ISLCode.BaseOp;
using CalroVex.CommonComponents.General;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    public class RegValueSet : Dictionary<int, RegValue>
    {
        ITartWrap tartWrap;
        public RegValueSet(ITartWrap tw)
        {
            tartWrap = tw;
            // The trigger is registered at once, so the wrapper must accept SetUpdTrig and
            // RegisterUpdTrig before the set can be used.
            initChangeTrigger();
        }
        public void FillUsedRegs()
        {
            this.Clear();
            int qty = tartWrap.GetObjQty(TocDef.REG_TBL);
            for(int ix = 0; ix < qty; ++ix)
            {
                TartCast tc = tartWrap.GetRegOpId(ix);
                RegValue s = this.Add(ix, tc);
                s.FromTart();
                // A multi-segment register skips its extra indices: at index 3 with SegCnt 4, ix
                // becomes 6 and the loop resumes at 7.
                if (s.SegCnt > 1)
                    ix += s.SegCnt - 1;
            }
        }
        public void updateAllRegs()
        {
            foreach (RegValue s in this.Values)
                s.FromTart();
        }
        void initChangeTrigger()
        {
            // Trigger id 11 is first bound to TartRegUpdate and then attached to the register
            // table, so both calls must use the same id.
            tartWrap.SetUpdTrig(11, TartRegUpdate);
            tartWrap.RegisterUpdTrig(TocDef.REG_TBL, 11);
        }
        public delegate void ValueChanged(ITartWrap tw, int startIx, int endIx, bool bAddedReg);
        public event ValueChanged OnValueChanged;
        public ITartWrap TartWrap
        {
            get
            {
                return tartWrap;
            }
        }
        public void RemoveClearReg(int id)
        {
            if (this.ContainsKey(id))
            {
                this[id].KillReg();
                this.Remove(id);
            }
        }
        /// <summary>
        /// Returns null for an id already present and leaves the stored register untouched, so
        /// callers must check for null.
        /// </summary>
        public RegValue Add(int id, TartCast tc)
        {
            if (!this.ContainsKey(id))
            {
                RegValue s = new RegValue(id, tartWrap, tc);
                base.Add(id,s);
                return s;
            }
            return null;
        }
        
        /// <summary>
        /// Reads the type and value from the instrument. The existing-id case returns null from
        /// Add, and that null is returned without reading.
        /// </summary>
        public RegValue Add(int id)
        {
            TartCast tc = tartWrap.GetRegOpId(id);
            RegValue s = this.Add(id, tc);
            if (s != null)
                s.FromTart();
            return s;
        }
        public RegValue Add(int id, ValueStorageType vst)
        {
            TartCast tc = TartValue.GetTartCast(vst);
            return Add(id, tc);
        }

        public RegValue Add(int id, OpId op)
        {
            TartCast tc = RegValue.TartCastFromOpId(op);
            return Add(id, tc);
        }
        public void AddRange(int startId, int endId)
        {
            // The range is inclusive. Ids already present are skipped, and a start above the end
            // adds nothing.
            for (int id = startId; id <= endId; ++id)
                Add(id, ValueStorageType.Int);
        }
        int TartRegUpdate(System.IntPtr TcxPtr, int objId, int iStart, int iEnd)
        {
            bool bSomeNewRegs = false;
            // A reversed range is normalised, so 9..4 is walked as 4..9 and the event reports 4
            // and 9.
            if (iStart > iEnd)
            {
                int itmp = iStart;
                iStart = iEnd;
                iEnd = itmp;
            }
            for(int ix= iStart; ix <= iEnd; ++ix)
            {
                if(this.ContainsKey(ix))
                {
                    RegValue r = this[ix];
                    r.FromTart();
                    r.ChangeFlag = true;
                    // With SegCnt 1 this adds nothing; larger counts jump over the segments this
                    // register owns.
                    ix += r.SegCnt - 1;
                }
                else
                {
                    // A register outside the set is read and added to the set, so bSomeNewRegs
                    // is set.
                    TartCast tc = tartWrap.GetRegOpId(ix);
                    RegValue ts = new RegValue(ix,tartWrap,tc);
                    ts.FromTart();
                    this.Add(ix, ts);
                    bSomeNewRegs = true;
                    if (ts.SegCnt > 1)
                        ix += ts.SegCnt - 1;
                }
            }
            // bSomeNewRegs tells subscribers whether the set grew, as well as changed, within the
            // range.
            if (OnValueChanged != null)
                OnValueChanged(tartWrap, iStart, iEnd, bSomeNewRegs);
            return 1;
        }
    }
}

using System;
using System.Collections.Generic;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.General;

namespace CalroVex.AresLink.TartDBWrapper
{
    /// <summary>
    /// RegValueSet is a dictionary of sets of hardware register value objects indexed by register ID.
    /// </summary>
    ///
    /// <remarks>
    /// Handles registration of RegValues for changes in state (updates) so that, whenever a change is
    /// detected, the local value is updated.  Key = register ID.
    /// </remarks>
    public class RegValueSet : Dictionary<int, RegValue>
    {
        private readonly ITartWrap tartWrap;
        private TartWrap.UpdTrig chngTrig;

        /// <summary>
        /// Constructor.
        /// </summary>
        ///
        /// <param name="tw">
        /// The ITartWrap. See interface TartWrapT.ITartWrap.
        /// </param>
        public RegValueSet(ITartWrap tw)
        {
            tartWrap = tw;
            initChangeTrigger();
        }


        /// <summary>
        /// Gets the ITartWrap used to access register values.
        /// </summary>
        public ITartWrap TartWrap
        {
            get { return tartWrap; }
        }

        /// <summary>
        /// Fills the RegValueSet with all register values owned by the Tart.
        /// </summary>
        public void FillUsedRegs()
        {
            Clear();
            // Register ids are positions in the register table. A multi-segment value takes
            // several following positions, which are not keyed on their own.
            int iMax = tartWrap.GetObjQty(TocDef.REG_TBL);
            for (int iCurr = 0; iCurr < iMax; ++iCurr)
            {
                TartCast regOpId = tartWrap.GetRegOpId(iCurr);
                // Add returns null for an id that already exists, but Clear above makes every id
                // new here.
                RegValue regVal = Add(iCurr, regOpId);
                regVal.FromTart(); // transfer data from Tart.

                // Jump past the extra segments this value owns, so they are not read as separate
                // registers.
                if (regVal.SegCnt > 1)
                    iCurr += regVal.SegCnt - 1; // Advance index for multi entry values.

            }
        }

        /// <summary>
        /// Transfer all regsiter values from the Tart to the client.
        /// </summary>
        public void updateAllRegs()
        {
            foreach (RegValue v in Values)
                v.FromTart();
        }
        
        /// <summary>
        /// Event handler type for external change notification.
        /// </summary>
        /// <param name="tw">A reference to the ITartWrap.</param>
        /// <param name="startIx">Start index of changed values.</param>
        /// <param name="endIx">End index of changed values.</param>
        /// <param name="bAddedReg">
        /// Indicates whether a client value is newly created and added to the Regs dictionary.
        /// Updates to this modified values will not be according to the client values of the UI forms.
        /// </param>
        public delegate void ValueChanged(ITartWrap tw, int startIx, int endIx, bool bAddedReg);

        /// <summary>
        /// Event handler for external update register notifications.
        /// </summary>
        public event ValueChanged OnValueChanged;

        private void initChangeTrigger()
        {
            // The delegate is kept in a field so the garbage collector cannot collect it while
            // native code still calls it.
            chngTrig = new TartWrap.UpdTrig(TartRegUpdate);
            // Slot 11 must be the same in both calls: the trigger is stored in that slot and then
            // bound to the register table.
            tartWrap.SetUpdTrig(11, chngTrig);
            tartWrap.RegisterUpdTrig(TocDef.REG_TBL, 11);
        }

        /// <summary>
        /// Delegate callback handler for updtrigs of the register table.
        /// </summary>
        private int TartRegUpdate(IntPtr TcxPtr, int objId, int iStart, int iEnd)
        {
            bool bAddingReg = false;

            // The range can arrive reversed; it is normalized so the loop and the event always see
            // start <= end.
            if (iStart > iEnd)
            {
                int tmp = iStart;
                iStart = iEnd;
                iEnd = tmp;
            }

            for (int iReg = iStart; iReg <= iEnd; ++iReg)
            {
                if (ContainsKey(iReg))
                {
                    RegValue regValue = this[iReg]; // Get RegValue
                    regValue.FromTart(); // Update Value from Tart.
                    regValue.ChangeFlag = true;
                    // Skip the extra segments of a multi-segment value that is already tracked.
                    iReg += regValue.SegCnt - 1; // Advance index by seg count - 1
                }
                else
                {
                    // A register that is not tracked is read once and added to the dictionary,
                    // so bAddingReg is set.
                    TartCast tc = tartWrap.GetRegOpId(iReg);
                    RegValue valNew = new RegValue(iReg, this.tartWrap, tc);
                    valNew.FromTart();
                    this.Add(iReg, valNew);
                    bAddingReg = true;
                    if (valNew.SegCnt > 1)
                        iReg += valNew.SegCnt - 1; // Advance index for multi entry values.
                }
            }

            if (OnValueChanged != null)
                OnValueChanged(tartWrap, iStart, iEnd, bAddingReg);

            // The native caller gets 1 every time.
            return 1;
        }

        /// <summary>
        /// Clears RegValue and removes from dictionary.
        /// </summary>
        ///
        /// <param name="id">
        /// Id of the register to remove.
        /// </param>
        public void RemoveClearReg(int id)
        {
            if(ContainsKey(id))
            {
                // Clear the Tart entry first, then drop the client object.
                this[id].KillReg();
                this.Remove(id);
            }
        }

        /// <summary>
        /// Add a register value of the given id and TartCast to the dictionary and return it.
        /// </summary>
        ///
        /// <param name="id">
        /// Id of the register for the  value to add.
        /// </param>
        /// 
        /// <param name="tc">
        /// TartCast of the register for the value to add.
        /// </param>
        /// 
        /// <returns>
        /// A newly instantiated RegValue or null if the id already exists.
        /// </returns>
        /// 
        /// <remarks>
        /// Guards against adding the same register value twice.
        /// </remarks>
        public RegValue Add(int id, TartCast tc)
        {
            if (!ContainsKey(id))
            {
                RegValue v = new RegValue(id, tartWrap, tc);
                this.Add(id, v);
                return v;
            }
            return null;
        }

        /// <summary>
        /// Add a register value of the given id and discover the tart cast.
        /// </summary>
        ///
        /// <param name="id">
        /// Id of the register for the value to add.
        /// </param>
        /// 
        /// <returns>
        /// A new RegValue or null if the id already exists.
        /// </returns>
        public RegValue Add(int id)
        {
            // The cast is read from the Tart even if the id is already present; in that case null
            // is returned and no transfer takes place.
            TartCast tCast = tartWrap.GetRegOpId(id);
            RegValue v = this.Add(id, tCast);
            if (v != null)
                v.FromTart(); // Transfer values to client.
            return v;
        }

        /// <summary>
        /// Add a register value of the given id and ISLCode.BaseOp.Op type.
        /// </summary>
        ///
        /// <param name="id">
        /// Id of register for the value to add.
        /// </param>
        /// 
        /// <param name="op">
        /// ISLCode.BaseOp.Op (OpId) to use in place of Tartcast.
        /// </param>
        /// 
        /// <returns>
        /// The newly instantiated RegValue.
        /// </returns>
        public RegValue Add(int id, CalroVex.ISLCode.BaseOp.OpId op)
        {
            return Add(id, RegValue.TartCastFromOpId(op));
        }

        /// <summary>
        /// Add a new reigster value of the given id and ValueStorageType.
        /// </summary>
        ///
        /// <param name="id">
        /// Id of the register for the value to add.
        /// </param>
        /// 
        /// <param name="vst">
        /// ValueStorageType to use in place of TartCast.
        /// </param>
        /// 
        /// <returns>
        /// A new RegValue
        /// </returns>
        public RegValue Add(int id, ValueStorageType vst)
        {
            return Add(id, TartValue.GetTartCast(vst));
        }

        /// <summary>
        /// Add a set of registers with a given range of ids.
        /// </summary>
        ///
        /// <param name="startId">
        /// First register id to use to key the new RegValue.
        /// </param>
        /// 
        /// <param name="endId">
        /// Last register id to use to key the new RegValue.
        /// </param>
        /// 
        /// <remarks>
        /// TartCasts are set to double. Ids already in use are skipped.
        /// </remarks>
        public void AddRange(int startId, int endId)
        {
            // Both ends are included. Ids already present keep their old cast.
            for (int ix = startId; ix <= endId; ++ix)
                Add(ix, ValueStorageType.Double);
        }
    }
}

/*
 * Patches a parameter value of one step inside a named subroutine stored in the ISuperTartDB.
 * FindSub reads a block of op headers and finds a BEGINSUB whose name matches. It then takes the
 * next RETURN for which the ops between can be fetched and copies those ops into the caller's
 * list. TweakParameter searches that list for the PROCARG carrying the step number and parameter
 * GUID and rewrites the register op right after it. The constructor adds a CODE_TBL entry to
 * TartDic with a change handler, and Dispose removes that entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ISLCode;
using CalroVex.ISLCode.Args;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;

namespace CalroVex.AresLink.TartDBWrapper
{
    /// <summary>
    /// This class updates parameter values of a procedure already sent
    /// to the instrument in Ares-G2. This class also subscribes to code table changes.
    /// </summary>
    public class RegProcTweaker : IDisposable
    {
        private readonly ISuperTartDB tart;

        public RegProcTweaker(ISuperTartDB tart)
        {
            this.tart = tart;
            this.tart.TartDic.Add(TocDef.CODE_TBL, false);
            this.tart.TartDic[TocDef.CODE_TBL].OnValueChanged += onCodeChange;
        }
        
        public void SetProcedure(IProcedure proc)
        {
        }

        private void onCodeChange(ITartWrap tw, TocDef tdChng)
        {
        }

        private int RegSize
        {
            // The cast needs tart to be a SuperTartDB, otherwise InvalidCastException is thrown.
            // The value is the number of 32-bit ints per op slot: an OpSize of 32 gives 8.
            get { return ((SuperTartDB) this.tart).TartDBX.OpSize / 4; }
        }

        public bool TweakParameter(int iStep, Guid id, object valueNew)
        {
            IBinOpList ops = new BinOpList();
            // The parameter is located by its GUID inside the named subroutine, and only PROCARG
            // ops whose first UVar equals the requested step are considered.
            if (FindSub("P.Method06.1", ref ops))
            {
                // Stopping at Count - 1 keeps ops[jj + 1] in range.
                for (int ii = ops.Count, jj = 0; jj < ii - 1; jj++)
                {
                    var op = ops[jj];
                    if (op.ID == OpId.PROCARG)
                    {
                        var iStepOld = op.UVars[0].I;
                        var idOld = UVar.FromGuid(op.UVars[2], op.UVars[3], op.UVars[4], op.UVars[5]);
                        if (iStepOld == iStep)
                        {
                            if (idOld == id)
                            {
                                var opParam = ops[jj + 1];
                                switch (opParam.ID)
                                {
                                    case OpId.SETDBLREG:
                                        // valueNew must box exactly a double here, or exactly an
                                        // int for SETINTREG, otherwise the unboxing cast throws.
                                        var arg = new Arg((double) valueNew);
                                        arg.SetDblUVar(opParam.UVars[2], opParam.UVars[3]);
                                        break;
                                    case OpId.SETINTREG:
                                        opParam.UVars[1].I = (int) valueNew;
                                        break;
                                }
                                // An op of any other type gets its checksum recomputed and is put
                                // back with its values unchanged.
                                OpHdrBuilder.SetChksum(opParam);
                                opParam.ChksumStatus = true;
                                this.tart.PutOpCode(opParam);
                                // The first match ends the search and gives true whatever
                                // PutOpCode returns.
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        public bool FindSub(string subName, ref IBinOpList binOps)
        {
            int[] iBlock;
            if (tart.GetOpCodesArray(100, 2000, out iBlock))
            {
                // The header block is read as 2000 slots of RegSize ints each.
                for (int ii = 0; ii < 2000; ii++)
                {
                    int iSeq;
                    if (isISEOp(iBlock, ii, OpId.BEGINSUB, out iSeq))
                    {
                        BinOp bo;
                        this.tart.GetOpCode(iSeq, out bo);
                        // The subroutine name is read as a string starting at UVars[1].
                        var ss = bo.UVars.GetString(1, (bo.UVars.Count * 2) - 2);
                        if (matchBeginSub(ss, subName))
                        {
                            Trace.WriteLine("Got BEGINSUB: " + iSeq + " == " + ss);
                            // The RETURN search starts after the BEGINSUB. If fetching the ops
                            // fails, the next RETURN is tried.
                            for (int jj = ii + 1; jj < 2000; jj++)
                            {
                                int iSeqEnd;
                                if (isISEOp(iBlock, jj, OpId.RETURN, out iSeqEnd))
                                {
                                    Trace.WriteLine("Got RETURN: " + iSeqEnd);
                                    // Fetches iSeqEnd - iSeq ops starting at the BEGINSUB's
                                    // sequence number.
                                    if (this.tart.GetOpCodes(binOps, iSeq, iSeqEnd - iSeq))
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        private bool matchBeginSub(string s1, string s2)
        {
            // String == is an ordinal, case-sensitive comparison.
            return s1 == s2;
        }

        private bool isISEOp(int[] ii, int iOffset, OpId op, out int seqNum)
        {
            OpHdr hdr = default(OpHdr);
            // The header is the first four ints of slot iOffset. For example, with RegSize 8, slot
            // 3 is read from ints 24 to 27.
            var off = iOffset * RegSize;
            hdr.SeqNum = ii[off + 0];//First 32-bits
            hdr.OpCode = (uint) ii[off + 1];//Second 32-bits
            hdr.Flags = (uint) ii[off + 2];//Third 32-bits
            hdr.HdrVer = (uint) ii[off + 3];//Fourth 32-bits
            // seqNum is set even when the op code does not match.
            seqNum = hdr.SeqNum;
            if (hdr.OpCode == (int) op)
            {
                // An op whose flags have bit 0x800000 set is not accepted even when its op code
                // matches.
                return (hdr.Flags & 0x800000u) == 0; //Must not be last op in header
            }
            return false;
        }
        
        public void Dispose()
        {
            this.tart.TartDic.Remove(TocDef.CODE_TBL);
        }
    }
}

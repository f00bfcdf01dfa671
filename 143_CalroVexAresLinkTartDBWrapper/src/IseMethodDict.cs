/*
 * Indexes the steps of a compiled op list (BinOpList) and patches register-setting ops inside one
 * step, writing each changed op back through the ISuperTartDB. The constructor scans the list once
 * and pairs each BeginStep PROCARG with the following EndStep of the same GUID. For each step it
 * stores the packed begin and end indices under the step GUID and keeps the steps in order in a
 * list. The public Update methods look up a step's range and hand it to private scanners. These
 * find the target op, change its values, recompute its checksum and call PutOpCode, whose result
 * they return. If ops was null, no step is indexed and every update returns false.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ISLCode;
using CalroVex.ISLCode.Args;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;

namespace CalroVex.AresLink.TartDBWrapper
{
    public class IseMethodDict
    {
        private readonly ISuperTartDB tart;
        private readonly BinOpList ops;
        /// <summary>
        /// Step GUID to packed op indices: the BeginStep index is in the high 16 bits and the
        /// EndStep index in the low 16 bits.
        /// </summary>
        private readonly Dictionary<Guid, int> procOffDict = new Dictionary<Guid, int>();
        /// <summary>
        /// Step GUIDs in the order their EndStep appeared; a GUID's position here is the step index
        /// used by GetStepIndex, GetStepId and BuildVectorExe.
        /// </summary>
        private readonly List<Guid> procList = new List<Guid>();

        public IseMethodDict(ISuperTartDB tart, BinOpList ops)
        {
            this.tart = tart;
            this.ops = ops;
            
            var begStepGuid = Guid.Empty;
            var endStepGuid = Guid.Empty;
            var begInd = 0;
            var endInd = 0;

            //This is going to run through a block. During beginStep and endStep 
            //BinOps get recorded along with the ProcGuids so we can know where
            //a specific step lies in the vector (BinOpList)
            if (ops != null)
            {
                for (int ii = 0; ii < ops.Count; ii++)
                {
                    var op = ops[ii].ID;
                    if (op == OpId.PROCARG)
                    {
                        var b = ops[ii];
                        // In a PROCARG, UVars[0] holds the ProcVarType and UVars[2] to UVars[5]
                        // hold the GUID.
                        var xx = (ProcVarType) b.UVars[0].I;
                        if (xx == ProcVarType.BeginStep)
                        {
                            begStepGuid = UVar.ForceGuid(b.UVars[2], b.UVars[3], b.UVars[4], b.UVars[5]);
                            begInd = ii;
                        }

                        if (xx == ProcVarType.EndStep)
                        {
                            endStepGuid = UVar.ForceGuid(b.UVars[2], b.UVars[3], b.UVars[4], b.UVars[5]);
                            endInd = ii;
                            // A step is recorded only when the EndStep GUID equals the last
                            // BeginStep GUID, and only its first occurrence is kept, so later
                            // duplicates are ignored.
                            if (begStepGuid == endStepGuid && !procOffDict.ContainsKey(begStepGuid))
                            {
                                // Example: BeginStep at 5 and EndStep at 12 give (5 << 16) | 12 =
                                // 327692.
                                procOffDict.Add(begStepGuid, makelong(begInd, endInd));
                                procList.Add(begStepGuid);
                            }

                            // Clearing the begin GUID means an EndStep with no new BeginStep
                            // before it cannot pair with an older one.
                            begStepGuid = Guid.Empty;
                            begInd = -1;
                        }
                    }
                }
            }
        }
        
        public int GetStepIndex(Guid procId)
        {
            // Gives -1 when the GUID was never indexed.
            return this.procList.IndexOf(procId);
        }

        public Guid GetStepId(int index)
        {
            // An index outside 0 to Count - 1 throws ArgumentOutOfRangeException from the list
            // indexer.
            return this.procList[index];
        }

        public bool UpdateRegOp(Scalar s, Guid procId)
        {
            if (s.Id == ScalarIds.Disabled)
            {
                bool enabled = !s.GetBool();
            }
            else
            {
                if (procOffDict.ContainsKey(procId))
                {
                    var offs = procOffDict[procId];
                    // loword yields the EndStep index and hiword the BeginStep index, so iLo is
                    // the scan start and iHi its exclusive end. For 327692 that is 5 and 12.
                    var iHi = loword(offs);
                    var iLo = hiword(offs);
                    return updateRegOp(s, iLo, iHi);
                }
            }

            return false;
        }

        public bool UpdateSetIntReg(int regId, int iValue, Guid procId)
        {
            if (procOffDict.ContainsKey(procId))
            {
                var offs = procOffDict[procId];
                var iHi = loword(offs);
                var iLo = hiword(offs);
                return updateSetIntRegOp(regId, iValue, iLo, iHi);
            }

            return false;
        }

        public bool UpdateSetDblReg(int regId, double dValue, Guid procId)
        {
            if (procOffDict.ContainsKey(procId))
            {
                var offs = procOffDict[procId];
                var iHi = loword(offs);
                var iLo = hiword(offs);
                return updateSetDblRegOp(regId, dValue, iLo, iHi);
            }

            return false;
        }

        private bool updateRegOp(Scalar s, int iStart, int iEnd)
        {
            var scalarGuid = s.Id;
            IBinOp bOp = null;
            // Scans the half-open range [iStart, iEnd), so the EndStep PROCARG itself is never
            // examined.
            for (int ii = iStart; ii < iEnd; ii++)
            {
                var op = ops[ii].ID;
                if (op == OpId.PROCARG)
                {
                    var b = ops[ii];
                    var pVarType = (ProcVarType) b.UVars[0].I;
                    if (pVarType == ProcVarType.Variable)
                    {
                        var id = UVar.ForceGuid(b.UVars[2], b.UVars[3], b.UVars[4], b.UVars[5]);
                        if (id == scalarGuid)
                        {
                            // The register setter is taken to be the op right after the matching
                            // Variable PROCARG. The loop keeps going, so the last match in the
                            // step decides what is written.
                            bOp = ops[ii + 1];
                            switch (bOp.ID)
                            {
                                case OpId.SETINTREG:
                                    var iValue = s.GetInt();
                                    bOp.UVars[1].I = iValue;
                                    break;
                                case OpId.SETDBLREG:
                                    var dValue = s.GetDouble();
                                    var arg = new Arg(dValue);
                                    arg.SetDblUVar(bOp.UVars[2], bOp.UVars[3]);
                                    break;
                                case OpId.SETFLTREG:
                                    var fValue = s.GetFloat();
                                    bOp.UVars[1].F = fValue;
                                    break;
                                case OpId.SETSTRREG:
                                    var sValue = s.GetString();
                                    // Example: "abc" gives bytes = (3 + 1) * 2 = 8, words = 1 + 8
                                    // / 4 = 3 and rLen = 3 / 8 + 1 = 1. The string is written only
                                    // when the op's RegLength is also 1.
                                    var bytes = sValue.Length + 1;
                                    bytes *= 2; //Utf-16 string register
                                    var words = 1/* for sequence number*/ + (bytes / 4); //int is 4 bytes in length
                                    var rLen = (words / 8) + 1;
                                    if (rLen == bOp.RegLength) bOp.UVars.SetString(1, sValue);
                                    else bOp = null;
                                    break;
                            }
                        }
                    }
                }
            }
            if (bOp != null)
            {
                // The checksum must be recomputed after the values change and before PutOpCode.
                OpHdrBuilder.SetChksum(bOp);
                bOp.ChksumStatus = true;
                return tart.PutOpCode(bOp);
            }

            return false;
        }

        private bool updateSetIntRegOp(int regId, int iValue, int iStart, int iEnd)
        {
            for (int ii = iStart; ii < iEnd; ii++)
            {
                var op = ops[ii].ID;
                if (op == OpId.SETINTREG)
                {
                    var b = ops[ii];
                    // The register number is the low 16 bits of UVars[0].
                    var rNum = b.UVars[0].I & 0xffff;
                    if (rNum == regId)
                    {
                        var iOld = b.UVars[1].I;
                        // An op already holding the value is skipped and the scan continues. The
                        // method returns false when no matching register needed a change.
                        if (iOld != iValue)
                        {
                            b.UVars[1].I = iValue;
                            OpHdrBuilder.SetChksum(b);
                            b.ChksumStatus = true;
                            return tart.PutOpCode(b);
                        }
                    }
                }
            }

            return false;
        }

        private bool updateSetDblRegOp(int regId, double dValue, int iStart, int iEnd)
        {
            for (int ii = iStart; ii < iEnd; ii++)
            {
                var op = ops[ii].ID;
                if (op == OpId.SETDBLREG)
                {
                    var b = ops[ii];
                    var rNum = b.UVars[0].I & 0xffff;
                    if (rNum == regId)
                    {
                        var w = b.UVars;
                        var dOld = UVar.FromDbl(w[2], w[3]);
                        // Compares with EqualishTo rather than exact equality, so a value already
                        // considered equal is not rewritten.
                        if (!dOld.EqualishTo(dValue))
                        {
                            var arg = new Arg(dValue);
                            arg.SetDblUVar(w[2], w[3]);
                            OpHdrBuilder.SetChksum(b);
                            b.ChksumStatus = true;
                            return tart.PutOpCode(b);
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Maps each step of the procedure, in step order, to its position in procList. A step
        /// whose Id was not indexed gives -1.
        /// </summary>
        public int[] BuildVectorExe(IProcedure proc)
        {
            var iRet = new int[proc.StepCount];
            for (int ii = 0; ii < proc.StepCount; ii++)
            {
                var step = proc.GetStep(ii);
                iRet[ii] = this.procList.IndexOf(step.Id);
            }

            return iRet;
        }

        private static int loword(int iOff)
        {
            return iOff & 0xffff;
        }
        private static int hiword(int iOff)
        {
            return (iOff >> 16) & 0xffff;
        }
        /// <summary>
        /// Packs two values into one int: hi goes in the upper 16 bits and only the low 16 bits of
        /// lo are kept.
        /// </summary>
        private static int makelong(int hi, int lo)
        {
            return (hi << 16) | (lo & 0xffff);
        }
    }
}

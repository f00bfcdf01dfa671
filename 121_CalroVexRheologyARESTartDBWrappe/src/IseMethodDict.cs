/*
 * Indexes the steps of a compiled procedure op list so single register-setting ops inside one step
 * can be edited and re-sent. The constructor scans for SET_PROCVAR markers and pairs each
 * BeginStep with the following EndStep of the same Guid. For each pair it stores both op indexes
 * packed into one int, and step order is the order in which those pairs close. The Update methods
 * unpack a step's range, find the target op within it, rewrite its value, refresh its checksum and
 * send it with PutOpCode. GetStepIndex, GetStepId and BuildVectorExe translate between step Guids
 * and positions in that order.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ISLCode;
using CalroVex.ISLCode.Args;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    public class IseMethodDict
    {
        private readonly ISuperTartDB tart;
        private readonly BinOpList ops;
        /// <summary>
        /// Step Guid to packed op range: BeginStep index in the high 16 bits, EndStep index in the
        /// low 16 bits (see makelong).
        /// </summary>
        private readonly Dictionary<Guid, int> procOffDict= new Dictionary<Guid, int>();
        /// <summary>
        /// Step Guids in the order their EndStep markers were met; positions in this list are the
        /// step indexes.
        /// </summary>
        private readonly List<Guid> procList = new List<Guid>();

        public IseMethodDict(ISuperTartDB tart, BinOpList ops)
        {
            this.tart = tart;
            this.ops = ops;

            Guid idStart = Guid.Empty;
            Guid idStop = Guid.Empty;
            
            if (ops != null)
            {
                int iStart = 0;
                int iStop = 0;

                for (int i = 0; i < ops.Count; i++)
                {
                    if (ops[i].ID == OpId.SET_PROCVAR)
                    {
                        IBinOp op = ops[i];
                        // UVars[0] holds the marker kind; UVars[2] to UVars[5] together carry the
                        // step or variable Guid.
                        ProcVarType type = (ProcVarType)op.UVars[0].I;

                        if (type == ProcVarType.BeginStep)
                        {
                            idStart = UVar.ForceGuid(op.UVars[2], op.UVars[3], op.UVars[4], op.UVars[5]);
                            iStart = i;
                        }
                        if (type == ProcVarType.EndStep)
                        {
                            idStop = UVar.ForceGuid(op.UVars[2], op.UVars[3], op.UVars[4], op.UVars[5]);
                            iStop = i;

                            // Only a matched pair is stored, and a Guid seen before keeps its
                            // first range.
                            if (idStart == idStop && 
                                !procOffDict.ContainsKey(idStart))
                            {
                                procOffDict.Add(idStart, makelong(iStart, iStop));
                                procList.Add(idStart);
                            }

                            // Clearing the begin marker after every EndStep keeps a later EndStep
                            // from pairing with an older BeginStep.
                            idStart = Guid.Empty;
                            iStart = -1;
                        }
                    }
                }
            }
        }

        public int GetStepIndex(Guid procId)
        {
            // Returns -1 for a Guid that is not a recorded step.
            return procList.IndexOf(procId);
        }

        public Guid GetStepId(int index)
        {
            // Throws ArgumentOutOfRangeException for an index outside procList.
            return procList[index];
        }

        public bool UpdateRegOp(Scalar s, Guid procId)
        {
            bool rc = false;

            // A disabled scalar or an unknown step returns false without touching ops.
            if (s.Id != ScalarIds.Disabled && procOffDict.ContainsKey(procId))
            {
                int v = procOffDict[procId];
                // Here iStart receives the low word, the EndStep index, and iEnd the BeginStep
                // index, so passing iEnd first gives updateRegOp an ascending range. Example:
                // begin 5 and end 12 pack to 0x0005000C, hiword gives 5 and the scan covers ops 5
                // to 11.
                int iStart = loword(v);
                int iEnd = hiword(v);

                rc = updateRegOp(s, iEnd, iStart);
            }

            return rc;
        }

        public bool UpdateSetIntReg(int regId, int iValue, Guid procId)
        {
            if (procOffDict.ContainsKey(procId))
            {
                int v = procOffDict[procId];
                // Same unpacking as in UpdateRegOp: iEnd holds the BeginStep index and is passed
                // first.
                int iStart = loword(v);
                int iEnd = hiword(v);

                return updateSetIntRegOp(regId, iValue, iEnd, iStart);
            }
            return false;
        }
        public bool UpdateSetDblReg(int regId, double dValue, Guid procId)
        {
            if (procOffDict.ContainsKey(procId))
            {
                int v = procOffDict[procId];
                // Same unpacking as in UpdateRegOp: iEnd holds the BeginStep index and is passed
                // first.
                int iStart = loword(v);
                int iEnd = hiword(v);

                return updateSetDblRegOp(regId, dValue, iEnd, iStart);
            }
            return false;
        }

        /// <summary>
        /// Looks for a Variable marker carrying the scalar's Guid inside the range and takes the op
        /// right after it as the register setter to rewrite; when several markers match, the last
        /// one decides what is sent.
        /// </summary>
        private bool updateRegOp(Scalar s, int iStart, int iEnd)
        {
            Guid idSearch = s.Id;
            IBinOp change = null;
            for (int i = iStart; i < iEnd; i++)
            {
                if (ops[i].ID == OpId.SET_PROCVAR)
                {
                    IBinOp op = ops[i];
                    ProcVarType type = (ProcVarType)op.UVars[0].I;
                    if (type == ProcVarType.Variable)
                    {
                        Guid opId = UVar.ForceGuid(op.UVars[2],
                                                    op.UVars[3],
                                                    op.UVars[4],
                                                    op.UVars[5]);

                        if (opId == idSearch)
                        {
                            // Relies on the setter op directly following its Variable marker.
                            change = ops[i + 1];
                            switch (change.ID)
                            {

                                case OpId.SET_INTREG:
                                    int iVal = s.GetInt();
                                    change.UVars[1].I = iVal;
                                    break;
                                case OpId.SET_DBLREG:
                                    double dVal = s.GetDouble();
                                    Arg arg = new Arg(dVal);
                                    // A double spans two UVars and is written into them through
                                    // Arg.
                                    arg.SetDblUVar(change.UVars[2], change.UVars[3]);
                                    break;
                                case OpId.SET_FLTREG:
                                    float fVal = s.GetFloat();
                                    change.UVars[1].F = fVal;
                                    break;
                                case OpId.SET_STRREG:
                                    string strVal = s.GetString();
                                    // Derives a register length from the string size and edits the
                                    // op only when it equals the op's RegLength, so the text must
                                    // fit the existing register. Example: "abc" gives 1 + 8/4 = 3,
                                    // then 3/8 + 1 = 1; a 20-character string gives 11, then 2.
                                    int strSize = 1 + (strVal.Length + 1) * 2 / 4;
                                    int len = (strSize / 8) + 1;

                                    if (len == change.RegLength)
                                    {
                                        change.UVars.SetString(1, strVal);
                                    }
                                    else
                                        change = null;
                                    break;
                            }
                        }
                    }
                }
            }
            if (change != null)
            {
                // The checksum has to be recomputed after any UVar change before the op is sent;
                // ChksumStatus marks it as current.
                OpHdrBuilder.SetChksum(change);
                change.ChksumStatus = true;
                return tart.PutOpCode(change);
            }
            return false;
        }

        /// <summary>
        /// Rewrites the first SET_INTREG in the range whose low 16 bits of UVars[0] equal regId.
        /// Returns false when no such op exists and also when the value already matches, so false
        /// alone does not mean a send failed.
        /// </summary>
        private bool updateSetIntRegOp(int regId, int iValue, int iStart, int iEnd)
        {
            for (int i = iStart; i < iEnd; i++)
            {
                if (ops[i].ID == OpId.SET_INTREG)
                {
                    IBinOp op = ops[i];
                    int op_regId = op.UVars[0].I & 0xFFFF;
                    if (op_regId == regId)
                    {
                        int regVal = op.UVars[1].I;
                        if (regVal != iValue)
                        {
                            op.UVars[1].I = iValue;
                            OpHdrBuilder.SetChksum(op);
                            op.ChksumStatus = true;
                            return tart.PutOpCode(op);
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Same as updateSetIntRegOp for SET_DBLREG, reading the stored double from UVars[2] and
        /// UVars[3]; a value EqualishTo the stored one is not resent.
        /// </summary>
        private bool updateSetDblRegOp(int regId, double dValue, int iStart, int iEnd)
        {
            for (int i = iStart; i < iEnd; i++)
            {
                if (ops[i].ID == OpId.SET_DBLREG)
                {
                    IBinOp op = ops[i];
                    int op_regId = op.UVars[0].I & 0xFFFF;
                    if (op_regId == regId)
                    {
                        UVarList uvList = op.UVars;
                        double regVal = UVar.FromDbl(uvList[2], uvList[3]);
                        if (!regVal.EqualishTo(dValue))
                        {
                            Arg arg = new Arg(dValue);
                            arg.SetDblUVar(uvList[2], uvList[3]);
                            OpHdrBuilder.SetChksum(op);
                            op.ChksumStatus = true;
                            return tart.PutOpCode(op);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Maps each step of proc to its position in procList, with -1 for a step this op list does
        /// not contain.
        /// </summary>
        public int[] BuildVectorExe(IProcedure proc)
        {
            int[] vector = new int[proc.StepCount];

            for (int i = 0; i < proc.StepCount; i++)
            {
                IProcedure step = proc.GetStep(i);
                vector[i] = procList.IndexOf(step.Id);
            }
            return vector;
        }

        static int loword(int iOff)
        {
            return iOff & 0xFFFF;
        }
        static int hiword(int iOff)
        {
            return (iOff >> 16) & 0xFFFF;
        }
        /// <summary>
        /// Both indexes must fit in 16 bits to come back unchanged from loword and hiword.
        /// </summary>
        static int makelong(int hi, int lo)
        {
            return (hi << 16) | (lo & 0xFFFF);
        }
    }
}

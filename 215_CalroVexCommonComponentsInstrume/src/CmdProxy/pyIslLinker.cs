/*
 * Extends IslLinker to turn its loaded records into one op list numbered from baseAddr, plus a
 * table from routine name to sequence number. BuildScriptImage resets RefCnt on each block record,
 * has each block build its ops at the next free sequence number, runs fixup over the whole list
 * and appends a final Jump. BuildLinkerTable scans that list for call ops, and TartIseRunProxy
 * uses its table to start routines by name. SaveBinOps writes the list's byte form to a file.
 */
using System;
using System.Collections.Generic;
using System.IO;

using CalroVex.ISLCode;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.ISLRecords;

namespace CalroVex.CommonComponents.InstrumentAresG2.CmdProxy
{
    class pyIslLinker : IslLinker, IRunProxyLinker
    {
        private readonly int baseAddr = 100;
        public pyIslLinker(string dirName) : base(dirName)
        {
        }

        public pyIslLinker() { }

        public CalroVex.ISLCode.BinOp.BinOpList BuildScriptImage()
        {
            // Blocks are numbered one after another: if the first block builds 12 ops they take
            // 100 to 111 and the next block starts at 112.
            var imgSeqNum = baseAddr;

            setAllReferences();
            
            var ops = new CalroVex.ISLCode.BinOp.BinOpList();
            
            foreach(var rl in this)
            {
                foreach(var rec in rl)
                {
                    var blockRec = rec as IIslBlockRecord;
                    if(blockRec != null)
                    {
                        var blockOps = blockRec.BuildBlock(imgSeqNum);
                        ops.AddRange(blockOps);
                        imgSeqNum += blockOps.Count;
                    }
                }
            }

            try
            {
                // A fixup exception is recorded in Errors under key -1 as AddressError instead of
                // being thrown, and the list is still returned, so callers check HasErrors.
                fixup(ops, baseAddr);
            }
            catch (Exception )
            {
                Errors.Add(-1, CodeError.AddressError);
            }
            var term = new CalroVex.ISLCode.BinOp.BinOp(OpId.Jump);
            // The final Jump's SeqNum and SeqRef are both set to the next free number; after 112
            // ops from base 100 that is 212.
            term.SeqNum = term.SeqRef = imgSeqNum++;
            ops.Add(term);
            return ops;
        }
        public Dictionary<string, int> BuildLinkerTable(CalroVex.ISLCode.BinOp.BinOpList ops)
        {
            var linkTable = new Dictionary<string, int>();
            foreach (var op in ops)
            {
                // Only non-continuation InstrCall and ProcCall ops are kept; the remaining UVars,
                // as text, become the name. Add throws ArgumentException on a duplicate name,
                // which reaches Initialize.
                if ((op.ID == OpId.InstrCall || op.ID == OpId.ProcCall) && !op.IsContin)
                {
                    var uVarList = new UVarList(op.UVars);
                    uVarList.RemoveAt(0); // remove isr or proc num
                    var funcName = uVarList.ToString().Trim();
                    linkTable.Add(funcName, op.SeqNum);
                }
            }
            return linkTable;
        }
        public void SaveBinOps(CalroVex.ISLCode.BinOp.BinOpList ops, string fileName)
        {
            // FileMode.Create replaces any existing file of that name.
            var fs = new FileStream(fileName, FileMode.Create);
            var bw = new BinaryWriter(fs);

            var bytes = ops.ToBytes();
            bw.Write(bytes);
            bw.Close();
            fs.Close();
        }
        /// <summary>
        /// RefCnt on each block record is set to 0 before a build, so counts from a previous build
        /// do not carry over.
        /// </summary>
        private void setAllReferences()
        {
            foreach(var rl in this)
            {
                foreach(var rec in rl)
                  if (rec is IIslBlockRecord)
                    (rec as IIslBlockRecord).RefCnt = 0;
            }
        }
    }
}

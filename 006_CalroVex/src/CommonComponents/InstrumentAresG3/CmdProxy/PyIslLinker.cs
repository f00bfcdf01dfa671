/*
 * Links loaded script records into one binary op image and derives an entry-point table from it.
 * BuildScriptImage clears block reference counts, lays every block record out in sequence from
 * address 100, resolves references with fixup and appends a RET. BuildLinkerTable then maps the
 * operand text of each non-continuation CALL or JUMP op to its sequence number. SaveBinOps writes
 * the image bytes to a file.
 */
using System;
using System.Collections.Generic;
using System.IO;

using CalroVex.ISLCode;
using CalroVex.ISLCode.ISLRecords;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;
using CalroVex.CommonComponents.InstrumentAresG3.CmdProxy;

namespace CalroVex.CommonComponents.InstrumentAresG3.CmdProxy
{
    class pyIslLinker : IslLinker, IRunProxyLinker
    {
        private readonly int baseAddr = 100;

        public pyIslLinker(string dirName):base(dirName)
        {}

        public pyIslLinker()
        {}

        public BinOpList BuildScriptImage()
        {
            int address = baseAddr;
 
            setAllReferences();
            BinOpList uilist = new BinOpList();

            foreach (IslRecordList l1 in this)
            {
                foreach (IIslRecord rec in l1)
                {
                    IIslBlockRecord blk = rec as IIslBlockRecord;

                    if (blk != null)
                    {
                        IBinOpList l2 = blk.BuildBlock(address);

                        uilist.AddRange(l2);
                        // Addresses are consecutive: a 12-op block built at 100 puts the next
                        // block at 112.
                        address += l2.Count;
                    }
                }
            }

            try
            {
                fixup(uilist,baseAddr);
            }
            catch (Exception)
            {
                // A fixup exception is recorded as a link error at position -1 instead of
                // propagating, and the image is still returned.
                this.Errors.Add(-1, CodeError.LINKERROR);
            }

             // Append RET instruction
            BinOp op = new BinOp(OpId.RET);
            // The RET takes the address after the last op; with blocks filling 100 to 111 it gets
            // 112.
            op.SeqRef = op.SeqNum = address++;
            uilist.Add(op);

            return uilist;
        } // end of BinOpList BuildScriptImage()

        public Dictionary<string,int> BuildLinkerTable(BinOpList ops)
        {
            Dictionary<string, int> keyDict = new Dictionary<string, int>();

            foreach (BinOp bop in ops)
            {
                if (((bop.ID == OpId.CALL) || (bop.ID == OpId.JUMP)) && (!bop.IsContin))
                {
                    UVarList uvl = new UVarList(bop.UVars);
                    // The first operand is dropped and the rest, trimmed, becomes the key; a
                    // repeated key makes Dictionary.Add throw ArgumentException.
                    uvl.RemoveAt(0);
                    string sRead = uvl.ToString().Trim();
                    keyDict.Add(sRead,bop.SeqNum);
                }
            }
            
            return keyDict;
        }
        public void SaveBinOps(CalroVex.ISLCode.BinOp.BinOpList ops, string fileName)
        {
            // FileMode.Create replaces any existing file of that name.
            FileStream fs = new System.IO.FileStream(fileName,System.IO.FileMode.Create);
            BinaryWriter bw = new BinaryWriter(fs);

            byte[] bytes = ops.ToBytes();
            bw.Write(bytes);
            bw.Close();
            fs.Close();
        }

        private void setAllReferences()
        {
            foreach (IslRecordList ls in this)
            {
                foreach (IIslRecord rec in ls)
                {
                    if (rec is IIslBlockRecord)
                        (rec as IIslBlockRecord).RefCnt = 0;
                }
            }
        }
    }
}

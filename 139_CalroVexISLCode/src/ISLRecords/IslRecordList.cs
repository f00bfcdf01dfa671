/*
 * Splits a binary op list into block records. Each header op starts a new IslBlock that collects
 * the ops up to the next header, and reading stops at the first end-of-file op. The query methods
 * filter these records, by program header or by block type, for the linker and for listing program
 * names. The op list itself is kept in Ops, and FileName is copied from it when it is a binary
 * file.
 */
using System.Collections.Generic;
using CalroVex.ISLCode.BinOp;

namespace CalroVex.ISLCode.ISLRecords
{
    /// <summary>
    /// The block records of one binary op list.
    /// </summary>
    public class IslRecordList : List<IIslRecord>, IIslRecordList
    {
        public IslRecordList(IBinOpList binOps)
        {
            Ops = binOps;
            // For other op lists, FileName stays null until it is set.
            IISEBinFile file = binOps as IISEBinFile;
            if (file != null)
                FileName = file.FileName;

            List<IBinOp> blockOps = null;
            foreach (IBinOp op in binOps)
            {
                // Neither the end-of-file op nor any op after it joins a block.
                if (op.ID == BaseOp.OpId.ENDOFFILE)
                    break;
                if (IslBlock.IsHeader(op))
                {
                    // Closes the previous block before the next one starts.
                    if (blockOps != null)
                        Add(new IslBlock(blockOps));
                    blockOps = new List<IBinOp>();
                }
                // Ops ahead of the first header belong to no block.
                if (blockOps != null)
                    blockOps.Add(op);
            }
            // Adds the last block, which no later header closes; a list with no header yields no
            // records.
            if (blockOps != null)
                Add(new IslBlock(blockOps));
        }

        public string FileName { get; set; }
        public IBinOpList Ops { get; private set; }
        public bool TempRecord { get; set; }

        public List<string> GetProgNames()
        {
            List<string> names = new List<string>();
            foreach (IIslRecord rec in GetProgRecords())
                names.Add(((IIslBlockRecord)rec).Name);
            return names;
        }

        public IList<IIslRecord> GetProgRecords()
        {
            List<IIslRecord> recs = new List<IIslRecord>();
            foreach (IIslRecord rec in this)
            {
                if (rec is IIslBlockRecord && IslBlock.IsProgHeader(rec.ID))
                    recs.Add(rec);
            }
            return recs;
        }

        public IList<IIslBlockRecord> GetBlockRecords()
        {
            List<IIslBlockRecord> recs = new List<IIslBlockRecord>();
            foreach (IIslRecord rec in this)
            {
                IIslBlockRecord blk = rec as IIslBlockRecord;
                if (blk != null)
                    recs.Add(blk);
            }
            return recs;
        }

        public override string ToString()
        {
            return string.Format("{0} ({1} records)", FileName, Count);
        }
    }
}

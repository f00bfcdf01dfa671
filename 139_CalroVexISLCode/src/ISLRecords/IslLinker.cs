using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using CalroVex.ISLCode.BinOp;

namespace CalroVex.ISLCode.ISLRecords
{
    /// <summary>
    /// The record lists of a library folder, seen together as one record list.
    /// </summary>
    public class IslRecordGroup : List<IIslRecordList>, IIslRecordList
    {
        protected string directoryString;

        public IslRecordGroup()
        {
        }

        /// <summary>
        /// Loads every .isi file below dirName; a missing folder leaves the group empty.
        /// </summary>
        public IslRecordGroup(string dirName)
        {
            directoryString = dirName;
            if (System.IO.Directory.Exists(dirName))
                addFiles(new DirectoryInfo(dirName));
            else
                Trace.TraceError("IslRecordGroup: Directory " + dirName + " does not exist");
        }

        protected virtual void addFiles(DirectoryInfo di)
        {
            foreach (FileInfo fi in di.GetFiles("*.isi"))
                Add(new IslRecordList(new ISEBinFile(fi.FullName)));
            foreach (DirectoryInfo sub in di.GetDirectories())
                addFiles(sub);
        }

        public void Add(IIslRecordList records, string fileName)
        {
            records.FileName = fileName;
            Add(records);
        }

        /// <summary>
        /// Drops every record list loaded from fileName.
        /// </summary>
        public void Remove(string fileName)
        {
            RemoveAll(r => string.Equals(r.FileName, fileName, StringComparison.OrdinalIgnoreCase));
        }

        public void FlushTempRecords()
        {
            RemoveAll(r => r.TempRecord);
        }

        public string FileName
        {
            get { return directoryString; }
            set { directoryString = value; }
        }

        public IBinOpList Ops
        {
            get
            {
                BinOpList ops = new BinOpList();
                foreach (IIslRecordList r in this)
                    ops.AddRange(r.Ops);
                return ops;
            }
        }

        public bool TempRecord { get; set; }

        public List<string> GetProgNames()
        {
            List<string> names = new List<string>();
            foreach (IIslRecordList r in this)
                names.AddRange(r.GetProgNames());
            return names;
        }

        public IList<IIslRecord> GetProgRecords()
        {
            List<IIslRecord> recs = new List<IIslRecord>();
            foreach (IIslRecordList r in this)
                recs.AddRange(r.GetProgRecords());
            return recs;
        }

        public IList<IIslBlockRecord> GetBlockRecords()
        {
            List<IIslBlockRecord> recs = new List<IIslBlockRecord>();
            foreach (IIslRecordList r in this)
                recs.AddRange(r.GetBlockRecords());
            return recs;
        }

        IEnumerator<IIslRecord> IEnumerable<IIslRecord>.GetEnumerator()
        {
            foreach (IIslRecordList r in this)
                foreach (IIslRecord rec in r)
                    yield return rec;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The block named name; later lists win, so a temporary record shadows a library one.
        /// </summary>
        protected IIslBlockRecord findBlock(string name)
        {
            IIslBlockRecord found = null;
            foreach (IIslBlockRecord blk in GetBlockRecords())
            {
                if (blk.Name == name)
                    found = blk;
            }
            return found;
        }
    }

    /// <summary>
    /// Links a program and every block it calls, directly or through other blocks, into one op
    /// list with the call addresses filled in.
    /// </summary>
    public class IslLinker : IslRecordGroup, IIslLinker
    {
        private readonly Dictionary<int, CodeError> errors = new Dictionary<int, CodeError>();

        public IslLinker()
        {
        }

        public IslLinker(string dirName) : base(dirName)
        {
        }

        /// <summary>
        /// Set on the ops the linker's users build, so they show on the instrument monitor.
        /// </summary>
        public bool TraceFlag { get; set; }

        /// <summary>
        /// Link errors by sequence number (-1 for errors of the whole build).
        /// </summary>
        public Dictionary<int, CodeError> Errors
        {
            get { return errors; }
        }

        public bool HasErrors
        {
            get { return errors.Count != 0; }
        }

        /// <summary>
        /// Places progName at baseAddr and every block it calls after it, each once, then fills in
        /// the call addresses. Errors go to Errors; a missing program gives an empty list.
        /// </summary>
        public BinOpList BuildProgMain(string progName, int baseAddr)
        {
            BinOpList ops = new BinOpList();
            IIslBlockRecord main = findBlock(progName);
            if (main == null)
            {
                errors[-1] = CodeError.LINKERROR;
                return ops;
            }

            HashSet<string> placed = new HashSet<string> { main.Name };
            Queue<IIslBlockRecord> pending = new Queue<IIslBlockRecord>();
            pending.Enqueue(main);
            int seqNum = baseAddr;
            while (pending.Count != 0)
            {
                IIslBlockRecord blk = pending.Dequeue();
                blk.RefCnt++;
                BinOpList blockOps = blk.BuildBlock(seqNum);
                seqNum += blockOps.Count;
                ops.AddRange(blockOps);

                foreach (IBinOp op in blockOps)
                {
                    if (!IslBlock.IsCall(op))
                        continue;
                    string callee = op.UVars.GetString(1).Trim();
                    if (placed.Contains(callee))
                        continue;
                    IIslBlockRecord target = findBlock(callee);
                    if (target == null)
                    {
                        errors[op.SeqNum] = CodeError.UnDefLabel;
                        continue;
                    }
                    placed.Add(callee);
                    pending.Enqueue(target);
                }
            }

            if (HasErrors)
                return ops;
            try
            {
                fixup(ops, baseAddr);
            }
            catch (Exception e)
            {
                Trace.WriteLine("BuildProgMain: " + e.Message);
                errors[-1] = CodeError.AddressError;
            }
            return ops;
        }

        /// <summary>
        /// Writes into data word 0 of every call the address of the block it names. The ops must
        /// be numbered from baseAddr on, one number per op; a gap or a call to a block not in ops
        /// throws.
        /// </summary>
        protected void fixup(BinOpList ops, int baseAddr)
        {
            Dictionary<string, int> addr = new Dictionary<string, int>();
            for (int i = 0; i < ops.Count; i++)
            {
                IBinOp op = ops[i];
                if (op.SeqNum != baseAddr + i)
                    throw new InvalidOperationException(string.Format("op {0} at {1}, expected {2}", op.ID, op.SeqNum, baseAddr + i));
                if (IslBlock.IsHeader(op))
                {
                    string name = op.UVars.GetString(1).Trim();
                    if (!addr.ContainsKey(name))
                        addr.Add(name, op.SeqNum);
                }
            }

            foreach (IBinOp op in ops)
            {
                if (!IslBlock.IsCall(op))
                    continue;
                string callee = op.UVars.GetString(1).Trim();
                int target;
                if (!addr.TryGetValue(callee, out target))
                    throw new InvalidOperationException("unresolved call to " + callee);
                op.UVars[0].I = target;
            }
        }

        /// <summary>
        /// True when every call in the loaded records names a block that is loaded; missing ones
        /// are traced.
        /// </summary>
        public bool CheckLinker()
        {
            bool ok = true;
            foreach (IIslRecordList r in this)
            {
                foreach (IIslBlockRecord blk in r.GetBlockRecords())
                {
                    foreach (IBinOp op in blk.ExtractBlock())
                    {
                        if (!IslBlock.IsCall(op))
                            continue;
                        string callee = op.UVars.GetString(1).Trim();
                        if (findBlock(callee) == null)
                        {
                            Trace.TraceWarning("CheckLinker: {0} in {1} calls missing block {2}", blk.Name, r.FileName, callee);
                            ok = false;
                        }
                    }
                }
            }
            return ok;
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.CompOp;

namespace CalroVex.ISLCode.BinOp
{
    /// <summary>
    /// Container class for use with BinOp instances. 
    /// </summary>
    public class BinOpList : List<IBinOp>, IBinOpList
    {
        private bool uvarsMerged;

        /// <summary>
        /// Parse protocol file from a reader
        /// </summary>
        /// <param name="r">binary reader</param>
        /// <returns>number of protocol structures read</returns>
        public int Read (BinaryReader r)
        {
            int total = 0;
            int nextOp = 1;

            try
            {
                BinOp readOp;

                do
                {
                    readOp = new BinOp (r);
                    // Primary ops get numbers 1, 2, 3 and so on in read order. Continuations get
                    // -1.
                    readOp.SeqRef = (!readOp.IsContin ? nextOp++ : -1);

                    // UNINIT records are counted in total but not stored.
                    if (readOp.ID != OpId.UNINIT)
                        Add (readOp);

                    total++;

                } while (readOp.ID != OpId.ENDOFFILE);
            }
            catch (Exception) { }

            mergeUVars ();
            return total;
        }

        /// <summary>
        /// Performs a shallow copy on the opcodes in the list. Basically, we duplicate the list we have with a shallow copy per op,
        /// giving a new list that has independent identity, but identical content, for the most part. Then, we resolve any continuation
        /// lines, making the new copy suitable for transformations that aggregate full register values from continuation lines.
        /// </summary>
        /// <param name="bMergeUVars">merge uvars</param>
        /// <returns>new list</returns>
        public IBinOpList Clone (bool bMergeUVars)
        {
            BinOpList cloneList = new BinOpList ();
            // The cast to BinOp throws if the list holds another IBinOp type.
            foreach (BinOp op in this)
            {
                cloneList.Add (new BinOp (op));
            }
            if (bMergeUVars)
                cloneList.mergeUVars ();

            return cloneList;
        }

        /// <summary>
        /// Move all UVars of continuation ops into their primary ops, over the length of the continuation
        /// </summary>
        protected void mergeUVars ()
        {
            try
            {
                for (int i = 0; i < Count; i++)
                {
                    IBinOp targOp = (this [i]);
                    if (!targOp.IsContin)
                    {
                        int contLength = OpHdrBuilder.GetContinCount (targOp);
                        // Continuations must directly follow their primary op, so this [i+j] is
                        // continuation j.
                        for (int j = 1; j <= contLength; j++)       // we want data in contiguous reg space
                            targOp.AppendUvars (j, this [i + j]);
                        OpFactory.Instance.UvarTbl.ParseUvars (targOp);
                    }

                }
                uvarsMerged = true;
            }
            catch (System.ArgumentOutOfRangeException)
            {
                // by design
            }
        }

        /// <summary>
        /// Indicator of status
        /// </summary>
        public bool UVarsMerged
        {
            get
            {
                return this.uvarsMerged;
            }
        }

        /// <summary>
        /// Adds an (empty) op to the list
        /// </summary>
        /// <param name="id">op code</param>
        /// <returns>the new op</returns>
        public IBinOp Append (OpId id)
        {
            BinOp op = new BinOp (id);
            // The new op's SeqNum is its index before it is added; this only holds if existing
            // SeqNums are 0 to Count-1.
            op.SeqNum = this.Count;
            Add (op);

            return op;
        }

        /// <summary>
        /// Unsafe method for BinOpList, big buffer approach, avoiding multiple byte array allocation per op
        /// </summary>
        /// <returns>byte[] suitable for serial/USB comm</returns>
        public byte[] ToBytes ()
        {
            // A fixed 48 bytes per op; a list of n ops gives n*48 bytes.
            int nBytes = (this.Count * 48);
            byte[] outBytes = new byte[nBytes];

            int i = 0;
            foreach (BinOp op in this)
                op.ToBytes (i++, outBytes);

            return outBytes;
        }

        /// <summary>
        /// Base address; not supported for binary op lists.
        /// </summary>
        public int Base
        {
            get
            {
                throw new System.NotSupportedException ();
            }
            set
            {
                throw new System.NotSupportedException ();
            }
        }

        /// <summary>
        /// Binary ops need no resolution.
        /// </summary>
        /// <returns>always true</returns>
        public virtual bool Resolve ()
        {
            return true;
        }

        /// <summary>
        /// Layers on ops, overwriting when we have a dupe, otherwise adding new ops.
        /// </summary>
        /// <param name="src">src ops</param>
        public void Merge (IBinOpList src)
        {
            foreach (IBinOp op in src)
                merge (op);

            // UNINIT ops coming from src are removed after merging. An UNINIT op that replaced an
            // existing op removes that slot entirely.
            for (int i = Count - 1; i >= 0; i--)
            {
                if (this [i].ID == OpId.UNINIT)
                    RemoveAt (i);
            }

            // Sorting restores SeqNum order, because new ops are added at the end.
            Sort (opCompare);
        }

        /// <summary>
        /// Add or insert as needed
        /// </summary>
        /// <param name="op">op to merge</param>
        protected void merge (IBinOp op)
        {
            // ENDOFFILE from src is never merged, so an existing end record is kept.
            if (op.ID == OpId.ENDOFFILE)
                return;

            int count = this.Count;
            bool hit = false;
            for (int i = 0; i < count; i++)
            {
                if (this [i].SeqNum == op.SeqNum)
                {
                    // Only the first op with a matching SeqNum is replaced.
                    this [i] = op;
                    hit = true;
                    break;
                }
            }
            if (!hit)
                Add (op);
        }

        /// <summary>
        /// Default find method, for testing purposes
        /// </summary>
        /// <param name="seqNum">sequence number</param>
        /// <returns>found op, or null</returns>
        public IBinOp FindSeqNum (int seqNum)
        {
            foreach (IBinOp op in this)
            {
                if (op.SeqNum == seqNum)
                    return op;
            }
            return null;
        }

        private static int opCompare (IBinOp x, IBinOp y)
        {
            if (x != null && y != null)
            {
                if (x.SeqNum < y.SeqNum)
                    return -1;

                return (x.SeqNum > y.SeqNum) ? 1 : 0;
            }
            else if (x == null && y == null)
                return 0;

            // Null sorts before any op.
            return (x == null) ? -1 : 1;
        }

        /// <summary>
        /// Set our flags and checksum (via OpHdrBuilder)
        /// </summary>
        public void SetChkSum ()
        {
            foreach (IBinOp op in this)
            {
                OpHdrBuilder.SetChksum (op);
                op.ChksumStatus = true;
            }
        }

        /// <summary>
        /// For seeds constructed with multiple registers, split the uvar groupings off into newly-allocated ops. Seeded budding ops which use this list will need a grouping, and this function
        /// handles that task efficiently. The resulting set should give the same results as do continuation lines. The functionality is hard coded for 8-uvar ops only, but this limitation
        /// could be architectured out, as no BinOp changes are anticipated in the architecture.
        /// </summary>
        /// <param name="bigOp">big op</param>
        /// <returns>little op list</returns>
        public static IBinOpList SplitBigOp (IBinOp bigOp)
        {
            IBinOpList opList = new BinOpList ();

            int len = bigOp.RegLength;
            if (len == 1)
                opList.Add (new BinOp (bigOp));
            else
            {
                for (int i = 0; i < len; i++)
                {
                    BinOp op = new BinOp (bigOp);
                    op.RegLength = 1;

                    // The head op holds the number of continuations (len-1) in bits 24 and up.
                    // Continuation i holds its offset i and also sets bit 23. With len 3: head
                    // j=2, then continuations j=1 and j=2.
                    int j = ((i == 0) ? (len - 1) : i);
                    op.Flags |= ((uint)j << 24);
                    if (i != 0)
                        op.Flags |= (1 << 23);
                    for (int k = 0; k < 8; k++)
                        op.UVars [k] = bigOp.UVars [i * 8 + k];
                    opList.Add (op);
                }
            }

            return opList;
        }

        void IBinOpList.AddRange(System.Collections.Generic.IEnumerable<IBinOp> src) => AddRange(src);
    }
}

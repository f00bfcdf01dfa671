using System;
using System.IO;
using CalroVex.ISLCode.BaseOp;

namespace CalroVex.ISLCode.BinOp
{
    /// <summary>
    /// An OpCode structure in the style expected by the ISE Interface
    /// </summary>
    public class BinOp : BaseOp.BaseOp, IBinOp, ICloneable, IComparable
    {
        private bool chksumstatus;
        private int seqRef;

        /// <summary>
        /// Default constructor
        /// </summary>
        public BinOp ()
        {
        }

        /// <summary>
        /// Create an op with empty data registers
        /// </summary>
        /// <param name="id">op code</param>
        public BinOp (OpId id) : base (id)
        {
            // Always eight uvar slots, matching the eight 32-bit data words in the 48-byte record.
            uVars = new UVarList (8);
            OpHdrBuilder.SetChksum (this);
        }

        /// <summary>
        /// CTOR from binary reader
        /// </summary>
        /// <param name="r">reader</param>
        public BinOp (BinaryReader r)
        {
            OpHdr hdr = new OpHdr (r);
            SeqNum = hdr.SeqNum;
            id = (OpId)hdr.OpCode;
            Flags = hdr.Flags;
            HdrVer = hdr.HdrVer;
            uVars = new UVarList (8);
            // The data words are read after the header, so the constructor consumes exactly one
            // 48-byte record.
            UVars.Read (0, r);
            init ();
        }

        /// <summary>
        /// CTOR from interface
        /// </summary>
        /// <param name="op">src op</param>
        public BinOp (IBinOp op) : base (op)
        {
            seqRef = op.SeqRef;
            ChksumStatus = op.ChksumStatus;
        }

        /// <summary>
        /// BinOp factory function
        /// </summary>
        /// <param name="id">op code</param>
        /// <returns>new op</returns>
        public static BinOp BuildOp (OpId id)
        {
            return new BinOp (id);
        }

        /// <summary>
        /// BinOp factory function, with one data uvar
        /// </summary>
        /// <param name="id">op code</param>
        /// <param name="uvar">uvar</param>
        /// <returns>new op</returns>
        public static BinOp BuildOp (OpId id, UVar uvar)
        {
            BinOp readOp = new BinOp (id);
            readOp.UVars [0] = uvar;
            return readOp;
        }

        /// <summary>
        /// BinOp factory function, with data uvars.
        /// </summary>
        /// <param name="id">op code</param>
        /// <param name="uvars">uvars</param>
        /// <returns>new op</returns>
        public static BinOp BuildOp (OpId id, UVar[] uvars)
        {
            BinOp readOp = new BinOp (id);
            int i = 0;
            foreach (UVar uv in uvars)
                readOp.UVars [i++] = uv;
            OpHdrBuilder.SetChksum (readOp);
            return readOp;
        }

        private void init ()
        {
            chksumstatus = OpHdrBuilder.GetChkSumStatus (this);
            // Header version 0 marks an unused record, which becomes UNINIT so that lists can drop
            // it.
            if (HdrVer == 0)
                id = OpId.UNINIT;
        }

        /// <summary>
        /// Output the op in an output-friendly string.
        /// </summary>
        /// <returns>op string</returns>
        public override string ToString ()
        {
            return string.Format ("[{0,3}] {1} {2}", SeqRef, base.ToString (), UVars);
        }

        /// <summary>
        /// Check sum status 
        /// </summary>
        public bool ChksumStatus
        {
            get
            {
                return this.chksumstatus;
            }
            set
            {
                this.chksumstatus = value;
            }
        }

        /// <summary>
        /// Index reference (used for association with object sequence of continuation operators)
        /// </summary>
        public int SeqRef
        {
            get
            {
                return this.seqRef;
            }
            set
            {
                this.seqRef = value;
            }
        }

        /// <summary>
        /// Appends cop uvars (continuation op vars) to caller parameters. iOff tells where iter is relative to the caller.
        /// </summary>
        /// <param name="iOff">uvar offset</param>
        /// <param name="cop">continuation op</param>
        /// <returns>true if the operation is successful (the continuation op has an offset, and the offsets match)</returns>
        public bool AppendUvars (int iOff, IBinOp cop)
        {
            int contOffset;
            if (OpHdrBuilder.GetContinOffset (cop, out contOffset))
            {
                // Continuation j must report offset j, so uvars are added only in register order.
                if (contOffset == iOff)
                {
                    UVars.AddRange (cop.UVars);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unsafe method, for BinOpList; allows us to use a single byte[] and not worry about allocating a new byte array per BinOp. Operates on one 48-byte structure, starting at the pointer given. No boundary checking at all is done.
        /// </summary>
        /// <param name="p">starting address</param>
        private unsafe void ToBytes (byte* p)
        {
            OpHdrBuilder.SetChksum (this);

            // Layout is twelve uint words: SeqNum, ID, Flags, HdrVer, then 8 uvars, which makes 48
            // bytes. The checksum is set first so the flags are current.
            uint* pu = (uint*)p;
            *pu = (uint)SeqNum;
            pu [1] = (uint)ID;
            pu [2] = Flags;
            pu [3] = HdrVer;
            for (int i = 0; i < 8; i++)
                pu [4 + i] = UVars [i].U;
        }

        /// <summary>
        /// Unsafe method, for BinOpList
        /// </summary>
        /// <param name="opOffset">integer offset into the sample buffer</param>
        /// <param name="b">byte[]</param>
        public unsafe void ToBytes (int opOffset, byte[] b)
        {
            fixed (byte* p = b)
            {
                // Records are packed back to back: op n starts at byte n*48, so op 2 starts at
                // byte 96.
                ToBytes (p + (opOffset * 48));
            }
        }

        /// <summary>
        /// Safe method, for BinOp. Creates and returns a 48-byte array representing the op, as it will go over the USB interface.
        /// </summary>
        /// <returns>byte[]</returns>
        public byte[] ToBytes ()
        {
            byte[] b = new byte[48];
            ToBytes (0, b);
            return b;
        }

        /////////////////// standard - ish	/////////////////////
        #region standard

        // this is a kind of "partial clone", since we create a new op here based on the source, but not merge any parameters, computed or not.
        /// <summary>
        /// Make an object identical to the source.
        /// </summary>
        /// <returns>object clone</returns>
        public object Clone ()
        {
            return new BinOp (this);
        }

        /// <summary>
        /// Default scalar comparison of two IBinOps. Sorted by the current operation base in some container
        /// </summary>
        /// <param name="obj">IBinOp</param>
        /// <returns>-1, 0, or 1</returns>
        public int CompareTo (object obj)
        {
            BinOp compOp = obj as BinOp;
            // A non-BinOp is ordered before this op.
            if (compOp == null)
                return 1;
            if (SeqNum < compOp.SeqNum)
                return -1;
            if (SeqNum > compOp.SeqNum)
                return 1;

            return 0;
        }

        #endregion standard
    }
}

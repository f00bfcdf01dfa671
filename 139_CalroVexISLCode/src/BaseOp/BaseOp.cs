/*
 * Holds one compiled op: its id, sequence number, flag word, header version and the UVar slots for
 * its arguments. The trace and break bits in Flags use the masks defined in OpHdr. Setting
 * RegLength sizes the UVar list at eight slots per register.
 */
using System;

using CalroVex.ISLCode.Args;

namespace CalroVex.ISLCode.BaseOp
{
    public class BaseOp : IBaseOp
    {
        protected OpId id;
        protected int regLength;

        protected UVarList uVars;

        public int SeqNum { get; set; }
        public uint Flags { get; set; }
        public uint HdrVer { get; set; }

        /// <summary>
        /// OPSIZE is HDRSIZE plus eight 4-byte UVars: 16 + 32 = 48.
        /// </summary>
        public const int OPSIZE = 48;
        public const int HDRSIZE = 16;
        public const int UVARLENGTH = 32;
        public const int UVARCNT = 8;
        public BaseOp(OpId id)
        {
            this.id = id;
            // 0x10000000 >> 4 is 0x01000000, the same high word OpHdrBuilder writes. The low 16
            // bits stay free for the checksum.
            HdrVer = 0x10000000 >> 4;
        }

        public BaseOp()
        {
            id = OpId.UNK;
            HdrVer = 0x10000000 >> 4;
        }

        public BaseOp(IBaseOp op)
        {
            id = op.ID;
            SeqNum = op.SeqNum;
            Flags = op.Flags;
            HdrVer = op.HdrVer;
            regLength = op.RegLength;
            uVars = new UVarList(op.UVars);
        }

        public OpId ID
        {
            get { return id; }
        }
        public bool IsTrace
        {
            get { return (Flags & OpHdr.TraceBit) == OpHdr.TraceBit; }
            set { if (value) Flags |= OpHdr.TraceBit; else Flags &= ~OpHdr.TraceBit; }
        }
        public bool IsBreak
        {
            get { return (Flags & OpHdr.BreakBit) == OpHdr.BreakBit; }
            set { if (value) Flags |= OpHdr.BreakBit; else Flags &= ~OpHdr.BreakBit; }
        }
        public bool IsContin
        {
            get { return (Flags & OpHdr.ContinBit) == OpHdr.ContinBit; }
        }

        public int RegLength
        {
            get
            {
                return regLength;
            }
            set
            {
                regLength = value;
                // Replaces the list with a new one of 8 × regLength slots and drops any values
                // already set, so RegLength must be set before UVars are filled.
                uVars = new UVarList(UVARCNT * regLength);
            }
        }

        public UVarList UVars
        {
            get { return uVars; }
        }

        public override string ToString() { return HeaderString; }

        public string HeaderString
        {
            get { return string.Format("[{0,3}] {1,-12} {2, -8} {3, -8} |  ", SeqNum, ID, Flags.ToString("X"), HdrVer.ToString("X")); }
        }

    }
}

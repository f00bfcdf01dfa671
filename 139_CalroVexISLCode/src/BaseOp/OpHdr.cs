/*
 * A fixed 16-byte header that precedes each register of a compiled op. Write and Read handle its
 * four 32-bit fields in the same order, so the two methods must stay in step.
 */
using System;
using System.IO;

namespace CalroVex.ISLCode.BaseOp
{


    /// <summary>defines the standard ISL Op header</summary>
    public struct OpHdr
    {
        public int SeqNum;
        public UInt32 OpCode;
        public UInt32 Flags;
        public UInt32 HdrVer;

        public const UInt32 BreakBit = 0x01;
        public const UInt32 TraceBit = 0x02;
        public const UInt32 ISEVersion = 0x100;
        /// <summary>
        /// 0x80000000 &gt;&gt; 8 is 0x00800000, bit 23, just below the top byte that OpHdrBuilder
        /// uses for continuation counts.
        /// </summary>
        public const UInt32 ContinBit = (UInt32)(0x80000000 >> 8);

        public OpHdr(BinaryReader r)
        {
            SeqNum = 0;
            OpCode = 0;
            Flags = 0;
            HdrVer = 0;
            Read(r);
        }
        public void Write(BinaryWriter w)
        {
            w.Write(SeqNum);
            w.Write(OpCode);
            w.Write(Flags);
            w.Write(HdrVer);
        }
        public void Read(BinaryReader r)
        {
            SeqNum = r.ReadInt32();
            OpCode = r.ReadUInt32();
            Flags = r.ReadUInt32();
            HdrVer = r.ReadUInt32();
        }
    }

}

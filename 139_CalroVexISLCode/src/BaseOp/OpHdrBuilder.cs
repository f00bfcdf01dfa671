/*
 * Builds and checks the headers that go with an op's registers. BuildHdr makes one header per
 * register, marks the continuation registers and stores a 16-bit checksum in the low bits of each
 * HdrVer. Chksum, SetChksum and GetChkSumStatus recompute that sum for a single op, and
 * GetContinCount and GetContinOffset decode the continuation byte.
 */
using System;

using CalroVex.ISLCode.CompOp;

namespace CalroVex.ISLCode.BaseOp
{
    public class OpHdrBuilder
    {

        public static OpHdr[] BuildHdr(IOp op, int seqNum)
        {
            OpHdr[] ohdr = new OpHdr[op.RegLength];

            for (int i = 0; i < op.RegLength; i++ )
            {
                ohdr[i].OpCode = (UInt32)op.ID;
                ohdr[i].SeqNum = seqNum + i;
                if (op.IsTrace)
                    ohdr[i].Flags |= OpHdr.TraceBit;
                if (op.IsBreak)
                    ohdr[i].Flags |= OpHdr.BreakBit;
                // For RegLength 3, header 0 gets 2 in the top flag byte (the number of headers
                // that follow), while headers 1 and 2 get their own index plus ContinBit.
                if (op.RegLength > 1)
                {
                    int iOff = (i == 0) ? (op.RegLength - 1) : (i);
                    ohdr[i].Flags |= (UInt32)((UInt32)iOff << 24);
                    if (i != 0)
                        ohdr[i].Flags |= OpHdr.ContinBit;
                }
                ohdr[i].HdrVer = 0x01000000;
                // The checksum is taken after the high part of HdrVer is set. It covers this
                // register's eight UVars, starting at index i × 8.
                ohdr[i].HdrVer |= chksum(i, ohdr[i], op.UVars);
            }
            return ohdr;
        }

        
        private static UInt16 chksum(int ind, OpHdr hdr, UVarList uvar)
        {
            // Sums as int with wraparound and keeps only the low 16 bits.
            int chksum = 0;
            chksum += hdr.SeqNum;
            chksum += (int)hdr.OpCode;
            chksum += (int)hdr.Flags;
            chksum += (int)hdr.HdrVer;
            int cuv = ind * 8;
            for (int i = 0; i < 8; i++)
                chksum += (int)uvar[cuv + i].U;
            return (UInt16)(chksum & 0xffff);
        }

        public static UInt16 Chksum(IBaseOp op)
        {
            int chksum = 0;
            chksum += op.SeqNum;
            chksum += (int)op.ID;
            chksum += (int)op.Flags;
            // Only the high half of HdrVer counts, so the stored checksum never feeds into its own
            // recomputation. Only the first eight UVars are summed.
            chksum += (int)(op.HdrVer & 0xffff0000);
            for (int i = 0; i < 8; i++)
                chksum += (int)op.UVars[i].U;
            return (UInt16)(chksum & 0xffff);
        }

        public static void SetChksum(IBaseOp op)
        {
            op.HdrVer &= 0xffff0000;
            op.HdrVer |= OpHdrBuilder.Chksum(op);
        }

        public static int GetContinCount(IBaseOp op)
        {
            // The continuation count lives in the top byte of Flags.
            int iRet = (int)((op.Flags & 0xff000000) >> 24);
            return iRet;
        }
        public static bool GetContinOffset(IBaseOp op, out int iOff)
        {
            if((op.Flags & OpHdr.ContinBit) == OpHdr.ContinBit)
            {
                iOff = GetContinCount(op);
                return true;
            }
            iOff = 0;
            return false;
        }

        public static bool GetChkSumStatus(IBaseOp op)
        {
            ushort hdrChk = (ushort)(op.HdrVer & 0x0000ffff);
            ushort cChk = Chksum(op);

            return (cChk == hdrChk);
        }

    }
}

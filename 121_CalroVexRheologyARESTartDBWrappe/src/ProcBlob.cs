/*
 * Reads one procedure object from a stream and then writes or checks a seven-word trailer that
 * records its size and byte checksum. The constructor reads an Int16 id, a version byte, an Int32
 * size, that many data bytes and an Int16 end marker. Only when that marker is 1 does it compute
 * the checksum, note the stream position right after the marker and set Valid. WriteTail and
 * CheckTail both seek to that position, so the stream must be seekable and, for WriteTail,
 * writable.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    public class ProcBlob
    {
        const uint AresG2ProcedureTartWrapper = 0x2b04;
        const short EndOfObject = 0x1;
        const uint EndFill = 0xffffffff;
        const int TailSize = 7;

        private int tailPosition;
        private BinaryReader reader;

        public ProcBlob(BinaryReader br)
        {
            Valid = false;
            reader = br;
            ObjId = reader.ReadInt16();
            ProcVersion = reader.ReadByte();
            ProcSize = reader.ReadInt32();
            byte[] data = reader.ReadBytes(ProcSize);
            short eoo = reader.ReadInt16();
            if (eoo == EndOfObject)
            {
                SumCheck = 0;
                for (int i = 0; i < ProcSize; i++)
                    SumCheck += data[i];
                tailPosition = (int)br.BaseStream.Position;
                Valid = true;
            }
        }
        public void WriteTail()
        {
            if (!Valid)
                return;
            uint version = 0x1;
            // Seven 32-bit words, 28 bytes, matching TailSize: marker, word count, version, size,
            // checksum and two fill words.
            List<uint> tail = new List<uint>() { 
                AresG2ProcedureTartWrapper, 
                TailSize, 
                version, 
                (uint)ProcSize, 
                SumCheck, 
                EndFill, 
                EndFill }; 
            reader.BaseStream.Position = tailPosition;
            BinaryWriter bw = new BinaryWriter(reader.BaseStream);
            foreach (uint item in tail)
                bw.Write(item);
        }
        public bool CheckTail()
        {
            if (Valid)
            {
                reader.BaseStream.Position = tailPosition;
                List<uint> tail = new List<uint>();
                for (int i = 0; i < TailSize; i++)
                    tail.Add(reader.ReadUInt32());

                // Only the marker and the checksum are compared; the other words are read but not
                // checked.
                if (tail[0] == AresG2ProcedureTartWrapper && tail[4] == SumCheck)
                    return true;
                else
                    Trace.WriteLine(" ================ CheckSum FAILED expected: " + SumCheck.ToString() + " Found: " + tail[4].ToString());
            }
            return false;
        }
        public bool Valid{get;set;}
        public short ObjId { get; set; }
        public byte ProcVersion { get; set; }
        public int ProcSize { get; set; }
        public uint SumCheck { get; set; }
    }
}

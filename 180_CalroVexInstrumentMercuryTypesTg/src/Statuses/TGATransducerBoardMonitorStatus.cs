/*
 * Decodes a transducer board monitor record: five float readings, four board-revision bits taken
 * from a 4-byte field, and one relay-open flag. ReadFromBinary walks the 28-byte payload in order.
 * CopyFrom copies every property, Clone builds on CopyFrom, and ToString writes all ten values on
 * one line.
 */
using System.Collections;
using System.IO;
using System.Text;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTga.Statuses
{
    public class TGATransducerBoardMonitorStatus : MercuryStatus
    {
        /// <summary>
        /// Supply 24V
        /// </summary>
        public float Supply24V { get; private set; }

        /// <summary>
        /// Supply VCC V
        /// </summary>
        public float SupplyVccV { get; private set; }

        /// <summary>
        /// Supply 3.3V
        /// </summary>
        public float Supply3_3V { get; private set; }

        /// <summary>
        /// PCB Temperature C
        /// </summary>
        public float PcbTemperatureC { get; private set; }

        /// <summary>
        /// Power Line Freq (Hz)
        /// </summary>
        public float PowerLineFreqHz { get; private set; }

        /// <summary>
        /// Board Revision Bit 0
        /// </summary>
        public bool BoardRevisionBit0 { get; private set; }

        /// <summary>
        /// Board Revision Bit 1
        /// </summary>
        public bool BoardRevisionBit1 { get; private set; }

        /// <summary>
        /// Board Revision Bit 2
        /// </summary>
        public bool BoardRevisionBit2 { get; private set; }

        /// <summary>
        /// Board Revision Bit 3 
        /// </summary>
        public bool BoardRevisionBit3 { get; private set; }

        /// <summary>
        /// Is over temperature relay open?  
        /// </summary>
        public bool OverTempRelayOpen { get; private set; }


        public TGATransducerBoardMonitorStatus()
            : base(50466817, "TGATransducerBoardMonitorStatus")
        {
            
        }

        /// <summary>
        /// Reads 5 × 4-byte floats (20 bytes), then 4 raw bytes for the revision bits, then one
        /// Int32 flag, for 28 bytes in total. instrumentVersion is ignored.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            //Supply 24V
            this.Supply24V = reader.ReadSingle();

            // Supply VCC V
            this.SupplyVccV = reader.ReadSingle();

            // Supply 3.3V
            this.Supply3_3V = reader.ReadSingle();

            // PCB Temperature C
            this.PcbTemperatureC = reader.ReadSingle();

            // Power Line Freq (Hz)
            this.PowerLineFreqHz = reader.ReadSingle();

            // Board Revision bits read through 4-bit digital input port
            BitArray bits = new BitArray(reader.ReadBytes(4));

            // BitArray numbers its bits from the least significant bit of the first byte, so only
            // the low four bits of byte 0 are used and the other 28 bits are ignored. For example,
            // bytes 05 00 00 00 give Bit0 = true, Bit1 = false, Bit2 = true and Bit3 = false.
            this.BoardRevisionBit0 = bits[0];
            this.BoardRevisionBit1 = bits[1];
            this.BoardRevisionBit2 = bits[2];
            this.BoardRevisionBit3 = bits[3];

            // The relay counts as open only for the exact value 1.
            this.OverTempRelayOpen = reader.ReadInt32() == 1;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // The revision bits are printed as four separate booleans, not combined into one
            // number.
            sb.AppendFormat("Supply24V:{0} SupplyVccV:{1} Supply3_3V:{2} PcbTemperatureC:{3} " +
                                        "PowerLineFreqHz:{4} BoardRevisionBit0:{5} BoardRevisionBit1:{6} " +
                                        "BoardRevisionBit2:{7} BoardRevisionBit3:{8} OverTempRelayOpen:{9}", 
                                                            this.Supply24V,
                                                            this.SupplyVccV,
                                                            this.Supply3_3V,
                                                            this.PcbTemperatureC,
                                                            this.PowerLineFreqHz,
                                                            this.BoardRevisionBit0,
                                                            this.BoardRevisionBit1,
                                                            this.BoardRevisionBit2,
                                                            this.BoardRevisionBit3,
                                                            this.OverTempRelayOpen);
            sb.AppendLine();
            return sb.ToString();
        }

        public override void CopyFrom(object o)
        {
            // Base state first, then the null check and the cast check; after that, each of the
            // ten properties is copied.
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TGATransducerBoardMonitorStatus that = o as TGATransducerBoardMonitorStatus;
            CheckParameter.ForAsFailure(that);
            this.Supply24V = that.Supply24V;
            this.SupplyVccV = that.SupplyVccV;
            this.Supply3_3V = that.Supply3_3V;
            this.PcbTemperatureC = that.PcbTemperatureC;
            this.PowerLineFreqHz = that.PowerLineFreqHz;
            this.BoardRevisionBit0 = that.BoardRevisionBit0;
            this.BoardRevisionBit1 = that.BoardRevisionBit1;
            this.BoardRevisionBit2 = that.BoardRevisionBit2;
            this.BoardRevisionBit3 = that.BoardRevisionBit3;
            this.OverTempRelayOpen = that.OverTempRelayOpen;
        }

        public override object Clone()
        {
            // Any field added to this status must also be copied in CopyFrom, or clones made here
            // will lack it.
            TGATransducerBoardMonitorStatus that = new TGATransducerBoardMonitorStatus();
            that.CopyFrom(this);
            return that;
        }
    }
}

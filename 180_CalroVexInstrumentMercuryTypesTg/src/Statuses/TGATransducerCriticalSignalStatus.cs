/*
 * Decodes nine raw A/D count values, channels 0 to 8, from a 36-byte record of little-endian Int32
 * values. ReadFromBinary fills them in channel order. CopyFrom copies each one, Clone builds on
 * CopyFrom, and ToString lists all nine on a single line.
 */
using System.IO;
using System.Text;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;


namespace CalroVex.InstrumentMercuryTypesTga.Statuses
{
    public class TGATransducerCriticalSignalStatus : MercuryStatus
    {
        /// <summary>
        /// Counts are kept as raw signed integers; no conversion to engineering units happens here.
        /// </summary>
        public int ADCountsChannel0 { get; private set; }

        public int ADCountsChannel1 { get; private set; }

        public int ADCountsChannel2 { get; private set; }

        public int ADCountsChannel3 { get; private set; }

        public int ADCountsChannel4 { get; private set; }

        public int ADCountsChannel5 { get; private set; }

        public int ADCountsChannel6 { get; private set; }

        public int ADCountsChannel7 { get; private set; }

        public int ADCountsChannel8 { get; private set; }



        public TGATransducerCriticalSignalStatus()
            : base(50466816, "TGATransducerCriticalSignalStatus")
        {

        }

        /// <summary>
        /// Channel n is the (n+1)th Int32 on the wire. For example, channel 4 starts at byte offset
        /// 16. instrumentVersion is not used, and a stream shorter than 36 bytes makes the reader
        /// throw partway through.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            ADCountsChannel0 = reader.ReadInt32();
            ADCountsChannel1 = reader.ReadInt32();
            ADCountsChannel2 = reader.ReadInt32();
            ADCountsChannel3 = reader.ReadInt32();
            ADCountsChannel4 = reader.ReadInt32();
            ADCountsChannel5 = reader.ReadInt32();
            ADCountsChannel6 = reader.ReadInt32();
            ADCountsChannel7 = reader.ReadInt32();
            ADCountsChannel8 = reader.ReadInt32();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Labels and arguments follow channel order 0 to 8, and the output ends with a
            // newline.
            sb.AppendFormat("ADCountsChannel0:{0} ADCountsChannel1:{1} ADCountsChannel2:{2} ADCountsChannel3:{3} " +
                                "ADCountsChannel4:{4} ADCountsChannel5:{5} ADCountsChannel6:{6} " +
                                "ADCountsChannel7:{7} ADCountsChannel8:{8}",
                                                            this.ADCountsChannel0,
                                                            this.ADCountsChannel1,
                                                            this.ADCountsChannel2,
                                                            this.ADCountsChannel3,
                                                            this.ADCountsChannel4,
                                                            this.ADCountsChannel5,
                                                            this.ADCountsChannel6,
                                                            this.ADCountsChannel7,
                                                            this.ADCountsChannel8);
            sb.AppendLine();
            return sb.ToString();
        }

        public override void CopyFrom(object o)
        {
            // Base state first, then the null and cast checks, then the nine channel values.
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TGATransducerCriticalSignalStatus that = o as TGATransducerCriticalSignalStatus;
            CheckParameter.ForAsFailure(that);
            this.ADCountsChannel0 = that.ADCountsChannel0;
            this.ADCountsChannel1 = that.ADCountsChannel1;
            this.ADCountsChannel2 = that.ADCountsChannel2;
            this.ADCountsChannel3 = that.ADCountsChannel3;
            this.ADCountsChannel4 = that.ADCountsChannel4;
            this.ADCountsChannel5 = that.ADCountsChannel5;
            this.ADCountsChannel6 = that.ADCountsChannel6;
            this.ADCountsChannel7 = that.ADCountsChannel7;
            this.ADCountsChannel8 = that.ADCountsChannel8;
        }

        public override object Clone()
        {
            // Clone is a new instance filled through CopyFrom, so it gets the same nine counts.
            TGATransducerCriticalSignalStatus that = new TGATransducerCriticalSignalStatus();
            that.CopyFrom(this);
            return that;
        }
    }
}

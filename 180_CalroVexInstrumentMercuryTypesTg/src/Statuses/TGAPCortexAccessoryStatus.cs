/*
 * Decodes four on/off accessory flags, for the heat exchanger, air cooling and two event outputs,
 * from a 16-byte record. ReadFromBinary reads them in that order. CopyFrom copies them, Clone
 * builds on CopyFrom, and ToString writes them on one line.
 */
using System.IO;
using System.Text;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
namespace CalroVex.InstrumentMercuryTypesTga.Statuses
{
    public class TGAPCortexAccessoryStatus : MercuryStatus
    {
        public bool HeatExchangerOn { get; private set; }

        public bool AirCoolOn { get; private set; }

        public bool Event1On { get; private set; }

        public bool Event2On { get; private set; }

        public TGAPCortexAccessoryStatus()
            : base(33685506, "TGAPCortexAccessoryStatus")
        {

        }

        /// <summary>
        /// Reads four little-endian Int32 values. Each flag is true only when its value equals 1,
        /// so a raw 0x00000001 sets it and any other value clears it. instrumentVersion is not
        /// used.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            this.HeatExchangerOn = reader.ReadInt32() == 1;
            this.AirCoolOn = reader.ReadInt32() == 1;
            this.Event1On = reader.ReadInt32() == 1;
            this.Event2On = reader.ReadInt32() == 1;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // The format ends with a trailing space before AppendLine adds the newline.
            sb.AppendFormat("HeatExchangerOn:{0} AirCoolOn:{1} Event1On:{2} Event2On:{3} ",
                                                            this.HeatExchangerOn,
                                                            this.AirCoolOn,
                                                            this.Event1On,
                                                            this.Event2On);
            sb.AppendLine();
            return sb.ToString();
        }

        public override void CopyFrom(object o)
        {
            // Copies base state, then checks o for null and checks the cast result, then copies
            // all four flags.
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TGAPCortexAccessoryStatus that = o as TGAPCortexAccessoryStatus;
            CheckParameter.ForAsFailure(that);

            this.HeatExchangerOn = that.HeatExchangerOn;
            this.AirCoolOn = that.AirCoolOn;
            this.Event1On = that.Event1On;
            this.Event2On = that.Event2On;
        }

        public override object Clone()
        {
            TGAPCortexAccessoryStatus that = new TGAPCortexAccessoryStatus();
            that.CopyFrom(this);
            return that;
        }

    }
}

/*
 * Models the instrument's reply that reports a furnace type together with an hours figure. The
 * reply is decoded from a binary reader and can be copied into another instance of the same class.
 * Clone builds a new instance and fills it through CopyFrom, so any new field must be added to
 * both ReadFromBinary and CopyFrom.
 */
namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer
{
    using System.IO;
    using CalroVex.CommonComponents.General;
    using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU;
    using CalroVex.MercuryDeviceSupport;

    public class TGACmdGetFurnaceLifespanResponse : MercuryResponse
    {
        public TgaFurnaceTypes FurnaceType { get; set; }
        public float Hours { get; set; }

        /// <summary>
        /// Reads an Int32, cast to TgaFurnaceTypes, and then a 4-byte float, in that order: 8 bytes
        /// in all.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            this.FurnaceType = (TgaFurnaceTypes)reader.ReadInt32();
            this.Hours = reader.ReadSingle();
        }

        public override string ToString()
        {
            return string.Format("Furnace Lifetime Response: Furnace Type {0}, Hours {1}", this.FurnaceType, this.Hours);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            TGACmdGetFurnaceLifespanResponse src = o as TGACmdGetFurnaceLifespanResponse;
            CheckParameter.ForAsFailure(src, null);
            this.FurnaceType = src.FurnaceType;
            this.Hours = src.Hours;
        }

        public override object Clone()
        {
            TGACmdGetFurnaceLifespanResponse tga = new TGACmdGetFurnaceLifespanResponse();
            tga.CopyFrom(this);
            return tga;
        }
    }

}

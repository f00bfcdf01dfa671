/*
 * Adds no data to InstrumentItemSegment; its size equals the base size, and it only sets its code,
 * Name and UserName.
 */
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments
{
    public class MercuryIRFurnaceBulbCheckSegment : InstrumentItemSegment
    {
        private const int _length = 0;
        public override int Length => base.Length + _length;

        public MercuryIRFurnaceBulbCheckSegment()
            : base(0x0303001A)
        {
            Name = "MercuryIRFurnaceBulbCheckSegment";
            UserName = Resources.IRBulbCheckTabName;
        }

        public override object Clone()
        {
            MercuryIRFurnaceBulbCheckSegment newSegment = new MercuryIRFurnaceBulbCheckSegment();
            // The inherited CopyFrom fills the new instance with this segment's base state.
            newSegment.CopyFrom(this);
            return newSegment;
        }
    }
}

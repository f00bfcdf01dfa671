/*
 * Defines a parameterless segment with the same UserName as MercuryLnpTankFillSegment but its own
 * numeric code and Name; Length reports only the base size.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments
{
    public class MercuryLnpTankRefillSegment : InstrumentItemSegment
    {
        private const int _length = 0;
        public override int Length
        {
            get
            {
                return base.Length;
            }
        }

        public MercuryLnpTankRefillSegment() : base(196633)
        {
            Name = "MercuryLnpTankRefillSegment";
            UserName = Resources.FillLn2p;
        }

        public override object Clone()
        {
            // Clone relies on the constructor for the code and names and on CopyFrom for the rest.
            MercuryLnpTankRefillSegment clone = new MercuryLnpTankRefillSegment();
            clone.CopyFrom(this);
            return clone;
        }
    }
}

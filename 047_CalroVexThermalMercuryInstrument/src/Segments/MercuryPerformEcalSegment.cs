/*
 * Defines a segment with no parameters of its own: the constructor supplies its numeric code, its
 * Name and a fixed display name, and Length reports only the base size.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments
{
    public class MercuryPerformEcalSegment : InstrumentItemSegment
    {
        private const int _length = 0;
        public override int Length
        {
            get
            {
                return base.Length;
            }
        }

        public MercuryPerformEcalSegment() : base(196695)
        {
            Name = "MercuryPerformEcalSegment";
            UserName = "Perform ECAL";
        }

        public override object Clone()
        {
            // A new instance keeps this type's code, and CopyFrom brings over the inherited state.
            MercuryPerformEcalSegment clone = new MercuryPerformEcalSegment();
            clone.CopyFrom(this);
            return clone;
        }
    }
}

/*
 * Defines a parameterless segment whose constructor sets its numeric code, its Name and a UserName
 * it shares with MercuryLnpTankRefillSegment; Length reports only the base size.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments
{
    public class MercuryLnpTankFillSegment : InstrumentItemSegment
    {
        private const int _length = 0;
        public override int Length
        {
            get
            {
                return base.Length;
            }
        }

        public MercuryLnpTankFillSegment() : base(196634)
        {
            Name = "MercuryLnpTankFillSegment";
            UserName = Resources.FillLn2p;
        }

        public override object Clone()
        {
            // Creating through the constructor keeps this type's code and names, and CopyFrom then
            // copies the inherited state onto it.
            MercuryLnpTankFillSegment clone = new MercuryLnpTankFillSegment();
            clone.CopyFrom(this);
            return clone;
        }
    }
}

/*
 * Defines a step-list segment that carries no parameters of its own: the constructor fixes its
 * numeric code and names, and Length reports only the base size.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments
{
    public class MercuryBakeoutLidPositionSegment : InstrumentItemSegment
    {
        private const int _length = 0;
        public override int Length
        {
            get
            {
                return base.Length;
            }
        }

        public MercuryBakeoutLidPositionSegment() : base(196648)
        {
            Name = "MercuryBakeoutLidPositionSegment";
            UserName = "Move Lid to Bakeout Position";
        }

        /// <summary>
        /// Builds a fresh instance so the code and names come from the constructor, then CopyFrom
        /// brings over the inherited state.
        /// </summary>
        public override object Clone()
        {
            MercuryBakeoutLidPositionSegment clone = new MercuryBakeoutLidPositionSegment();
            clone.CopyFrom(this);
            return clone;
        }
    }
}

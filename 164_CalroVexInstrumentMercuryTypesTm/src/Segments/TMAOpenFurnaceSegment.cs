/*
 * Defines a parameterless instrument segment with type code 0x00030039 that is shown to users
 * through Resources.OpenFurnace. It adds no bytes to the base record and clones only base state.
 */
using System.Diagnostics.CodeAnalysis;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Segments
{
    public class TMAOpenFurnaceSegment : InstrumentItemSegment
    {
        /// <summary>
        /// No payload, so Length is identical to the base length.
        /// </summary>
        private const int _length = 0;

        public override int Length => base.Length + _length;
        
        public TMAOpenFurnaceSegment()
            : base(0x00030039)
        {
            Name = "TMAOpenFurnace";
            UserName = Resources.OpenFurnace;
        }

        public override object Clone()
        {
            var copy = new TMAOpenFurnaceSegment();
            copy.CopyFrom(this);
            return copy;
        }

        /// <summary>
        /// There are no fields of its own. After the base copy, the cast and check confirm only
        /// that the source type is TMAOpenFurnaceSegment.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            var source = o as TMAOpenFurnaceSegment;
            CheckParameter.ForAsFailure(source);

        }
    }
}

/*
 * Defines a parameterless instrument segment with type code 0x00030055 that is named for users
 * through Resources.ProbeUp. It has no payload beyond the base record, and Clone reproduces only
 * base state.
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
    public class TMAProbeUp : InstrumentItemSegment
    {
        /// <summary>
        /// Adds nothing to the record, so Length is the base length.
        /// </summary>
        private const int _length = 0;

        public override int Length => base.Length + _length;
        
        public TMAProbeUp()
            : base(0x00030055)
        {
            Name = "TMAProbeUp";
            UserName = Resources.ProbeUp;
        }

        public override object Clone()
        {
            var copy = new TMAProbeUp();
            copy.CopyFrom(this);
            return copy;
        }

        /// <summary>
        /// Base state is the only data copied. The cast and check require a TMAProbeUp source.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            var source = o as TMAProbeUp;
            CheckParameter.ForAsFailure(source);

        }
    }
}

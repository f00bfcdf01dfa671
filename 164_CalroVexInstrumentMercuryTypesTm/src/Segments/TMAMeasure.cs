/*
 * Defines an instrument segment with type code 0x0003004D that has no parameters of its own. Its
 * display name comes from Resources.Measure, and its record length equals the base length.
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
    public class TMAMeasure : InstrumentItemSegment
    {
        /// <summary>
        /// Adds no bytes, so Length returns the base length unchanged.
        /// </summary>
        private const int _length = 0;

        public override int Length => base.Length + _length;
        
        public TMAMeasure()
            : base(0x0003004D)
        {
            Name = "TMAMeasure";
            UserName = Resources.Measure;
        }

        public override object Clone()
        {
            var copy = new TMAMeasure();
            copy.CopyFrom(this);
            return copy;
        }

        /// <summary>
        /// Only base state is copied. The cast and check only confirm that the source is a
        /// TMAMeasure.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            var source = o as TMAMeasure;
            CheckParameter.ForAsFailure(source);

        }
    }
}

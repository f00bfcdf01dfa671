/*
 * Represents a segment that carries no data of its own, so Length adds nothing to the base record
 * and copying does only the base work plus a type check.
 */
namespace CalroVex.InstrumentMercuryTypesTma.Segments
{
    using System.Diagnostics.CodeAnalysis;

    using CalroVex.ThermalResources.Properties;

    using CalroVex.Thermal.Mercury.InstrumentSupport;

    using CalroVex.CommonComponents.General;

    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "TMA", Justification = "This is an existing name, consistent with the instruments documentation.")]
    public class TMACloseFurnace : InstrumentItemSegment
    {
        /// <summary>
        /// Zero extra bytes: the binary record of this segment is only the base part.
        /// </summary>
        private const int _length = 0;

        public override int Length
        {
            get { return base.Length + _length; }
        }

        public TMACloseFurnace()
            : base((uint)SegmentMercuryEnum.TmaCloseFurnace)
        {
            Name = "TMACloseFurnace";
            UserName = Resources.CloseFurnace;
        }

        public override object Clone()
        {
            TMACloseFurnace n = new TMACloseFurnace();
            n.CopyFrom(this);
            return n;
        }

        public override void CopyFrom(object o)
        {
            // Common handling of copying activity segment
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            // Cast passed instance for local access
            TMACloseFurnace s = o as TMACloseFurnace;
            // s is used only for the check that o really is a TMACloseFurnace.
            CheckParameter.ForAsFailure(s);
        }
    }
}

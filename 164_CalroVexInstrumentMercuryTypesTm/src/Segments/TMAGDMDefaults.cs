/*
 * Represents a segment with no fields of its own beyond the base data. Its identity comes from the
 * segment type passed to the base constructor and from its Name and UserName, and copying adds
 * only a type check to the base copy.
 */
namespace CalroVex.InstrumentMercuryTypesTma.Segments
{
    using System.Diagnostics.CodeAnalysis;

    using CalroVex.ThermalResources.Properties;

    using CalroVex.Thermal.Mercury.InstrumentSupport;

    using CalroVex.CommonComponents.General;

    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "TMA", Justification = "This is an existing name, consistent with the instruments documentation.")]
    public class TMAGDMDefaults : InstrumentItemSegment
    {
        /// <summary>
        /// Length reports base.Length plus 4 + 0, that is plus 4.
        /// </summary>
        private const int _length = 4 + 0;

        public override int Length
        {
            get { return base.Length + _length; }
        }

        public TMAGDMDefaults()
            : base((uint)SegmentMercuryEnum.TmaGsamDefaults)
        {
            Name = "TMAGDMDefaults";
            // UserName comes from the resource table, so its text follows the active resources.
            UserName = Resources.GDMDefaults;
        }

        public override object Clone()
        {
            TMAGDMDefaults n = new TMAGDMDefaults();
            n.CopyFrom(this);
            return n;
        }

        public override void CopyFrom(object o)
        {
            // Common handling of copying activity segment
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            // Cast passed instance for local access
            TMAGDMDefaults s = o as TMAGDMDefaults;
            // s is kept only for the check that o is a TMAGDMDefaults.
            CheckParameter.ForAsFailure(s);
        }
    }
}

/*
 * Singleton segment factory that builds on the base Mercury factory by adding equilibrate,
 * isothermal and ramp segments. It appends one instance of each to the base list of supported
 * segments, and it maps three numeric ids to new instances of those types. Any other id is handed
 * back to the base factory.
 */
using System.Collections.Generic;
using CalroVex.InstrumentMercury;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.Tga.Model.InstrumentService.InstrumentMercuryTypesTga
{
    /// <summary>
    /// Segment factory for the Tga
    /// </summary>
    public sealed class TGAInstrumentItemSegmentFactory : MercuryInstrumentItemSegmentFactory
    {
        /// <summary>
        /// Private constructor to prevent instantiation. Only valid means of access is through Instance
        /// </summary>
        TGAInstrumentItemSegmentFactory()
        {
        }

        /// <summary>
        /// shared instance for external users
        /// </summary>
        public static readonly TGAInstrumentItemSegmentFactory Instance = new TGAInstrumentItemSegmentFactory();

        /// <summary>
        /// Each read calls the base getter and then appends one new equilibrate, isothermal and
        /// ramp instance, so the result is the base entries followed by these three.
        /// </summary>
        public override List<InstrumentItemSegment> SupportedSegmentInstances
        {
            get
            {
                List<InstrumentItemSegment> segments = base.SupportedSegmentInstances;
                segments.AddRange(new List<InstrumentItemSegment>
                                      {
                                          new MercuryEquilibrateSegment(),
                                          new MercuryIsothermalSegment(),
                                          new MercuryRampSegment()
                                      });
                return segments;
            }
        }

        /// <summary>
        /// Every call returns a new segment object, so callers never share an instance.
        /// </summary>
        public override IMercurySegment CreateSegmentForId(uint id)
        {
            switch (id)
            {
                case 196613:
                    return new MercuryEquilibrateSegment();
                case 196612:
                    return new MercuryIsothermalSegment();
                case 196614:
                    return new MercuryRampSegment();
            }
            // Any id other than the three matched above goes to the base factory, so ids it
            // already handles still resolve through this subclass.
            return base.CreateSegmentForId(id);
        }
    }
}

using System.Collections.Generic;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentGartanorTypesTga.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.JalraRix.Model.InstrumentGartanorTypesTga
{
    /// <summary>
    /// Factory for making segments for the TGA.
    /// </summary>
    public sealed class JalraRixInstrumentItemSegmentFactory : MercuryInstrumentItemSegmentFactory
    {
        /// <summary>
        /// Singleton.
        /// </summary>
        public static readonly JalraRixInstrumentItemSegmentFactory Instance = new JalraRixInstrumentItemSegmentFactory();

        /// <summary>
        /// The constructor is nonpublic to make it a singleton
        /// </summary>
        private JalraRixInstrumentItemSegmentFactory()
        {
        }

        /// <summary>
        /// This is an instance that must match 1:1 with the CreateSegmentForId in this class.
        /// This is the single definition of what segments are supported in the editor.
        /// </summary>
        public override List<InstrumentItemSegment> SupportedSegmentInstances
        {
            // A new list is built on each read, so the segment instances are fresh every time.
            get
            {
                // The TGA segments are appended after whatever the base factory supports, so base
                // segments come first in the editor.
                List<InstrumentItemSegment> retList = base.SupportedSegmentInstances;

                // Each type added here needs a matching case in CreateSegmentForId with the id its
                // constructor passes to the base, or the editor offers a segment that cannot be
                // rebuilt from instrument data.
                retList.AddRange(new List<InstrumentItemSegment>()
                {
                    new JalraRixGasLineSegment(),
                    new JalraRixPrepEndSegment(),
                    new JalraRixMeasureSegment(),
                    new JalraRixMeasure1Segment(),
                    new JalraRixMeasure2Segment(),
                    new JalraRixMeasure3Segment(),
                    new JalraRixEquilibrateTPSegment(),
                    new JalraRixStepPressureSegment(),
                    new JalraRixIncrementPressureSegment(),
                    new JalraRixEquilibratePressureSegment(),
                    new JalraRixVacuumSegment(),

                    new JalraRixEquilibrateTPSegment750(),
                    new JalraRixEquilibratePressureSegment750(),
                    new JalraRixGasLineSegment750(),

                    new JalraRixH20FlowRampSegment(),
                    new JalraRixH20ConcentrationRampSegment(),
                    new JalraRixEmptyH20Segment()
                });

                return retList;
            }
        }

        /// <summary>
        /// This is the actual factory from segment to enum that has to be coordinated with the InstanceList, above.
        /// </summary>
        /// <param name="id">id from instrument</param>
        /// <returns>mercury segment</returns>
        public override IMercurySegment CreateSegmentForId(uint id)
        {
            // Each id must equal the one passed to the base constructor of the segment it creates;
            // for example 196720 here and in JalraRixEmptyH20Segment.
            switch (id)
            {
                case 196638:
                    return new JalraRixGasLineSegment();
                case 196640:
                    return new JalraRixPrepEndSegment();
                // This id stands apart from the 1966xx range used by the other cases; it must
                // match the id in the JalraRixMeasureSegment constructor.
                case 50528286:
                    return new JalraRixMeasureSegment();
                case 196641:
                    return new JalraRixMeasure1Segment();
                case 196642:
                    return new JalraRixMeasure2Segment();
                case 196643:
                    return new JalraRixMeasure3Segment();
                case 196658:
                    return new JalraRixEquilibrateTPSegment();
                case 196660:
                    return new JalraRixStepPressureSegment();
                case 196661:
                    return new JalraRixIncrementPressureSegment();
                case 196659:
                    return new JalraRixEquilibratePressureSegment();
                case 196687:
                    return new JalraRixEquilibratePressureSegment750();
                case 196689:
                    return new JalraRixGasLineSegment750();
                case 196662:
                    return new JalraRixVacuumSegment();
                case 196688:
                    return new JalraRixEquilibrateTPSegment750();
                case 196721:
                    return new JalraRixH20FlowRampSegment();
                case 196722:
                    return new JalraRixH20ConcentrationRampSegment();
                case 196720:
                    return new JalraRixEmptyH20Segment();

                default:
                    // Ids that are not TGA segments fall through to the base factory, whose result
                    // for an unknown id is decided there.
                    return base.CreateSegmentForId(id);
            }
        }
    }
}

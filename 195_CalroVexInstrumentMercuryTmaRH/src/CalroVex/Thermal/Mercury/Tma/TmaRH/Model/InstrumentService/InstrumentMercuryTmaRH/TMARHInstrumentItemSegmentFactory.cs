/*
 * Supplies the TMARH instrument's segment catalogue through one shared instance, which the private
 * constructor keeps from being duplicated: it takes the segment list from the TMA factory and adds
 * the RH abort and step-humidity abort segments.
 */
using System.Collections.Generic;

using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.Tma.Model.InstrumentService.InstrumentMeruryTypesTma;

namespace CalroVex.Thermal.Mercury.Tma.TmaRH.Model.InstrumentService.InstrumentMercuryTmaRH
{
    public sealed class TMARHInstrumentItemSegmentFactory : TMAInstrumentItemSegmentFactory
    {
        public static readonly TMARHInstrumentItemSegmentFactory Instance = new TMARHInstrumentItemSegmentFactory();

        private TMARHInstrumentItemSegmentFactory() { }

        // These are all the segment that the instrument can support (All of them)
        public override List<InstrumentItemSegment> SupportedSegmentInstances
        {
            get
            {
                List<InstrumentItemSegment> segList = base.SupportedSegmentInstances;
                // The two RH segments go after the base entries, so every base segment keeps its
                // position in the list.
                segList.AddRange(new List<InstrumentItemSegment>()
                {
                    new TmaRHAbort(),
                    new TmaRHStepHumidityAbort()
                });

                return segList;
            }
        }
    }
}

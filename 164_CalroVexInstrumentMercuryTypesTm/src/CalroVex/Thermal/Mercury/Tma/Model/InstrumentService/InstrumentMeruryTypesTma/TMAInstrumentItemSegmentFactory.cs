/*
 * Builds instrument segment objects for this instrument family on top of the shared Mercury
 * segment factory. SupportedSegmentInstances takes the base getter's list and extends it with one
 * new instance of each segment type listed here. CreateSegmentForId turns a numeric segment id
 * into a new segment object and passes any id it has no case for on to the base factory. Callers
 * reach the single shared factory through the static Instance field, because the constructor is
 * protected.
 */
using System.Collections.Generic;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercury;

namespace CalroVex.Thermal.Mercury.Tma.Model.InstrumentService.InstrumentMeruryTypesTma
{
    public class TMAInstrumentItemSegmentFactory : MercuryInstrumentItemSegmentFactory
    {
        /// <summary>
        /// Protected, so outside code uses Instance rather than building its own factory, while
        /// subclasses can still derive from this class.
        /// </summary>
        protected TMAInstrumentItemSegmentFactory()
        { }

        public override List<InstrumentItemSegment> SupportedSegmentInstances
        {
            get
            {
                // Starts from the list the base getter returns and appends to that same list
                // object, so the result holds the base segments first and then the twenty added
                // here.
                var retVal = base.SupportedSegmentInstances;

                retVal.AddRange(new List<InstrumentItemSegment>
                                                                             {
                                                                                 new TMAFixedPowerSegment(), new TMAOpenFurnaceSegment(), new TMACloseFurnace(), 
                                                                                 new TMAForce(), new TMARampForce(), new TMAIncrementForce(), new TMAIsoStrain(), 
                                                                                 new TMAStress(), new TMARampStress(), new TMAModulateForce(), new TMADisplaceRecover(), 
                                                                                 new TMASetStrain(), new TMARampStrain(), new TMARampDisplacement(), new TMAMeasure(),
                                                                                 new TMAProbeUp(), new TMAProbeDown(), new TMAIncrementHumidity(), new TMASetHumidity(),
                                                                                 new TMAStepHumidity()
                                                                             });
                return retVal;
            }
        }

        /// <summary>
        /// Each matching case builds a new segment, so two calls with the same id never get the
        /// same object; for example, id 196674 yields a new TMAForce. The case labels need not be
        /// in numeric order, because a switch matches on the value alone.
        /// </summary>
        public override IMercurySegment CreateSegmentForId(uint id)
        {
            switch (id)
            {
                case 196664:               return new TMAFixedPowerSegment();
                case 196665:               return new TMAOpenFurnaceSegment();
                case 196672:               return new TMACloseFurnace();

                case 196674:               return new TMAForce();
                case 196675:               return new TMARampForce();
                case 196676:               return new TMAIncrementForce();

                case 196677:               return new TMAIsoStrain();

                case 196678:               return new TMAStress();
                case 196679:               return new TMARampStress();

                case 196680:               return new TMAModulateForce();
                case 196681:               return new TMADisplaceRecover();

                case 196682:               return new TMASetStrain();
                case 196683:               return new TMARampStrain();
                case 196684:               return new TMARampDisplacement();
                case 196685:               return new TMAMeasure();
                case 196693:               return new TMAProbeUp();
                case 196692:               return new TMAProbeDown();
                case 196698:               return new TMAStepHumidity();
                case 196696:               return new TMASetHumidity();
                case 196697:               return new TMAIncrementHumidity();
                case 196699:               return new TMARampHumidity();
                case 196666:               return new TmaRHAbort();
                case 196739:               return new TmaRHStepHumidityAbort();

            }
            // Any id without a case above goes to the base factory, which decides the result for
            // ids it does not know either.
            return base.CreateSegmentForId(id);
        }

        /// <summary>
        /// Created once, when the class is initialized; this is the only instance the class itself
        /// makes.
        /// </summary>
        public static readonly TMAInstrumentItemSegmentFactory Instance = new TMAInstrumentItemSegmentFactory();
    }
}

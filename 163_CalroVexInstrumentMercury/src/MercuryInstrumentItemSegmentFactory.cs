/*
 * Turns a numeric segment id into a new segment object, and lists every segment type the factory
 * can build, both as instances and as names. CreateSegmentForId maps each known id to a freshly
 * built segment and throws for any id it does not know. SupportedSegmentInstances builds one fresh
 * instance of each segment type. SupportedSegmentKeys is derived from those instances, so the
 * names follow whatever that property returns. The switch and the instance list currently cover
 * the same 43 segment types, so a new segment type has to be added in both places to be creatable
 * by id and also listed.
 */
using System.Collections.Generic;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes;
namespace CalroVex.InstrumentMercury
{
    /// <summary>
    /// A factory class for our instrument item segments
    /// </summary>
    public class MercuryInstrumentItemSegmentFactory : IInstrumentItemSegmentFactory
    {
        /// <summary>
        /// Create an instrument item segment for a specified id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual IMercurySegment CreateSegmentForId(uint id)
        {
            // Left unassigned on purpose: every case below assigns it and the default throws, so
            // the compiler can prove it is set before the return.
            IMercurySegment returnSegment;

            // Case order carries no meaning; only exact id matches count. For example, 0x00030006
            // yields a MercuryRampSegment and 0x03030005 yields a MercuryHiResSegment, while an
            // unlisted value such as 0x00030031 reaches the default and throws.
            switch (id)
            {
                // Most ids share the 0x0003 upper half and differ in the low 16 bits. A smaller
                // group shares the 0x0303 upper half instead.
                case 0x00030000:
                    returnSegment = new MercuryRepeatSegment();
                    break;
                case 0x00030001:
                    returnSegment = new MercuryDataOnOffSegment();
                    break;
                case 0x00030002:
                    returnSegment = new MercurySampleIntervalSegment();
                    break;
                case 0x00030003:
                    returnSegment = new MercuryDataMarkSegment();
                    break;
                case 0x00030006:
                    returnSegment = new MercuryRampSegment();
                    break;
                case 0x00030005:
                    returnSegment = new MercuryEquilibrateSegment();
                    break;
                case 0x00030004:
                    returnSegment = new MercuryIsothermalSegment();
                    break;
                case 0x00030009:
                    returnSegment = new MercuryModulateTemperatureSegment();
                    break;
                case 0x00030008:
                    returnSegment = new MercuryJumpSegment();
                    break;
                case 0x0003000A:
                    returnSegment = new MercuryStepSegment();
                    break;
                case 0x0003000D:
                    returnSegment = new MercuryHeaterPidSegment();
                    break;
                case 0x0003000E:
                    returnSegment = new MercuryGasFlowRateSegment();
                    break;
                case 0x0003000F:
                    returnSegment = new MercuryGasSelectSegment();
                    break;
                case 0x00030010:
                    returnSegment = new MercuryAirCoolSegment();
                    break;
                case 0x00030012:
                    returnSegment = new MercuryAutoSamplerMoveLidSegment();
                    break;
                case 0x00030011:
                    returnSegment = new MercuryAutoSamplerMovePanSegment();
                    break;
                // Ids from both groups can share the same low 16 bits, so all 32 bits have to
                // match. Here 0x03030016 builds a punch pan segment, while 0x00030016 further down
                // builds an abort segment.
                case 0x03030016:
                    returnSegment = new MercuryPunchPanSegment();
                    break;
                case 0x00030019:
                    returnSegment = new MercuryLnpTankRefillSegment();
                    break;
                case 0x0003001A:
                    returnSegment = new MercuryLnpTankFillSegment();
                    break;
                case 0x0003001B:
                    returnSegment = new MercuryLnpTogglePumpSegment();
                    break;
                case 0x00030028:
                    returnSegment = new MercuryBakeoutLidPositionSegment();
                    break;
                case 0x00030057:
                    returnSegment = new MercuryPerformEcalSegment();
                    break;
                case 0x00030014:
                    returnSegment = new MercuryEvent1Segment();
                    break;
                case 0x00030015:
                    returnSegment = new MercuryEvent2Segment();
                    break;
                case 0x00030016:
                    returnSegment = new MercuryAbortSegment();
                    break;
                case 0x00030007:
                    returnSegment = new MercuryInitialSegment();
                    break;
                case 0x0003000B:
                    returnSegment = new MercuryIncrementSegment();
                    break;
                case 0x00030013:
                    returnSegment = new MercuryRepeatUntilSegment();
                    break;
                // 0x03030013 builds a balance flow rate segment, and 0x00030013 builds a
                // repeat-until segment. This is another pair that differs only in the upper half.
                case 0x03030013:
                    returnSegment = new MercuryBalanceFlowRateSegment();
                    break;
                case 0x03030017:
                    returnSegment = new MercuryElectroMagnetSegment();
                    break;
                case 0x03030005:
                    returnSegment = new MercuryHiResSegment();
                    break;
                case 0x0303001A:
                    returnSegment = new MercuryIRFurnaceBulbCheckSegment();
                    break;
                case 0x00030017:
                    returnSegment = new MercuryShutterSegment();
                    break;
                case 0x00030018:
                    returnSegment = new MercuryPcaExposureSegment();
                    break;
                case 0x03030020:
                    returnSegment = new MercuryBlendedFlowSegment();
                    break;
                case 0x03030021:
                    returnSegment = new MercuryBlendedRampSegment();
                    break;
                case 0x03030022:
                    returnSegment = new MercuryBlendedStepSegment();
                    break;
                case 0x03030023:
                    returnSegment = new MercuryBlendedIncrementSegment();
                    break;
                case 0x03030024:
                    returnSegment = new MercuryBlendedSelectTypeSegment();
                    break;
                case 0x0003001D:
                    returnSegment = new MercuryCameraSegment();
                    break;
                case 0x00030029:
                    returnSegment = new MercuryCameraDynamicSegment();
                    break;
                case 0x00030027:
                    returnSegment = new MercuryCameraVideoSegment();
                    break;
                case 0x00030030:
                    returnSegment = new MercuryDynamicVideoSegment();
                    break;
                // An unknown id never produces null. Callers get UnknownSegmentIdException
                // carrying the rejected id, so anything that reads segment ids has to handle that
                // exception or only pass ids listed above.
                default:
                    throw new UnknownSegmentIdException(id);
            }

            // Each call returns a brand new segment, so callers never share an instance with the
            // factory or with each other.
            return returnSegment;
        }

        /// <summary>
        /// Gets a list of InstrumentItemSegment string names
        /// </summary>
        public List<string> SupportedSegmentKeys
        {
            // The getter is rebuilt on every access, so each read allocates a new list of names
            // and a new set of segment instances.
            get
            {
                // The names are added in the same order as SupportedSegmentInstances. The result
                // is empty only if that property returns an empty list.
                List<string> returnKeys = new List<string>();
                // This goes through the virtual property, so a subclass that overrides
                // SupportedSegmentInstances changes these keys as well, with no override needed
                // here.
                foreach (InstrumentItemSegment segment in SupportedSegmentInstances)
                {
                    // The key is each segment's Name property, not its numeric id, so these keys
                    // cannot be passed to CreateSegmentForId.
                    returnKeys.Add(segment.Name);
                }

                return returnKeys;
            }
        }

        /// <summary>
        /// Gets a list of our supported InstrumentItemSegments
        /// 
        /// PRECONDITION: all items in this list return cloned copies from their IMercurySegment#Instance properties
        /// </summary>
        public virtual List<InstrumentItemSegment> SupportedSegmentInstances
        {
            // The property is virtual, so a derived factory can return a different set of
            // segments. Such an override should match any override of CreateSegmentForId, so that
            // the listed types and the creatable ids stay consistent.
            get
            {
                // Every access builds new instances, so a caller that changes a returned segment
                // affects only its own copy. The types here match the switch in
                // CreateSegmentForId, but the order differs, and this order is the order consumers
                // see.
                List<InstrumentItemSegment> returnItems = new List<InstrumentItemSegment>()
                {
                    new MercuryRepeatSegment() as InstrumentItemSegment,
                    new MercuryDataOnOffSegment() as InstrumentItemSegment,
                    new MercurySampleIntervalSegment() as InstrumentItemSegment,
                    new MercuryDataMarkSegment() as InstrumentItemSegment,
                    new MercuryRampSegment() as InstrumentItemSegment,
                    new MercuryEquilibrateSegment() as InstrumentItemSegment,
                    new MercuryIsothermalSegment() as InstrumentItemSegment,
                    new MercuryModulateTemperatureSegment() as InstrumentItemSegment,
                    new MercuryIncrementSegment() as InstrumentItemSegment,
                    new MercuryJumpSegment() as InstrumentItemSegment,
                    new MercuryStepSegment() as InstrumentItemSegment,
                    new MercuryHeaterPidSegment() as InstrumentItemSegment,
                    new MercuryGasFlowRateSegment() as InstrumentItemSegment,
                    new MercuryAirCoolSegment() as InstrumentItemSegment,
                    new MercuryAutoSamplerMoveLidSegment() as InstrumentItemSegment,                    
                    new MercuryAutoSamplerMovePanSegment() as InstrumentItemSegment,
                    new MercuryPunchPanSegment() as InstrumentItemSegment,
                    new MercuryBakeoutLidPositionSegment() as InstrumentItemSegment,
                    new MercuryPerformEcalSegment() as InstrumentItemSegment,
                    new MercuryGasSelectSegment() as InstrumentItemSegment,
                    new MercuryEvent1Segment() as InstrumentItemSegment,
                    new MercuryEvent2Segment() as InstrumentItemSegment,
                    new MercuryAbortSegment() as InstrumentItemSegment,
                    new MercuryInitialSegment() as InstrumentItemSegment,
                    new MercuryRepeatUntilSegment() as InstrumentItemSegment,
                    new MercuryBalanceFlowRateSegment() as InstrumentItemSegment,
                    new MercuryElectroMagnetSegment() as InstrumentItemSegment,
                    new MercuryHiResSegment() as InstrumentItemSegment,
                    new MercuryIRFurnaceBulbCheckSegment() as InstrumentItemSegment,
                    new MercuryShutterSegment() as InstrumentItemSegment,
                    new MercuryPcaExposureSegment() as InstrumentItemSegment,
                    new MercuryLnpTankRefillSegment() as InstrumentItemSegment,
                    new MercuryLnpTankFillSegment() as InstrumentItemSegment,
                    new MercuryLnpTogglePumpSegment() as InstrumentItemSegment,
                    new MercuryBlendedFlowSegment() as InstrumentItemSegment,
                    new MercuryBlendedRampSegment() as InstrumentItemSegment,
                    new MercuryBlendedStepSegment() as InstrumentItemSegment,
                    new MercuryBlendedIncrementSegment() as InstrumentItemSegment,
                    new MercuryBlendedSelectTypeSegment() as InstrumentItemSegment,
                    new MercuryCameraSegment() as InstrumentItemSegment,
                    new MercuryCameraDynamicSegment() as InstrumentItemSegment,
                    new MercuryCameraVideoSegment() as InstrumentItemSegment,
                    new MercuryDynamicVideoSegment() as InstrumentItemSegment
                };

                // The list is newly made and owned by the caller, so adding, removing or
                // reordering entries leaves later calls unaffected.
                return returnItems;
            }
        }
    }
}

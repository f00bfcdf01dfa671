/*
 * Maps numeric segment ids to SA segment objects and lists which SA segments are offered, layered
 * over the generic Mercury factory. The constructor is private, so the one shared instance is
 * reached through Instance. SupportedSegmentInstances extends the base list with eight humidity,
 * dry sample, flow and abort segments. CreateSegmentForId recognises twelve ids and hands every
 * other id to the base.
 */
using System.Collections.Generic;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryTypesSa.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.SA.Model.InstrumentService.InstrumentMercuryTypesSa
{
    public sealed class SAInstrumentItemSegmentFactory : MercuryInstrumentItemSegmentFactory
    {
        private SAInstrumentItemSegmentFactory()
        {
        }

        public static readonly SAInstrumentItemSegmentFactory Instance =
            new SAInstrumentItemSegmentFactory();


        public override List<InstrumentItemSegment> SupportedSegmentInstances
        {
            get
            {
                List<InstrumentItemSegment> supportedSegments =
                    base.SupportedSegmentInstances;
                // Appends to the list the base getter returns rather than building a new one. The
                // four blended segments that CreateSegmentForId creates are not among those added
                // here.
                supportedSegments.AddRange(new InstrumentItemSegment[]
                {
                    new SAHumidity(),
                    new SAIncrementHumidity(),
                    new SAStepHumidity(),
                    new SARampHumidity(),
                    new SADrySample(),
                    new SARampBalanceFlow(),
                    new SAAbort(),
                    new SAStepHumidityAbort()
                });
                return supportedSegments;
            }
        }


        public override IMercurySegment CreateSegmentForId(uint id)
        {
            // Each case id matches the id that segment passes to its base constructor; for
            // example, 196742 yields SABlendedIncrementSegment, whose constructor calls
            // base(196742).
            switch (id)
            {
                case 196696:
                    return new SAHumidity();
                case 196697:
                    return new SAIncrementHumidity();
                case 196698:
                    return new SAStepHumidity();
                case 196699:
                    return new SARampHumidity();
                case 196702:
                    return new SADrySample();
                case 196708:
                    return new SARampBalanceFlow();
                case 196710:
                    return new SAAbort();
                case 196738:
                    return new SAStepHumidityAbort();
                case 196743:
                    return new SABlendedFlowSegment();
                case 196740:
                    return new SABlendedRampGasSegment();
                case 196741:
                    return new SABlendedStepGasSegment();
                case 196742:
                    return new SABlendedIncrementSegment();

                default:
                    return base.CreateSegmentForId(id);
            }
        }
    }
}

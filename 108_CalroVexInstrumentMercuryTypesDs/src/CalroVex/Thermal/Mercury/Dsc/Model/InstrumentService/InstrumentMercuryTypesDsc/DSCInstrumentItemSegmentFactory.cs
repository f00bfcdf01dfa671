/*
 * Turns a numeric segment id into a new DSC segment command object and hands any id it does not
 * list to the general Mercury factory. The constructor is private, so the static Instance is the
 * only object of this class.
 */
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.Dsc.Model.InstrumentService.InstrumentMercuryTypesDsc
{
    public sealed class DSCInstrumentItemSegmentFactory : MercuryInstrumentItemSegmentFactory
    {
        private DSCInstrumentItemSegmentFactory()
        {
        }

        /// <summary>
        /// Each call returns a fresh segment object. Any id that is not matched below falls through
        /// to the base implementation.
        /// </summary>
        public override IMercurySegment CreateSegmentForId(uint id)
        {
            switch (id)
            {
                case 16973825:
                    return new DSCCmdFEPEquilibrateSegment();
                case 16973824:
                    return new DSCCmdFEPIsothermalSegment();
                case 16973826:
                    return new DSCCmdFEPRampSegment();
                case 16973827:
                    return new DSCCmdFEPInitialTemperatureSegment();
                case 16973828:
                    return new DSCCmdFEPJumpSegment();
                case 16973829:
                    return new DSCCmdFEPModulateTemperatureSegment();
                case 16973830:
                    return new DSCCmdFEPStepSegment();
                case 16973831:                    
                    return new DSCCmdFEPIncrementSegment();
            }
            return base.CreateSegmentForId(id);
        }

        /// <summary>
        /// Created once, when the class is initialized, and shared by every caller.
        /// </summary>
        public static readonly DSCInstrumentItemSegmentFactory Instance = new DSCInstrumentItemSegmentFactory();
    }
}

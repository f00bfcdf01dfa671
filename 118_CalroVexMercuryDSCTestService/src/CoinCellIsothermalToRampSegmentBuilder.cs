/*
 * Builds the segment sequence for a coin-cell run that holds isothermally and then ramps, with
 * optional equilibrate and event steps.
 */
using System.Collections.Generic;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryDSCTestService
{
    public static class CoinCellIsothermalToRampSegmentBuilder
    {
        /// <summary>
        /// Order is fixed: an optional equilibrate to manualStartTempC, an isothermal hold of
        /// isothermalMinutes, an optional event, then a ramp at rampRateCPerMin to finalTempC.
        /// Example: useCurrentStart false and eventOn true give Equilibrate, IsoThermal, Event1,
        /// Ramp.
        /// </summary>
        public static IReadOnlyList<ISegment> Build(
            IUnitsService unitsService,
            IMercuryInstrument instrumentService,
            bool useCurrentStart,
            bool eventOn,
            double manualStartTempC,
            double isothermalMinutes,
            double rampRateCPerMin,
            double finalTempC)
        {
            var segments = new List<ISegment>();

            if (!useCurrentStart)
            {
                segments.Add(new EquilibrateSegment(unitsService, instrumentService, manualStartTempC));
            }

            segments.Add(new IsoThermalSegment(unitsService, instrumentService, isothermalMinutes));

            // The event is placed after the hold, so it marks the start of the ramp.
            if (eventOn)
            {
                segments.Add(new Event1Segment(unitsService, instrumentService) { Value = "True" });
            }

            segments.Add(new RampSegment(unitsService, instrumentService, rampRateCPerMin, finalTempC));

            return segments;
        }
    }
}

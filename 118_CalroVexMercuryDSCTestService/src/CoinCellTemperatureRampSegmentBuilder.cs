/*
 * Builds the segment sequence for a coin-cell temperature ramp. An optional start step and
 * optional isothermal hold and event steps come before a final ramp to finalTempC.
 */
using System.Collections.Generic;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryDSCTestService
{
    public static class CoinCellTemperatureRampSegmentBuilder
    {
        /// <summary>
        /// Returns one to four segments, and the ramp is always last. Example: useCurrentStart
        /// false, roomTemperatureStart true, isothermalHold false and eventOn true give Jump,
        /// Event1, Ramp.
        /// </summary>
        public static IReadOnlyList<ISegment> Build(
            IUnitsService unitsService,
            IMercuryInstrument instrumentService,
            bool useCurrentStart,
            bool roomTemperatureStart,
            bool isothermalHold,
            bool eventOn,
            double manualStartTempC,
            double isothermalMinutes,
            double rampRateCPerMin,
            double finalTempC)
        {
            var segments = new List<ISegment>();

            if (!useCurrentStart)
            {
                // A room-temperature start is a jump segment with Value "0". Otherwise the run
                // equilibrates at manualStartTempC.
                if (roomTemperatureStart)
                {
                    segments.Add(new JumpSegment(unitsService, instrumentService) { Value = "0" });
                }
                else
                {
                    segments.Add(new EquilibrateSegment(unitsService, instrumentService, manualStartTempC));
                }
            }

            // When isothermalHold is false, the isothermalMinutes argument is ignored.
            if (isothermalHold)
            {
                segments.Add(new IsoThermalSegment(unitsService, instrumentService, isothermalMinutes));
            }

            // The event comes after any hold and just before the ramp.
            if (eventOn)
            {
                var eventSegment = new Event1Segment(unitsService, instrumentService) { Value = "True" };
                segments.Add(eventSegment);
            }

            segments.Add(new RampSegment(unitsService, instrumentService, rampRateCPerMin, finalTempC));

            return segments;
        }
    }
}

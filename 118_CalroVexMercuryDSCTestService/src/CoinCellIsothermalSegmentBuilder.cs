/*
 * Builds the segment sequence for a coin-cell isothermal run: an optional start step followed by a
 * hold at the isothermal temperature. The hold, and the start step when it is an equilibrate, use
 * a derived equilibrate segment that carries its own display name and text form.
 */
using System.Collections.Generic;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryDSCTestService
{
    public static class CoinCellIsothermalSegmentBuilder
    {
        /// <summary>
        /// Returns one or two segments. No start step is added when useCurrentStart is true.
        /// Otherwise a room-temperature start adds a jump with Value "0", and any other start adds
        /// an equilibrate to manualStartTempC named Equilibrate. The hold at holdTempC is appended
        /// last.
        /// </summary>
        public static IReadOnlyList<ISegment> Build(
            IUnitsService unitsService,
            IMercuryInstrument instrumentService,
            bool useCurrentStart,
            bool roomTemperatureStart,
            double manualStartTempC,
            double holdTempC)
        {
            var segments = new List<ISegment>();

            if (!useCurrentStart)
            {
                if (roomTemperatureStart)
                {
                    segments.Add(new JumpSegment(unitsService, instrumentService) { Value = "0" });
                }
                else
                {
                    segments.Add(new IsothermalCoinCellEquilibrateSegment(
                        unitsService,
                        instrumentService,
                        manualStartTempC,
                        Resources.Equilibrate));
                }
            }

            segments.Add(new IsothermalCoinCellEquilibrateSegment(
                unitsService,
                instrumentService,
                holdTempC,
                Resources.IsothermalTemperature));

            return segments;
        }
    }

    /// <summary>
    /// Equilibrate segment whose Name is supplied by the caller rather than fixed.
    /// </summary>
    internal sealed class IsothermalCoinCellEquilibrateSegment : EquilibrateSegment
    {
        public IsothermalCoinCellEquilibrateSegment(
            IUnitsService unitsService,
            IMercuryInstrument instrumentService,
            double tempC,
            string displayName)
            : base(unitsService, instrumentService, tempC)
        {
            // Assigned after the base constructor has run, so this name is the one the segment
            // keeps.
            Name = displayName;
        }

        public override string ToString()
        {
            // Renders the name, the temperature converted through the units service for display,
            // and the units text.
            return string.Format("{0} {1} {2}", Name, UnitsService.ConvertToDisplay(UnitsGuid, DoubleValue, false, 3), Units);
        }
    }
}

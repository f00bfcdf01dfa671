using System;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryDSCCoinCell
{
    /// <summary>
    /// Works out the high temperature of the coin-cell test presets: the requested upper limit,
    /// clamped to the instrument's maximum temperature.
    /// </summary>
    public static class CoinCellTemplateHighTemperature
    {
        public static float ResolveDefaultHighC(float upperLimitC, MercuryInstrumentLimits limits)
        {
            if (limits == null)
                return upperLimitC;
            return Math.Min(upperLimitC, limits.MaxTemperature);
        }
    }
}

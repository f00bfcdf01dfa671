using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercurySdt
{
    /// <summary>
    /// Temperature and purge flow ranges of the Mercury SDT, written from its caller (SDTInstrument)
    /// after the TGA limits beside it; the top of the range is the 1500 C the SDT cortex uses as its
    /// default high soft limit. The furnace has no pressure range.
    /// </summary>
    public class SDTInstrumentLimits : MercuryInstrumentLimits
    {
        public SDTInstrumentLimits(IMercuryInstrument instrument) : base(instrument)
        {
            MinTemperature = 0.0f;
            MaxTemperature = 1500.0f;

            MinPressure = 0.0f;
            MaxPressure = 0.0f;

            MinFlow = 0;
            MaxFlow = 100;

            // Called after the ranges are set, because the service limit is read from
            // MaxTemperature.
            UpdateLimits();
        }

        protected override void UpdateLimits()
        {
            MaxServiceTemperature = GetMaxServiceUserTemperature();

            // A null property name tells listeners that every property may have changed.
            RaisePropertyChanged(null);
        }

        /// <summary>
        /// The service temperature limit equals the top of the range.
        /// </summary>
        protected override float GetMaxServiceUserTemperature()
        {
            return MaxTemperature;
        }
    }
}

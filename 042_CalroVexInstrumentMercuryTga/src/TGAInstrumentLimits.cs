using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTga
{
    /// <summary>
    /// Temperature and purge flow ranges of the Mercury TGA; the furnace has no pressure range.
    /// </summary>
    public class TGAInstrumentLimits : MercuryInstrumentLimits
    {
        public TGAInstrumentLimits(IMercuryInstrument instrument) : base(instrument)
        {
            MinTemperature = 0.0f;
            MaxTemperature = 1200.0f;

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

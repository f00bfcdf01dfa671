/*
 * Sets this instrument's fixed temperature, pressure and flow ranges in the constructor, then
 * derives the maximum service temperature and notifies listeners. The service maximum is simply
 * the configured maximum temperature, so it is 1100 here.
 */
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentJalraRix
{
    public class JalraRixInstrumentLimits: MercuryInstrumentLimits
    {
        #region Construction
        public JalraRixInstrumentLimits(IMercuryInstrument instrument): base(instrument)
        {
            MinTemperature = -200.0f;
            MaxTemperature = 1100.0f;

            MinPressure = 0.2f;
            MaxPressure = 100.0f;

            MinFlow = 0;
            MaxFlow = 150;

            // Must run after the ranges are assigned, because the service maximum is read from
            // MaxTemperature.
            UpdateLimits();
        }
        #endregion

        #region Overrides

        protected override void UpdateLimits()
        {
            MaxServiceTemperature = GetMaxServiceUserTemperature();

            // A null property name is the usual signal that every property may have changed.
            RaisePropertyChanged(null);
        }

        protected override float GetMaxServiceUserTemperature()
        {
            return MaxTemperature;
        }
        #endregion
    }
}

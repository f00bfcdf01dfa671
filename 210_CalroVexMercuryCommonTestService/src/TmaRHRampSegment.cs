/*
 * Ramp segment with a first value of 0.5 within 0.1–1.0 and a second value of 100 whose limits
 * come from the instrument's temperature limits; everything else is left to RampSegment.
 */
namespace CalroVex.MercuryCommonTestService.Model
{       
    using MercuryCommonUnitsService;
    using Thermal.Mercury.InstrumentSupport;
    using Properties = ThermalResources.Properties;

    public class TmaRHRampSegment : RampSegment
    {
        #region constant data

        private static double Default_Value1 = 0.5;

        private static double Lower_Limit1 = 0.1;

        private static double Upper_Limit1 = 1.0;

        private static double Default_Value2 = 100.0;
        #endregion

        #region construction and initialization

        /// <summary>
        /// instrumentService is dereferenced while the arguments are built, so it must not be null
        /// here. The temperature limits are read once, at construction, and are not tracked
        /// afterward.
        /// </summary>
        public TmaRHRampSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, Default_Value1, Lower_Limit1, Upper_Limit1, Properties.Resources.SeparatorTo, Default_Value2, instrumentService.Limits.MinTemperature, instrumentService.Limits.MaxTemperature)
        {
        }

        public TmaRHRampSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue, string separator, double value2, double minValue2, double maxValue2)
            : base(unitsService, instrumentService, value, minValue, maxValue, separator, value2, minValue2, maxValue2)
        {
        }
        #endregion
    }
}

/*
 * Presets a StepSegment for TMA use. The first value defaults to 5 within 0.01 to 200. The second
 * value defaults to 5 within 0 to 100000. The third value defaults to 300, and its range is taken
 * from the instrument's minimum and maximum temperature limits.
 */
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// TMA Step Segment class
    /// </summary>
    /// <seealso cref="CalroVex.MercuryCommonTestService.Model.StepSegment"/>
    public class TMAStepSegment : StepSegment
    {
        /// <summary>
        /// First value: default 5, range 0.01 to 200.
        /// </summary>
        private static double Default_Value1 = 5d;
        private static double Lower_Limit1 = 0.01;
        private static double Upper_Limit1 = 200d;

        /// <summary>
        /// Second value: default 5, range 0 to 100000.
        /// </summary>
        private static double Default_Value2 = 5d;
        private static double Lower_Limit2 = 0d;
        private static double Upper_Limit2 = 100000d;

        /// <summary>
        /// Only the default is fixed for the third value; its range comes from the instrument.
        /// </summary>
        private static double Default_Value3 = 300d;

        /// <summary>
        /// instrumentService.Limits is read at construction, so the third value's range follows the
        /// instrument's limits at that moment.
        /// </summary>
        public TMAStepSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
              : this(unitService, instrumentService, Default_Value1, Lower_Limit1, Upper_Limit1,
                     Resources.SeparatorFor, Default_Value2, Lower_Limit2, Upper_Limit2,
                     Resources.SeparatorTo, Default_Value3,
                     instrumentService.Limits.MinTemperature, instrumentService.Limits.MaxTemperature)
        { return; }

        /// <summary>
        /// Passes every value, range and separator through to StepSegment unchanged.
        /// </summary>
        public TMAStepSegment(IUnitsService unitsService,
                             IMercuryInstrument instrumentService,
                             double value, double minValue, double maxValue,
                             string separator,
                             double value2, double minValue2, double maxValue2,
                             string separator2,
                             double value3, double minValue3, double maxValue3)
            : base(unitsService, instrumentService, value, minValue, maxValue, separator, value2, minValue2, maxValue2, separator2, value3, minValue3, maxValue3) { return; }
    }
}

/*
 * Configures a RepeatUntilSegment with fixed defaults and passes everything through to the base
 * class. The defaults are a first value of 1.0 within 1 to 99 and a second of 85.0 within 5 to 85,
 * joined by Resources.SeparatorUntil.
 */
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.MercuryCommonTestService.Model
{
    public class SARepeatUntilSegment : RepeatUntilSegment
    {
        #region Constructors
        /// <summary>
        /// Static defaults shared by all instances; the second default sits at its own upper limit
        /// of 85.
        /// </summary>
        private static double Default_Value1 = 1.0;
        private static double Lower_Limit1 = 1.0;
        private static double Upper_Limit1 = 99.0;
        private static double Default_Value2 = 85.0;
        private static double Lower_Limit2 = 5.0;
        private static double Upper_Limit2 = 85.0;
        #endregion

        public SARepeatUntilSegment(IUnitsService unitService, IMercuryInstrument instrumentService) :
            this(unitService, instrumentService, Default_Value1, Lower_Limit1, Upper_Limit1, Resources.SeparatorUntil, Default_Value2, Lower_Limit2, Upper_Limit2)
        {
        }

        /// <summary>
        /// Full form: callers set both values, their ranges and the separator text, all handed to
        /// RepeatUntilSegment as given.
        /// </summary>
        public SARepeatUntilSegment(IUnitsService unitsService, IMercuryInstrument instrumentService,
                                   double value, double minValue, double maxValue, string separator, double value2, double minValue2, double maxValue2) :
            base(unitsService, instrumentService, value, minValue, maxValue, separator, value2, minValue2, maxValue2)
        {
        }
    }
}

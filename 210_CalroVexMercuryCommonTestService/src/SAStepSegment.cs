/*
 * Configures a StepSegment with three defaulted values and two separator texts, adding no
 * behaviour of its own. The short constructor supplies 1.0 within 0.01 to 80, then
 * Resources.SeparatorFor, then 1.0 within 0.1 to 10000, then Resources.SeparatorTo, and last 80.0
 * within 5 to 85.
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
    public class SAStepSegment : StepSegment
    {
        #region Constructors
        /// <summary>
        /// Static and shared; every instance built with the short constructor reads the current
        /// values.
        /// </summary>
        private static double Default_Value1 = 1.0;
        private static double Lower_Limit1 = 0.01;
        private static double Upper_Limit1 = 80.0;
        private static double Default_Value2 = 1.0;
        private static double Lower_Limit2 = 0.1;
        private static double Upper_Limit2 = 10000.0;
        private static double Default_Value3 = 80.0;
        private static double Lower_Limit3 = 5.0;
        private static double Upper_Limit3 = 85.0;
        #endregion

        public SAStepSegment(IUnitsService unitService, IMercuryInstrument instrumentService) :
            this(unitService, instrumentService, Default_Value1, Lower_Limit1, Upper_Limit1, Resources.SeparatorFor, 
                Default_Value2, Lower_Limit2, Upper_Limit2, Resources.SeparatorTo, Default_Value3, Lower_Limit3, Upper_Limit3)
        {
        }

        /// <summary>
        /// Parameters run value, minimum, maximum for each of the three values, with a separator
        /// between consecutive triples, in the same order StepSegment receives them.
        /// </summary>
        public SAStepSegment(IUnitsService unitsService, IMercuryInstrument instrumentService,
                                   double value, double minValue, double maxValue, string separator, double value2, 
                                   double minValue2, double maxValue2, string separator2, double value3, double minValue3, double maxValue3) :

            base(unitsService, instrumentService, value, minValue, maxValue, separator, value2, minValue2, maxValue2, separator2, value3, minValue3, maxValue3)
        {
        }

    }
}

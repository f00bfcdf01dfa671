/*
 * Step segment that only supplies its own defaults and limits and passes them, with the
 * SeparatorFor and SeparatorTo resources, to StepSegment.
 */
namespace CalroVex.MercuryCommonTestService.Model
{       
    using CommonComponents.General;
    using CommonComponents.Variables;
    using MercuryCommonApplicationService;
    using MercuryCommonUnitsService;
    using System.ComponentModel.DataAnnotations;
    using Thermal.Mercury.InstrumentSupport;
    using Properties = ThermalResources.Properties;

    public class TmaRHStepSegment : StepSegment
    {
        #region constant data

        /// <summary>
        /// Static and not readonly, so every instance shares them. The first value is 1.0 within
        /// 0.01–50, the second 1.0 within 0.1–10000, and the third 100 within 5–120.
        /// </summary>
        private static double Default_Value1 = 1.0;

        private static double Lower_Limit1 = 0.01;

        private static double Upper_Limit1 = 50.0;

        private static double Default_Value2 = 1.0;

        private static double Lower_Limit2 = 0.1;

        private static double Upper_Limit2 = 10000.0;

        private static double Default_Value3 = 100.0;

        private static double Lower_Limit3 = 5.0;

        private static double Upper_Limit3 = 120.0;
        #endregion

        #region construction and initialization

        /// <summary>
        /// Default-built segment; SeparatorFor follows the first value and SeparatorTo follows the
        /// second.
        /// </summary>
        public TmaRHStepSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, Default_Value1, Lower_Limit1, Upper_Limit1, Properties.Resources.SeparatorFor, Default_Value2, Lower_Limit2, Upper_Limit2, Properties.Resources.SeparatorTo, Default_Value3, Lower_Limit3, Upper_Limit3)
        {
        }

        /// <summary>
        /// Forwards its arguments unchanged and adds no checks of its own, so a caller can give a
        /// single instance other limits.
        /// </summary>
        public TmaRHStepSegment(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue, string separator, double value2, double minValue2, double maxValue2, string separator2, double value3, double minValue3, double maxValue3)
            : base(unitsService, instrumentService, value, minValue, maxValue, separator, value2, minValue2, maxValue2, separator2, value3, minValue3, maxValue3)
        {
        }
        #endregion
    }
}

/*
 * Humidity ramp segment with its own defaults: a rate of 0.4 within 0.1–2.0 and an end value of 10
 * within 0–95. Apart from that, it overrides only the time estimate.
 */
namespace CalroVex.MercuryCommonTestService.Model
{
    using CommonComponents.General;
    using CommonComponents.Variables;
    using MercuryCommonApplicationService;
    using MercuryCommonUnitsService;
    using System;
    using System.ComponentModel.DataAnnotations;
    using Thermal.Mercury.InstrumentSupport;

    public class TmaRHRampHumiditySegment : MercuryRampHumiditySegment
    {     
        #region constant data

        private static double Default_Value1 = 0.4;

        private static double Lower_Limit1 = 0.1;

        private static double Upper_Limit1 = 2.0;

        private static double Default_Value2 = 10.0;

        private static double Lower_Limit2 = 0.0;

        private static double Upper_Limit2 = 95.0;
        #endregion

        #region constructors

        public TmaRHRampHumiditySegment(IUnitsService unitService, IMercuryInstrument instrumentService)
            : base(
            unitService, 
            instrumentService,
            Default_Value1, 
            Lower_Limit1, 
            Upper_Limit1,
            Default_Value2,
            Lower_Limit2,
            Upper_Limit2)
        {
        }
        #endregion

        #region Public Properties - overridden

        protected override TimeSpan EstimatedTime
        {
            get
            {
                // Minutes equal the distance from the previously set humidity to EndHumidity,
                // divided by _value, plus four. For example, going from 10 to 50 at 0.4 gives 40 /
                // 0.4 + 4 = 104 minutes.
                return TimeSpan.FromMinutes(Math.Abs(GetPreviousSetHumidity() - EndHumidity) / _value + 4);
            }
        }       
        #endregion
    }
}

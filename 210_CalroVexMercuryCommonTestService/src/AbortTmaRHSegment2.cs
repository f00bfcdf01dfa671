/*
 * Supplies another set of defaults and limits for an abort segment and leaves all behavior to
 * AbortTMASegment, passing its constructor arguments through unchanged.
 */
namespace CalroVex.MercuryCommonTestService.Model
{
    using System.ComponentModel.DataAnnotations;
    using CommonComponents.General;
    using CommonComponents.Variables;
    using MercuryCommonUnitsService;
    using MercuryDeviceSupport;
    using Thermal.Mercury.InstrumentMercuryTypes;
    using Thermal.Mercury.InstrumentSupport;
    using ThermalCommon;
    using MercuryCommonApplicationService;
    using VelroLio.SupportClasses.Validators;
    using Properties = ThermalResources.Properties;

    public class AbortTMARHSegment2 : AbortTMASegment
    {
        /// <summary>
        /// Defaults and limits are static and not readonly, so every instance shares them. The
        /// first value defaults to its own upper limit of 116, the second runs 0–1 from 0, and the
        /// third runs ±10000000000 from 1.
        /// </summary>
        private static double DefaultValue1 = 116;

        private static double DefaultValue2 = 0;

        private static double DefaultValue3 = 1;

        private static double MinValue1 = 0;

        private static double MinValue2 = 0;

        private static double MinValue3 = -10000000000;

        private static double MaxValue1 = 116;

        private static double MaxValue2 = 1;

        private static double MaxValue3 = 10000000000;

        /// <summary>
        /// Builds with every default, putting the String_if separator after the first value and
        /// String_is after the second.
        /// </summary>
        public AbortTMARHSegment2(IUnitsService unitService, IMercuryInstrument instrumentService, IApplicationService applicationService)
            : this(unitService, instrumentService, applicationService, DefaultValue1, MinValue1, MaxValue1, Properties.Resources.String_if, DefaultValue2, MinValue2, MaxValue2, Properties.Resources.String_is, DefaultValue3, MinValue3, MaxValue3)
        {
        }

        /// <summary>
        /// Adds nothing to its arguments; this overload lets a caller supply its own values and
        /// limits.
        /// </summary>
        public AbortTMARHSegment2(
                IUnitsService unitsService,
                IMercuryInstrument instrumentService,
                IApplicationService applicationService,
                double value,
                double minValue,
                double maxValue,
                string separator,
                double value2,
                double minValue2,
                double maxValue2,
                string separator2,
                double value3,
                double minValue3,
                double maxValue3)
            : base(
                  unitsService,
                  instrumentService, 
                  applicationService,  
                  value,
                  minValue,
                  maxValue,
                  separator,
                  value2,
                  minValue2,
                  maxValue2,
                  separator2,
                  value3,
                  minValue3,
                  maxValue3)
        {
        }
    }

}

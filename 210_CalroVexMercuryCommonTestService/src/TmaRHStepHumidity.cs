/*
 * Step-humidity segment that only supplies its own defaults and limits and forwards them, with the
 * For and to separators, to MercuryStepHumiditySegment.
 */
namespace CalroVex.MercuryCommonTestService.Model
{       
    using CommonComponents.General;
    using CommonComponents.Variables;
    using MercuryCommonUnitsService;
    using System.ComponentModel.DataAnnotations;
    using Thermal.Mercury.InstrumentSupport;
    using VelroLio.SupportClasses.Validators;
    using Properties = ThermalResources.Properties;

    public class TmaRHStepHumidity : MercuryStepHumiditySegment
    {
        #region constant data

        /// <summary>
        /// Static and not readonly, so all instances share them. The first value is 10 within
        /// 0.01–95, the second 60 within 0–100000, and the third 80 within 0–98.
        /// </summary>
        private static double _defaultValue1 = 10.0;

        private static double _minValue1 = 0.01;

        private static double _maxValue1 = 95.0;

        private static double _defaultValue2 = 60.0;

        private static double _minValue2 = 0;

        private static double _maxValue2 = 100000.0;

        private static double _defaultValue3 = 80.0;

        private static double _minValue3 = 0;

        private static double _maxValue3 = 98;

       
        #endregion

        #region construction and initialization

        /// <summary>
        /// Default-built segment; the For separator follows the first value and to follows the
        /// second, matching the order of the base arguments.
        /// </summary>
        public TmaRHStepHumidity(IUnitsService unitService, IMercuryInstrument instrumentService)
            : this(unitService, instrumentService, _defaultValue1, _minValue1, _maxValue1, Properties.Resources.For, _defaultValue2, _minValue2, _maxValue2, Properties.Resources.to, _defaultValue3, _minValue3, _maxValue3)
        {
        }

        /// <summary>
        /// Passes its arguments through unchanged and adds no checks of its own.
        /// </summary>
        public TmaRHStepHumidity(IUnitsService unitsService, IMercuryInstrument instrumentService, double value, double minValue, double maxValue, string separator, double value2, double minValue2, double maxValue2, string separator2, double value3, double minValue3, double maxValue3)
        : base(unitsService, instrumentService, value, minValue, maxValue, separator, value2, minValue2, maxValue2, separator2, value3, minValue3, maxValue3)
        {  
        }
        #endregion
    }
}

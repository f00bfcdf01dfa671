using System;
using System.Linq;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.CommonComponents.PyThunk.Instrument
{
    /// <summary>
    /// This part of ICalibrationProxy. It is not intended to call directly but in most cases
    /// can be called via ICalibrationProxy.
    /// </summary>
    public abstract class CalibrationBaseProxy: ICalibrationProxy
    {
        /// <summary>
        /// instrument object
        /// </summary>
        protected IInstrument _iinstrument;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="iinstrument">any instrument supported by the calibration system</param>
        public CalibrationBaseProxy(IInstrument iinstrument)
        {
            _iinstrument = iinstrument;
        }

        /// <summary>
        /// get the right calibration HW for the object iinstrument.
        /// </summary>
        /// <param name="iinstrument">instrument object</param>
        /// <returns></returns>
        /// not intended to call from python, Intended to be called from other CLR
        internal static ICalibrationProxy GetCalibrationProxy(IInstrument iinstrument)
        {
            // Only the instrument type decides the proxy; no other property of the instrument is
            // read here, so a null instrument throws before the switch.
            InstrumentType instrumentType = iinstrument.InstrumentType;

            switch (instrumentType)
            {
                // These models are listed explicitly yet end in the same exception as the default,
                // so adding support for one means moving its case into the returning group.
                case InstrumentType.Mercury_Thermal_Gravimetric_Analyzer:
                case InstrumentType.Mercury_Thermal_Gravimetric_Analyzer_IR:
                case InstrumentType.Mercury_Thermal_DSC_R50:
                case InstrumentType.Mercury_Thermal_DSC_R90:
                case InstrumentType.Mercury_Thermal_DSC_ATS:
                case InstrumentType.Mercury_Thermal_Isothermal_Gravimetric_Analyzer:
                case InstrumentType.Mercury_Thermal_DSC_ATS_Carousel:
                case InstrumentType.Mercury_Thermal_DSC_281_250C:
                case InstrumentType.Mercury_Thermal_DSC_281_600C:
                    throw new NotImplementedException("CalibrationBaseProxy: unsupported instrument type");

                // Every supported model shares one handler, which receives the same instrument
                // object passed in here.
                case InstrumentType.Mercury_Thermal_DynamicMechanicalAnalyzer:
                case InstrumentType.Mercury_Thermal_RheometerService:
                case InstrumentType.Mercury_Thermal_Thermomechanical_Analyzer:
                case InstrumentType.Mercury_Thermal_Dilatometer:
                    return new CalibrationMercuryThermalProxy(iinstrument);     

                // Any type not named above, including ones added to the enum later, is rejected
                // with the same message as the listed unsupported models.
                default:
                    throw new NotImplementedException("CalibrationBaseProxy: unsupported instrument type");
            }
        }
    }
}

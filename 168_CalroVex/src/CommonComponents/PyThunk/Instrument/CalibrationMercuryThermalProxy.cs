/*
 * Adapts the thermal calibration interface to a calibration service and a Mercury instrument, both
 * resolved from the Unity container that the service locator supplies when the proxy is built.
 * Calls that arrive as untyped object arrays are converted here: integers become CalibrationTypes
 * values before selection, and items become ITest entries before queuing. The last-applied time is
 * read from the instrument's Cortex calibration rather than from the service.
 */
using System;
using System.Collections.Generic;
using Unity.Resolution;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonTestService;
using CommonServiceLocator;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using Unity;

namespace CalroVex.CommonComponents.PyThunk.Instrument
{
    class CalibrationMercuryThermalProxy : IThermalCalibrationProxy
    {
        private ICalibrationService _calibrationService;
        private IMercuryInstrument _mercuryInstrument;
        public CalibrationMercuryThermalProxy(IInstrument iinstrument)
        {
            // The container comes from the global service locator, so ServiceLocator.Current must
            // already be set up before any proxy is constructed.
            var unityContainer = ServiceLocator.Current.GetInstance<IUnityContainer>();
            _calibrationService = unityContainer.Resolve<ICalibrationService>();
            _mercuryInstrument = unityContainer.Resolve<IMercuryInstrument>();
        }

        public void doit()
        {
            _calibrationService.QueueAll.Execute(new object());
        }

        public DateTime GetCalibrationLastApplied(CalibrationTypes calibrationType)
        {
            // If the calibration lookup throws, or the calibration is not ISupportTimeApplied, the
            // exception is passed on to the caller.
            try
            {
                return ((ISupportTimeApplied)_mercuryInstrument.Cortex.GetCalibration(calibrationType)).TimeApplied;
            }
            catch(Exception)
            {
                throw;
            }
        }

        public List<ITest> SelectCalibrationTypes(object o)
        {
            // o must be an object array; any other value makes items null and the foreach below
            // throws NullReferenceException.
            var items = o as object[];
            var selectedCals = new List<CalibrationTypes>();
            foreach(var item in items)
            {
                // Each element must be a boxed int, which is then cast to the enum; an element of
                // another type, such as a boxed long, throws InvalidCastException.
                selectedCals.Add((CalibrationTypes)(int)item);
            }
            return _calibrationService.SelectCalibrationTypes(selectedCals.ToArray());
        }

        public void QueueCalibrations(object o)
        {
            List<ITest> Tests = new List<ITest>();
            foreach (var item in (o as object[]))
            {
                // Elements that are not ITest are added as null entries rather than rejected.
                Tests.Add(item as ITest);
            }
            _calibrationService.QueueCalibrations(Tests);
        }
    }

}

/*
 * Calibration selection view model that resolves the application and instrument services, then
 * picks the setup heading text from the instrument type at construction. CalSetupText has a
 * private setter, so it stays fixed after the constructor, and every property setter raises a
 * change notification.
 */
using CalroVex.MercuryCommonTestService;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.MercuryCommonContainer;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonApplicationService;

namespace CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels
{
    internal class CalibrationTabSelectionViewModel : ViewModel<ICalibrationService>, ICalibrationTabSelectionViewModel
    {
        public CalibrationTabSelectionViewModel()
        {
            ApplicationService = Resolve<IApplicationService>();
            // InstrumentService must be resolved before the switch reads its instrument type.
            InstrumentService = Resolve<IMercuryInstrument>();
            // HeatFlux, Nexus and HumidInstrument each map to their own resource string; any other
            // type falls back to CalibrationSetup.
            switch (InstrumentService.GetInstrumentType)
            {
                case MercuryInstrumentTypes.HeatFlux:
                    CalSetupText = Resources.TempCalibration;
                    break;
                case MercuryInstrumentTypes.Nexus:
                    CalSetupText = Resources.Temperature;
                    break;
                case MercuryInstrumentTypes.HumidInstrument:
                    CalSetupText = Resources.HumidityVerification;
                    break;
                default:
                    CalSetupText = Resources.CalibrationSetup;
                    break;
            }
        }

        private IApplicationService _applicationService;

        public IApplicationService ApplicationService
        {
            get => _applicationService;
            set { _applicationService = value; RaisePropertyChanged(nameof(ApplicationService)); }
        }

        private IMercuryInstrument _instrumentService;

        public IMercuryInstrument InstrumentService
        {
            get => _instrumentService;
            set { _instrumentService = value; RaisePropertyChanged(nameof(InstrumentService)); }
        }

        private string _calSetupText;

        public string CalSetupText
        {
            get => _calSetupText;
            private set { _calSetupText = value; RaisePropertyChanged(nameof(CalSetupText)); }
        }
    }
}

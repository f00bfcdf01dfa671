#if (TEST)
#define USE_TEST_PROVIDER
#endif

using System.Windows.Forms;
using System.Windows.Input;
using Prism.Regions;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.UIComponents;


namespace CalroVex.TmaViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public class TmaAutoCalibrationTabViewModel : ViewModel<ICalibrationService>, ITmaAutoCalibrationTabViewModel
    {
        #region private vars
        private readonly IRegionManager regionManager;
        private readonly IMercuryInstrument _instrument;
        private IMercuryInstrument _instrumentService;
        private IApplicationService _appService;

        //allows for getting the cal view region only when needed since it will be clean after view close
        private bool _userViewed;
        #endregion

        public TmaAutoCalibrationTabViewModel()
        {
            TestService = Resolve<ITestService>();
            _instrument = Resolve<IMercuryInstrument>();
            regionManager = Resolve<IRegionManager>();
            NotificationService = Resolve<INotificationService>();
            AppService = Resolve<IApplicationService>();
            InstrumentService = Resolve<IMercuryInstrument>();


            DefaultCommand = new StrongDelegateCommand<object>(OnDefaultCommand);
            SelectFilePath = new StrongDelegateCommand<object>(OnSelectFilePathCommand);
            ViewLoaded = new StrongDelegateCommand<object>(OnViewLoaded);
        }

        #region Properties

        public MercuryInstrumentTypes InstrumentType => _instrument.GetInstrumentType;

        public ICommand DefaultCommand { get; private set; }
        public ICommand SelectFilePath { get; private set; }
        public ICommand ViewLoaded { get; protected set; }

        public IMercuryInstrument InstrumentService
        {
            get { return _instrumentService; }
            set
            {
                _instrumentService = value;
                RaisePropertyChanged("InstrumentService");
            }
        }
        public INotificationService NotificationService { get; protected set; }

        public ITestService TestService { get; protected set; }

        /// <summary>
        /// This is used to communicate with methods in App, needed for created all calibration data results.
        /// </summary>
        public IApplicationService AppService
        {
            get { return _appService; }
            protected set
            {
                _appService = value;
                RaisePropertyChanged("AppService");
            }
        }

        #endregion

        #region private methods

        private void OnDefaultCommand(object arg)
        {      
            Model.FileDirectory = AppService.DefaultSavePath;
        }
        private void OnSelectFilePathCommand(object arg)
        {
            var folderBrowserDialog = new TAFolderBrowser();

            if (folderBrowserDialog.ShowDialogTAFolderBrowser(() =>
                ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Tma_TmaViewModels_ModalDialogDefaultResultProvider>().TmaViewModels_ViewModels_Calibrations_AutoCalibrations_TmaAutoCalibrationTabViewModel_GetDefaultDirectory(folderBrowserDialog.InitialDirectory)) == DialogResult.OK)
            {
                Model.FileDirectory = folderBrowserDialog.SelectedDirectory;
            }
        }

        private void OnViewLoaded(object arg)
        {
            if (_userViewed)
                return;

            _userViewed = true;
            if (!_instrument.IsConnected) return;

            // Ask Region Manager to do the navigation by passing region name and view key
            regionManager.RequestNavigate("TemperatureRegion", "TempAutoCalView");
            regionManager.RequestNavigate("ForceCalTabRegion", "ForceCalView");
            regionManager.RequestNavigate("ProbeCalTabRegion", "ProbeCalView");
            regionManager.RequestNavigate("CTECalTabRegion", "CTEAutoCalView");
            regionManager.RequestNavigate("MTMACTECalTabRegion", "MTMACTEAutoCalView");
        }

        #endregion
    }
}

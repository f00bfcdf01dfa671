/*
 * Hosts the SDT auto-calibration tab and resolves all its services from the container in the
 * constructor. Two commands set the calibration model's FileDirectory, either to the application's
 * default save path or to a folder picked in a browser dialog, so the later command wins. When the
 * view loads while the instrument is connected, it navigates five regions to the baseline, cell
 * constant, temperature, heat flow and weight auto-calibration views.
 */
using System.Windows.Input;
using CalroVex.Common.General.ModalDialogSentinel;
using Prism.Regions;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.UIComponents;

namespace CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public class SdtAutoCalibrationTabViewModel : ViewModel<ICalibrationService>, ISdtAutoCalibrationTabViewModel
    {
        /// <summary>
        /// Used only for the connection check in OnViewLoaded; InstrumentService is resolved by a
        /// separate call and exposed with change notification.
        /// </summary>
        private readonly IMercuryInstrument _instrument;
        private readonly IRegionManager _regionManager;
        private IMercuryInstrument _instrumentService;
        private IApplicationService _appService;
        /// <summary>
        /// Set on the first load while connected so panels are requested at most once per instance.
        /// </summary>
        bool _userViewed = false;

        public SdtAutoCalibrationTabViewModel()
        {
            TestService = Resolve<ITestService>();
            _instrument = Resolve<IMercuryInstrument>();
            _regionManager = Resolve<IRegionManager>();
            NotificationService = Resolve<INotificationService>();
            AppService = Resolve<IApplicationService>();
            InstrumentService = Resolve<IMercuryInstrument>();

            DefaultCommand = new StrongDelegateCommand<object>(OnDefaultCommand);
            SelectFilePath = new StrongDelegateCommand<object>(OnSelectFilePathCommand);
            ViewLoaded = new StrongDelegateCommand<object>(OnViewLoaded);
        }
        public ICommand DefaultCommand { get; private set; }
        public ICommand SelectFilePath { get; private set; }
        public ICommand ViewLoaded { get; protected set; }
        public IMercuryInstrument InstrumentService
        {
            get => _instrumentService;
            set
            {
                _instrumentService = value;
                RaisePropertyChanged(nameof(InstrumentService));
            }
        }

        public INotificationService NotificationService { get; protected set; }
         
        public ITestService TestService { get; protected set; }

        public IApplicationService AppService
        {
            get => _appService;
            protected set
            {
                _appService = value;
                RaisePropertyChanged(nameof(AppService));
            }
        }

        private void OnDefaultCommand(object arg)
        {
            // Overwrites any folder chosen earlier through OnSelectFilePathCommand with the
            // application's default save path.
            Model.FileDirectory = AppService.DefaultSavePath;
        }

        private void OnSelectFilePathCommand(object obj)
        {
            var folderBrowserDialog = new TAFolderBrowser();

            // The lambda passed to ShowDialogTAFolderBrowser queries the registered modal-dialog
            // default result provider with the browser's initial directory. Only an OK result
            // updates Model.FileDirectory; any other result leaves the previous directory in
            // place.
            if (folderBrowserDialog.ShowDialogTAFolderBrowser(() => ModalDialogDefaultResultProviderLocatorSingleton.Instance
            .Get().Get<IThermal_Mercury_Sdt_MercurySdtViewModels_ModalDialogDefaultResultProvider>().MercurySdtViewModels_ViewModels_Calibrations_AutoCalibrations_AutoCalibrationTabViewModel_GetDefaultDirectory(folderBrowserDialog.InitialDirectory)
            ) == System.Windows.Forms.DialogResult.OK)
            {
                Model.FileDirectory = folderBrowserDialog.SelectedDirectory;
            }
        }
        private void OnViewLoaded(object arg)
        {
            if (_userViewed) { return; }
            // Marked viewed after the connection check, so a load while disconnected leaves a
            // later load, once connected, to fill the regions.
            if (!_instrument.IsConnected) { return; }
            // Set before the navigation requests, so the flag is already true when the regions are
            // asked to navigate.
            _userViewed = true;
            // register view with region
            _regionManager.RequestNavigate("BaselineRegion", "BaselineAutoCalView");
            // Region and view names are plain strings that Prism matches at navigation time, so a
            // rename on either side must be mirrored in these calls.
            _regionManager.RequestNavigate("CellConstantRegion", "CellConstantAutoCalView");
            _regionManager.RequestNavigate("TemperatureRegion", "TempAutoCalView");
            _regionManager.RequestNavigate("HeatFlowRegion", "HeatFlowAutoCalView");
            _regionManager.RequestNavigate("WeightCalRegion", "WeightAutoCalView");
        }
    }
}

/*
 * View model for the automatic calibration tab. It resolves the test, instrument, region,
 * notification and application services in its constructor and exposes three commands for the
 * view. Two of the commands write Model.FileDirectory, taking it either from the application's
 * default save path or from a folder picked in a browser dialog. The view-loaded command navigates
 * "CurieRegion" to "RuboCurieAutoCalView" once per instance, and only while the instrument is
 * connected. Because every command reads services set in the constructor, none of them can run
 * before construction finishes.
 */
namespace CalroVex.GarvaRel.ViewModels.Calibrations.AutoCalibrations
{
    using System.Windows.Input;
    using Common.PublicInterfaces.MercuryCommonNotificationService;
    using Common.PrismUtility;
    using MercuryCommonApplicationService;
    using MercuryCommonCalibrationService;
    using MercuryCommonTestService;
    using Prism.Regions;
    using Thermal.Mercury.InstrumentSupport;
    using UIComponents;

    /// <summary>
    /// RuboAutoCalibrationTabViewModel
    /// </summary>
    public class RuboAutoCalibrationTabViewModel : ViewModel<ICalibrationService>,
        IRuboAutoCalibrationTabViewModel
    {
        #region member variables
        private readonly IRegionManager regionManager;
        
        private IMercuryInstrument _instrumentService;
        private IApplicationService _appService;
        /// <summary>
        /// Read-only instrument used by InstrumentType and OnViewLoaded; replacing
        /// InstrumentService through its public setter does not change this field.
        /// </summary>
        private readonly IMercuryInstrument _instrument;
        /// <summary>
        /// Set once navigation has been requested and never cleared, so later loads of the same
        /// instance do nothing.
        /// </summary>
        private bool _userViewed;

        #endregion


        #region constructor

        /// <summary>
        /// RuboAutoCalibrationTabViewModel
        /// </summary>
        public RuboAutoCalibrationTabViewModel()
        {
            TestService = Resolve<ITestService>();
            _instrument = Resolve<IMercuryInstrument>();
            regionManager = Resolve<IRegionManager>();
            NotificationService = Resolve<INotificationService>();
            AppService = Resolve<IApplicationService>();

            // Resolved by a second call rather than copied from _instrument, so InstrumentService
            // is what the view sees and can be swapped independently.
            InstrumentService = Resolve<IMercuryInstrument>();

            // The view has to invoke ViewLoaded when it loads, or the Curie auto-calibration view
            // is never navigated into its region.
            DefaultCommand = new StrongDelegateCommand<object>(OnDefaultCommand);
            SelectFilePath = new StrongDelegateCommand<object>(OnSelectFilePathCommand);
            ViewLoaded = new StrongDelegateCommand<object>(OnViewLoaded);
        }

        #endregion

        #region properties
        public MercuryInstrumentTypes InstrumentType
        {
            // Read through _instrument on every access and not cached, so it tracks the
            // instrument's current reported type.
            get { return _instrument.GetInstrumentType; }
        }

        public ICommand DefaultCommand { get; private set; }

        public ICommand SelectFilePath { get; private set; }

        public ICommand ViewLoaded { get; protected set; }
        #region InstrumentService
        /// <summary>
        /// InstrumentService
        /// </summary>
        public IMercuryInstrument InstrumentService
        {
            get
            {
                return _instrumentService;
            }
            set
            {
                _instrumentService = value;
                RaisePropertyChanged("InstrumentService");
            }
        }
        #endregion

        public INotificationService NotificationService { get; protected set; }

        public ITestService TestService { get; protected set; }

        #region AppService

        /// <summary>
        /// AppService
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
        #endregion

        #region methods

        private void OnDefaultCommand(object arg)
        {
            // Overwrites any folder picked earlier with the application's default save path.
            Model.FileDirectory = AppService.DefaultSavePath;
        }

        private void OnSelectFilePathCommand(object arg)
        {
            TAFolderBrowser folderBrowserDialog = new TAFolderBrowser();

            // The dialog gets a callback that asks a located provider for a default directory from
            // its InitialDirectory; on any result other than OK, Model.FileDirectory is left
            // unchanged.
            if (folderBrowserDialog.ShowDialogTAFolderBrowser(() => Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_RuboTga_GarvaRel_ModalDialogDefaultResultProvider>().GarvaRel_ViewModels_Calibrations_AutoCalibrations_RuboAutoCalibrationTabViewModel_GetDefaultDirectory(folderBrowserDialog.InitialDirectory)) == System.Windows.Forms.DialogResult.OK)
            {
                Model.FileDirectory = folderBrowserDialog.SelectedDirectory;
            }
        }

        /// <summary>
        /// Runs once per instance; the flag is set after the connection check, so a view first
        /// loaded while disconnected navigates on a later load once connected.
        /// </summary>
        private void OnViewLoaded(object arg)
        {
            if (_userViewed)
            {
                return;
            }
            if (!_instrument.IsConnected)
            {
                return;
            }
            _userViewed = true;

            // we have to do this here since this doesn't get set until the view is loaded
            regionManager.RequestNavigate("CurieRegion", "RuboCurieAutoCalView");
        }

        #endregion
    }
}

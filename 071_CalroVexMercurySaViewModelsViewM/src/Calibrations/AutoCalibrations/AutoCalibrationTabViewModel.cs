using Prism.Regions;
using System.Windows.Forms;
using System.Windows.Input;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.UIComponents;

namespace CalroVex.MercurySaViewModels.ViewModels.Calibrations.AutoCalibrations
{

    /// <summary>
    /// ViewModel for the automatic calibration tab
    /// </summary>
    public class AutoCalibrationTabViewModel : ViewModel<ICalibrationService>, IAutoCalibrationTabViewModel
    {

        #region Private Variables

        /// <summary>
        /// The instrument is resolved twice into separate fields; connection checks and the
        /// instrument type use _instrument, while InstrumentService is what the UI binds to.
        /// </summary>
        private IMercuryInstrument _instrumentService;
        private IApplicationService _appService;
        private readonly IRegionManager regionManager;
        private readonly IMercuryInstrument _instrument;

        /// <summary>
        /// Set on the first load while connected so the navigation below runs at most once for
        /// this view model's lifetime.
        /// </summary>
        private bool _userViewed;
        #endregion
        #region Constructor

        /// <summary>
        /// Constructor.Uses IRegionManager to request the view to navigate to the child view
        /// </summary>
        public AutoCalibrationTabViewModel()
        {
            TestService = Resolve<ITestService>();
            _instrument = Resolve<IMercuryInstrument>();
            regionManager = Resolve<IRegionManager>();
            NotificationService = Resolve<INotificationService>();
            AppService = Resolve<IApplicationService>();

            // Initialize the commands objects that are exposed through the UI definition
            InstrumentService = Resolve<IMercuryInstrument>();
            DefaultCommand = new StrongDelegateCommand<object>(OnDefaultCommand);
            SelectFilePath = new StrongDelegateCommand<object>(OnSelectFilePathCommand);
            ViewLoaded = new StrongDelegateCommand<object>(OnViewLoaded);
            
        }

        #endregion

        #region Properties

        /// <summary>
        /// InstrumentType
        /// </summary>
        public MercuryInstrumentTypes InstrumentType => _instrument.GetInstrumentType;

        /// <inheritdoc />
        public ICommand DefaultCommand { get; private set; }

        /// <inheritdoc />
        public ICommand SelectFilePath { get; private set; }

        /// <inheritdoc />
        public ICommand ViewLoaded { get; protected set; }


        ///<inheritdoc />
        public IMercuryInstrument InstrumentService
        {
            get => _instrumentService;
            set
            {
                _instrumentService = value;
                RaisePropertyChanged(nameof(InstrumentService));
            }
        }

        /// <inheritdoc />
        public INotificationService NotificationService { get; protected set; }

       /// <inheritdoc />
        public ITestService TestService { get; protected set; }

        ///<inheritdoc />
        public IApplicationService AppService
        {
            get => _appService;
            protected set
            {
                _appService= value;
                RaisePropertyChanged(nameof(AppService));
            }

        }
       
        #endregion

        #region Command Handlers

        /// <summary>
        /// command to restore the data directory to default
        /// </summary>
        /// <param name="arg"></param>
        private void OnDefaultCommand(object arg)
        {
            // Restores the save folder to the application default, replacing any user choice.
            Model.FileDirectory = AppService.DefaultSavePath;
        }
        /// <summary>
        /// Handles the SelectedPath  Click event Setup tab
        /// </summary>
        /// <param name="arg"></param>
        private void OnSelectFilePathCommand(object arg)
        {
            var folderBrowserDialog = new TAFolderBrowser();

            #region Resolve The default result

            // Supplies a preset result for the folder dialog, taken from the registered
            // default-result provider, with the dialog's initial directory passed in.
            var resolveValueForGetDefaultDirectory = new System.Func<System.ValueTuple<DialogResult,string>>(() =>
            {
                return ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                 .Get<IThermal_Mercury_SA_MercurySaViewModels_ModalDialogDefaultResultProvider>()
                .MercurySaViewModels_ViewModels_Calibrations_AutoCalibrations_AutoCalibrationTabViewModel_GetDefaultDirectory(folderBrowserDialog.InitialDirectory);
            });


            #endregion


            // Any result other than OK, such as cancel, leaves the current folder unchanged.
            if (folderBrowserDialog.ShowDialogTAFolderBrowser(resolveValueForGetDefaultDirectory) == DialogResult.OK)
            {
                // set the directory to the folder the user selected
                Model.FileDirectory = folderBrowserDialog.SelectedDirectory;
            }
        }

        /// <summary>
        /// Load the view when auto tab view is loaded
        /// </summary>
        /// <param name="arg"></param>
        private void OnViewLoaded(object arg)
        {
            // Later loads, such as returning to the tab, do nothing.
            if (_userViewed)
                return;

            // The flag is set after the connection check, so a load while disconnected leaves
            // navigation to a later load once connected.
            if (!_instrument.IsConnected)
                return;

            _userViewed = true;
            // The child view is placed in the named region; the region and view names must match
            // those registered elsewhere.
            regionManager.RequestNavigate("HumidityRegion", "HumidityAutoCalView");
        }

        #endregion
    }



}

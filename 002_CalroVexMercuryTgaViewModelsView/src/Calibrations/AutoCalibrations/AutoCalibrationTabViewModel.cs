/*
 * Provides the automatic-calibration tab's commands: a default command copies the application's
 * default save path into Model.FileDirectory, and a folder browser lets the user pick a different
 * one. The view's loaded command navigates "CurieRegion" to "CurieAutoCalView" once, but only when
 * the instrument reports it is connected. All services come from Resolve in the constructor. The
 * model holding FileDirectory comes from the ViewModel<ICalibrationService> base.
 */
using System;
using System.Windows.Forms;
using System.Windows.Input;
using Prism.Regions;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.UIComponents;

namespace CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public class AutoCalibrationTabViewModel : ViewModel<ICalibrationService>, IAutoCalibrationTabViewModel
    {
        private readonly IRegionManager regionManager;
        private readonly IMercuryInstrument _instrument;

        #region Constructors

        /// <summary>
        /// _instrument and InstrumentService are resolved separately from the same interface.
        /// _instrument drives the type and connection checks, and InstrumentService is the bindable
        /// property that raises change notification.
        /// </summary>
        public AutoCalibrationTabViewModel() : base()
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

        #endregion

        #region Properties
        /// <summary>
        /// Read through _instrument on every get, with no change notification, so bindings see the
        /// type only when they re-read it.
        /// </summary>
        public MercuryInstrumentTypes InstrumentType => _instrument.GetInstrumentType;
        public ICommand DefaultCommand { get; private set; }

        public ICommand SelectFilePath { get; private set; }

        public ICommand ViewLoaded { get; protected set; }

        private IMercuryInstrument _instrumentService;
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

        private IApplicationService _appService;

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

        #region Methods

        private void OnDefaultCommand(object arg)
        {
            // The argument is ignored, and the default path replaces whatever folder was chosen
            // before.
            Model.FileDirectory = AppService.DefaultSavePath;
        }

        private void OnSelectFilePathCommand(object arg)
        {
            TAFolderBrowser folderBrowserDialog = new TAFolderBrowser();
            // The lambda is handed to the dialog call rather than run here, and it reads
            // InitialDirectory only when invoked.
            Func<(DialogResult, string)> defaultResultProvider = () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                .Get<IThermal_Mercury_Tga_MercuryTgaViewModels_ModalDialogDefaultResultProvider>()
                .MercuryTgaViewModels_ViewModels_Calibrations_AutoCalibrations_AutoCalibrationTabViewModel_GetDefaultDirectory(folderBrowserDialog.InitialDirectory);
            // Only an OK result writes the selection, so a cancelled dialog keeps the previous
            // Model.FileDirectory.
            if (folderBrowserDialog.ShowDialogTAFolderBrowser(defaultResultProvider) == DialogResult.OK)
            {
                Model.FileDirectory = folderBrowserDialog.SelectedDirectory;
            }
        }

        #endregion

        #region Bindings

        /// <summary>
        /// The Loaded event can fire again when the tab is reselected, so navigation is attempted
        /// only on the first load while connected.
        /// </summary>
        private bool _userViewed = false;
        private void OnViewLoaded(object arg) 
        { 
            if (_userViewed)
            { 
                return; 
            }

            // The flag is set after the connection check, so an instrument that connects later
            // triggers navigation on a later load.
            if (!_instrument.IsConnected)
            { 
                return;
            }
            _userViewed = true;           
            regionManager.RequestNavigate("CurieRegion", "CurieAutoCalView"); 
        }

        #endregion
    }
}

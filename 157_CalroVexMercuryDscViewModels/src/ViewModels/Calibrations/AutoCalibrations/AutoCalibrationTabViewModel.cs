/*
 * Backs the auto-calibration tab. The constructor resolves its services, builds the
 * default-folder, folder-picker and view-loaded commands, and subscribes to property changes on
 * both the instrument's cortex and the calibration model. The first load while connected fills
 * every Prism region of the tab with its sub-view. After that, a heat-flow-type change on the
 * cortex recomputes the service's InT4PMode flag, swaps the view in TZeroRegion between the T1 and
 * Tzero variants, clears the check flags that do not apply to the new mode and refreshes
 * TzeroLabel. A "LastUsedLoaded" change on the model clears the same inapplicable flags.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.PrismUtility;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDSCCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using Prism.Regions;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.UIComponents;

namespace CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public class AutoCalibrationTabViewModel : ViewModel<ICalibrationService>, IAutoCalibrationTabViewModel
    {
        /// <summary>
        /// Resolved through the same call as InstrumentService; this field is the one used for
        /// connection checks, the heat-flow-type query and the multi-sample check on load.
        /// </summary>
        private readonly IMercuryInstrument _instrument;
        private readonly IRegionManager _regionManager;
        private readonly IDscCalibrationService _dscCalibrationService;
        private IMercuryInstrument _instrumentService;
        private IApplicationService _appService;
        /// <summary>
        /// Set once the regions have been filled and never cleared here, so OnViewLoaded does its
        /// navigation at most once per instance.
        /// </summary>
        private bool _userViewed;
        public ICommand DefaultCommand { get; private set; }
        public ICommand SelectFilePath { get; private set; }
        public ICommand ViewLoaded { get; protected set; }
        /// <summary>
        /// There are three outcomes. T1 heat flow with a coin cell gives Baseline, T1 without a
        /// coin cell gives T1Baseline, and any other heat-flow type gives Tzero. The cast throws
        /// InvalidCastException if the instrument is not a DSCInstrument.
        /// </summary>
        public string TzeroLabel
        {
            get
            {
                if (((DSCInstrument)InstrumentService).DscCortex.HeatFlowType == MercuryHeatFlowType.T1HeatFlowType)
                {
                    return _dscCalibrationService.IsCoinCell ? CalroVex.ThermalResources.Properties.Resources.Baseline : CalroVex.ThermalResources.Properties.Resources.T1Baseline;
                }
                else
                {
                    return CalroVex.ThermalResources.Properties.Resources.Tzero;
                }
            }
        }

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

        public AutoCalibrationTabViewModel()
        {
            TestService = Resolve<ITestService>();
            _instrument = Resolve<IMercuryInstrument>();
            _regionManager = Resolve<IRegionManager>();
            NotificationService = Resolve<INotificationService>();
            AppService = Resolve<IApplicationService>();
            InstrumentService = Resolve<IMercuryInstrument>();

            _dscCalibrationService = Model as IDscCalibrationService;
            DefaultCommand = new StrongDelegateCommand<object>(OnDefaultCommand);
            SelectFilePath = new StrongDelegateCommand<object>(OnSelectFilePathCommand);
            ViewLoaded = new StrongDelegateCommand<object>(OnViewLoaded);
            ((INotifyPropertyChanged)InstrumentService.Cortex).PropertyChanged += InstrumentServiceOnPropertyChanged;

            // The query is sent without being awaited, so the next line still reads the heat-flow
            // type the cortex holds now; if the reply changes it and the cortex raises
            // PropertyChanged, the cortex handler recomputes InT4PMode.
            if (_instrument.IsConnected)
            {
                _instrument.SendCommandAsync(new DSCCmdGetHeatFlowTypeCommand());
            }
            // InT4PMode is true when the heat-flow type's numeric enum value is 3 or greater; the
            // cortex handler repeats the same rule.
            _dscCalibrationService.InT4PMode = (int)((DSCInstrument)_instrument).DscCortex.HeatFlowType >= 3;
            
            ((INotifyPropertyChanged)Model).PropertyChanged += ModelOnPropertyChanged;
        }

        /// <summary>
        /// On "LastUsedLoaded", clears the flags that don't belong to the current heat-flow type:
        /// under T1 it clears TzeroChecked, RevCpChecked and DirectCpChecked, and otherwise
        /// T1Checked. Each flag is written only when it is true, so a flag that is already false is
        /// left untouched.
        /// </summary>
        private void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "LastUsedLoaded")
            {
                if (((DSCInstrument)_instrumentService).DscCortex.HeatFlowType == MercuryHeatFlowType.T1HeatFlowType)
                {
                    if (_dscCalibrationService.TzeroChecked)
                        _dscCalibrationService.TzeroChecked = false;
                    if (_dscCalibrationService.RevCpChecked)
                        _dscCalibrationService.RevCpChecked = false;
                    if (_dscCalibrationService.DirectCpChecked)
                        _dscCalibrationService.DirectCpChecked = false;
                }
                else
                {
                    if (_dscCalibrationService.T1Checked)
                        _dscCalibrationService.T1Checked = false;
                }
            }
        }

        /// <summary>
        /// Resets the output folder to the application's default save path.
        /// </summary>
        private void OnDefaultCommand(object arg)
        {
            Model.FileDirectory = AppService.DefaultSavePath;
        }
        private void OnSelectFilePathCommand(object arg)
        {
            // The lambda passed to the dialog looks up a default-result provider through the modal
            // dialog sentinel, giving it the dialog's initial directory. Any result other than OK
            // leaves FileDirectory unchanged.
            var folderBrowserDialog = new TAFolderBrowser();
            if (folderBrowserDialog.ShowDialogTAFolderBrowser(() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Dsc_MercuryDscViewModels_ModalDialogDefaultResultProvider>()
                .MercuryDscViewModels_ViewModels_Calibrations_AutoCalibrations_AutoCalibrationTabViewModel_GetDefaultDirectory(folderBrowserDialog.InitialDirectory))
                != DialogResult.OK)
                return;

            Model.FileDirectory = folderBrowserDialog.SelectedDirectory;
        }

        /// <summary>
        /// A change to the cortex Model only refreshes TzeroLabel, while a HeatFlowType change runs
        /// the mode switch below. Any other property name is ignored.
        /// </summary>
        private void InstrumentServiceOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == nameof(IMercuryCortex.Model))
            {
                RaisePropertyChanged(nameof(TzeroLabel));
            }
            else if (propertyChangedEventArgs.PropertyName == nameof(IMercurySupportsHeatFlowType.HeatFlowType))
            {
                // If the instrument is not an IDSCInstrument, the handler stops before touching
                // InT4PMode, the region or the label.
                if (!(InstrumentService is IDSCInstrument dscInstrument))
                {
                    return;
                }
                _dscCalibrationService.InT4PMode = (int)((DSCInstrument)_instrument).DscCortex.HeatFlowType >= 3;

                if (dscInstrument.DscCortex.HeatFlowType == MercuryHeatFlowType.T1HeatFlowType)
                {
                    // Navigation is queued with BeginInvoke rather than run inline, and the flag
                    // clearing below does not wait for it. Each time, TZeroRegion is navigated to
                    // EmptyView before the target view.
                    Dispatcher.BeginInvoke(new MethodInvoker(() =>
                    {
                        _regionManager.RequestNavigate("TZeroRegion", "EmptyView");
                        _regionManager.RequestNavigate("TZeroRegion", "T1AutoCalView");
                    }));
                    _dscCalibrationService.DirectCpChecked = false;
                    _dscCalibrationService.RevCpChecked = false;
                    _dscCalibrationService.TzeroChecked = false;
                }
                else
                {
                    Dispatcher.BeginInvoke(new MethodInvoker(() =>
                    {
                        _regionManager.RequestNavigate("TZeroRegion", "EmptyView");

                        // Only the non-T1 branch checks for multi-sample: a multi-sample
                        // instrument gets MultiTzeroAutoCalView here, and a single-sample one gets
                        // TzeroAutoCalView.
                        if (((DSCInstrument)dscInstrument).IsMultiSample)
                            _regionManager.RequestNavigate("TZeroRegion", "MultiTzeroAutoCalView");
                        else
                            _regionManager.RequestNavigate("TZeroRegion", "TzeroAutoCalView");
                    }));
                    _dscCalibrationService.T1Checked = false;
                }
                RaisePropertyChanged(nameof(TzeroLabel));
            }
        }
        /// <summary>
        /// Regions are filled only on the first load while connected; a load while disconnected
        /// leaves the flag unset, so a later load fills them.
        /// </summary>
        private void OnViewLoaded(object arg)
        {
            if (_userViewed)
                return;
            if (!_instrument.IsConnected)
                return;

            _userViewed = true;

            _regionManager.RequestNavigate("CellConditioningRegion", "CellConditioningAutoCalView");
            _regionManager.RequestNavigate("BaselineConditioningRegion", "BaselineConditioningAutoCalView");
            _regionManager.RequestNavigate("CellConstantRegion", "CellConstantAutoCalView");
            _regionManager.RequestNavigate("TemperatureRegion", "TempAutoCalView");
            _regionManager.RequestNavigate("DirectCpRegion", "DirectHeatCpAutoCalView");
            _regionManager.RequestNavigate("MdscCpRegion", "MdscHeatCpAutoCalView");
            // Here multi-sample wins over heat-flow type, whereas the cortex handler checks T1
            // first. For example, a multi-sample instrument in T1 mode loads MultiTzeroAutoCalView
            // on first load but T1AutoCalView after a HeatFlowType change.
            if (((DSCInstrument)_instrument).IsMultiSample)
                _regionManager.RequestNavigate("TZeroRegion", "MultiTzeroAutoCalView");
            else
            {
                _regionManager.RequestNavigate("TZeroRegion", ((DSCInstrument)_instrument).DscCortex.HeatFlowType == MercuryHeatFlowType.T1HeatFlowType ? "T1AutoCalView" : "TzeroAutoCalView");
            }
            _regionManager.RequestNavigate("StabilizationRegion", "StabilizationView");
            // The isothermal cell constant region is filled only for a coin cell; otherwise this
            // method leaves it without a view.
            if (_dscCalibrationService.IsCoinCell)
                _regionManager.RequestNavigate("IsothermalCellConstantRegion", "IsothermalCellConstantAutoCalView");
        }
    }
}

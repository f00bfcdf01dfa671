/*
 * Lets the user edit a cloned copy of the DSC instrument settings and write it back with an Apply
 * command. Apply is enabled only after the copy has changed and while the instrument is connected.
 * When the model's settings object is replaced, or one of its properties changes, the copy is
 * rebuilt from a fresh clone and change tracking moves to the current settings object. If writing
 * the settings file fails, the file is reloaded and the copy is reset from it.
 */
using System.ComponentModel;
using System.Windows.Input;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryDscViewModels.ViewModels
{
    public class DscMfgPageViewModel : ViewModel<IMercuryInstrument>, IDscMfgPageViewModel
    {
        #region Private fields

        private INotificationService _notificationService;
        private IApplicationService _applicationService;
        /// <summary>
        /// Becomes true on the first change to the current copy and false again when Apply starts.
        /// </summary>
        private bool enableButton;
        private DSCInstrumentSettings _settings;
        private INotifyPropertyChanged _trackedSettings;
        #endregion

        public DscMfgPageViewModel()
        {
            _notificationService = Resolve<INotificationService>();
            _applicationService = Resolve<IApplicationService>();

            var tempRateVar = VariablesManager.Instance.FindVariable(VariableConstants.TempRateCperMin);
            ApplyCommand = new StrongDelegateCommand<object>(OnApply, CanApply);
            Settings = (DSCInstrumentSettings) Model.Settings.Clone();

            // A connection change only re-evaluates Apply. A replaced Settings object is tracked
            // first and then cloned into the copy.
            Model.PropertyChanged += (sender, args) =>
           {
               if (args.PropertyName == nameof(Model.IsConnected))
               {
                   AssertCanExecuteChanges();
               }
               else if (args.PropertyName == nameof(Model.Settings))
               {
                   TrackModelSettings();
                   Settings = (DSCInstrumentSettings) Model.Settings.Clone();
               }
           };

            TrackModelSettings();
        }

        private void TrackModelSettings()
        {
            // The handler stays attached only to the current Model.Settings instance. The
            // reference check prevents attaching twice to the same object.
            if (ReferenceEquals(_trackedSettings, Model.Settings))
            {
                return;
            }

            if (_trackedSettings != null)
            {
                _trackedSettings.PropertyChanged -= OnModelSettingsChanged;
            }

            _trackedSettings = Model.Settings;
            _trackedSettings.PropertyChanged += OnModelSettingsChanged;
        }

        private void OnModelSettingsChanged(object sender, PropertyChangedEventArgs args)
        {
            Settings = (DSCInstrumentSettings) Model.Settings.Clone();
        }

        private void AssertCanExecuteChanges()
        {
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(ApplyCommand, Dispatcher);
        }

        private bool CanApply(object arg)
        {
            if (enableButton == false)
            {
                return false;
            }

            if (!Model.IsConnected)
            {
                return false;
            }

            return true;
        }

        private void OnApply(object obj)
        {
            // Apply is disabled before writing, so a second click cannot start another write.
            enableButton = false;
            AssertCanExecuteChanges();

            // The model receives its own clone, so later edits to the copy do not reach the model
            // until the next Apply.
            Model.Settings = (DSCInstrumentSettings) Settings.Clone();

            if (!Model.WriteSettingsFile())
            {
                Model.LoadSettingsFile();
                Settings = (DSCInstrumentSettings) Model.Settings.Clone();
            }

            TrackModelSettings();
        }

        public ICommand ApplyCommand { get; private set; }

        public DSCInstrumentSettings Settings
        {
            get { return _settings; }
            set
            {
                _settings = value;
                RaisePropertyChanged(nameof(Settings));
                // Each assigned copy gets a handler that turns Apply on. Commands are re-evaluated
                // only on the step from false to true.
                _settings.PropertyChanged += (sender, args) =>
                {
                    if (enableButton == false)
                    {
                        enableButton = true;
                        AssertCanExecuteChanges();
                    }
                };
            }
        }
    }
}

/*
 * Base for weight-calibration view models bound to an IMercuryInstrument model. The constructor
 * resolves the notification and application services, builds the Start and Stop commands, and
 * subscribes to the instrument Cortex so that each InstrumentIsBusy change re-evaluates which
 * commands can run. Subclasses supply OnStart and may override OnStop, CanStart and
 * AssertCanExecuteChanges. The base Stop logs the press and asks Cortex to stop the procedure.
 * LocalizedStatus and LocalizedStep carry display text and raise change notifications on every
 * set.
 */
using System.Windows.Threading;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.InstrumentRuboTga;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.GarvaRel.ViewModels.Calibrations.WeightCal
{
    internal abstract class RuboBaseWeightCalModel : ViewModel<IMercuryInstrument>, IRuboBaseWeightCalModel
    {
        /// <summary>
        /// Service for calling up prompts
        /// </summary>
        protected readonly INotificationService NotificationService;

        private static int _count;

        /// <summary>
        /// Backing store
        /// </summary>
        private IApplicationService _applicationService;
        /// <summary>
        /// Runs before any subclass constructor body, so services and both commands already exist
        /// when a subclass starts; the commands are created before InitializeListeners because the
        /// listener re-evaluates them.
        /// </summary>
        protected RuboBaseWeightCalModel() :
           base()
        {
            //create the servivce
            NotificationService = Resolve<INotificationService>();
            //create the service
            ApplicationService = Resolve<IApplicationService>();
            //create the commands
            StartCommand = new StrongDelegateCommand<object>(OnStart, CanStart);
            StopCommand = new StrongDelegateCommand<object>(OnStop, CanStop);
            InitializeListeners();

        }

        private string _localizedStatus = "";
		private string _localizedStep = "";

		protected virtual bool CanStart(object arg)
        {
            return true;
        }

        private bool CanStop(object arg)
        {
            return true;
        }

        protected abstract void OnStart(object obj);
        protected virtual void OnStop(object obj)
        {
            NotificationService.LogDebugButtonPressMessage("Stop Weight Cal");

            // Issues the stop request only; resetting what the view shows is left to overrides
            // such as the semi-manual model.
            Model.Cortex.StopProcedure();
        }

        public IApplicationService ApplicationService
        {
            get => _applicationService;
            set
            {
                _applicationService = value;
                RaisePropertyChanged(nameof(ApplicationService));
            }
        }

        public System.Windows.Input.ICommand StopCommand { get; private set; }
		public System.Windows.Input.ICommand StartCommand { get; private set; }

		public string LocalizedStatus
		{
			get => _localizedStatus; set
			{
				_localizedStatus = value;
				RaisePropertyChanged(nameof(LocalizedStatus));
			}
		}
		public string LocalizedStep
		{
			get => _localizedStep;
			set
			{
				_localizedStep = value;
				RaisePropertyChanged(nameof(LocalizedStep));
			}
		}

		private void InitializeListeners()
        {
            _count++;
            Model.Cortex.PropertyChanged += (sender, args) =>
            {
                // Matches the property name string exactly; every other Cortex property change is
                // ignored here.
                if (args.PropertyName == "InstrumentIsBusy")
                {
                    AssertCanExecuteChanges();
                }
            };
        }

        protected virtual void AssertCanExecuteChanges()
        {
            // Both commands are re-evaluated through the view model's Dispatcher.
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(StopCommand, Dispatcher);
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(StartCommand, Dispatcher);
        }
    }
}

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Common.PrismUtility;
    using InstrumentMercury.Nodes;
    using MercuryCommonApplicationService;
    using MercuryCommonExecutionService;
    using Thermal.Mercury.InstrumentSupport;
    using MercuryDeviceSupport;
    using Prism.Regions;

    /// <summary>
    /// View model for selection screen which has general, auto sampler and segments screens.
    /// </summary>
    public class SelectionViewModel : ViewModel<IMercuryInstrument>, ISelectionViewModel
    {
        /// <summary>
        /// The region manager object
        /// </summary>
        private readonly IRegionManager _regionManager;

        /// <summary>
        /// The application service containing plugin delegate
        /// </summary>
        private IApplicationService _applicationService;

        /// <summary>
        /// The view name currently active
        /// </summary>
        private string _selectedView;

        /// <summary>
        /// The execution service of mercury
        /// </summary>
        private IExecutionService _executionService;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionViewModel"/> class.
        /// </summary>
        /// <param name="applicationService">the application service containing plugin delegate</param>
        /// <param name="executionService">The execution service.</param>
        /// <param name="regionManager">The _region manager.</param>
        public SelectionViewModel(IApplicationService applicationService, IExecutionService executionService, IRegionManager regionManager)
            : base()
        {
            _applicationService = applicationService ?? throw new ArgumentNullException(nameof(applicationService));
            _executionService = executionService ?? throw new ArgumentNullException(nameof(executionService));
            _regionManager = regionManager ?? throw new ArgumentNullException(nameof(regionManager));
            GeneralCommand = new StrongDelegateCommand<object>(OnGeneral, CanGeneral);
            AutoSamplerCommand = new StrongDelegateCommand<object>(OnAutoSampler, CanAutoSampler);
            SegmentsCommand = new StrongDelegateCommand<object>(OnSegments, CanSegments);
            // The general view is requested first so the region has content; when a run is already
            // in progress the next step replaces it. SelectedView is not set by this call and
            // stays null unless a run is in progress.
            _regionManager.RequestNavigate("GeneralRegion", "GeneralView");

            // only navigate to procedure status view if an method/program is running in the instrument
            if (this.Model.Cortex.ProcedureRunStatus != MercuryProcedureRunStatus.NotRunning)
            {
                this.Navigate("RunningMethodView");
            }

            // Subscriptions come after the initial navigation, so the starting view is decided
            // only by the status read above. No matching unsubscribe is shown, so the model's
            // events hold this instance for as long as the model lives.
            this.Model.Cortex.PropertyChanged += OnMethodProgramRunningStatusChanged;
            this.Model.ConnectionStateChanged += OnConnectionStateChange;
            // The sample-changer handler is attached only when a sample changer exists when this
            // instance is built; one added later is not observed.
            if (this.Model.AutoSampler != null)
            {
                this.Model.AutoSampler.PropertyChanged += OnAutoSamplerChanged;
            }
        }

        /// <summary>
        /// Goes to the requested view and sets the <see cref="SelectedView"/> property.
        /// </summary>
        /// <param name="view">The view to navigate to.</param>
        protected void Navigate(string view)
        {
            // Navigation is requested before SelectedView is updated, so bindings on SelectedView
            // are notified after the region has been asked to change.
            _regionManager.RequestNavigate("GeneralRegion", view);
            this.SelectedView = view;
        }

        /// <summary>
        /// Navigates to the general screen if the screen if not already loaded
        /// </summary>
        /// <param name="arg">unused parameter</param>
        private void OnGeneral(object arg)
        {
            this.Navigate("GeneralView");
        }

        /// <summary>
        /// Determines if navigation to general screen can be performed
        /// </summary>
        /// <param name="arg">unused parameter</param>
        /// <returns>
        /// returns true always as it doesnt depends on any other condition
        /// </returns>
        private bool CanGeneral(object arg)
        {
            return true;
        }

        /// <summary>
        /// Navigates to the AutoSampler screen if the screen if not already loaded
        /// </summary>
        /// <param name="arg">unused parameter</param>
        private void OnAutoSampler(object arg)
        {
            // These three models use the multi-sample layout; every other model, including ones
            // added later, gets the standard sample-changer view.
            if (this._applicationService.PluginDelegate.Model == InstrumentModels.QSampler05
                || this._applicationService.PluginDelegate.Model == InstrumentModels.TechSample
                || this._applicationService.PluginDelegate.Model == InstrumentModels.MicroSample)
            {
                this.Navigate("MultiSampleAutoSamplerView");
            }
            else
            {
                this.Navigate("AutoSamplerView");
            }
        }

        /// <summary>
        /// Determines if OnAutoSampler can be called
        /// </summary>
        /// <param name="arg">unused parameter</param>
        /// <returns>
        /// returns true always as it doesnt depends on any other condition
        /// </returns>
        private bool CanAutoSampler(object arg)
        {
            return true;
        }

        /// <summary>
        /// Navigates to the Procedure status screen if the screen if not already loaded
        /// </summary>
        /// <param name="arg">unused parameter</param>
        private void OnSegments(object arg)
        {
            this.Navigate("RunningMethodView");
        }

        /// <summary>
        /// Determines if OnSegments can be called
        /// </summary>
        /// <param name="arg">unused parameter</param>
        /// <returns>
        /// returns true always as it doesnt depends on any other condition
        /// </returns>
        private bool CanSegments(object arg)
        {
            return true;
        }

        /// <summary>
        /// Gets or sets the general command to be triggered when the general button is clicked.
        /// </summary>
        public ICommand GeneralCommand { get; private set; }

        /// <summary>
        /// Gets or sets the auto sampler command to be triggered when the autosampler button is clicked.
        /// </summary>
        public ICommand AutoSamplerCommand { get; private set; }

        /// <summary>
        /// Gets or sets the segments command to be triggered when the segments button is clicked.
        /// </summary>
        public ICommand SegmentsCommand { get; private set; }

        /// <summary>
        /// Gets or sets the selected view which is currently loaded and displayed
        /// </summary>
        public string SelectedView
        {
            get
            {
                return _selectedView;
            }

            set
            {
                _selectedView = value;
                // Raised on every assignment, even when the value is unchanged, so selecting the
                // current view again still notifies bindings.
                this.RaisePropertyChanged("SelectedView");
            }
        }

        /// <summary>
        /// Gets the execution service of mercury, which will be used for UI level information
        /// </summary>
        public IExecutionService ExecutionService
        {
            get
            {
                return _executionService;
            }

            protected set
            {
                this.RaisePropertyChanged(value, ref _executionService, () => ExecutionService);
            }
        }

        /// <summary>
        /// handle property change of Cortex node
        /// </summary>
        /// <param name="sender"> the sender who triggered propoerty change</param>
        /// <param name="args">the event args</param>
        private void OnMethodProgramRunningStatusChanged(object sender, PropertyChangedEventArgs args)
        {
            // Work runs on a pool thread, and every navigation is posted back through the
            // Dispatcher, because region navigation and SelectedView changes must happen on the UI
            // thread. The handler returns before navigation takes place.
            var handleProgramRunningStatusChangeTask = Task.Factory.StartNew(() =>
            {
                if (args.PropertyName == "ProcedureRunStatus")
                {
                    // The sender is re-read inside the task rather than captured from the event,
                    // so a status that changes again before the task runs is seen at its newer
                    // value. A sender that is not a MercuryCortexNode matches neither branch.
                    if ((sender as MercuryCortexNode)?.ProcedureRunStatus == MercuryProcedureRunStatus.Running)
                    {
                        this.Dispatcher.BeginInvoke(new Action(() => this.Navigate("RunningMethodView")));
                    }

                    if ((sender as MercuryCortexNode)?.ProcedureRunStatus == MercuryProcedureRunStatus.NotRunning)
                    {
                        // Only leaves the running-method view when that view is the one shown, so
                        // a user who moved to the general or sample-changer view is not pulled
                        // away when a run ends. The match is on the active view's type name, so
                        // renaming or moving RunningMethodView stops this branch from firing.
                        if (this._regionManager.Regions["GeneralRegion"].ActiveViews.FirstOrDefault() is object activeView &&
                            activeView.ToString() == "CalroVex.MercuryCommonViews.Views.RunningMethodView")
                        {
                            this.Dispatcher.BeginInvoke(new Action(() => this.Navigate("GeneralView")));
                        }
                    }
                }
            });
        }

        /// <summary>
        /// handle connection state change
        /// </summary>
        /// <param name="state"> the connection state</param>
        private void OnConnectionStateChange(InstrumentConnectionState state)
        {
            if (state == InstrumentConnectionState.Offline)
            {
                // Offline sends the user to GeneralView whichever view is active; other connection
                // states are ignored. Unlike the other handlers this one runs on the raising
                // thread and only marshals the navigation.
                var test = this._regionManager.Regions["GeneralRegion"].ActiveViews.FirstOrDefault();
                if (test != null)
                {
                    this.Dispatcher.BeginInvoke(new Action(() => this.Navigate("GeneralView")));
                }
            }
        }

        /// <summary>
        /// handle autosampler property changes
        /// </summary>
        /// <param name="sender"> the sender who triggered event changes</param>
        /// <param name="args">the event args</param>
        private void OnAutoSamplerChanged(object sender, PropertyChangedEventArgs args)
        {
            var handleAutoSamplerChangeTask = Task.Factory.StartNew(() =>
            {
                if (args.PropertyName == "IsAvailable")
                {
                    // IsAvailable is read from the model at the time the task runs, not when the
                    // event was raised. Only a change to unavailable navigates; becoming available
                    // leaves the current view alone.
                    if (!this.Model.AutoSampler.IsAvailable)
                    {
                        // Any active view triggers the return to GeneralView, including
                        // GeneralView itself, which navigates to it again. With nothing active in
                        // the region no navigation is posted.
                        if (this._regionManager.Regions["GeneralRegion"].ActiveViews.FirstOrDefault() is object activeView)
                        {
                            this.Dispatcher.BeginInvoke(new Action(() => this.Navigate("GeneralView")));
                        }
                    }
                }
            });
        }
    }
}

using Prism.Commands;
using System;
using System.Windows.Input;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercurySDTCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;
using CalroVex.MercurySDTTestService;

namespace CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations
{
    /// <summary>
    /// View model for the heat flow auto-calibration page; it builds the two heat flow tests the
    /// SDT calibration service runs.
    /// </summary>
    class HeatFlowAutoCalViewModel : AutoCalibrationBase<ICalibrationService>, IHeatFlowAutoCalViewModel
    {
        /// <summary>
        /// CalibrationService variable to hold instance of Calibration Service.
        /// </summary>
        private readonly ISdtCalibrationService _sdtCalibrationService;

        private IApplicationService _applicationService;

        /// <summary>
        /// Heat flow auto calibration view model constructor
        /// </summary>
        /// <param name="applicationService"></param>
        /// <param name="instrumentService"></param>
        /// <param name="testService"></param>
        /// <param name="unitsService"></param>
        public HeatFlowAutoCalViewModel(IApplicationService applicationService, IMercuryInstrument instrumentService, ITestService testService,
            IUnitsService unitsService)
            : base(instrumentService, testService, unitsService)
        {
            _applicationService = applicationService ?? throw new ArgumentNullException("applicationService");

            // Model comes from the base class; if it is not an ISdtCalibrationService this field
            // is null and Initialize throws when it sets HeatFlowTests.
            _sdtCalibrationService = Model as ISdtCalibrationService;

            // The command argument is ignored; executing it only asks the application service to
            // open the "OptionsAutoSampler" options page.
            EditReferenceTableCommand = new DelegateCommand<object>(OnEditReferenceTableCommand);

            // Must run after _sdtCalibrationService is assigned, since Initialize writes through
            // it.
            Initialize();
        }

        /// <summary>
        /// Command for messaging the editing of a reference table
        /// </summary>
        public ICommand EditReferenceTableCommand { get; private set; }

        /// <summary>
        /// The top level application service for services and notification service
        /// </summary>
        public IApplicationService ApplicationService
        {
            get { return _applicationService; }
            set
            {
                _applicationService = value;
                RaisePropertyChanged(nameof(ApplicationService));
            }
        }

        private void OnEditReferenceTableCommand(object arg)
        {
            TestService.ApplicationService.RequestOptions("OptionsAutoSampler");
        }

        /// <summary>
        /// Handles notification that the models property of the results model has changed.
        /// </summary>
        /// <param name="sender">The object where the event was raised.</param>
        /// <param name="e">Contains the event data.</param>
        protected override void Model_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.Model_OnPropertyChanged(sender, e);

            // A "ReInitialize" notification from the model rebuilds both heat flow tests,
            // discarding any edits made to the previous pair.
            if (e.PropertyName == "ReInitialize")
            {
                // Re-initialize.
                Initialize();
            }
        }

        private void Initialize()
        {
            // Builds a template test from the instrument's heat flow procedure, using the
            // template's own upper and lower limits to select it.
            var tempTest = (ISdtTest)TestService.CreateTest(MercuryTestStatus.TestRunSingle);
            tempTest.FromInstrument(InstrumentService.GetProcedureOfType(MercuryProcedureType.CalibrationHeatFlow, tempTest.UpperLimit, tempTest.LowerLimit), null);
            tempTest.Status = MercuryTestStatus.StatusWaiting;
            tempTest.TestType = MercuryProcedureType.CalibrationHeatFlow;
            tempTest.UpdateTemplate = true;
            // Two separate clones are stored so that editing one test never changes the other or
            // the template. Only the first test's pans are set to 0 below; the second keeps
            // whatever the clone carried.
            _sdtCalibrationService.HeatFlowTests = new System.Collections.Generic.List<ITest>() { (ITest)((ISdtTest)tempTest.Clone()), (ITest)((ISdtTest)tempTest.Clone()) };
            ((ISdtTest)_sdtCalibrationService.HeatFlowTests[0]).ReferencePanNumber = 0;
            _sdtCalibrationService.HeatFlowTests[0].SamplePanNumber = 0;
        }

    }
}

/*
 * Builds the baseline delta-T auto-calibration test and gives it to the SDT calibration service.
 * The constructor reads that service from the base Model and then runs Initialize. Initialize
 * loads the baseline procedure from the instrument, overrides the status, type and pan settings,
 * and stores the test. A "ReInitialize" notification from the model repeats the build. A command
 * opens an options page.
 */
using System;
using Prism.Commands;
using System.ComponentModel;
using System.Windows.Input;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;
using CalroVex.MercurySDTCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.MercurySDTTestService;

namespace CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations
{
    internal class BaselineAutoCalViewModel :
        AutoCalibrationBase<ICalibrationService>, IBaselineAutoCalViewModel
    {
        /// <summary>
        /// Same object as Model, seen through its SDT interface; Initialize writes the finished
        /// test into it.
        /// </summary>
        private readonly ISdtCalibrationService _sdtCalibrationService;
        private IApplicationService _applicationService;
        public ICommand EditReferenceTableCommand { get; private set; }

        /// <summary>
        /// Constructor for BaselineAutoCalViewModel
        /// </summary>
        public BaselineAutoCalViewModel(
            IApplicationService applicationService,
            IMercuryInstrument instrumentService,
            ITestService testService,
            IUnitsService unitsService)
            : base(instrumentService, testService, unitsService)
        {
            _applicationService = applicationService ?? throw new ArgumentNullException(nameof(applicationService));
            // Model is readable here because the base constructor has already run; if it does not
            // implement ISdtCalibrationService, this field is null and Initialize fails when it
            // stores the test.
            _sdtCalibrationService = Model as ISdtCalibrationService;
            EditReferenceTableCommand = new DelegateCommand<object>(OnEditReferenceTableCommand);

            // Must follow the assignments above, since Initialize writes through
            // _sdtCalibrationService.
            Initialize();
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

        private void OnEditReferenceTableCommand(object arg)
        {
            // Goes through the test service's ApplicationService, not the injected
            // _applicationService field.
            TestService.ApplicationService.RequestOptions("OptionsAutoSampler");
        }

        protected override void Model_OnPropertyChanged(object sender,
            PropertyChangedEventArgs e)
        {
            base.Model_OnPropertyChanged(sender, e);
            // Other property names only reach the base handler; "ReInitialize" rebuilds the test
            // from the instrument's current procedure.
            if (e.PropertyName == "ReInitialize")
            {
                Initialize();
            }
        }

        private void Initialize()
        {
            // The cast throws InvalidCastException if the test service returns a non-ISdtTest; the
            // new test's limits are then passed to GetProcedureOfType.
            var baselineCalibrationTest = (ISdtTest)
                TestService.CreateTest(MercuryTestStatus.Running);
            baselineCalibrationTest.FromInstrument(
                InstrumentService.GetProcedureOfType(
                    MercuryProcedureType.CalibrationDeltaTBaseline,
                    baselineCalibrationTest.UpperLimit, baselineCalibrationTest.LowerLimit), null);
            // Make sure these are set after FromInstrument as they overwrite the values.
            baselineCalibrationTest.Status = MercuryTestStatus.Completed;
            baselineCalibrationTest.TestType = MercuryProcedureType.CalibrationDeltaTBaseline;
            baselineCalibrationTest.SamplePanNumber = 0;
            baselineCalibrationTest.SamplePan.PanType = MercuryPanTypesEnum.Aluminum_lidded;
            baselineCalibrationTest.ReferencePanNumber = 0;
            baselineCalibrationTest.UpdateTemplate = true;
            // Each call replaces the service's previous baseline test.
            _sdtCalibrationService.BaselineTest = baselineCalibrationTest;
        }
    }
}

/*
 * Prepares the weight auto-calibration on construction and on each "ReInitialize" notification
 * from the model. Each time, it builds a weight-calibration test from the instrument's current
 * procedure settings and stores two clones of it in the SDT calibration service. Pan numbers and
 * masses are zeroed on the first clone only; the second keeps the loaded values. A separate
 * command asks the test service's application service for the "OptionsAutoSampler" options page.
 */
namespace CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Input;

    using CalroVex.MercuryCommonApplicationService;
    using CalroVex.MercuryCommonCalibrationService;
    using CalroVex.MercuryCommonTestService;
    using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;
    using CalroVex.Thermal.Mercury.InstrumentSupport;
    using Prism.Commands;

    using CalroVex.MercurySDTCalibrationService;
    using CalroVex.MercurySDTTestService;

    /// <summary>
    ///     Calibration Auto Weight View Model.
    /// </summary>
    internal class WeightAutoCalViewModel : AutoCalibrationBase<ICalibrationService>
        , IWeightAutoCalViewModel
    {
        private readonly CalroVex.MercurySDTCalibrationService.ISdtCalibrationService _sdtCalibrationService;
        private IApplicationService _applicationService;

        public WeightAutoCalViewModel(
            IApplicationService applicationService,
            Thermal.Mercury.InstrumentSupport.IMercuryInstrument instrumentService,
            CalroVex.MercuryCommonTestService.ITestService testService,
            CalroVex.MercuryCommonUnitsService.IUnitsService unitsService) : base(instrumentService, testService, unitsService)
        {
            // A null application service throws ArgumentNullException before anything else is set
            // up. Going through the property also raises a change notification.
            this.ApplicationService = applicationService ?? throw new ArgumentNullException(nameof(applicationService));

            this._sdtCalibrationService = this.Model as CalroVex.MercurySDTCalibrationService.ISdtCalibrationService;

            // Register custom commands.
            this.EditReferenceTableCommand = new DelegateCommand<object>(this.OnEditReferenceTableCommand);

            // Initialize the view model.
            this.Initialize();
        }

        public ICommand EditReferenceTableCommand { get; private set; }

        public IApplicationService ApplicationService
        {
            get => this._applicationService;

            set
            {
                this._applicationService = value;
                this.RaisePropertyChanged(nameof(this.ApplicationService));
            }
        }

        /// <summary>
        /// The argument is ignored. The request goes through TestService.ApplicationService, not
        /// the injected ApplicationService property.
        /// </summary>
        private void OnEditReferenceTableCommand(object arg)
        {
            this.TestService.ApplicationService.RequestOptions("OptionsAutoSampler");
        }

        protected override void Model_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The base handling of model changes runs before any reinitialization.
            base.Model_OnPropertyChanged(sender, e);

            // Initialize here rebuilds without a null check, so it replaces any existing
            // WeightCalTests.
            if (e.PropertyName == "ReInitialize")
                this.Initialize();
        }

        private void Initialize()
        {
            // A new test is created on every call. Its UpperLimit and LowerLimit are passed to
            // GetProcedureOfType, and the returned procedure is loaded into the test with a null
            // second argument.
            var testWeightCal = this.TestService.CreateTest(MercuryTestStatus.Open) as ISdtTest;

            // Get the current settings.
            testWeightCal.FromInstrument(
                this.InstrumentService.GetProcedureOfType(
                    MercuryProcedureType.CalibrationWeightCalibration
                    , testWeightCal.UpperLimit
                    , testWeightCal.LowerLimit), null);

            // Status, type and UpdateTemplate are set before cloning, so both stored tests carry
            // them.
            testWeightCal.Status = MercuryTestStatus.Created;

            testWeightCal.TestType = MercuryProcedureType.CalibrationWeightCalibration;

            testWeightCal.UpdateTemplate = true;

            // The list holds exactly two entries. Only index 0 is modified below.
            this._sdtCalibrationService.WeightCalTests = new List<ITest>() { (ISdtTest)testWeightCal.Clone(), (ISdtTest)testWeightCal.Clone() };

            ((ISdtTest)this._sdtCalibrationService.WeightCalTests[0]).ReferencePanNumber = 0;

            // Both pan numbers and both calibration masses of the first test are set to zero.
            this._sdtCalibrationService.WeightCalTests[0].SamplePanNumber = 0;
            ((ISdtTest)this._sdtCalibrationService.WeightCalTests[0]).SampleMassCal.DoubleValue = 0.0;
            ((ISdtTest)this._sdtCalibrationService.WeightCalTests[0]).ReferenceMassCal.DoubleValue = 0.0;
        }
    }

}

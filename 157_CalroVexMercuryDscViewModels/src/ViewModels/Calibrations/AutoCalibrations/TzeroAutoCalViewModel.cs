/*
 * Builds the Tzero auto-calibration tab's view model on AutoCalibrationBase. The constructor
 * checks the application service, views the base's Model as the DSC calibration service, and runs
 * Initialize. Initialize writes fresh tests into that service: two Tzero tests cloned from a
 * template whose procedure is read from the instrument, and a sample-verification test stored as
 * MfgBaselineTest. A "ReInitialize" change on the model reruns Initialize, which replaces all
 * three tests.
 */
using System;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDSCTestService;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryDSCCalibrationService;
using System.ComponentModel;
using Prism.Commands;
using CalroVex.Common.PrismUtility;
using System.Windows.Input;
using CalroVex.InstrumentMercuryDsc.Nodes;
using System.Collections.Generic;

namespace CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations
{
    /// <inheritdoc cref="ITzeroAutoCalViewModel"/>
    /// <summary>
    /// This is the ViewModel for the Auto-Calibration Tzero tab
    /// </summary>
    internal class TzeroAutoCalViewModel : AutoCalibrationBase<ICalibrationService>, ITzeroAutoCalViewModel
    {
        #region Fields

        private readonly IDscCalibrationService _dscCalibrationService;
        private IApplicationService _applicationService;

        #endregion

        #region Constructor

        public TzeroAutoCalViewModel(IApplicationService applicationService, Thermal.Mercury.InstrumentSupport.IMercuryInstrument instrumentService, ITestService testService,
          IUnitsService unitsService)
             : base(instrumentService, testService, unitsService)
        {
            // A null argument throws here, before any test is created.
            _applicationService = applicationService ?? throw new ArgumentNullException(nameof(applicationService), @"TzeroAutoCalViewModel: applicationService cannot be null");
            // The as cast yields null when Model is not an IDscCalibrationService. Initialize
            // writes through this field, so this assignment has to come before the Initialize
            // call.
            _dscCalibrationService = Model as IDscCalibrationService;

            EditReferenceTableCommand = new StrongDelegateCommand<object>(OnEditReferenceTableCommand);
            // Because Initialize runs in the constructor, the service holds freshly built Tzero
            // and baseline tests as soon as this view model exists.
            Initialize();
        }

        #endregion Constructor

        #region Properties

        public ICommand EditReferenceTableCommand { get; private set; }

        public IApplicationService ApplicationService
        {
            get { return _applicationService; }
            set
            {
                _applicationService = value; RaisePropertyChanged(nameof(ApplicationService));
            }
        }

        #endregion Properties

        #region Methods

        void OnEditReferenceTableCommand(object arg)
        {
            // Goes through the test service's application service rather than the field held here,
            // and opens the options page by its string key.
            TestService.ApplicationService.RequestOptions("OptionsAutoSampler");
        }

        protected override void Model_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.Model_OnPropertyChanged(sender, e);

            if (e.PropertyName == "ReInitialize")
            {
                Initialize();
            }
        }

        /// <summary>
        /// Creates the Tzero baseline tests and the manufacturing baseline test
        /// on the calibration service.
        /// </summary>
        void Initialize()
        {
            var dscTest = (IDscTest)TestService.CreateTest(Thermal.Mercury.InstrumentSupport.MercuryTestStatus.Unknown);
            // The procedure is fetched for the Tzero calibration type, bounded by the new test's
            // own upper and lower limits; FromInstrument receives null as its second argument.
            dscTest.FromInstrument(InstrumentService.GetProcedureOfType(Thermal.Mercury.InstrumentSupport.MercuryProcedureType.CalibrationTzero, dscTest.UpperLimit, dscTest.LowerLimit), null);
            dscTest.Status = Thermal.Mercury.InstrumentSupport.MercuryTestStatus.PostProcessed;
            dscTest.TestType = Thermal.Mercury.InstrumentSupport.MercuryProcedureType.CalibrationTzero;
            dscTest.UpdateTemplate = true;
            dscTest.ReferencePanNumber = 0;

            // On any other cortex type, the sample A, B and C flags keep whatever values the
            // procedure already held.
            if (InstrumentService.Cortex is DSCMultiSampleCortexNode)
            {
                ((IDscProcedure)dscTest.Procedure).UseSampleA = ((DSCMultiSampleCortexNode)InstrumentService.Cortex).UseSampleA;
                ((IDscProcedure)dscTest.Procedure).UseSampleB = ((DSCMultiSampleCortexNode)InstrumentService.Cortex).UseSampleB;
                ((IDscProcedure)dscTest.Procedure).UseSampleC = ((DSCMultiSampleCortexNode)InstrumentService.Cortex).UseSampleC;
            }

            // Both entries are Clone results of the same configured test, held as ITest, which is
            // why the lines below cast back to IDscTest to reach ReferencePan.
            var tzeroTests = new List<ITest>
            {
                (IDscTest)dscTest.Clone(),
                (IDscTest)dscTest.Clone()
            };

            _dscCalibrationService.TzeroTests = tzeroTests;

            ((IDscTest)_dscCalibrationService.TzeroTests[0]).ReferencePanNumber = 0;
            ((IDscTest)_dscCalibrationService.TzeroTests[0]).ReferencePan.SampleMass.DoubleValue = 0.0;
            ((IDscTest)_dscCalibrationService.TzeroTests[0]).ReferencePan.PanMass.DoubleValue = 0.0;
            // Only the first entry has its pan numbers and masses reset to zero; the second keeps
            // what Clone produced from the template.
            _dscCalibrationService.TzeroTests[0].SamplePanNumber = 0;
            _dscCalibrationService.TzeroTests[0].SamplePan.PanMass.DoubleValue = 0.0;
            _dscCalibrationService.TzeroTests[0].SamplePan.SampleMass.DoubleValue = 0.0;


            // Reuses the local variable for a new test. Unlike the Tzero template, this test's
            // procedure is not read from the instrument.
            dscTest = (IDscTest)TestService.CreateTest(Thermal.Mercury.InstrumentSupport.MercuryTestStatus.Unknown);
            dscTest.TestType = Thermal.Mercury.InstrumentSupport.MercuryProcedureType.DSC_Standard_TzeroSampleVerification;
            dscTest.UpdateTemplate = true;
            dscTest.ReferencePanNumber = 0;

            dscTest.Status = Thermal.Mercury.InstrumentSupport.MercuryTestStatus.PostProcessed;
            dscTest.ReferencePan.SampleMass.DoubleValue = 0.0;
            dscTest.ReferencePan.PanMass.DoubleValue = 0.0;
            // Only the reference pan is given a pan type here; the sample pan type is left as
            // created.
            dscTest.ReferencePan.PanType = Thermal.Mercury.InstrumentSupport.TrayAndPans.MercuryPanTypesEnum.StandardAluminum;
            dscTest.SamplePanNumber = 0;
            dscTest.SamplePan.PanMass.DoubleValue = 0.0;
            dscTest.SamplePan.SampleMass.DoubleValue = 0.0;

            // Copies the sample flags the same way as for the Tzero template.
            if (InstrumentService.Cortex is DSCMultiSampleCortexNode)
            {
                ((IDscProcedure)dscTest.Procedure).UseSampleA = ((DSCMultiSampleCortexNode)InstrumentService.Cortex).UseSampleA;
                ((IDscProcedure)dscTest.Procedure).UseSampleB = ((DSCMultiSampleCortexNode)InstrumentService.Cortex).UseSampleB;
                ((IDscProcedure)dscTest.Procedure).UseSampleC = ((DSCMultiSampleCortexNode)InstrumentService.Cortex).UseSampleC;
            }
            // The service receives a clone, not the local test object.
            _dscCalibrationService.MfgBaselineTest = (IDscTest)dscTest.Clone();

        }
        #endregion Methods

    }
}

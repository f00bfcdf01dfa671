/*
 * Supplies the baseline-conditioning step of the auto-calibration with a baseline test. The test
 * is created at construction and again whenever the calibration model raises "ReInitialize", but
 * only while the service holds no baseline test, so an existing test is never replaced.
 */
using System;
using System.ComponentModel;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;
using CalroVex.MercuryDSCCalibrationService;
using CalroVex.MercuryDSCTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using MercuryTestStatus = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryTestStatus;

namespace CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations
{
    internal class BaselineConditioningAutoCalViewModel : AutoCalibrationBase<ICalibrationService>, IBaselineConditioningAutoCalViewModel
    {
        private IApplicationService _applicationService;
        private readonly IDscCalibrationService _dscCalibrationService;

        /// <summary>
        /// Throws ArgumentNullException for a null application service; the model subscription is
        /// made before Initialize runs.
        /// </summary>
        public BaselineConditioningAutoCalViewModel(IApplicationService applicationService,
            IMercuryInstrument instrumentService,
            ITestService testService,
            IUnitsService unitsService)
            : base(instrumentService, testService, unitsService)
        {
            _applicationService = applicationService ?? throw new ArgumentNullException(nameof(applicationService));
            _dscCalibrationService = Model as IDscCalibrationService;
            ((INotifyPropertyChanged)Model).PropertyChanged += ModelOnPropertyChanged;
            
            Initialize();
        }

        private void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "ReInitialize")
                Initialize();
        }
        private void Initialize()
        {
            if (_dscCalibrationService.BaselineTest == null)
            {
                // The test is created as LOADED and then marked EXECUTING, and its procedure is
                // loaded from the instrument using the test's own upper and lower limits.
                var baselineTest =
                    (IDscTest)TestService.CreateTest(MercuryTestStatus.LOADED);
                baselineTest.TestType = MercuryProcedureType.BASE_LINE_TYPE;
                baselineTest.Status = MercuryTestStatus.EXECUTING;
                baselineTest.FromInstrument(InstrumentService.GetProcedureOfType(MercuryProcedureType.BASE_LINE_TYPE, baselineTest.UpperLimit, baselineTest.LowerLimit), null);
                // Zeroing the reference pan mass, pan number and sample mass after FromInstrument
                // means they end up zero whatever the procedure load wrote.
                baselineTest.ReferencePan.PanMass.DoubleValue = 0;
                baselineTest.ReferencePanNumber = 0;
                baselineTest.ReferencePan.SampleMass.DoubleValue = 0;
                // List.Find returns null when the instrument lists no aluminum pan, which leaves
                // the test with no selected pan type.
                baselineTest.SelectedPanType = InstrumentService.PanTypesList.Find(x => x.PanType == MercuryPanTypesEnum.PAN_ALUMINUM);
                // The test is stored in the service only after it is fully set up.
                _dscCalibrationService.BaselineTest = baselineTest;
            }
        }
    }
}

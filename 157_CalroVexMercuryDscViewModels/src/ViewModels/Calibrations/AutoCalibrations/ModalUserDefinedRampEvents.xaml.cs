/*
 * Makes sure the calibration service has a manufacturing stabilization test. On construction and
 * on each ReInitialize notification, a test is created only when the service has none, so an
 * existing test and its edits survive reinitialization. A new test has template updating on,
 * auto-calibration status, a zeroed reference pan and the MfgStabilization type.
 */
using System;
using System.ComponentModel;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using NaturalSort;
using System.Linq.Expressions;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;

namespace CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations
{
    class StabilizationViewModel : AutoCalibrationBase<MercuryCommonCalibrationService.ICalibrationService>, IStabilizationViewModel
    {
        #region Constructors
        public StabilizationViewModel(MercuryCommonApplicationService.IApplicationService applicationService,
            Thermal.Mercury.InstrumentSupport.IMercuryInstrument instrumentService,
            MercuryCommonTestService.ITestService testService,
            MercuryCommonUnitsService.IUnitsService unitsService):base(instrumentService,testService,unitsService)
        {          
            _applicationService = applicationService ?? throw new ArgumentNullException("applicationService");
            _dscCalibrationService = Model as MercuryDSCCalibrationService.IDscCalibrationService;

            // The only model notification handled here is ReInitialize.
            Model.PropertyChanged += ModelOnPropertyChanged;

            Initialize();
        }


        private void ModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "ReInitialize")
                Initialize();
        }
        #endregion

        private void Initialize()
        {

            // An existing test is left untouched. Nothing is reset.
            if (_dscCalibrationService.MfgStabilizationTest != null)
            {
                return;
            }

            MercuryDSCTestService.IDscTest commonTest =
               TestService.CreateTest(CalroVex.Thermal.Mercury.InstrumentSupport.MercuryTestStatus.Step) as MercuryDSCTestService.IDscTest;

            commonTest.UpdateTemplate = true;

            commonTest.Status = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryTestStatus.AutoCalibration;

            // The test is stored in the service before its reference pan and type are set, so
            // those settings land on the same object the service holds.
            _dscCalibrationService.MfgStabilizationTest = commonTest;

            // Clears the reference pan number and both of its masses.
            commonTest.ReferencePanNumber = 0; 
            commonTest.ReferencePan.PanMass.DoubleValue = 0;
            commonTest.ReferencePan.SampleMass.DoubleValue = 0;

            _dscCalibrationService.MfgStabilizationTest.TestType = MercuryProcedureType.MfgStabilization;
        }
        #region Fields

        private readonly MercuryCommonApplicationService.IApplicationService _applicationService;
        private readonly MercuryDSCCalibrationService.IDscCalibrationService _dscCalibrationService;

        #endregion
    }
}

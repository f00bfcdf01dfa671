/*
 * Sets up the heat capacity auto-calibration screen so the SDT calibration service holds a RevCp
 * test. The constructor casts the base Model to the SDT calibration service, subscribes to its
 * property changes and then runs Initialize. A "ReInitialize" notification from the model runs
 * Initialize again. Initialize creates a test only when RevCpTest is null, so an existing test
 * survives reinitialization.
 */
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;

namespace CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations
{
    internal class HeatCpAutoCalViewModel : AutoCalibrationBase<CalroVex.MercuryCommonCalibrationService.ICalibrationService>,
        IHeatCpAutoCalViewModel
    {
        private readonly CalroVex.MercurySDTCalibrationService.ISdtCalibrationService _sdtCalibrationService;

        public HeatCpAutoCalViewModel(
            CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryInstrument instrumentService,
            CalroVex.MercuryCommonTestService.ITestService testService,
            CalroVex.MercuryCommonUnitsService.IUnitsService unitsService
            ) : base(instrumentService, testService, unitsService)
        {
            this._sdtCalibrationService = this.Model as CalroVex.MercurySDTCalibrationService.ISdtCalibrationService;

            // Subscribing before Initialize means any later "ReInitialize" notification is caught.
            this.Model.PropertyChanged += this.ModelOnPropertyChanged;

            this.Initialize();
        }

        /// <summary>
        ///     Execute on any property change request.
        /// </summary>
        private void ModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "ReInitialize")
                this.Initialize();
        }

        private void Initialize()
        {
            if (this._sdtCalibrationService.RevCpTest == null)
            {
                var procedure = this.TestService.CreateTest(CalroVex.Thermal.Mercury.InstrumentSupport.MercuryTestStatus.Open) as
                    CalroVex.MercurySDTTestService.ISdtTest;

                // The test is created in the Open state and marked Created before it is stored.
                procedure.Status = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryTestStatus.Created;

                this._sdtCalibrationService.RevCpTest = procedure;

                //Set test type as RevCp. Since no procedure parameters are loaded for test of type RevCp, set it after creation.
                this._sdtCalibrationService.RevCpTest.TestType = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryProcedureType.CalibrationRevHeatCapacity;
            }
        }
    }
}

/*
 * Makes sure the DSC calibration service holds a direct heat-capacity calibration test, creating
 * one when none exists unless the service is in coin-cell mode. The constructor stores its
 * services, subscribes to the Model's PropertyChanged when the Model supports it, and runs
 * Initialize once. A later "ReInitialize" notification runs Initialize again. Because an existing
 * test is left untouched, repeated calls only fill a gap and never replace a test.
 */
using System;
using System.ComponentModel;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryDSCCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryDSCTestService;

namespace CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations
{
    internal class DirectHeatCpAutoCalViewModel : AutoCalibrationBase<ICalibrationService>, IDirectHeatCpAutoCalViewModel
    {

        private readonly IApplicationService _applicationService;
        private readonly IDscCalibrationService _dscCalibrationService;



        public DirectHeatCpAutoCalViewModel(
            IApplicationService applicationService,
            IMercuryInstrument instrumentService,
            ITestService testService,
            IUnitsService unitsService)
            : base(instrumentService, testService, unitsService)
        {
            _applicationService = applicationService ?? throw new ArgumentNullException(nameof(applicationService));
            // Model comes from the base class; the "as" cast yields null if it is not an
            // IDscCalibrationService, and Initialize reads this field directly.
            _dscCalibrationService = Model as IDscCalibrationService;

            // Without this subscription, a "ReInitialize" notification from the Model would never
            // rerun Initialize.
            if (Model is INotifyPropertyChanged model)
            {
                model.PropertyChanged += ModelOnPropertyChanged;
            }

            // Runs after both fields are assigned, because Initialize reads
            // _dscCalibrationService.
            Initialize();

        }

        /// <summary>
        /// Model's property changed event handler
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="propertyChangedEventArgs">The event args</param>
        private void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only this exact property name triggers a rebuild; every other notification is
            // ignored.
            if (propertyChangedEventArgs.PropertyName == "ReInitialize")
            {
                Initialize();
            }


        }
        /// <summary>
        ///  This Method is used to Creates a new instance .
        /// </summary>
        private void Initialize()
        {
            // In coin-cell mode no test is created, and any existing DirectCpTest is kept as it
            // is.
            if (_dscCalibrationService.IsCoinCell)
                return;

            // The null check makes Initialize idempotent: a second call with a test already stored
            // changes nothing.
            if (_dscCalibrationService.DirectCpTest == null)
            {
                var test = (IDscTest)TestService.CreateTest(MercuryTestStatus.Success);
                // The status is overwritten right after creation, so the stored test starts out in
                // the Started state.
                test.Status = MercuryTestStatus.Started;

                // The A/B/C sample flags are copied only on a multi-sample cortex node; otherwise
                // the procedure keeps whatever values CreateTest gave it.
                if (_instrumentService.Cortex is InstrumentMercuryDsc.Nodes.DSCMultiSampleCortexNode dscmultiSampleService)
                {
                    // A procedure that is not an IDscProcedure would throw an InvalidCastException
                    // here.
                    var procedure = (IDscProcedure)test.Procedure;
                    procedure.UseSampleA = dscmultiSampleService.UseSampleA;
                    procedure.UseSampleB = dscmultiSampleService.UseSampleB;
                    procedure.UseSampleC = dscmultiSampleService.UseSampleC;

                }

                _dscCalibrationService.DirectCpTest = test;
                // The type is set after storing, through the service property, so the stored test
                // is tagged as a standard heat-capacity calibration.
                _dscCalibrationService.DirectCpTest.TestType = MercuryProcedureType.CalibrationStdHeatCapacity;


            }



        }
    }
}

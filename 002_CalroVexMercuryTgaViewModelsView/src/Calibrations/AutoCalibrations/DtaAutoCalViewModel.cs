/*
 * Makes sure the TGA calibration service holds a DTA calibration test. When it has none, a locked
 * test is created, marked with calibration status, sample pan 1, the CalibrationTgaDta type and
 * template updating, and a clone of it is stored. This check runs on construction and again when
 * the model raises "ReInitialize".
 */
using System.ComponentModel;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;
using CalroVex.MercuryTGATestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryTGACalibrationService;

namespace CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public class DtaAutoCalViewModel : AutoCalibrationTabViewModel, IDtaAutoCalViewModel
    {
        private ITgaCalibrationService _calService;
        public DtaAutoCalViewModel()
        {
            _calService = Model as ITgaCalibrationService;
            Initialize();
        }

        private void Initialize()
        {
            // A test that is already stored is kept, so reinitializing never overwrites user
            // edits.
            if (_calService.DtaTest == null)
            {
                var test = (ITgaTest) Model.TestService.CreateTest(MercuryTestStatus.Locked);
                test.Status = MercuryTestStatus.Calibration;
                test.SamplePanNumber = 1;
                test.TestType = MercuryProcedureType.CalibrationTgaDta;
                test.UpdateTemplate = true;
                _calService.DtaTest = (ITgaTest) test.Clone();
            }
        }

        protected override void Model_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.Model_OnPropertyChanged(sender, e);
            if (e.PropertyName == "ReInitialize")
            {
                Initialize();
            }
        }
    }
}

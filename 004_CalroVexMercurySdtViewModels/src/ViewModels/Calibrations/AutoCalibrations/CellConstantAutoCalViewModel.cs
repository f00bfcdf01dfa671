/*
 * Binds the shared auto-calibration base to the cell constant parts of the SDT calibration
 * service. The calibration and verification run lists, the two follow-on flags and the calibration
 * mode all read and write the service's cell constant properties, and runs are typed as cell
 * constant calibration or standard cell constant verification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Prism.Commands;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;
using CalroVex.MercurySDTCalibrationService;
using CalroVex.MercurySDTTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations
{
    /// <summary>
    /// View model for the cell constant auto-calibration page; it keeps the SDT calibration
    /// service's cell constant calibration and verification runs in step with the page's options.
    /// </summary>
    class CellConstantAutoCalViewModel : SdtStandardAutoCalViewModelBase, ICellConstantAutoCalViewModel
    {
        public CellConstantAutoCalViewModel(IMercuryInstrument instrumentService, ITestService testService, IUnitsService unitsService)
            : base(instrumentService, testService, unitsService)
        {
        }

        /// <summary>
        /// Cloned calibration runs are given this type, and Initialize loads the instrument's
        /// procedure of this type into the common test.
        /// </summary>
        protected override MercuryProcedureType CalProcedureType => MercuryProcedureType.CalibrationCellConstant;

        protected override MercuryProcedureType VerifyProcedureType => MercuryProcedureType.StandardVerifyCellConstant;

        /// <summary>
        /// Write-only: the base sets it each time the calibration radio changes, to true or false.
        /// </summary>
        protected override bool CalCalibrationMode { set => _sdtCalibrationService.CellConstantCalCalibrationMode = value; }

        protected override List<ITest> CalTests
        {
            get => _sdtCalibrationService.CellConstantCalTests;
            set => _sdtCalibrationService.CellConstantCalTests = value;
        }

        protected override List<ITest> VerifyTests
        {
            get => _sdtCalibrationService.CellConstantVerifyTests;
            set => _sdtCalibrationService.CellConstantVerifyTests = value;
        }

        /// <summary>
        /// LoadInTests reads this back from the service to restore the verify-after-calibration
        /// checkbox.
        /// </summary>
        protected override bool CalVerifyAfterCal
        {
            get => _sdtCalibrationService.CellConstCalVerifyAfterCal;
            set => _sdtCalibrationService.CellConstCalVerifyAfterCal = value;
        }

        protected override bool VerifyCalIfFail
        {
            get => _sdtCalibrationService.CellConstVerifyCalIfFail;
            set => _sdtCalibrationService.CellConstVerifyCalIfFail = value;
        }
    }
}

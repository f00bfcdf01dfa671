/*
 * Fills in the temperature-specific slots of the shared SDT auto-calibration base class: the
 * calibration and verification procedure types, and properties that read and write the temperature
 * lists and flags on the inherited _sdtCalibrationService. No field is declared here, so each
 * property value the base reads or writes through these overrides is held by that service.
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
    /// View model for the temperature auto-calibration page; it keeps the SDT calibration
    /// service's temperature calibration and verification runs in step with the page's options.
    /// </summary>
    class TempAutoCalViewModel : SdtStandardAutoCalViewModelBase, ITempAutoCalViewModel
    {
        /// <summary>
        /// Passes the three services straight to the base; this class adds no state of its own.
        /// </summary>
        public TempAutoCalViewModel(IMercuryInstrument instrumentService, ITestService testService, IUnitsService unitsService)
            : base(instrumentService, testService, unitsService)
        {
        }

        protected override MercuryProcedureType CalProcedureType => MercuryProcedureType.CalibrationTemperature;

        protected override MercuryProcedureType VerifyProcedureType => MercuryProcedureType.StandardVerifyTemperature;

        /// <summary>
        /// Write-only: there is no getter, so the mode can be set through the base but not read
        /// back here.
        /// </summary>
        protected override bool CalCalibrationMode { set => _sdtCalibrationService.TempCalCalibrationMode = value; }

        protected override List<ITest> CalTests
        {
            // Get and set both forward to the service's TempCalTests, so the base works on the
            // service's calibration list rather than on a field here.
            get => _sdtCalibrationService.TempCalTests;
            set => _sdtCalibrationService.TempCalTests = value;
        }

        protected override List<ITest> VerifyTests
        {
            // Kept apart from TempCalTests, so verification runs use their own list.
            get => _sdtCalibrationService.TempVerifyTests;
            set => _sdtCalibrationService.TempVerifyTests = value;
        }

        protected override bool CalVerifyAfterCal
        {
            get => _sdtCalibrationService.TempCalVerifyAfterCal;
            set => _sdtCalibrationService.TempCalVerifyAfterCal = value;
        }

        protected override bool VerifyCalIfFail
        {
            get => _sdtCalibrationService.TempVerifyCalIfFail;
            set => _sdtCalibrationService.TempVerifyCalIfFail = value;
        }
    }
}

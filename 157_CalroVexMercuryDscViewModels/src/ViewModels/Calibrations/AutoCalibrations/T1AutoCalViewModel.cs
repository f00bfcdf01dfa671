/*
 * Keeps the DSC calibration service's T1 calibration test list in a usable state and exposes a
 * checkbox that adds or removes a second, verification entry. Initialize builds a one-entry list
 * holding a new aluminum hermetic T1 test when the list is null or empty. Otherwise it derives the
 * checkbox from the list length, where exactly two entries means verification is on. It runs from
 * the constructor and again when Model_OnPropertyChanged sees "ReInitialize" or "LastUsedLoaded".
 * Toggling VerifyCheckBox clones entry 0 into index 1 or removes index 1, so the list moves
 * between one and two entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryDSCCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.MercuryDSCTestService;

namespace CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations
{
    internal class T1AutoCalViewModel : AutoCalibrationBase<ICalibrationService>, IT1AutoCalViewModel
    {

        private readonly IApplicationService _applicationService;
        private readonly IDscCalibrationService _dscCalibrationService;
        /// <summary>
        /// Backing field that Initialize sets directly, so syncing from the list never triggers the
        /// setter's clone or remove logic.
        /// </summary>
        private bool _verifyCheckBox;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="applicationService"> The Application Service Object</param>
        /// <param name="instrumentService">The instrument service object</param>
        /// <param name="testService">The Test service object</param>
        /// <param name="unitsService">The Units service object</param>

        public T1AutoCalViewModel(
            IApplicationService applicationService,
            IMercuryInstrument instrumentService,
            ITestService testService,
            IUnitsService unitsService)
            : base(instrumentService, testService, unitsService)
        {
            _applicationService = applicationService ?? throw new ArgumentNullException(nameof(applicationService));
            // There is no explicit subscription here; reload notifications arrive through the
            // Model_OnPropertyChanged override instead.
            _dscCalibrationService = Model as IDscCalibrationService;

            Initialize();

        }

        /// <summary>
        /// Validate the Pan Selection checkbox
        /// </summary>
        /// <returns>True/False</returns>
        public bool VerifyCheckBox
        {
            get => _verifyCheckBox;

            set
            {

                _verifyCheckBox = value;
                RaisePropertyChanged(nameof(VerifyCheckBox));

                // Turning verification on with one entry clones entry 0 into index 1; with two
                // entries, the existing second entry is reused.
                if (value == true)
                {
                    // The clone goes through ICloneable and then Test, so entry 0 must be a Test
                    // that implements ICloneable.
                    if (_dscCalibrationService.T1CalibrationTest.Count == 1)
                        _dscCalibrationService.T1CalibrationTest.Insert(1, (ITest)(Test)((ICloneable)_dscCalibrationService.T1CalibrationTest[0]).Clone());

                    // The second entry is retyped as a verification run whether it was just cloned
                    // or already present.
                    _dscCalibrationService.T1CalibrationTest[1].TestType = MercuryProcedureType.T1_Verification;
                    _dscCalibrationService.T1CalibrationTest[1].Procedure = _dscCalibrationService.T1CalibrationTest[1].Procedure;

                }
                else
                {

                    // Removal happens only when there are exactly two entries; with one entry,
                    // unchecking leaves the list as it is.
                    if (_dscCalibrationService.T1CalibrationTest.Count == 2)
                        _dscCalibrationService.T1CalibrationTest.Remove(_dscCalibrationService.T1CalibrationTest[1]);

                }
            }

        }

        /// <summary>
        /// This Method is used to for property changed event  .
        /// </summary>
        /// <param name="sender">Model</param>
        /// <param name="e">OnPropertyChangedEvent args</param>
        protected override void Model_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The base handling runs first, and then the T1 list is rebuilt or resynced for the
            // two reload names.
            base.Model_OnPropertyChanged(sender, e);
            if (e.PropertyName == "ReInitialize" || e.PropertyName == "LastUsedLoaded")
            {
                Initialize();

            }
        }
        /// <summary>
        ///  This Method is used to Creates a new instance .
        /// </summary>
        private void Initialize()
        {

            // A null list and an empty list are both treated as having no T1 test.
            if (_dscCalibrationService.T1CalibrationTest == null || _dscCalibrationService.T1CalibrationTest.Count == 0)
            {
                var tempTest = (IDscTest)TestService.CreateTest(MercuryTestStatus.Success);
                tempTest.TestType = MercuryProcedureType.CalibrationT1;
                tempTest.Status = MercuryTestStatus.Started;
                // FirstOrDefault yields null when the instrument lists no aluminum hermetic pan.
                tempTest.SelectedPanType = InstrumentService.PanTypesList.FirstOrDefault(x => x.PanType == MercuryPanTypesEnum.AluminumHermetic);
                // Loads the instrument's CalibrationT1 procedure using this test's own upper and
                // lower limits.
                tempTest.FromInstrument(InstrumentService.GetProcedureOfType(MercuryProcedureType.CalibrationT1, ((ITest)tempTest).UpperLimit, ((ITest)tempTest).LowerLimit), null);
                // Both pans start at pan number 0 with zero pan and sample mass.
                tempTest.ReferencePanNumber = 0;
                tempTest.ReferencePan.SampleMass.DoubleValue = 0;
                tempTest.ReferencePan.PanMass.DoubleValue = 0;

                tempTest.SamplePanNumber = 0;
                tempTest.SamplePan.PanMass.DoubleValue = 0;
                tempTest.SamplePan.SampleMass.DoubleValue = 0;
                tempTest.SamplePan.PanType = MercuryPanTypesEnum.AluminumHermetic;

                // The reference pan type must be set before the lookup below, which matches on it.
                tempTest.ReferencePan.PanType = MercuryPanTypesEnum.AluminumHermetic;
                // New Pan Type
                tempTest.SelectedPanType = InstrumentService.PanTypesList.FirstOrDefault(x => x.PanType == tempTest.ReferencePan.PanType);
                // Reassigned after FromInstrument, so the stored test always ends with type
                // CalibrationT1.
                tempTest.TestType = MercuryProcedureType.CalibrationT1;
                tempTest.UpdateTemplate = true;

                // A single-entry list corresponds to the checkbox being off.
                _dscCalibrationService.T1CalibrationTest = new List<ITest> { tempTest };

            }
            else
            {
                // Writes the field rather than the property, so syncing the checkbox never clones
                // or removes entries; the event still updates the UI.
                _verifyCheckBox = _dscCalibrationService.T1CalibrationTest.Count == 2;
                RaisePropertyChanged(nameof(VerifyCheckBox));
            }
        }


    }
}

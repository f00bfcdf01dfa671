/*
 * Supplies the cell-conditioning step of the auto-calibration with a test, and exposes the pan
 * type list and selected pan type for binding. As with the baseline step, Initialize creates the
 * test at construction and on a "ReInitialize" model change, but only when the service holds none.
 * SelectedPanType is resolved against PanTypeList by pan-type enum, so what it returns either
 * comes from that list or is null.
 */
using System;
using System.Collections.Generic;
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

namespace CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations
{
    internal class CellConditioningAutoCalViewModel : AutoCalibrationBase<ICalibrationService>, ICellConditioningAutoCalViewModel
    {
        private IApplicationService _applicationService;
        private readonly IDscCalibrationService _dscCalibrationService;
        /// <summary>
        /// Starts empty, and List.Find on an empty list returns null, so SelectedPanType stays null
        /// until a list containing the matching pan type is assigned.
        /// </summary>
        private List<MercuryPanType> _panTypeList = new List<MercuryPanType>();

        public CellConditioningAutoCalViewModel(IApplicationService applicationService,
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

        /// <summary>
        /// Without a test, the getter defaults to the aluminum entry; with one, it matches the
        /// test's pan type. The setter writes straight into the test, so it needs
        /// CellConditioningTest to exist.
        /// </summary>
        public MercuryPanType SelectedPanType
        {
            get
            {
                if (_dscCalibrationService.CellConditioningTest == null)
                {
                    return PanTypeList.Find(item => item.PanType == MercuryPanTypesEnum.PAN_ALUMINUM);
                }
                // Returns null if the test has no selected pan type, which the Initialize code
                // never sets.
                return PanTypeList.Find(item => item.PanType == _dscCalibrationService.CellConditioningTest.SelectedPanType?.PanType);
            }
            set
            {
                _dscCalibrationService.CellConditioningTest.SelectedPanType = value;
                RaisePropertyChanged(nameof(SelectedPanType));
            }
        }

        public List<MercuryPanType> PanTypeList
        {
            get
            {
                return _panTypeList;
            }

            // Only the PanTypeList change is raised, so bindings to SelectedPanType are not told
            // that the list it is looked up in has changed.
            set
            {
                _panTypeList = value; 
                RaisePropertyChanged(nameof(PanTypeList));
            }
        }

        private void Initialize()
        {
            if (_dscCalibrationService.CellConditioningTest == null)
            {
                // Unlike the baseline step, the reference pan is zeroed before FromInstrument, so
                // any reference-pan values the procedure load writes are kept.
                var cellConditioningTest =
                    (IDscTest)TestService.CreateTest(MercuryTestStatus.LOADED);
                cellConditioningTest.TestType = MercuryProcedureType.StandardCellConditioning;
                cellConditioningTest.Status = MercuryTestStatus.EXECUTING;
                cellConditioningTest.ReferencePanNumber = 0;
                cellConditioningTest.ReferencePan.SampleMass.DoubleValue = 0;
                cellConditioningTest.ReferencePan.PanMass.DoubleValue = 0;
                cellConditioningTest.FromInstrument(InstrumentService.GetProcedureOfType(MercuryProcedureType.StandardCellConditioning, cellConditioningTest.UpperLimit, cellConditioningTest.LowerLimit), null);
                _dscCalibrationService.CellConditioningTest = cellConditioningTest;
            }
        }
    }
}

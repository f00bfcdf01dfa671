using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDSCTestService;

namespace CalroVex.MercuryDSCCalibrationService
{
    /// <summary>
    /// This is the interface for the DSC CalibrationService
    /// </summary>
    public interface IDscCalibrationService : ICalibrationService
    {
        /// <summary>
        /// Gets and sets list of tzero tests. There is one test per pan geometry supported.
        /// </summary>
        List<ITest> TzeroTests
        {
            // One list entry per supported pan geometry, so callers index these lists by geometry
            // rather than by run order.
            get;
            set;
        }

        /// <summary>
        /// Gets and sets list of t1 calibration test. There is one test per pan geometry supported.
        /// </summary>
        List<ITest> T1CalibrationTest
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets list of temperature calibration tests. There is one test per pan geometry supported.
        /// </summary>
        List<ITest> TempCalTests
        {
            // Temperature calibration tests, one per pan geometry, paired with the verification
            // list below so either can be run for the chosen pan.
            get;
            set;
        }

        /// <summary>
        /// Gets and sets list of temperature verification tests. There is one test per pan geometry supported.
        /// </summary>
        List<ITest> TempVerifyTests
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets list of cell constant calibration tests. There is one test per pan geometry supported.
        /// </summary>
        List<ITest> CellConstantCalTests
        {
            // Cell constant calibration tests, one per pan geometry, paired with the cell constant
            // verification list.
            get;
            set;
        }

        /// <summary>
        /// Gets and sets list of cell constant verification tests. There is one test per pan geometry supported.
        /// </summary>
        List<ITest> CellConstantVerifyTests
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets direct heat capacity test.
        /// </summary>
        IDscTest DirectCpTest
        {
            // The heat capacity and conditioning tests are single instances, not per-geometry
            // lists.
            get;
            set;
        }

        /// <summary>
        /// Gets and sets reverse heat capacity test.
        /// </summary>
        IDscTest RevCpTest
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets the cell conditioning test.
        /// </summary>
        IDscTest CellConditioningTest
        {
            // Runs only when CellConditioningChecked is set.
            get;
            set;
        }

        /// <summary>
        /// Gets and sets the baseline test for the pan geometry that user has picked
        /// </summary>
        IDscTest BaselineTest
        {
            // Only the baseline test for the pan geometry the user picked is held here, unlike the
            // per-geometry lists above.
            get;
            set;
        }

        /// <summary>
        /// Gets and sets the baseline test for the manufacturing
        /// </summary>
        IDscTest MfgBaselineTest
        {
            // Separate from the user baseline; the UseMfgBaselineTest flag selects whether this
            // one is used.
            get;
            set;
        }

        /// <summary>
        /// Gets and sets the stabilization test for the manufacturing
        /// </summary>
        IDscTest MfgStabilizationTest
        {
            // Runs only when MfgStabilizationChecked is set.
            get;
            set;
        }

        /// <summary>
        /// Gets and sets whether the cell conditioning calibration test is checked or not.
        /// </summary>
        bool CellConditioningChecked
        {
            // The checked flags record the user's choice of which steps to run; each one pairs
            // with the test or test list of the same step.
            get;
            set;
        }

        /// <summary>
        /// Gets and sets whether the baseline test is checked or not.
        /// </summary>
        bool BaselineCycleChecked
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets whether the mfg baseline test is checked or not.
        /// </summary>
        bool UseMfgBaselineTest
        {
            // Chooses the manufacturing baseline test rather than marking a user step, so it sits
            // apart from the other checked flags.
            get;
            set;
        }

        /// <summary>
        /// Gets and sets whether the mfg stabilization test is checked or not.
        /// </summary>
        bool MfgStabilizationChecked
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets whether the tzero calibration test is checked or not.
        /// </summary>
        bool TzeroChecked
        {
            get;
            // Tzero calibration and verification are chosen separately, so verification can run
            // without recalibrating.
            set;
        }

        /// <summary>
        /// Gets and sets whether the tzero verification test is checked or not.
        /// </summary>
        bool TzeroVerifyChecked
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets whether T1 calibration test is checked or not.
        /// </summary>
        bool T1Checked
        {
            get;
            // T1 has no verification flag of its own in this interface.
            set;
        }

        /// <summary>
        /// Gets and sets whether temperature calibration is checked or not.
        /// </summary>
        bool TempCalChecked
        {
            // The three temperature flags below set how verification and calibration combine:
            // calibrate only when verification fails, verify again after calibrating, or verify
            // first to decide.
            get;
            set;
        }

        /// <summary>
        /// Gets and sets whether cell constant calibration is checked or not.
        /// </summary>
        bool CellConstChecked
        {
            // The cell constant mode flags below follow the same three rules as the temperature
            // flags.
            get;
            set;
        }

        /// <summary>
        /// Gets and sets whether direct heat capacity is checked or not.
        /// </summary>
        bool DirectCpChecked
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets whether reverse heat capacity is checked or not.
        /// </summary>
        bool RevCpChecked
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets whether temperature verification should do cal only if verify fails.
        /// </summary>
        bool TempCalCalibrationMode { get; set; }

        /// <summary>
        /// Gets and sets whether a temperature verification is to be done after invoking the temperature calibration branching logic.
        /// </summary>
        bool TempCalVerifyAfterCal { get; set; }

        /// <summary>
        /// Gets and sets whether temperature verification cal be done to determine whether temperature calibration is to be done
        /// </summary>
        bool TempVerifyCalIfFail { get; set; }

        /// <summary>
        /// Gets and sets whether Cell Constant should do cal only if verify fails.
        /// </summary>
        bool CellConstantCalCalibrationMode { get; set; }

        /// <summary>
        /// Gets and sets whether a cell constant verification is to be done after invoking the cell constant calibration branching logic.
        /// </summary>
        bool CellConstCalVerifyAfterCal { get; set; }

        /// <summary>
        /// Gets and sets whether cell constant verification can be done to determine whether cell constant calibration is to be done
        /// </summary>
        bool CellConstVerifyCalIfFail { get; set; }

        /// <summary>
        /// Flag that stores if we're in T4P mode or not.
        /// </summary>
        bool InT4PMode { get; set; }

        /// <summary>
        /// Determines if our pan geometry is coin cell
        /// </summary>
        bool IsCoinCell { get; }
        
        /// <summary>
        /// Gets and sets the Isothermal cell constant calibration is checked or not
        /// </summary>
        bool IsothermalCellConstantChecked {get; set;}

        /// <summary>
        /// Gets and sets list of isothermal cell constant calibration tests.
        /// </summary>
        List<ITest> IsothermalCellConstantCalTests {get; set;}
        /// <summary>
        /// Isothermal cell constant verification tests, kept apart from the calibration list so
        /// verification can run or repeat without recalibrating.
        /// </summary>
        List<ITest> IsothermalCellConstantVerifyTests {get; set;}

        /// <summary>
        /// Gets And sets the isothermal kcell cal firing time requested by the user
        /// </summary>
        double IsothermalKCellPulseWidthSeconds {get; set;}

        /// <summary>
        /// Gets and sets the isothermic kcell cal hold before firing time requested by the user
        /// </summary>
        double IsothermalKCellHoldTimeMinutes {get; set;}
    }
}

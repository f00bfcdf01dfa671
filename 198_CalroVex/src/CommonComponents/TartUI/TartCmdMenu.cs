/*
 * Holds the string identifiers for menu commands, grouped by the build, tools, calibrate and
 * acquire comments. Each value is the same text as its constant's name, so a command shows up as
 * readable text wherever it is compared or logged. No two values repeat, so each identifier can
 * serve as a switch case label or a dictionary key. Because the fields are const, their values are
 * compiled into the code that uses them, so changing a value means rebuilding every assembly that
 * refers to it.
 */
namespace CalroVex.CommonComponents.TartUI
{
    /// <summary>
    /// Only constants are declared here, so the class is never needed as an instance.
    /// </summary>
    public class TartCmdMenu
    {

        #region Menu Command Identifiers
        //Build
        public const string ViewCompiler = "ViewCompiler";
        /// <summary>
        /// Multi-step and single-step setup are separate commands and are not selected by a
        /// parameter.
        /// </summary>
        public const string FileSetupMultiStep = "FileSetupMultiStep";
        public const string FileSetupSingleStep = "FileSetupSingleStep";
        public const string CreepPreTest = "CreepPreTest";
        //Tools
        public const string AresToolExpansionCal = "AresToolExpansionCal";
        public const string AresG2Config = "AresG2Config";
        public const string RSAToolMassCal = "RSAToolMassCal";
        //Calibrate
        public const string CalibrateTqNormal = "CalibrateTqNormal";
        /// <summary>
        /// Filter calibration and its results view have separate identifiers; the phase, AD gain
        /// and magnet temperature calibrations follow the same pairing.
        /// </summary>
        public const string CalibrateFilter = "CalibrateFilter";
        public const string CalibrateFilterResults = "CalibrateFilterResults";
        public const string CalibratePhase = "CalibratePhase";
        public const string CalibratePhaseResults = "CalibratePhaseResults";
        public const string CalibrateOSPPhaseResults = "CalibrateOSPPhaseResults";
        public const string CalibrateOSPForcePos = "CalibrateOSPForcePos";
        public const string CalibrateADGain = "CalibrateADGain";
        public const string CalibrateADGainResults = "CalibrateADGainResults";
        public const string CalibrateCommutation = "CalibrateCommutation";
        public const string CalibrateMapping = "CalibrateMapping";
        public const string CalibrateImpairments = "CalibrateImpairments";
        public const string CalibrateCompliance = "CalibrateCompliance";
        /// <summary>
        /// Loading and saving calibration files are separate commands rather than one command with
        /// a direction.
        /// </summary>
        public const string CalibrateLoadFile = "CalibrateLoadFile";
        public const string CalibrateSaveFile = "CalibrateSaveFile";
        public const string CalibrateMotorTq = "CalibrateMotorTq";
        public const string CalibrateRestore = "CalibrateRestore";
        public const string CalibrateAdvanced = "CalibrateAdvanced";
        public const string CalibrateBathFriction = "CalibrateBathFriction";
        public const string CalibrateTempOffset = "CalibrateTempOffset";
        public const string CalibrateMagTemp = "CalibrateMagTemp";
        public const string CalibrateMagTempResults = "CalibrateMagTempResults";
        public const string CalibrateRSADeflection = "CalibrateRSADeflection";
        public const string CalibrateRSAMotorForce = "CalibrateRSAMotorForce";
        public const string CalibrateDSP = "CalibrateDSP";
        //Acquire
        public const string DataAppend = "DataAppend";
        /// <summary>
        /// Commands that act on a running acquisition, such as abort, ISE pause and resume, and
        /// skip, are defined here alongside the view commands.
        /// </summary>
        public const string AbortAcq = "AbortAcq";
        public const string ZeroMotor = "ZeroMotor";
        public const string ViewDSPLog = "ViewDSPLog";
        public const string ViewTDBSave = "ViewTDBSave";
        /// <summary>
        /// Pause and resume are two identifiers, so the caller picks one based on the current
        /// state.
        /// </summary>
        public const string IsePause = "IsePause";
        public const string IseResume = "IseResume";
        /// <summary>
        /// Some calibration and results commands sit under the acquire heading, so grouping by
        /// heading does not follow the name prefix.
        /// </summary>
        public const string CalibrateFilterOSP = "CalibrateFilterOSP";
        public const string FilterOSPResults = "FilterOSPResults";
        public const string CalibrateDispOSP = "CalibrateDispOSP";
        public const string SetOrientationAngle = "SetOrientationAngle";
        public const string ViewMacros = "ViewMacros";
        public const string CalibrateDMAForcePos = "CalibrateDMAForcePos";
        public const string DMAClampWiz = "DMAClampWiz";
        public const string DMAClampTester = "DMAClampTester";
        public const string DoSkip = "DoSkip";
        public const string RunISEScript = "RunISEScript";
        public const string AnalyzeDMAForcePosData = "AnalyzeDMAForcePosData";
        /// <summary>
        /// Each analysis command names a different kind of DMA data: force position, inertia phase
        /// or encoder correction.
        /// </summary>
        public const string AnalyzeDMAInertiaPhaseData = "AnalyzeDMAInertiaPhaseData";
        public const string AnalyzeDMAEncoderCorrData = "AnalyzeDMAEncoderCorrData";
        public const string ViewDMAForm = "ViewDMAForm";
        /// <summary>
        /// Starting, ending, toggling and updating DMA manual mode each have their own identifier,
        /// so toggle is separate from the explicit start and end.
        /// </summary>
        public const string StartDMAManual = "StartDMAManual";
        public const string EndDMAManual = "EndDMAManual";
        public const string ToggleDMAManual = "ToggleDMAManual";
        public const string UpdateDMAManual = "UpdateDMAManual";
        public const string InstrumentCalPanel = "InstrumentCalPanel";
        /// <summary>
        /// The general instrument calibration panel and the DMA one are separate commands.
        /// </summary>
        public const string DMAInstrCalPanel = "DMAInstrCalPanel";
        public const string ShowDmaReboot = "ShowDmaReboot";
        public const string DownloadData = "DownloadData";
        /// <summary>
        /// Anything that dispatches these commands must match the exact text, since the values are
        /// plain strings with no enum behind them.
        /// </summary>
        public const string ToggleProcedureMode = "ToggleProcedureMode";

        #endregion //Menu Command IDs
    }
}

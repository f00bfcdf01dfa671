using System.Text;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;
using System.Windows.Forms;
using CalroVex.CommonComponents.TartUI.G3.Calibration;

namespace CalroVex.CommonComponents.TartUI.G3
{
    /// <summary>
    /// Command names used by calibration scripts. Each value equals its constant name, so renaming
    /// a value breaks scripts that refer to the old text.
    /// </summary>
    public class TartCmdMenu
    {
        public const string ToggleDataMode = "ToggleDataMode";
        // ISE
        public const string FileSetupMultiStep = "FileSetupMultiStep";
        // ISE
        public const string FileSetupSingleStep = "FileSetupSingleStep";
        // ISE
        public const string CreepPreTest = "CreepPreTest";
        // G2
        public const string AresToolExpansionCal = "AresToolExpansionCal";
        // G2
        public const string AresG2Config = "AresG2Config";
        // G2
        public const string RSAToolMassCal = "RSAToolMassCal";
        /// <summary>
        /// The comments above the constants list the instrument families that use each command.
        /// </summary>
        public const string CalibrateTqNormal = "CalibrateTqNormal";
        // TARZAN + PERSEPHONE
        public const string CalibrateFilter = "CalibrateFilter";
        // TARZAN + PERSEPHONE
        public const string CalibrateFilterResults = "CalibrateFilterResults";
        // TARZAN + PERSEPHONE
        public const string CalibratePhase = "CalibratePhase";
        public const string CalibratePhaseResults = "CalibratePhaseResults";
        public const string CalibrateOSPPhaseResults = "CalibrateOSPPhaseResults";
        public const string CalibrateOSPForcePos = "CalibrateOSPForcePos";
        // TARZAN + PERSEPHONE
        public const string CalibrateADGain = "CalibrateADGain";
        // TARZAN + PERSEPHONE
        public const string CalibrateADGainResults = "CalibrateADGainResults";
        // Persephone only
        public const string CalibrateCommutation = "CalibrateCommutation";
        // Persephone only - Mapping
        public const string CalibrateMapping = "CalibrateMapping";
        // Persephone only
        public const string CalibrateImpairments = "CalibrateImpairments";
        // PERSEPHONE
        public const string CalibrateCompliance = "CalibrateCompliance";
        // TARZAN
        public const string CalibrateLoadFile = "CalibrateLoadFile";
        // TARZAN
        public const string CalibrateSaveFile = "CalibrateSaveFile";
        public const string CalibrateMotorTq = "CalibrateMotorTq";
        public const string CalibrateRestore = "CalibrateRestore";
        // TARZAN
        public const string CalibrateAdvanced = "CalibrateAdvanced";
        // TARZAN + PERSEPHONE
        public const string CalibrateBathFriction = "CalibrateBathFriction";

        public const string CalibrateTempOffset = "CalibrateTempOffset";
        // TARZAN
        public const string CalibrateMagTemp = "CalibrateMagTemp";
        // TARZAN
        public const string CalibrateMagTempResults = "CalibrateMagTempResults";
        // G2
        public const string CalibrateRSADeflection = "CalibrateRSADeflection";
        // G2
        public const string CalibrateRSAMotorForce = "CalibrateRSAMotorForce";
        /// <summary>
        /// The values below are matched as plain strings, so they must stay unique across this
        /// class.
        /// </summary>
        public const string CalibrateDSP = "CalibrateDSP";
        public const string DataAppend = "DataAppend";
        public const string AbortAcq = "AbortAcq";
        public const string ZeroMotor = "ZeroMotor";
        // used for diagnostics to review the version and name of downloaded dsp file
        public const string ViewDSPLog = "ViewDSPLog";
        public const string ViewTDBSave = "ViewTDBSave";
        // used for diagnostics to create an archive for customer service
        public const string DownloadLogArchive = "DownloadLogArchive";
        // PERSEPHONE file setup
        public const string IsePause = "IsePause";
        // PERSEPHONE file setup
        public const string IseResume = "IseResume";
        // PERSEPHONE file setup
        public const string RunISEScript = "RunISEScript";
        // TARZAN
        public const string CalibrateFilterOSP = "CalibrateFilterOSP";
        // TARZAN
        public const string FilterOSPResults = "FilterOSPResults";
        // TARZAN, CalibrateDispOSP
        public const string CalibrateDispOSP = "CalibrateDispOSP";

        // set by hall sensor and used in "auto" mode
        public const string SetOrientationAngle = "SetOrientationAngle";
        // used with XML - used to prompt for Continue/Abort with Notify WindowsOnlyCaption
        public const string BulkTransfer = "BulkTransfer";


        // part of "Standard" DMA cal process, after manual cal continues with Solid Encoder Corr and force cal.
        public const string CalibrateDMAForcePos = "CalibrateDMAForcePos";

        // Experimental DMA clamp calibration procedure
        public const string DMAClampWiz = "DMAClampWiz";
        /// <summary>
        /// Belongs with the experimental clamp procedure above.
        /// </summary>
        public const string DMAClampTester = "DMAClampTester";

        // Continue button is disabled and only enabled when this command is sent.
        // xml for the the RSA DMA calibration categories
        public const string DoSkip = "DoSkip";

        /// <summary>
        /// These commands start analysis of recorded DMA data rather than driving the instrument.
        /// </summary>
        public const string AnalyzeDMAForcePosData = "AnalyzeDMAForcePosData";
        public const string AnalyzeDMAInertiaPhaseData = "AnalyzeDMAInertiaPhaseData";
        public const string AnalyzeDMAEncoderCorrData = "AnalyzeDMAEncoderCorrData";

        // open the DMA Results form standalone
        public const string ViewDMAForm = "ViewDMAForm";
        /// <summary>
        /// Start, end, toggle and update commands for the manual DMA step; keep their names in step
        /// with the scripts that send them.
        /// </summary>
        public const string StartDMAManual = "StartDMAManual";
        public const string EndDMAManual = "EndDMAManual";
        public const string ToggleDMAManual = "ToggleDMAManual";
        public const string UpdateDMAManual = "UpdateDMAManual";

        // base class for DMA Panel - contains help docking etc.
        public const string InstrumentCalPanel = "InstrumentCalPanel";
        // base class for DMA Panel - contains help docking etc.
        public const string DMAInstrCalPanel = "DMAInstrCalPanel";
        /// <summary>
        /// Shows the DMA reboot prompt.
        /// </summary>
        public const string ShowDmaReboot = "ShowDmaReboot";

        /// <summary>
        /// Data transfer and mode switching commands shared by the script runner.
        /// </summary>
        public const string DownloadData = "DownloadData";
        public const string ToggleProcedureMode = "ToggleProcedureMode";

        /// <summary>
        /// External input used to initiate process using configuration wizard.
        /// </summary>
        public const string ConvertG2 = "ConvertG2";
    } // TartCmdMenu
} // ns: CalroVex.CommonComponents.TartUI.G3

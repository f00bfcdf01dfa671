using System.Collections.Generic;
using System.IO;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonTestService
{
    /// <summary>
    /// What the test service asks of the instrument plug-in: the instrument, its test types,
    /// modes and signals, standards, the sample tray and calibration summaries read from a test.
    /// </summary>
    public interface ITestServiceTriosPluginDelegate
    {
        IMercuryInstrument TheMercuryInstrument { get; }

        string GetTestTypeName(MercuryProcedureType testType);

        List<KeyValuePair<MercuryProcedureType, string>> GetTestList();

        List<KeyValuePair<MercuryProcedureType, string>> GetTestList(MercuryTestMode testMode, ApplicationUserLevel userLevel);

        List<KeyValuePair<MercuryTestMode, string>> GetModeList(ApplicationUserLevel userLevel);

        List<int> GetUserLevelSignals(ApplicationUserLevel userLevel);

        Dictionary<int, string> ExtraSignalList(bool modulated);

        string GetRunNumberToken();

        ICalibrationSummaryBase ReadDerivedCalSummary(CalibrationTypes type, BinaryReader reader, ITestService testService = null);

        List<MercuryTemperatureKCellStandard> GetTemperatureStandardTable();

        List<MercuryHeatCpStandard> GetHeatCpStandards();

        List<IThermalPan> GetDefaultTray();

        bool SaveTray(List<IThermalPan> tray, string path = "");

        bool LoadTray(out List<IThermalPan> tray, string path = "");
    }
}

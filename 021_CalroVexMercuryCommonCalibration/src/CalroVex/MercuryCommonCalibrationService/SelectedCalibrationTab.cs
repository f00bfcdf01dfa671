/*
 * Lists the calibration view's pages. No values are set explicitly, so each member's number is its
 * position from Setup = 0, and inserting or reordering members renumbers those after it.
 */
namespace CalroVex.MercuryCommonCalibrationService
{
    /// <summary>
    /// The page shown in the calibration view.
    /// </summary>
    public enum SelectedCalibrationTab
    {
        Setup,
        Tzero,
        Temperature,
        HeatCapacity,
        CellConstant,
        Data,
        Compliance,
        Force,
        ForceCalibration,
        Manufacturing,
        Mfg,
        Weight,
        Unit,
        DTA,
        Finish,
        Services,
        Probe,
        CTE,
        MTMA,
        Humidity,
        Phase,
        RoomTemp
    }
}

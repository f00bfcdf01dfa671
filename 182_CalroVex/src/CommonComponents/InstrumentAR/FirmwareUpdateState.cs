/*
 * Numbers firmware update states explicitly from 0 to 8, so their stored numeric values stay fixed
 * even if members are reordered.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Firmware update flags
    /// </summary>
    public enum FirmwareUpdateState
    {
        Idle = 0,
        SendingCommand = 1,
        SendingData = 2,
        Updating = 3,
        TryingToReconnect = 4,
        ProgramCompleted = 5,
        Completed = 6,
        StartingTouchscreen = 7,
        StartingFirmware = 8
    }
}

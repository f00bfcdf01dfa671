/*
 * Internal enums for an instrument calibration: the active table, command bit values and a status.
 */
namespace CalroVex.CommonComponents.TartUI.DMACalibration.InstrCal
{
    internal enum ActiveTable { Sample, Immersion };

    internal enum tcCalCmdBits { LoadSample = 6, EnableSample = 1, ClearSample = 8 };

    internal enum tcStatus { Clear, Loaded, Active };
}

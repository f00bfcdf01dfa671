/*
 * Adds to IInstrControlBase camera commands, a camera light reading and a settable light command.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IOvenCameraControl : IInstrControlBase
    {
        bool DoCmd(TempCameraCmd cmd);

        int CameraLight { get; }
        int CameraLightCmd { get; set; }
    }
}

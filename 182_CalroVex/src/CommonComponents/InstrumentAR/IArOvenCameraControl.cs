/*
 * Adds properties that read and command the peripheral light, and a camera connection flag, to the
 * oven camera and control contracts.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public interface IArOvenCameraControl : IOvenCameraControl, IInstrControlBase
    {
        int PeripheralLight { get; }
        int PeripheralLightCmd { get; set; }
        bool OvenCameraConnected { get; }
    }
}

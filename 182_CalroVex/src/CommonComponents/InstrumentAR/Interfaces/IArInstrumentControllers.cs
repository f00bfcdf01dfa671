/*
 * Gathers the instrument's controllers in one place. Gap, temperature and motor each have a
 * foreground control and a separate background interface. It also holds the required control, two
 * settable busy flags, a read-only normal-force permission and a ScalarPool of control scalars.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR.Interfaces
{
    public interface IArInstrumentControllers
    {
        IArGapControl GapControl { get; }
        IArGapControlBackground GapControlBackground { get; }
        IArTemperatureControl TemperatureControl { get; }
        IArTemperatureControlBackground TemperatureControlBackground { get; }
        IArMotorControl MotorControl { get; }
        IArMotorControlBackground MotorControlBackground { get; }
        IArRequiredControl RequiredControl { get; }
        bool EnableGapControlsIfBusy { get; set; }
        bool EnableNormalForceControlsIfBusy { get; set; }
        bool AllowControlNormalForce { get; }

        ScalarPool ControlScalars { get; }
    }
}

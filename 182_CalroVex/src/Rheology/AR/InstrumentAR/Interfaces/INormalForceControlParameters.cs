/*
 * Read-only settings for normal force control: target force, direction, tolerance, upward and
 * downward gap change limits, and options.
 */
using CalroVex.CommonComponents.InstrumentAR;

namespace CalroVex.Rheology.AR.InstrumentAR.Interfaces
{
    internal interface INormalForceControlParameters
    {
        double NormalForce { get; }

        TensionOrCompression TensionOrCompression { get; }

        double Tolerance { get; }

        double GapChangeLimitDown { get; }

        double GapChangeLimitUp { get; }

        ControlNormalForceOptions Options { get; }
    }
}

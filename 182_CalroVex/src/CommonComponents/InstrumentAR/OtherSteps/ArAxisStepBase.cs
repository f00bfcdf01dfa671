/*
 * Preset variable (torque or velocity) and controlled variable choices for axis steps.
 */
namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
    public enum AxisStepPresetVariable
    {
        Torque,
        Velocity
    }

    public enum AxisStepControlledVariable
    {
        Force,
        Stress,
        LinearRate,
        StrainRate
    }
}

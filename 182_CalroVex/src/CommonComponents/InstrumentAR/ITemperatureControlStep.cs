/*
 * Internal view of a step's temperature inheritance and of whether the step is a temperature ramp.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    using CalroVex.CommonComponents.InstrumentAR.CommonStep;
    internal interface ITemperatureControlStep
    {
        TemperatureInherit TemperatureInherit { get; }
        bool IsTemperatureRampStep { get; }
    }
}

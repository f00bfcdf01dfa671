/*
 * Internal contract for a dielectric step. Its temperature ramp can only be replaced through
 * SetTemperatureRamp, because the property has no setter. The dielectric frequency ramp can be set
 * directly.
 */
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;

namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
    internal interface IDielectricStep
    {
        TemperatureRampBase TemperatureRamp{get;}
        DielectricFrequencyRamp DielectricFrequencyRamp { get; set; }
        void SetTemperatureRamp(TemperatureRampBase temperatureRamp);
        void IncrementPointsDone();
    }
}

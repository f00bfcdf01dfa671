/*
 * Temperature control commands starting at None (0), covering setpoint, system off, purge gas,
 * fill, drain and humidity.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    public enum TemperatureControlCommand
    {
        None,
        SetTemperature,
        TemperatureSystemOff,
        TemperatureControlEnabled,
        PurgeGasOnly,
        SetSpanAndOffset,
        Fill,
        Drain,
        SetHumidity
    }
}

/*
 * Declares the humidity accessory's settings: temperature and humidity set points, standby values,
 * and a flag for moving to standby temperature when idle.
 */
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTmaRH.Nodes
{
    public interface IMercuryTmaHA: IMercuryAccessory
    {
        float TempSetPoint { get; set; }
        float HumiditySetPoint { get; set; }
        float StandbyHumidity { get; set; }
        float StandbyTemperature { get; set; }
        bool GotoStandbyTemperatureWhenIdle { get; set; }
    }
}

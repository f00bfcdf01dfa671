/*
 * Exposes a single boolean check on maximum temperature.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    public interface ITemperatureCheckHandler
    {
        bool CheckMaxTemperature();
    }
}

/*
 * Gives access to per-section clones of the option scalars, sending of information options, and
 * the upper circulator mode and set temperature.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public interface IArInstrumentOptions
    {
        ScalarPool CloneScalars(ArInstrumentOptionsSection optionsSection);
        void SendInformationOptions(ScalarPool scalarPool);
        /// <summary>
        /// Takes mode and set temperature as explicit arguments, so callers can pass values other
        /// than the current UppCirculatingMode and UppCirculatorSetTemperature properties.
        /// </summary>
        double GetUppContTempUpperLimit(UppCirculatorOperatingMode model, double setTemperature);
        UppCirculatorOperatingMode UppCirculatingMode { get; }
        double UppCirculatorSetTemperature { get; }
    }
}

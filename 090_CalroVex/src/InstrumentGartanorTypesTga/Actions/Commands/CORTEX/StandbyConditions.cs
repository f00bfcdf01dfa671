/*
 * Settable holder for the eleven standby and room values of GetStandbyConditionsResponse, whose
 * own setters are private.
 */
using System.Linq;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX
{
    public class StandbyConditions
    {
        public int GasLine { get; set; }
        public float Temperature { get; set; }

        public float Pressure { get; set; }

        public float Flow { get; set; }

        public bool HeaterOff { get; set; }

        public bool PControlOff { get; set; }

        public bool FlowOff { get; set; }

        public int RoomGasLine { get; set; }

        public float RoomTemperature { get; set; }

        public float RoomPressure { get; set; }

        public float RoomFlow { get; set; }

        /// <summary>
        /// Construct from response
        /// </summary>
        /// <param name="response"></param>
        public StandbyConditions(GetStandbyConditionsResponse response)
        {
            GasLine = response.GasLine;
            Temperature = response.Temperature;
            Pressure = response.Pressure;
            Flow = response.Flow;
            HeaterOff = response.HeaterOff;
            PControlOff = response.PControlOff;
            FlowOff = response.FlowOff;
            RoomGasLine = response.RoomGasLine;
            RoomTemperature = response.RoomTemperature;
            RoomPressure = response.RoomPressure;
            RoomFlow = response.RoomFlow;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public StandbyConditions()
        {

        }

    }
}

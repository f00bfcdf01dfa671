/*
 * Declares the cortex contract for this TGA instrument: weight-calibration status and data, gas
 * type records, per-line gas lists and a line-to-gas map, starting a tare, and standby and room
 * conditions whose setters report success as a bool.
 */
using System.Collections.Generic;
using CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentGartanorTypesTga.Statuses;

namespace CalroVex.InstrumentRuboTGA.Nodes
{
    public interface IRuboTgaCortex : IMercuryCortex, ICortexSignalSelection
    {
        WeightCalibrationStatus WeightCalibrationStatus { get; }
        GetWeightCalResponse WeightCalData { get; }
        List<GartanorGasTypeRecord> GasTypeRecords { get; }

        /// <summary>
        /// Takes a gas line number and returns that line's supported gases keyed by integer.
        /// </summary>
        Dictionary<int, string> SupportedGases(int line);

        Dictionary<int, int> GasLineDictionary { get; }
        void SetLineGas(int gasLine, int gasNumber);

        void StartTareProcess();

        void GetWeightCalData();

        StandbyConditions StandbyConditions { get; }
        bool SetStandbyConditions(StandbyConditions sc);

        Conditions750 StandbyConditions750 { get; }
        Conditions750 RoomConditions750 { get; }

        bool SetStandbyConditions750(Conditions750 condition);
        bool SetRoomConditions750(Conditions750 condition);
    }
}
